using UnityEngine;
using System;

/// <summary>
/// Serializable so the item table can be written and read as a whole.
/// </summary>
[Serializable]
public class Item
{
    //道具自增ID
    public int id;
    //名称
    public string name;
    //描述
    public string describe;
    //小图标
    public string small_Icon;
    //大图标
    public string large_Icon;
    //品质
    public int quality;
    //道具类型
    public int item_Type;
    //数量上限
    public int maximum;
    //是否可使用（0不可使用1可使用）
    public int isUseTrue;
}
