/*
 * A door that plays open and close Animator states and a positional sound when its receiver state
 * switches on or off.
 */
using Spine.Unity;
using UnityEngine;

public class SingleReceiverDoorItem : ReceiverItemBase {
        private Vector3 defaultScale;
        private Vector3 defaultPos;
        private AudioClip audioClip;
        public Animator anim_Door;
        private bool isCastOpen = true;

        public SingleReceiverDoorItem () { }

        protected override void Init () {
                base.Init ();
                // The sound path comes from this item's SceneItemInfo, so that must be set before
                // Init runs.
                audioClip = AssetManager.Instance.LoadAudioClip (SceneItemInfo.audioPath, string.Empty);
        }

        public override void OnCreate () {
                base.OnCreate ();
        }

        public override void SetPos (Vector2 pos) {
                base.SetPos (pos);
                ResetScale ();
        }

        public override void HoldOff () {
                base.HoldOff ();
                ResetScale ();
        }

        private void ResetScale () {

        }

        public override void HoldOn () {
                base.HoldOn ();
        }
        Vector3 endPos;

        bool isEffect;
        private void Update () {

        }

        protected override void SwitchON () {
                base.SwitchON ();
                PlayAudio ();
                anim_Door.Play ("shimenOpen");
                // Update(0) evaluates the new Animator state at once, so the door pose changes in
                // the same frame instead of on the next Animator tick.
                anim_Door.Update (0);
        }

        public void PlayAudio () {
                // The clip is played at the door's grid position, mScenePos.
                AudioManager.Instance.PlayAudioClip (audioClip, mScenePos);
        }

        protected override void SwitchOFF () {
                base.SwitchOFF ();
                anim_Door.Play ("shimenClose");
                anim_Door.Update (0);
                Debug.Log ("关门");
                PlayAudio ();
        }
}
