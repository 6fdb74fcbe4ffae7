/*
 * A single lever that flips its trigger state each time any object enters its collider, with a 0.6
 * second lockout between flips. On and off each rotate the rod a quarter turn in opposite
 * directions and swap the sprite.
 */
using UnityEngine;

public class SceneItemPullRodSingle : TriggerItemBase {
        public Transform gan;
        public SceneItemCollider mCollider;
        public SpriteRenderer spriteRenderer;
        public Sprite[] sprites;
        private bool isSwitch;
        /// <summary>
        /// Debounce gate. Set to false on a flip and restored by a 0.6 second timer or by HoldOn or
        /// HoldOff.
        /// </summary>
        private bool isPlay = true;

        private void Start () {
                mCollider.SetTriggerEnterEvent (OnTriggerOtherEnter);
        }

        private void OnTriggerOtherEnter (GameObject other) {
                if (isPlay) {
                        isPlay = false;
                        // No tag is checked here, so any object entering the collider toggles the
                        // lever, moving isTrigger to its opposite.
                        Switch (!isTrigger);
                        StartCoroutine (HTimer.Timing (0.6f, () => { isPlay = true; }));
                }
        }

        public override void HoldOff () {
                base.HoldOff ();
                isSwitch = false;
                isPlay = true;
        }

        public override void HoldOn () {
                base.HoldOn ();
                // Switch(false) puts the rod and sprite back in the off pose.
                Switch (false);
                isPlay = true;
        }

        protected override void SwitchOFF () {
                base.SwitchOFF ();
                // The rotation is relative. OFF turns +90° about the local z axis and ON turns
                // −90°, so an ON followed by an OFF returns the rod to its start angle.
                gan.transform.Rotate (Vector3.forward, 90, Space.Self);
                spriteRenderer.sprite = sprites[0];
        }

        protected override void SwitchON () {
                base.SwitchON ();
                gan.transform.Rotate (Vector3.back, 90, Space.Self);
                spriteRenderer.sprite = sprites[1];
        }
}
