/*
 * Teleports a character between two linked portals without bouncing it straight back. When a
 * character enters, the portal checks the twin's list for the character's UID. If the UID is
 * absent, the portal records it on its own list, holds the character, shows an effect and moves
 * the character to the twin after 0.5 s. The twin then finds the UID, so it only plays the effect
 * and releases the hold. Leaving a portal removes the UID from the twin's list. Dragging one
 * portal into the editor creates its numbered twin one cell to the left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 传送门
/// </summary>
public class PortalItem : TwinItem {

    public ItemCollider itemCollider;
    AudioClip portalClip;
    private GameObject effect;
    private float numberTime;
    CharacterBase player;

    /// <summary>
    /// UIDs of characters this portal has sent to its twin; the twin reads this list on entry.
    /// HoldOn clears it.
    /// </summary>
    private List<string> playerIDs = new List<string>();//目标传送门适用的角色

    private PortalEffectPool pool = new PortalEffectPool();





    // Use this for initialization
    void Start() {
        itemCollider.onItemTriggerEnter += OnPlayerIn;
        itemCollider.onItemTriggerExit += OnPlayerOut;
        portalClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath, string.Empty);
    }

    public override void HoldOn() {
        base.HoldOn();
        playerIDs.Clear();
    }

    /// <summary>
    /// 角色进入
    /// </summary>
    /// <param name="obj">Object.</param>
	void OnPlayerIn(GameObject obj) {
        CharacterBase player = obj.GetComponent<CharacterBase>();
        AudioManager.Instance.PlayAudioClip(portalClip, mScenePos);

        // A UID on the twin's list means the character was just sent here from the twin, so
        // nothing is moved.
        if ((otherTwinItem as PortalItem).HasPlayerId(player.UID)) {

            //该角色传过一次，显示特效，但不执行动作

            PlayEffect();//播放特效

            StartCoroutine(HTimer.Timing(0.5f, () => {

                // Releases the hold set by the sending portal 0.5 s after arrival. Any character
                // that is not the CharacterManager's current player then gets isHold set back to
                // true.
                player.mHContoller.HoldOff();


                if (CharacterManager.Instance.currentPlayer != player) {
                    player.mHContoller.isHold = true;
                }

            }));

        } else {

            AddPlayerID(player.UID);

            player.mHContoller.HoldON();

            player.transform.position = this.transform.position + Vector3.up * 0.5f;
            PlayEffect();
            StartCoroutine(HTimer.Timing(0.5f, () => {
                player.transform.position = otherTwinItem.transform.position + Vector3.up * 0.5f;
            }));





        }



    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect() {
        if (pool.GetPool().HasNext()) {
            effect = pool.GetPool().GetObject();
        }

        else {
            effect = GameObject.Instantiate(Resources.Load<GameObject>("Effect/CFXM2_PickupDiamond2"));
        }

        effect.transform.position = this.transform.position + Vector3.up * 0.5f;

        // The local copy matters because the lambda would otherwise read the effect field when the
        // timer fires. An overlapping PlayEffect call may have replaced that field by then, so the
        // wrong object would be recycled.
        GameObject played = effect;
        StartCoroutine(HTimer.Timing(1, () => {
            pool.GetPool().RecycleObject(played);
        }));




    }










    /// <summary>
    /// 角色脱离
    /// </summary>
    /// <param name="obj">Object.</param>
	void OnPlayerOut(GameObject obj) {
        CharacterBase player = obj.GetComponent<CharacterBase>();
        (otherTwinItem as PortalItem).RemovePlayerID(player.UID);

    }

    public bool HasPlayerId(string id) {
        return playerIDs.Contains(id);
    }



    public void AddPlayerID(string id) {
        if (!playerIDs.Contains(id)) {
            playerIDs.Add(id);
        }
    }

    public void RemovePlayerID(string id) {
        if (playerIDs.Contains(id)) {
            playerIDs.Remove(id);
        }
    }

    public override bool OnDragCreate() {
        base.OnDragCreate();
        // The twin goes one cell to the left. If that cell is missing or not Free, this portal
        // removes itself from the mesh and returns false.
        Vector2 targetpos = mScenePos + Vector2.left;

        MeshItem target = UIEditController.Instance.editMesh.FindMeshItem(targetpos);
        if (target != null && target.status == MeshItemStatus.Free) {


            //计算残余的序列号-获取所有当前ID的预制件，锁定序列号
            List<SceneItemBase> allitem = UIEditController.Instance.editMesh.GetAllSceneItem();
            List<SceneItemBase> sameIdItems = allitem.FindAll((v1) => {
                return v1.ID == ID;
            });


            // Two items share each number, so the count is halved with integer division: 4 same-ID
            // items give 4/2+1 = 3, and 3 items give 3/2+1 = 2.
            int newNumber = sameIdItems == null ? 1 : sameIdItems.Count / 2 + 1;




            // The twin is a new instance of the same prefab, loaded from Resources by ID; both
            // sides get the number and are linked to each other.
            SceneItemBase item = GameObject.Instantiate(Resources.Load(ID) as GameObject).GetComponent<SceneItemBase>();
            TwinItem twinItem = item as TwinItem;
            twinItem.number = newNumber;
            number = newNumber;
            otherTwinItem = twinItem;
            twinItem.otherTwinItem = this;
            item.SetPos(targetpos);
            UIEditController.Instance.editMesh.PutSceneItem(item);

            // Stores the twin's cell under metaKey as "x-y", so a twin at (3, 5) gives "3-5".
            PutItemMeta(metaKey, string.Empty + targetpos.x + "-" + targetpos.y);

        }
        else {
            UIEditController.Instance.editMesh.RemoveSceneItem(this);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 成对分配递增的数字
    /// </summary>
    /// <returns>The count.</returns>
    public override int UpdateCount() {
        int count = base.UpdateCount();
        // Pairs share a number: counts 1 and 2 give 1, and counts 3 and 4 give 2.
        int newNumber = (count - 1) / 2 + 1;
        number = newNumber;

        return newNumber;
    }
}
