using UnityEngine;

/// <summary>
/// Ball socket that drives three linked doors: a ball entering opens the first two and closes the
/// third, leaving reverses all three.
/// </summary>
public class SceneItemSwitchSocket : GroupSceneItem {
        public Sprite[] socketSprites;
        public SceneItemCollider itemCollider;
        private AudioClip audioClip;

        public SceneItemSwitchSocket () { }

        public override void HoldOff () {
                base.HoldOff ();
                // Handlers are attached only in play mode; HoldOn clears them so balls moved in
                // the editor trigger nothing.
                itemCollider.SetTriggerEnterEvent ((g) => {
                        // Only objects tagged "ball" count; the player stepping in has no effect.
                        if (g.CompareTag ("ball")) {
                                //向上
                                groupOtherTwinItems[0].Switch (true);
                                //向右
                                groupOtherTwinItems[1].Switch (true);
                                //向左
                                groupOtherTwinItems[2].Switch (false);
                                // Sprite 1 is the filled socket, sprite 0 the empty one.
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
                itemCollider.SetTriggerEnterEvent (null);
                itemCollider.SetTriggerExitEvent (null);
                // Edit mode always shows the empty socket.
                GetComponentInChildren<SpriteRenderer> ().sprite = socketSprites[0];
        }

        protected override void Init () {
                base.Init ();
                audioClip = AssetManager.Instance.LoadAudioClip (SceneItemInfo.audioPath, string.Empty);
        }

        /// <summary>
        /// Places three doors around the socket; if any of six cells is missing or a checked cell
        /// is occupied, the socket removes itself and returns false.
        /// </summary>
        public override bool OnDragCreate () {
                base.OnDragCreate ();
                // Doors go one cell up, two cells left and two cells right; the other cells only
                // have to exist or be free.
                Vector2 posUpDoor = mScenePos + Vector2.up;
                Vector2 posLeftUp = mScenePos + Vector2.left;
                Vector2 posDownLeft = mScenePos + Vector2.left * 2;
                Vector2 posLeftDown = mScenePos + Vector2.left * 3;
                Vector2 posDownRight = mScenePos + Vector2.right;
                Vector2 posRightDown = mScenePos + Vector2.right * 2;
                MeshItem meshItemUpDoor = UIEditController.Instance.editMesh.FindMeshItem (posUpDoor);
                MeshItem meshItemLeftUp = UIEditController.Instance.editMesh.FindMeshItem (posLeftUp);
                MeshItem meshItemDownLeft = UIEditController.Instance.editMesh.FindMeshItem (posDownLeft);
                MeshItem meshItemLeftDown = UIEditController.Instance.editMesh.FindMeshItem (posLeftDown);
                MeshItem meshItemDownRight = UIEditController.Instance.editMesh.FindMeshItem (posDownRight);
                MeshItem meshItemSocketDownRight = UIEditController.Instance.editMesh.FindMeshItem (posRightDown);
                if (meshItemLeftUp && meshItemUpDoor && meshItemDownLeft && meshItemLeftDown && meshItemDownRight && meshItemSocketDownRight) {
                        // The cell directly to the left is only required to exist, not to be free.
                        if (meshItemUpDoor.status == MeshItemStatus.Free &&
                                meshItemDownLeft.status == MeshItemStatus.Free &&
                                meshItemLeftDown.status == MeshItemStatus.Free &&
                                meshItemDownRight.status == MeshItemStatus.Free &&
                                meshItemSocketDownRight.status == MeshItemStatus.Free) {

                                //上门
                                TwinItem otherTwinItem = GameObject.Instantiate (Resources.Load ("1204") as GameObject).GetComponent<TwinItem> ();
                                otherTwinItem.otherTwinItem = this;
                                otherTwinItem.number = number;
                                otherTwinItem.tipColor = tipColor;
                                otherTwinItem.SetPos (posUpDoor);
                                otherTwinItem.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (otherTwinItem.ID);
                                UIEditController.Instance.editMesh.PutSceneItem (otherTwinItem);
                                groupOtherTwinItems.Add (otherTwinItem);
                                PutItemMeta (otherTwinItem.metaKey, string.Empty + posUpDoor.x + "-" + posUpDoor.y);
                                //右门
                                TwinItem otherTwinItem1 = GameObject.Instantiate (Resources.Load ("1205") as GameObject).GetComponent<TwinItem> ();
                                otherTwinItem1.otherTwinItem = this;
                                otherTwinItem1.number = number;
                                otherTwinItem1.tipColor = tipColor;
                                // With the socket at (4, 2) this door lands at (2, 2) and the next
                                // one at (6, 2).
                                otherTwinItem1.SetPos (posDownLeft);
                                otherTwinItem1.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (otherTwinItem1.ID);
                                groupOtherTwinItems.Add (otherTwinItem1);
                                UIEditController.Instance.editMesh.PutSceneItem (otherTwinItem1);
                                PutItemMeta (otherTwinItem1.metaKey, string.Empty + posDownLeft.x + "-" + posDownLeft.y);
                                //左门
                                TwinItem otherTwinItem2 = GameObject.Instantiate (Resources.Load ("1206") as GameObject).GetComponent<TwinItem> ();
                                otherTwinItem2.otherTwinItem = this;
                                otherTwinItem2.number = number;
                                otherTwinItem2.tipColor = tipColor;
                                otherTwinItem2.SetPos (posRightDown);
                                otherTwinItem2.SceneItemInfo = ChartManager.Instance.FindSceneItemChart (otherTwinItem2.ID);
                                UIEditController.Instance.editMesh.PutSceneItem (otherTwinItem2);
                                groupOtherTwinItems.Add (otherTwinItem2);
                                PutItemMeta (otherTwinItem2.metaKey, string.Empty + posRightDown.x + "-" + posRightDown.y);

                        } else {
                                Debug.LogError ("-------");
                                UIEditController.Instance.editMesh.RemoveSceneItem (this);
                                return false;
                        }

                } else {
                        Debug.LogError ("++++++++");
                        // Both failure paths remove the socket so no partial group stays placed.
                        UIEditController.Instance.editMesh.RemoveSceneItem (this);
                        return false;
                }

                return true;
        }
}
