/*
 * Plain shop item fields with no methods; the field set is identical to ItemTables.
 */
using UnityEngine;

public class ShopTables{
    public int id;//物品ID
    public int ItemType;
    public string ItemName;
    public int ItemPrice;
    public int CurrencySettlement;
    public string ItemPicture;
    public string ItemDescribe;
    public string ItemTime;
    public int Number;
}
