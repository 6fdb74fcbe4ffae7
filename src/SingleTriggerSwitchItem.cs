/*
 * A pressure plate. On each trigger stay callback it switches on and lowers its button by offsetY,
 * and when the object leaves it switches off and returns the button to its captured rest position.
 * The base TriggerItemBase switching runs first in both directions.
 */
using UnityEngine;

public class SingleTriggerSwitchItem : TriggerItemBase {
        public GameObject mButton;
        public SceneItemCollider sceneItemCollider;
        public float mbuttonOffsetY;

        //按下时下移距离
        public float offsetY = 0.15f;

        private bool isMoveOn = true;
        private bool isMoveOff = true;
        private bool isTriggerStay;
        /// <summary>
        /// Rest position, captured in Init. Both states set an absolute position from it, so
        /// repeated stay callbacks never sink the button further.
        /// </summary>
        private Vector3 startPos;

        public SingleTriggerSwitchItem () { }

        /// <summary>
        /// Runs on every frame an object stays in the trigger, so Switch(true) is called repeatedly
        /// while the plate is held down.
        /// </summary>
        private void OnTrigger (GameObject obj) {
                Switch (true);
                isTriggerStay = false;
        }

        private void OnTriggerOver (GameObject obj) {
                Switch (false);
                if (!isTriggerStay) {
                        isTriggerStay = true;
                }
        }

        protected override void Init () {
                // Captured before base.Init and before the callbacks are registered, so the first
                // press already has a valid rest position.
                startPos = mButton.transform.localPosition;
                base.Init ();
                if (sceneItemCollider != null) {
                        sceneItemCollider.SetTriggerStayEvent (OnTrigger);
                        sceneItemCollider.SetTriggerExitEvent (OnTriggerOver);
                }

        }

        protected override void SwitchON () {
                base.SwitchON ();
                mButton.transform.localPosition = startPos + new Vector3 (0, -offsetY, 0);
        }

        public override void HoldOn () {
                base.HoldOn ();
        }

        protected override void SwitchOFF () {
                base.SwitchOFF ();
                mButton.transform.localPosition = startPos;
        }
}
