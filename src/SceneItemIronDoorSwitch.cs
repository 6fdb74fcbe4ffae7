/*
 * A floor button that swaps two iron door halves, with an editor placement routine that spawns
 * those halves. While something stays in its trigger the button switches on, and when it leaves
 * the button switches off. Switching on turns the first linked door on and the second off, lowers
 * the button and plays a sound. Switching off reverses both doors and raises the button. When the
 * switch is dropped in the editor, OnDragCreate checks the surrounding grid cells and creates the
 * two doors, and their order in groupOtherTwinItems is what SwitchON and SwitchOFF index into.
 */
using UnityEngine;

public class SceneItemIronDoorSwitch : GroupSceneItem {
        public GameObject mButton;
        public SceneItemCollider sceneItemCollider;
        public float mbuttonOffsetY;

        //按下时下移距离
        public float offsetY = 0.15f;

        /// <summary>
        /// Resting local position of the button, captured once in Init. Press and release both set
        /// the position from this value rather than moving by a delta, so repeated stay callbacks
        /// never push the button lower than startPos minus offsetY.
        /// </summary>
        private Vector3 startPos;
        private AudioClip audioClip;

        public SceneItemIronDoorSwitch () { }

        /// <summary>
        /// Registered as the trigger stay callback, so it runs on every frame something remains on
        /// the button, not only once on entry.
        /// </summary>
        private void OnTrigger (GameObject obj) {
                Switch (true);
        }

        private void OnTriggerOver (GameObject obj) {
                Switch (false);
        }

        protected override void Init () {

                // Read before base.Init so later SwitchON and SwitchOFF calls have a resting
                // position to work from.
                startPos = mButton.transform.localPosition;
                audioClip = AssetManager.Instance.LoadAudioClip (SceneItemInfo.audioPath, string.Empty);
                base.Init ();
                if (sceneItemCollider != null) {
                        sceneItemCollider.SetTriggerStayEvent (OnTrigger);
                        sceneItemCollider.SetTriggerExitEvent (OnTriggerOver);
                }

        }

        /// <summary>
        /// Index 0 is the door spawned at the left cell and index 1 the one at the right cell,
        /// because OnDragCreate adds them in that order. SwitchON needs both entries to exist.
        /// </summary>
        protected override void SwitchON () {

                groupOtherTwinItems[0].Switch (true);
                groupOtherTwinItems[1].Switch (false);
                //按钮按下
                mButton.transform.localPosition = startPos + new Vector3 (0, -offsetY, 0);
                AudioManager.Instance.PlayAudioClip (audioClip);

        }

        public override void HoldOn () {
                base.HoldOn ();
        }

        public override void HoldOff () {
                base.HoldOff ();
        }

        protected override void SwitchOFF () {
                groupOtherTwinItems[0].Switch (false);
                groupOtherTwinItems[1].Switch (true);
                mButton.transform.localPosition = startPos;
        }

        public override void SetPos (Vector2 pos) {
                base.SetPos (pos);
        }

        /// <summary>
        /// Runs when the switch is dropped on the edit grid. It needs six neighbouring cells to
        /// exist and be Free: left, left-up, left-down, right, right-up and right-down. Only the
        /// left and right cells receive a door. If any cell is missing or occupied, the switch
        /// removes itself from the mesh and returns false. For example, at mScenePos (3,5) the
        /// doors go to (2,5) and (4,5) and are stored in the meta as "2-5" and "4-5".
        /// </summary>
        public override bool OnDragCreate () {
                base.OnDragCreate ();
                Vector2 posLeft = mScenePos + Vector2.left;
                Vector2 posLeftUp = mScenePos + Vector2.left + Vector2.up;
                Vector2 posLeftDown = mScenePos + Vector2.left + Vector2.down;
                Vector2 posRight = mScenePos + Vector2.right;
                Vector2 posRightUp = mScenePos + Vector2.right + Vector2.up;
                Vector2 posRightDown = mScenePos + Vector2.right + Vector2.down;
                MeshItem meshItemLeft = UIEditController.Instance.editMesh.FindMeshItem (posLeft);
                MeshItem meshItemLeftUp = UIEditController.Instance.editMesh.FindMeshItem (posLeftUp);
                MeshItem meshItemLeftDown = UIEditController.Instance.editMesh.FindMeshItem (posLeftDown);
                MeshItem meshItemRight = UIEditController.Instance.editMesh.FindMeshItem (posRight);

                MeshItem meshItemRightUp = UIEditController.Instance.editMesh.FindMeshItem (posRightUp);
                MeshItem meshItemRightDown = UIEditController.Instance.editMesh.FindMeshItem (posRightDown);
                //铁门
                if (meshItemLeft && meshItemLeftUp && meshItemLeftDown && meshItemRight && meshItemRightUp && meshItemRightDown) {
                        if (meshItemLeft.status == MeshItemStatus.Free &&
                                meshItemLeftDown.status == MeshItemStatus.Free &&
                                meshItemLeftUp.status == MeshItemStatus.Free &&
                                meshItemRight.status == MeshItemStatus.Free &&
                                meshItemRightUp.status == MeshItemStatus.Free &&
                                meshItemRightDown.status == MeshItemStatus.Free) {

                                //上门
                                TwinItem ironDoor = GameObject.Instantiate (Resources.Load ("1207") as GameObject).GetComponent<TwinItem> ();
                                // Each door points back to this switch and copies its number and
                                // tipColor, so the pair is linked and shares the same tint.
                                ironDoor.otherTwinItem = this;
                                ironDoor.number = number;
                                ironDoor.tipColor = tipColor;
                                ironDoor.SetPos (posLeft);
                                ironDoor.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (ironDoor.ID);
                                UIEditController.Instance.editMesh.PutSceneItem (ironDoor);
                                // The order of these Add calls fixes the indices 0 and 1 used in
                                // SwitchON and SwitchOFF.
                                groupOtherTwinItems.Add (ironDoor);
                                // The cell position is stored under the door's metaKey as "x-y".
                                // For example, the cell (2,5) gives "2-5".
                                PutItemMeta (ironDoor.metaKey, string.Empty + posLeft.x + "-" + posLeft.y);
                                //下门
                                TwinItem subIronDoor = GameObject.Instantiate (Resources.Load ("1208") as GameObject).GetComponent<TwinItem> ();
                                subIronDoor.otherTwinItem = this;
                                subIronDoor.number = number;
                                subIronDoor.tipColor = tipColor;
                                subIronDoor.SetPos (posRight);
                                subIronDoor.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (subIronDoor.ID);
                                UIEditController.Instance.editMesh.PutSceneItem (subIronDoor);
                                groupOtherTwinItems.Add (subIronDoor);
                                PutItemMeta (subIronDoor.metaKey, string.Empty + posRight.x + "-" + posRight.y);

                        } else {
                                UIEditController.Instance.editMesh.RemoveSceneItem (this);
                                return false;
                        }

                } else {
                        UIEditController.Instance.editMesh.RemoveSceneItem (this);
                        return false;
                }
                return true;
        }
}
