using UnityEngine;
using System;

/// <summary>
/// One drop entry, with its type and count stored as plain ints.
/// </summary>
public class DropItem
{
    /// <summary>是否使用</summary>
    public int isUse;
    /// <summary> 掉落物品id</summary>
    public int itemId;
    /// <summary> 掉落物品类型 </summary>
    public int Type;
    /// <summary> 掉落物品数量 </summary>
    public int itemNum;
}
