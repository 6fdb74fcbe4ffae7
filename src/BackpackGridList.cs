using UnityEngine;

/// <summary>
/// One backpack slot: an item ID and how many of it are held.
/// </summary>
public class BackpackGridList
{
    /// <summary> 物品ID </summary>
    public int itemID;
    /// <summary> 数量 </summary>
    public int num;
}
