/*
 * A ball whose weight and sprite change with its switch state. HoldOn freezes it as a static body
 * and snaps it back to its grid position. HoldOff lets physics move it.
 */
using UnityEngine;

public class SceneItemSwitchBall : TwinItem {

        public Sprite[] ballSprires;
        public Rigidbody2D rigidbodyball;
        public SceneItemSwitchBall () { }

        private void Start () {
                isTrigger = false;
        }

        public override void HoldOff () {
                base.HoldOff ();
                rigidbodyball.bodyType = RigidbodyType2D.Dynamic;
        }

        public override void HoldOn () {
                base.HoldOn ();
                rigidbodyball.bodyType = RigidbodyType2D.Static;
                // Detaching from any parent before SetPos keeps the reset position relative to the
                // scene, not to whatever the ball was attached to.
                transform.parent = null;
                SetPos (mScenePos);
                Switch (false);
        }

        protected override void SwitchOFF () {
                base.SwitchOFF ();
                GetComponentInChildren<SpriteRenderer> ().sprite = ballSprires[0];
                // Off state: sprite 0, gravityScale 1.3 and mass 1. The ON state raises these to
                // 15 and 7.
                rigidbodyball.gravityScale = 1.3f;
                rigidbodyball.mass = 1f;
        }

        protected override void SwitchON () {
                base.SwitchON ();
                GetComponentInChildren<SpriteRenderer> ().sprite = ballSprires[1];
                rigidbodyball.gravityScale = 15f;
                rigidbodyball.mass = 7f;
        }

        /// <summary>
        /// Removing this ball also destroys its linked twin, if there is one.
        /// </summary>
        public override void DestroyItem () {
                OnReset ();
                EditMesh.Instance.RemoveSceneItem (this);
                if (otherTwinItem != null) {
                        otherTwinItem.DestroyItem ();
                }
        }
}
