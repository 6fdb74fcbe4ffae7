/*
 * Backpack panel that fetches the player's owned items from the server, caches them in a local
 * file and shows them in a grid filtered by category. Awake stores the instance in the static
 * interest field and starts a fetch; OnPanelCreate wires the use button and category toggles and
 * loads item definitions from the table. On each display the panel rebuilds from memory if the
 * cache file exists, and otherwise fetches again. Category 0 shows everything, while 1 to 4 filter
 * the table items by item_Type.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static BackpackGridList;

/// <summary>
/// 背包界面
/// </summary>
public class UIPanelPacksack : UIPanelExtension
{
    #region 对应UI下的对象
    //分类按钮
    public UIToggleRoot classifyUIToggleRoot;
    [SerializeField]
    UIListView backpackGridUIListView;//背包格子
    [SerializeField]
    Button useButton;
    [SerializeField]
    GameObject informationCueGameObject;
    #endregion
    #region 存数据
    //道具
    public static UIPanelPacksack interest;

    /// <summary>
    /// itemList holds item definitions from the table; itemListAll holds the owned entries with
    /// their counts.
    /// </summary>
    public List<Item> itemList = new List<Item>();
    public List<BackpackGridList> itemListAll = new List<BackpackGridList>();
    public List<Item> itemsAll = new List<Item>();
    #endregion

    public FileIO fileIO;
    public UIPanelPacksack()
    {
    }
    void Awake()
    {
        interest = this;
        DataLoading();
    }
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        useButton.onClick.AddListener(InformationCueUI);
        classifyUIToggleRoot.SetToggleSelect(index => { MessageDisplay(index); });//分类按钮的参数传回来
        backpackGridUIListView.Init();//对列表的初始化

        itemList = TableFileReader.Instance.LoadToBean<Item>();//从表格中加载物品信息
    }
    public override void OnPanelDisplay()
    {
        // fileIO is created in DataLoading's success callback, so this check relies on a fetch
        // having completed first.
        if (fileIO.HasFile("555"))
        {
            Debug.Log("已经拥有缓存");
            CreationOfItems();
            classifyUIToggleRoot.SelectToggle(classifyUIToggleRoot.GetSelectIndex());
        }
        else
        {
            Debug.Log("没有缓存向服务器索要数据");
            DataLoading();
        }
    }
    /// <summary>
    /// 分类判定
    /// </summary>
    /// <param name="index"></param>
    void MessageDisplay(int index)
    {
        // Indexes outside 0 to 4 leave the grid as it was.
        switch (index)
        {
            case 0:
                CreationOfItems();
                break;
            case 1:
                ItemType(1);
                break;
            case 2:
                ItemType(2);
                break;
            case 3:
                ItemType(3);
                break;
            case 4:
                ItemType(4);
                break;
        }
    }
    /// <summary>
    /// 创建道具
    /// </summary>
    public void CreationOfItems()
    {
        backpackGridUIListView.ClearItems();
        for (int i = 0; i < itemListAll.Count; i++)
        {
            if (itemListAll[i].num != 0)
            {
            }
        }
    }
    /// <summary>
    /// 分类道具
    /// </summary>
    /// <param name="itemType"></param>
    public void ItemType(int itemType)
    {
        backpackGridUIListView.ClearItems();

        // Owned entries are matched to definitions by an itemID equal to the definition id.
        var itemTypeList = itemList.FindAll(v => v.item_Type == itemType);
        for (int i = 0; i < itemTypeList.Count; i++)
        {
            var backpack = itemListAll.Find(v => v.itemID == itemTypeList[i].id);
            if (backpack.itemID == itemTypeList[i].id && backpack.num != 0)
            {
            }
        }
    }
    /// <summary>
    /// 添加item到Item的父物体
    /// </summary>
    /// <param name="item"></param>
    void AddItem(Item item, int number)
    {
        GameObject go = backpackGridUIListView.AddItem();
        go.SetActive(true);
        PacksackItem packsackItem = go.GetComponent<PacksackItem>();
    }
    /// <summary>
    /// 弹出道具详细信息
    /// </summary>
    public void InformationCueUI()
    {
        informationCueGameObject.SetActive(true);
    }
    /// <summary>
    /// 数据
    /// </summary>
    public void DataLoading()
    {
        backpackGridUIListView.ClearItems();
        //获取玩家拥有物品
        BerryNetObj.Instance.HttpPostBytes(
         HttpUrls.GetURL("get_user_back_props"),
         b =>
         {
             List<BackpackGridList> ownedItems = new List<BackpackGridList>();
             // The response is decoded into a fresh list, written to the cache file, then read
             // back from that file into itemListAll, so the in-memory list matches the saved
             // bytes.
             MessageData.CreateMessage(b).Pakcet2Object(ownedItems);
             fileIO = new FileIO();

             MessageData messageData = new MessageData();
             messageData.AddObject(ownedItems);
             messageData.ToDataBytes();

             fileIO.SaveFile("555", messageData.ToDataBytes());
             MessageData.CreateMessage(fileIO.ReadFile("555")).Pakcet2Object(itemListAll);
             CreationOfItems();
             // Reselecting the current category redraws the filtered view with the new data.
             classifyUIToggleRoot.SelectToggle(classifyUIToggleRoot.GetSelectIndex());
           
         },
         e =>
         {
             // Request errors are shown in a dialog; the last callback supplies the user id as the
             // request parameter.
             UITipsWindow.Instance.ShowDialog(e, true);
         },
         () =>
         {
             //断言：请求Item参数
             return XUserInfoManager.XUserInfo.id;
         });
    }
}
