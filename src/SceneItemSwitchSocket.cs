/*
 * A socket that drives three linked doors while an object tagged "ball" sits in its trigger. Enter
 * switches the first two doors on and the third off, shows the filled sprite and plays a sound.
 * Exit reverses the doors and restores the sprite. The handlers are installed only in HoldOff and
 * removed in HoldOn, so the socket reacts only in that state. When it is placed in the editor,
 * OnDragCreate checks the nearby cells and spawns the three doors, and its add order gives the
 * indices the handlers use.
 */
using UnityEngine;

public class SceneItemSwitchSocket : GroupSceneItem {
        public Sprite[] socketSprites;
        public SceneItemCollider itemCollider;
        private AudioClip audioClip;

        public SceneItemSwitchSocket () { }

        /// <summary>
        /// HoldOff installs new enter and exit handlers each time it runs. The lambdas read
        /// groupOtherTwinItems by index, so three entries must already exist.
        /// </summary>
        public override void HoldOff () {
                base.HoldOff ();
                itemCollider.SetTriggerEnterEvent ((g) => {
                        // Index 0 is the door at the cell above, index 1 the door two cells left
                        // and index 2 the door two cells right, in the order OnDragCreate adds
                        // them.
                        if (g.CompareTag ("ball")) {
                                //向上
                                groupOtherTwinItems[0].Switch (true);
                                //向右
                                groupOtherTwinItems[1].Switch (true);
                                //向左
                                groupOtherTwinItems[2].Switch (false);
                                GetComponentInChildren<SpriteRenderer> ().sprite = socketSprites[1];
                                AudioManager.Instance.PlayAudioClip (audioClip);
                        }
                });
                itemCollider.SetTriggerExitEvent ((g) => {
                        if (g.CompareTag ("ball")) {
                                groupOtherTwinItems[0].Switch (false);
                                groupOtherTwinItems[1].Switch (false);
                                groupOtherTwinItems[2].Switch (true);
                                GetComponentInChildren<SpriteRenderer> ().sprite = socketSprites[0];
                        }
                });

        }

        public override void HoldOn () {
                base.HoldOn ();
                // Passing null detaches both handlers, so balls passing through have no effect
                // until the next HoldOff.
                itemCollider.SetTriggerEnterEvent (null);
                itemCollider.SetTriggerExitEvent (null);
                GetComponentInChildren<SpriteRenderer> ().sprite = socketSprites[0];
        }

        protected override void Init () {
                base.Init ();
                audioClip = AssetManager.Instance.LoadAudioClip (SceneItemInfo.audioPath, string.Empty);
        }

        /// <summary>
        /// Six cells must exist: up, left, left×2, left×3, right and right×2. Of these, all but the
        /// plain left cell must also be Free. Doors are placed only at up, left×2 and right×2. For
        /// example, from mScenePos (5,2) they go to (5,3), (3,2) and (7,2), with meta values "5-3",
        /// "3-2" and "7-2". On failure the socket removes itself and returns false.
        /// </summary>
        public override bool OnDragCreate () {
                base.OnDragCreate ();
                Vector2 posUp = mScenePos + Vector2.up;
                Vector2 posLeft = mScenePos + Vector2.left;
                Vector2 posLeft2 = mScenePos + Vector2.left * 2;
                Vector2 posLeft3 = mScenePos + Vector2.left * 3;
                Vector2 posRight = mScenePos + Vector2.right;
                Vector2 posRight2 = mScenePos + Vector2.right * 2;
                MeshItem meshItemUp = UIEditController.Instance.editMesh.FindMeshItem (posUp);
                MeshItem meshItemLeft = UIEditController.Instance.editMesh.FindMeshItem (posLeft);
                MeshItem meshItemLeft2 = UIEditController.Instance.editMesh.FindMeshItem (posLeft2);
                MeshItem meshItemLeft3 = UIEditController.Instance.editMesh.FindMeshItem (posLeft3);
                MeshItem meshItemRight = UIEditController.Instance.editMesh.FindMeshItem (posRight);
                MeshItem meshItemRight2 = UIEditController.Instance.editMesh.FindMeshItem (posRight2);
                // A MeshItem converted to bool is Unity's null check, so a cell off the grid
                // rejects the placement.
                if (meshItemLeft && meshItemUp && meshItemLeft2 && meshItemLeft3 && meshItemRight && meshItemRight2) {
                        if (meshItemUp.status == MeshItemStatus.Free &&
                                meshItemLeft2.status == MeshItemStatus.Free &&
                                meshItemLeft3.status == MeshItemStatus.Free &&
                                meshItemRight.status == MeshItemStatus.Free &&
                                meshItemRight2.status == MeshItemStatus.Free) {

                                //上门
                                TwinItem upDoor = GameObject.Instantiate (Resources.Load ("1204") as GameObject).GetComponent<TwinItem> ();
                                upDoor.otherTwinItem = this;
                                upDoor.number = number;
                                upDoor.tipColor = tipColor;
                                upDoor.SetPos (posUp);
                                upDoor.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (upDoor.ID);
                                UIEditController.Instance.editMesh.PutSceneItem (upDoor);
                                groupOtherTwinItems.Add (upDoor);
                                PutItemMeta (upDoor.metaKey, string.Empty + posUp.x + "-" + posUp.y);
                                //左门
                                TwinItem leftDoor = GameObject.Instantiate (Resources.Load ("1205") as GameObject).GetComponent<TwinItem> ();
                                leftDoor.otherTwinItem = this;
                                leftDoor.number = number;
                                leftDoor.tipColor = tipColor;
                                leftDoor.SetPos (posLeft2);
                                leftDoor.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (leftDoor.ID);
                                // Here Add comes before PutSceneItem, but the list order still
                                // gives the left door index 1.
                                groupOtherTwinItems.Add (leftDoor);
                                UIEditController.Instance.editMesh.PutSceneItem (leftDoor);
                                PutItemMeta (leftDoor.metaKey, string.Empty + posLeft2.x + "-" + posLeft2.y);
                                //右门
                                TwinItem rightDoor = GameObject.Instantiate (Resources.Load ("1206") as GameObject).GetComponent<TwinItem> ();
                                rightDoor.otherTwinItem = this;
                                rightDoor.number = number;
                                rightDoor.tipColor = tipColor;
                                rightDoor.SetPos (posRight2);
                                rightDoor.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (rightDoor.ID);
                                UIEditController.Instance.editMesh.PutSceneItem (rightDoor);
                                groupOtherTwinItems.Add (rightDoor);
                                PutItemMeta (rightDoor.metaKey, string.Empty + posRight2.x + "-" + posRight2.y);

                        } else {
                                Debug.LogError ("-------");
                                UIEditController.Instance.editMesh.RemoveSceneItem (this);
                                return false;
                        }

                } else {
                        Debug.LogError ("++++++++");
                        UIEditController.Instance.editMesh.RemoveSceneItem (this);
                        return false;
                }

                return true;
        }
}
