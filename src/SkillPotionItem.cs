/*
 * A one-time pickup. When the player touches it, it hides itself, adds one skill use to that
 * player, refreshes the skill count on the control window and plays its sound.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SkillPotionItem : SceneItemBase {
        public SceneItemCollider siCollider;

        private AudioClip audioClip;

        public SkillPotionItem () {
        }

        private void Start () {
                siCollider.SetTriggerEnterEvent (TouchPlayer);
                // The clip is loaded in Start, so SceneItemInfo must already be assigned.
                audioClip = AssetManager.Instance.LoadAudioClip (SceneItemInfo.audioPath, string.Empty);
        }

        public override void HoldOff () {
                base.HoldOff ();
        }

        public override void HoldOn () {
                base.HoldOn ();
        }

        private void TouchPlayer (GameObject player) {
                if (player.CompareTag ("Player")) {
                        // The potion is only deactivated, not destroyed, so a later
                        // SetActive(true) on this object would make it collectable again.
                        gameObject.SetActive (false);
                        CharacterBase characterBase = player.GetComponent<CharacterBase> ();
                        // The touching object must carry a CharacterBase, since it is used without
                        // a null check.
                        characterBase.mSkillUseCount++;
                        HWindowManager.Instance.GetWindow<UIControlWindow> ().Refresh_text_skillCount ();
                        AudioManager.Instance.PlayAudioClip (audioClip);
                }
        }
}
