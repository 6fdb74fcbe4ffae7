/*
 * A hazard stone that kills the player on contact while it is on. HoldOn shows it and enables its
 * collider, and HoldOff hides it.
 */
using UnityEngine;

public class SceneItemSwitchBlueStone : TwinItem {
        public GameObject content;
        public SceneItemCollider itemCollider;
        public SceneItemSwitchBlueStone () { }

        private void Start () {
                isTrigger = true;
                itemCollider.SetTriggerEnterEvent ((g) => {
                        if (g.CompareTag ("Player")) {
                                // The touching object must carry a CharacterBase, because
                                // GetComponent is used without a null check.
                                g.GetComponent<CharacterBase> ().PlayerDead ();
                        }
                });

        }

        public override void HoldOff () {
                base.HoldOff ();
                Switch (false);
        }

        public override void HoldOn () {
                base.HoldOn ();
                Switch (true);
        }

        protected override void SwitchOFF () {
                base.SwitchOFF ();
                // Turning the collider off as well as the content stops the kill callback from
                // firing while the stone is hidden.
                itemCollider.GetComponent<Collider2D> ().enabled = false;
                content.SetActive (false);
        }

        protected override void SwitchON () {
                base.SwitchON ();
                itemCollider.GetComponent<Collider2D> ().enabled = true;
                content.SetActive (true);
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
