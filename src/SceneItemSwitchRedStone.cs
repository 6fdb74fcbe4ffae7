/*
 * A hazard stone that kills the player on contact while it is on. Unlike the blue stone, both
 * HoldOff and HoldOn switch it on, so it turns off only when a linked switch drives it off.
 */
using UnityEngine;

public class SceneItemSwitchRedStone : TwinItem {

        public GameObject content;
        public SceneItemCollider itemCollider;
        public SceneItemSwitchRedStone () { }

        private void Start () {
                isTrigger = true;
                itemCollider.SetTriggerEnterEvent ((g) => {
                        if (g.CompareTag ("Player")) {
                                // The touching object must have a CharacterBase component.
                                g.GetComponent<CharacterBase> ().PlayerDead ();
                        }
                });

        }

        public override void HoldOff () {
                base.HoldOff ();
                // HoldOff and HoldOn both call Switch(true), so any hold change restores the stone
                // to its visible, deadly state.
                Switch (true);
        }

        public override void HoldOn () {
                base.HoldOn ();
                Switch (true);
        }

        public override void OnCreateEndAll () {
                base.OnCreateEndAll ();
        }

        protected override void SwitchOFF () {
                base.SwitchOFF ();
                content.SetActive (false);
                // The collider is disabled along with the content, so the hidden stone cannot
                // trigger PlayerDead.
                itemCollider.GetComponent<Collider2D> ().enabled = false;
                Debug.Log ("++++++");

        }

        protected override void SwitchON () {
                base.SwitchON ();
                content.SetActive (true);
                itemCollider.GetComponent<Collider2D> ().enabled = true;
                Debug.Log ("-----");
        }

        /// <summary>
        /// Destroying this stone also destroys its linked twin, if there is one.
        /// </summary>
        public override void DestroyItem () {
                OnReset ();
                EditMesh.Instance.RemoveSceneItem (this);
                if (otherTwinItem != null) {
                        otherTwinItem.DestroyItem ();
                }
        }
}
