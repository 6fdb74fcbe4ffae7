using UnityEngine;
using XLua;
using System.Collections.Generic;
using System;

[LuaCallCSharp]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// static instance of the audio manager
    /// </summary>
    public static AudioManager Instance = null;
    
    /// <summary>
    /// For playing background music.
    /// 
    /// Mono : We are using mono audio for background music.
    /// </summary>
    public AudioSource asource;
    
    /// <summary>
    /// Maximum and minimum source count for the pooling system
    /// </summary>
    public int MaxSourceCount, MinSourceCount;

    /// <summary>
    /// Our pool for sound sources
    /// </summary>
    HObjectPool<AudioSource> pool;

    /// <summary>
    /// For playing sound effects.
    /// Mono : We are using mono audio for sound effects.
    /// </summary>
    AudioSource soundEffectSource;

    private float bgmVolume = 1;
    private float seVolume = 1;
    Dictionary<string, AudioClip> audioCache = new Dictionary<string, AudioClip>();
    private void Awake()
    {
        asource = GetComponent<AudioSource>();
        // Each Awake overwrites Instance, so the most recently awakened manager is the one used.
        Instance = this;
    }

    public static bool audioStauts = true;
    private static Action mo;

    public void SetAudioVolume(float volume)
    {
        bgmVolume = volume;
        asource.volume = volume;
    }
    public void SetAudioStatus(bool status)
    {
        audioStauts = status;
        if (!status)
        {
            // Muting zeroes the music volume but keeps bgmVolume, so AudioOpen can restore the
            // earlier level.
            AudioClose();
        }
        else
        {
            AudioOpen();
        }
       

        ChartManager.Instance.PutAndSaveSetingValue("audio_set",status+"");
        var volumeSetting = ChartManager.Instance.GetSetingValue("set_volume");
        // A missing setting falls back to 0.3; a non-numeric value makes float.Parse throw.
        bgmVolume = volumeSetting == string.Empty ? 0.3f : float.Parse(volumeSetting);

    }

    public void  AudioClose()
    {
        asource.volume = 0;
        seVolume = 0;
    }

    public void AudioOpen()
    {
        asource.volume = bgmVolume;
        // The effect volume is only ever 0 or 1.
        seVolume=1;
    }
    void Start()
    {
        // One-shot effects use a separate source so they do not interrupt the music on asource.
        soundEffectSource = gameObject.AddComponent<AudioSource>();
        pool = BerryObjectPool.CreateObjectPool<AudioSource>("myaudiopool");
        pool.SetOnRecycleEvent(OnRecely);
        pool.SetOnGetEvent(OnGet);
        // Keeps the manager, its sources and its clip cache across scene loads.
        DontDestroyOnLoad(gameObject);

        var volumeSetting = ChartManager.Instance.GetSetingValue("set_volume");
        // This sets bgmVolume only; asource.volume picks it up on the next AudioOpen or
        // SetAudioVolume.
        bgmVolume = volumeSetting == string.Empty ? 0.3f : float.Parse(volumeSetting);
    }
    private void OnRecely(AudioSource source)
    {
        source.gameObject.SetActive(false);
    }
    private void OnGet(AudioSource source)
    {
        source.gameObject.SetActive(true);
    }
    void InitAudioSource()
    {
      
    }
    /// <summary>
    /// Plays a sound. Use this for playing Sound Effects / One Shot Sounds such as Powerups, Enemy explosions, and player deaths.
    /// </summary>
    /// <param name="clip">Audio Clip you have loaded.</param>
    public void PlayAudioClip(AudioClip clip)
    {
        soundEffectSource.PlayOneShot(clip,seVolume);
    }

    /// <summary>
    /// Plays a sound. Use this for playing Sound Effects / One Shot Sounds such as Powerups, Enemy explosions, and player deaths.
    /// </summary>
    /// <param name="clipPath">Path of the Audio Clip to load.</param>
    public void PlayAudioClip(string clipPath)
    {
        // Each path is loaded once, and the clip is kept for the manager's lifetime.
        if (audioCache.ContainsKey(clipPath))
        {
            PlayAudioClip(audioCache[clipPath]);
        }
        else
        {
            AudioClip clip = AssetManager.Instance.LoadAudioClip(clipPath);
            PlayAudioClip(clip);
            audioCache.Add(clipPath, clip);
        }
    }



    /// <summary>
    /// Plays a sound at the Vector3 position where the sound will be played from.
    /// </summary>
    /// <param name="clip">Audio Clip you have loaded.</param>
    /// <param name="audioPos">The position where the clip will be played</param>
    public void PlayAudioClip(AudioClip clip, Vector3 audioPos)
    {

        AudioSource source = null;
        // Uses a pooled source when one is free; otherwise it creates a new one, which
        // RecycleAudio hands to the pool like the others.
        if (pool.HasNext())
        {
            source = pool.GetObject();
        }
        else
        {
            GameObject g = new GameObject("AudioSource");
            source = g.AddComponent<AudioSource>();
        }
        source.gameObject.transform.position = audioPos;
        source.PlayOneShot(clip,seVolume);
        source.dopplerLevel = 0; //Turning off doppler audio on Source Volume.
        // These spatial settings are applied after PlayOneShot has started; the sound is fully 3D
        // with a 1 to 1.7 unit range.
        source.minDistance = 1;
        source.maxDistance = 1.7f;
        source.spatialBlend = 1;
        RecycleAudio(source);
    }

    public void ChangeBgm(string bgm)
    {
        AudioClip clip = AssetManager.Instance.LoadAudioClip(bgm);
        asource.clip = clip;
        asource.Play();
    }
    /// <summary>
    /// Passes HTimer a check on source.isPlaying and a callback that returns the source to the
    /// pool.
    /// </summary>
    private void RecycleAudio(AudioSource source)
    {
        StartCoroutine(HTimer.InTiming(() =>
        {

        }, () =>
        {
            return source.isPlaying;
        }, () =>
        {
            pool.RecycleObject(source);

        }));
    }


    public void ClearPool()
    {
        pool.ClearPool();
    }
    void Update()
    {

    }

    private void OnDestroy()
    {
        // Clears the pool when the manager is destroyed.
        ClearPool();
    }
}
