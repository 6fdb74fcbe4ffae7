using UnityEngine;

/// <summary>
/// The gate of a paired plate or lever: opens when its twin switches it on, closes when off, with its sound.
/// </summary>
public class DodgeGate : TwinItem
{
    public Animator anim_Door;
    private AudioClip audioClip;

    protected override void Init()
    {
        base.Init();
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath, string.Empty);
    }

    public void PlayAudio()
    {
        AudioManager.Instance.PlayAudioClip(audioClip, mScenePos);
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        anim_Door.Play("shimenOpen");
        anim_Door.Update(0);
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        anim_Door.Play("shimenClose");
        anim_Door.Update(0);
    }
}
