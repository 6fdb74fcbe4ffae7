using UnityEngine;
using System;

/// <summary>
/// Serializable listing; each price comes in two sets, One and Two, each with its own currency
/// type.
/// </summary>
[Serializable]
public class Shop
{
    public int id;                //物品自增id
    public int type;              //商品类型
    public int item_ID;           //道具ID
    public int quality;           //商品品质
    public int discount;          //是否折扣
    public int currency_Type_One; //货币类型1
    public int discounted_Price_One;//道具当前购价（折扣价）1
    public int original_Cost_One;   //原价1
    public int currency_Type_Two;   //货币类型2
    public int discounted_Price_Two;//道具当前购价（原价）2
    public int original_Cost_Two;   //原价2
    public int purchase_Restriction_Type;  //活动购买限制类型
    public int purchase_Restriction_Number;//活动购买限制数量
    public int start_Time;     //商店上架时间
    public int end_Time;       //商店下架时间
    public int purchase_Pattern;  //购买模式
}
