/*
 * A pickup that hides itself when the player touches it, lowers the game time offset, plays its
 * sound and runs a UI effect toward the skill button.
 */
using UnityEngine;

public class TimeItem : SceneItemBase
{
    public SceneItemCollider siCollider;
    public float reduce = 10f;
    AudioClip audioClip;
    // Start is called before the first frame update
    void Start()
    {
        siCollider.SetTriggerEnterEvent(TouchPlayer);
        audioClip = AssetManager.Instance.LoadAudioClip(this.SceneItemInfo.audioPath);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void TouchPlayer(GameObject player)
    {
        if (player.CompareTag("Player"))
        {
            this.gameObject.SetActive(false);
            // If reduce would take gameTime below zero, the offset becomes -gameTime; for example,
            // gameTime 5 gives -5. Otherwise reduce is subtracted from the current offset, so an
            // offset of 0 becomes -10.
            InitGame.Instance.gameTimeOffset = InitGame.Instance.gameTime - reduce < 0 ? -InitGame.Instance.gameTime : InitGame.Instance.gameTimeOffset - reduce;
            AudioManager.Instance.PlayAudioClip(audioClip);
            UIEffectManager.Instacne.MoveEffect(HWindowManager.Instance.GetWindow<UIControlWindow>().button_skill.GetComponent<RectTransform>());
        }
    }
}
