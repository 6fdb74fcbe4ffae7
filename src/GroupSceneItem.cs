using UnityEngine;

/// <summary>
/// A twin item with a group of partners: each partner's cell is kept under one of groupMetaKeys, the group is
/// rebuilt from them when the level loads, and it is deleted with the item.
/// </summary>
public class GroupSceneItem : TwinItem
{
    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        groupOtherTwinItems.Clear();
        if (sceneItemInfos.metas == null)
        {
            return;
        }
        foreach (string key in groupMetaKeys)
        {
            MetaValue meta = sceneItemInfos.metas.Find(v => v.tag == key);
            TwinItem item = meta == null ? null : EditMesh.Instance.GetSceneItemOne(meta.value) as TwinItem;
            if (item != null)
            {
                item.otherTwinItem = this;
                item.number = number;
                groupOtherTwinItems.Add(item);
            }
        }
    }

    public override void DestroyItem()
    {
        base.DestroyItem();
        foreach (TwinItem item in groupOtherTwinItems.ToArray())
        {
            if (item != null)
            {
                EditMesh.Instance.RemoveSceneItem(item);
            }
        }
        groupOtherTwinItems.Clear();
    }
}
