/*
 * Shop panel with three tabs. Each tab index maps to a shop ItemType by adding 2, so tabs 0, 1 and
 * 2 show types 2, 3 and 4. The shop table is read once when the panel is created. Each list
 * rebuild filters that table and hands every row the shared list of owned item ids, which a
 * refresh fills from the server. Rows pass the chosen item to DataAssignment, which fills the buy
 * popup. The popup's buy button posts the purchase. On success the purchase updates the owned list
 * and cached currency, shows the award and logs an analytics purchase event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JAnalytics;

public class XUIPanelShop : UIPanelExtension
{
    [SerializeField]
    private UIText uITextCurrency;

    [SerializeField]
    private Button buttonRetrun;

    [SerializeField]
    private UIToggleRoot uIToggleRootShop;

    [SerializeField]
    private UIListView uIListViewShop;
    [SerializeField]
    private GameObject goBuyItem;

    [SerializeField]
    private Button buttonRetrunOne;

    [SerializeField]
    private UIText uITextCurrencyOne;

    [SerializeField]
    private Button buttonCancelOne;

    [SerializeField]
    private Button buttonBuyOne;

    [SerializeField]
    private GameObject goHint;

    [SerializeField]
    private Button buttonRetrunTwo;

    [SerializeField]
    private UIText uITextCurrencyTwo;

    [SerializeField]
    private Button buttonCancelTwo;

    [SerializeField]
    private Button buttonBuyTwo;

    [HideInInspector]
    public static XUIPanelShop Instance;

    [SerializeField]
    private Image image;

    [SerializeField]
    private UIText uITextItemName;
    [SerializeField]
    private UIText uITextMoney;

    /// <summary>
    /// 商城表数据
    /// </summary>
    private List<ShopTables> itemTables = new List<ShopTables>();
    /// <summary>
    /// 玩家拥有的物品集合
    /// </summary>
    private List<XShopItemID> xShopItemID = new List<XShopItemID>();

    /// <summary>
    /// Set to 0 after a successful purchase and to -1 when the server refuses one. This class never
    /// reads it.
    /// </summary>
    public int number = -1;

    /// <summary>
    /// 正在购买的物品
    /// </summary>
    private ShopTables item = new ShopTables();

    [SerializeField]
    private GameObject npc;

    /// <summary>
    /// Keeps its last value between purchases. A purchase whose ItemType is not 2, 3 or 4 is
    /// therefore logged with the previous purchase's type, or with the initial value.
    /// </summary>
    private string purchaseGoodsType = "其他";

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        Instance = this;
        // The table is loaded once here, and every later tab switch only filters this in-memory
        // list.
        itemTables = TableFileReader.Instance.LoadToBean<ShopTables>();
        buttonRetrunOne.onClick.AddListener(() =>{

            CancelButtonListener(0);
        });
        buttonCancelOne.onClick.AddListener(() =>{

            CancelButtonListener(0);
        });
        buttonBuyOne.onClick.AddListener(()=> {

            DataRequest();
        });

        buttonRetrun.onClick.AddListener(() =>{
            BasePanel.Shut();
        });
        // Each tab change rebuilds the list for the newly selected tab.
        uIToggleRootShop.SetToggleSelect(index =>
        {
            UIToggleRootShop(index);
        });

    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        UIToggleRootShop(uIToggleRootShop.GetSelectIndex());
        npc.SetActive(true);

    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
        npc.SetActive(false);
    }

    /// <summary>
    /// 物品获取
    /// </summary>
    private void ItemAdd()
    {
        UITipsWindow.Instance.ShowDialogLoading("正在加载商城物品");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("buyed_goods"), (b) =>
        {
            MessageData.CreateMessage(b).Pakcet2Object(xShopItemID);
            UITipsWindow.Instance.Shut();

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            return messageData;
        });
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        // Starts the owned-items request. The rows are rebuilt a frame later, independently of
        // when the reply arrives.
        ItemAdd();
        uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
        uITextCurrencyOne.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
        // Deferred by one frame, then rebuilds the current tab using the same index + 2 mapping as
        // UIToggleRootShop.
        StartCoroutine(HTimer.FrameNext(() => { DataRequest(uIToggleRootShop.GetSelectIndex() + 2); }));
    }



    /// <summary>
    /// 分页数据请求
    /// </summary>
    private void UIToggleRootShop(int tabIndex)
    {

        // Indices outside 0 to 2 match no case, so the list keeps its current rows.
        switch (tabIndex)
        {
            case 0:
                DataRequest(2);
                break;

            case 1:
                DataRequest(3);
                break;

            case 2:
                DataRequest(4);
                break;
        }


    }
    /// <summary>
    /// 商店数据
    /// </summary>
    /// <param name="itemType"></param>
    private void DataRequest(int itemType)
    {
        // For example, tab 1 calls DataRequest(3). That clears the list and adds one XShopItem per
        // table entry whose ItemType is 3.
        uIListViewShop.ClearItems();
        List<ShopTables> shopTables = itemTables.FindAll(v => v.ItemType == itemType);

        for (int i = 0; i < shopTables.Count; i++)
        {
            // Every row gets the same xShopItemID list instance rather than its own copy.
            uIListViewShop.AddItem<XShopItem>().SetInfo(shopTables[i], xShopItemID);
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void CancelButtonListener(int popup)
    {
        // Popup 0 is the buy dialog and popup 1 is the hint. Any other value hides nothing.
        switch (popup)
        {
            case 0:
                goBuyItem.SetActive(false);
                break;

            case 1:
                goHint.SetActive(false);
                break;
        }
    }

    /// <summary>  
    /// 打开匹配的面板
    /// </summary>
    /// <param name="popup"></param>
    public void OpenButtonListener(int popup)
    {
        // The buy popup is hidden first, so popup 1 ends with the buy popup hidden and nothing
        // else shown.
        goBuyItem.SetActive(false);
        Debug.Log(popup);
        switch (popup)
        {
            case 0:
                goBuyItem.SetActive(true);
                Debug.Log("来了");
                break;
            case 1:

                break;
        }
    }


    /// <summary>
    /// 数据填充
    /// </summary>
    /// <param name="itemTables"></param>
    public void DataAssignment(ShopTables itemTables)
    {
        // Remembers the item so the parameterless DataRequest knows what to buy.
        item = itemTables;
        image.sprite = XResourcesUtils.ResourcesImage(item.ItemPicture);
        uITextItemName.text = item.ItemName;
        uITextMoney.text =" X " + item.ItemPrice ;

        // Buying is allowed only when the price does not exceed the cached money. A price of 50
        // with 30 money disables the button, and 50 with 50 enables it.
        if(item.ItemPrice > XUserInfoManager.XUserInfo.money_one)
        {
            buttonBuyOne.interactable = false;
        }
        else
        {
            buttonBuyOne.interactable = true;
        }
    }


    /// <summary>
    /// 购买请求
    /// </summary>
    public void DataRequest()
    {
        UITipsWindow.Instance.ShowDialogLoading("正在购买商城物品");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("buy_goods"), (b) =>
        {
            Debug.Log(MessageData.CreateMessage(b).GetInt());
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                // Adds the id locally so rebuilt rows treat the item as owned without refetching
                // the owned list.
                xShopItemID.Add(new XShopItemID { id = item.id });
                DataRequest(uIToggleRootShop.GetSelectIndex() + 2);
                AwardItem awardItem = new AwardItem();
                awardItem.id = item.id;
                awardItem.number = item.Number;

                XUIPanelReceiveAward xUIPanelReceiveAward = HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>();
                xUIPanelReceiveAward.BasePanel.Display(awardItem);
                number = 0;
                CancelButtonListener(0);
                // Deducts the price from the cached money before the window refresh, so currency
                // labels show the new balance.
                XUserInfoManager.XUserInfo.money_one = XUserInfoManager.XUserInfo.money_one - item.ItemPrice;
                HWindowManager.Instance.RefirshActiveWindow();
                UIToggleRootShop(uIToggleRootShop.GetSelectIndex());

                //物品类型
                switch (item.ItemType)
                {
                    case 2:
                        purchaseGoodsType = "角色";
                        break;
                    case 3:
                        purchaseGoodsType = "头像框";
                        break;
                    case 4:
                        purchaseGoodsType = "皮肤";
                        break;
                }
                
                //购买物品记录
                PurchaseEvent PurchaseEvent = new PurchaseEvent(
                    (item.id + string.Empty),
                    item.ItemName,
                    (double)item.ItemPrice,
                     true, //成功交易
                    Currency.CNY, //币种
                    purchaseGoodsType,  //物品类型
                    item.Number //物品数量
                    );


                PurchaseEvent.addKeyValue("1", "a");
                JAnalyticsBinding.OnEvent(PurchaseEvent);
                // Only the success branch closes the loading dialog here. The failure branches
                // replace it with a message dialog.
                UITipsWindow.Instance.Shut();
            }
            else if (MessageData.CreateMessage(b).GetInt() == 1)
            {
                number = -1;
                UITipsWindow.Instance.ShowDialog("你已经拥有这个物品了，不能再次购买", true);
            }
            else if (MessageData.CreateMessage(b).GetInt() == 2)
            {
                number = -1;
                UITipsWindow.Instance.ShowDialog("你的结晶不足", true);
                // After a status 2 reply this only hides the buy popup.
                OpenButtonListener(1);
            }

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(item.id);
            return messageData;
        });
    }

}
