/*
 * Links two items as a pair through a position stored in metadata. SetPos writes this item's
 * position into the partner's metas under metaKey. OnCreateEndAll, which runs once every item
 * exists, looks up the item at the position in its own meta and links both sides. Creating or
 * drag-creating an item sets its number to the edit mesh's count of items with its ID, and the
 * partner then takes the creator's number and tip colour.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 要连接两个一样的物体。在实际场景中不一定要配对 具体需要修改
/// 1、设置好key值
/// 2、修改配对ID值
/// 3、对Twin2改名字
/// </summary>
public class TwinItem : SceneItemBase
{
    public TwinItem otherTwinItem;
    public Color tipColor;
    public string[] groupMetaKeys;
    public List<TwinItem> groupOtherTwinItems;
    public string metaKey = "Rkey";

    public override void OnCreate()
    {
        base.OnCreate();
        Statistics();
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        Statistics();
        return true;
    }

    public override void DestroyItem()
    {
        base.DestroyItem();

        // Destroying one half also removes its partner from the edit mesh.
        if (otherTwinItem != null)
        {
            UIEditController.Instance.editMesh.RemoveSceneItem(otherTwinItem);
        }
    }

    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);
        if (otherTwinItem != null)
        {
            // The position is written as x-y, so (3, 5) becomes the string 3-5, which is the key
            // OnCreateEndAll later passes to GetSceneItemOne.
            otherTwinItem.PutItemMeta(metaKey, "" + pos.x + "-" + pos.y);
        }
    }

    protected void Statistics()
    {
        UpdateCount();
    }

    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        MetaValue twinPosValue = sceneItemInfos.metas.Find(v1 => v1.tag == metaKey);
        if (twinPosValue != null)
        {
            SceneItemBase item = UIEditController.Instance.editMesh.GetSceneItemOne(twinPosValue.value + "");
            if (item != null)
            {
                if (item is TwinItem)
                {
                    this.otherTwinItem = item as TwinItem;
                    this.otherTwinItem.otherTwinItem = this;
                    this.otherTwinItem.OnOtherCreate(this);
                    this.otherTwinItem.number = this.number;
                    // A clear tip colour is treated as unset, so the partner keeps its own colour
                    // and the code texts are not refreshed.
                    if (this.tipColor != Color.clear)
                    {
                        this.otherTwinItem.tipColor = this.tipColor;
                        (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).ChangeCodeText(this.otherTwinItem);
                        (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).ChangeCodeText(this);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 当另外一个生成时
    /// </summary>
    /// <param name="twinItem"></param>
    public virtual void OnOtherCreate(TwinItem twinItem)
    {

    }

    public virtual int UpdateCount()
    {
        int count = UIEditController.Instance.editMesh.GetItemCount(ID);
        number = count;
        return count;
    }
}
