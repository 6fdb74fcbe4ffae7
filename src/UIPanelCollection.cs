/*
 * Shows an item collection by tab. Choosing a tab rebuilds the list view from ChartManager item
 * info. Clicking an item, or opening a non-empty tab, fills the preview image, title and
 * description and moves the highlight to that item. currentItem tracks the highlighted entry, so
 * only one entry is lit at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelCollection : UIPanelExtension
{
    public UIListView list;
    public UIToggleRoot toggleRoot;
    public Image preview;
    public Text textTitle;
    public Text textDescript;

    private CollectionItem currentItem;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        toggleRoot.SetToggleSelect(OnToggleSelect);
        list.Init();
    }

    public void OnToggleSelect(int index)
    {

        list.ClearItems();
        // Tab 0 lists every item whose type is not 0, and any other tab lists items whose type
        // equals the tab index. For example, tab 2 shows type 2.
        List<ItemInfo> itemInfos = index == 0 ? ChartManager.Instance.GetItemInfo().FindAll(v => v.type != 0) : ChartManager.Instance.GetItemInfo().FindAll(v => v.type == index);
        Debug.Log(itemInfos.Count);
        for (int i = 0; i < itemInfos.Count; i++)
        {
            GameObject item = list.AddItem();
            // The icon goes on the item's second child, which the click handler reads back for the
            // preview.
            item.transform.GetChild(1).GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(itemInfos[i].texture, "Texture/2019/"+itemInfos[i].texture);
            item.GetComponent<CollectionItem>().itenID = itemInfos[i].itemID;
            SetButtonEvent(item.GetComponent<Button>(), itemInfos[i].itemID);
        }
        // The preview reads the first entry; a tab with no items keeps the last preview.
        if (itemInfos.Count == 0)
        {
            return;
        }
        preview.sprite = AssetManager.Instance.LoadSprite(itemInfos[0].texture, "Texture/2019/" + itemInfos[0].texture);
        textTitle.text = itemInfos[0].itemName;
        textDescript.text = itemInfos[0].itemDes;
        // The old highlight is turned off before the first entry takes it.
        if(currentItem!=null)
        currentItem.hightline.SetActive(false);
        currentItem = list.GetItem(0).GetComponent<CollectionItem>();
        currentItem.hightline.SetActive(true);
    }
    public void SetButtonEvent(Button btn,string id)
    {
        btn.onClick.RemoveAllListeners();
        // The preview reuses the sprite already set on the item instead of loading it again. The
        // title and description are looked up by id on each click.
        btn.onClick.AddListener(() => { preview.sprite = btn.transform.GetChild(1).GetComponent<Image>().sprite;
            textTitle.text = ChartManager.Instance.GetItemInfoByID(id).itemName;
            textDescript.text = ChartManager.Instance.GetItemInfoByID(id).itemDes;
            if (currentItem != null)
                currentItem.hightline.SetActive(false);
            currentItem = btn.GetComponent<CollectionItem>();
            currentItem.hightline.SetActive(true);
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // Opens on tab 0 at every display.
        toggleRoot.SelectToggle(0);
    }
}
