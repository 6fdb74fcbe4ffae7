/*
 * Plain goods fields for a shop entry (name, type, description, price, count, image).
 */
using UnityEngine;

public class XShop {
    public int id;
    public string goodsName;
    public int goodsType;
    public string goodsDescribe;
    public int goodsPrice;
    public int goodsNum;
    public string goodsImg;
    
}
