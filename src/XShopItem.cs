/*
 * Shows one shop entry and locks its buy button when the entry's id is among the purchased ids.
 * Clicking buy passes this entry to the shop panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XShopItem : MonoBehaviour
{
    [SerializeField]
    Image imageItem;
    [SerializeField]
    UIText uITextNumber,uITextMoney;
    [SerializeField]
    Button buttonBuy;
    [SerializeField]
    Text uITextBuy;
    ShopTables itemTables;

    void Start()
    {
        buttonBuy.onClick.AddListener(ButtonBuyListener);
    }

    void ButtonBuyListener()
    {
        XUIPanelShop.Instance.OpenButtonListener(0);
        XUIPanelShop.Instance.DataAssignment(itemTables);
    }

    public void SetInfo(ShopTables itemTables, List<XShopItemID> xShopItemID)
    {
        this.itemTables = itemTables;

       // List.Find returns null when no purchased id matches, which marks the item as still
       // buyable.
       XShopItemID xShopItemIDs= xShopItemID.Find((XShopItemID v) =>
       {
            if (v.id == itemTables.id)
            {
                return true;
            }
            return false;
       });

        if (xShopItemIDs!=null)
        {
            buttonBuy.interactable = false;
            uITextBuy.text = "已购买";
        }
        else
        {
            buttonBuy.interactable = true;
            uITextBuy.text = "购买";
        }

        // A count of 1 is hidden, so only stacks show a number; for example, a Number of 5 shows
        // "5".
        if (itemTables.Number == 1)
        {
            uITextNumber.text = "";
        }
        else
        {
            uITextNumber.text = itemTables.Number + "";
        }
        imageItem.sprite = XResourcesUtils.ResourcesImage(itemTables.ItemPicture);
        uITextMoney.text = ""+itemTables.ItemPrice;
    }
}
