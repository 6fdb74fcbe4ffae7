/*
 * Adventure panel that lists the official levels from the adventure table. Each refresh resyncs
 * the user record and rebuilds the list, adding a header row whenever the Plot value changes. It
 * then unlocks rows up to the user's official level count, scrolls there and updates the currency
 * text. Display runs the same refresh, and shutting the panel hides the NPC.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class XUIPanelAdventure : UIPanelExtension
{
    [SerializeField]
    private Button buttonRetrun;

    public UIText uITextCurrency;
    public UIListView uIListView;
    public GameObject gameObjectOne;
    public GameObject gameObjectTwo;

    [SerializeField]
    private GameObject npc;

    List<AdventureTables> adventureTables = new List<AdventureTables>();
    //使用剧情表格

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonRetrun.onClick.AddListener(() =>
        {
            BasePanel.Shut();
        });
        adventureTables= TableFileReader.Instance.LoadToBean<AdventureTables>(null);
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        npc.SetActive(true);
        // Opened by Display alone (the guide's last step, the main menu), the list fills as on a refresh.
        OnPanelRefersh();
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
        npc.SetActive(false);
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();

        UITipsWindow.Instance.ShowDialogLoading("正在加载官方关卡");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"), (byte[] b) =>
        {

            //销毁原来的条目
            uIListView.DestroyAllItems();

            XUserInfoData user = new XUserInfoData();
            // The old rows are already destroyed by this point, so a reply starting with 1 leaves
            // the list empty behind the failure dialog.
            if (MessageData.CreateMessage(b).GetInt() == 1)
            {
                UITipsWindow.Instance.ShowDialog("同步用户数据失败", true);
                return;
            }
            //刷新金币数量
            MessageData.CreateMessage(b).Pakcet2Object(user);
            XUserInfoManager.XUserInfo = user;

            //获取关数
            int levnum = XUserInfoManager.XUserInfo.officialNum;
            Debug.Log(levnum);
            // The count is capped at 16, so an officialNum of 20 unlocks rows as if it were 16.
            if (levnum>=17)
            {
                levnum = 16;
            }

            //填充内容
            for (int i = 0; i < this.adventureTables.Count; i++)
            {
                if (i == 0)
                {
                    uIListView.listItem = gameObjectOne;
                    // SetInfo gets a 1-based level number, i + 1, along with the table row.
                    uIListView.AddItem<XUIAdventureItem>().SetInfo(i + 1, this.adventureTables[i]);
                }
                else if (this.adventureTables[i].Plot == this.adventureTables[i - 1].Plot)
                {
                    uIListView.listItem = gameObjectOne;
                    uIListView.AddItem<XUIAdventureItem>().SetInfo(i + 1, this.adventureTables[i]);
                }
                else
                {
                    // A change of Plot first adds a header. Its UIText_Flag is set on the
                    // gameObjectTwo template from the new Plot through NumberConversion before
                    // AddItem. The template then switches back to gameObjectOne for the level row.
                    uIListView.listItem = gameObjectTwo;
                    uIListView.listItem.transform.Find("UIText_Flag").GetComponent<UIText>().text = XUtilitys.NumberConversion(adventureTables[i].Plot);

                    uIListView.AddItem();
                    uIListView.listItem = gameObjectOne;
                    uIListView.AddItem<XUIAdventureItem>().SetInfo(i + 1, this.adventureTables[i]);
                }
            }

            //处理OK的关卡按钮是否可以点击
            for (int i = 0; i < levnum + 1; i++)
            {
                // Items without an Image_BG child do not count as levels: each one raises levnum,
                // which also widens the loop bound. With Plots 1,1,2 and levnum 2, the items are
                // row, row, header, row. The header at index 2 lifts levnum to 3, so index 3 is
                // unlocked too and the list moves to item 3.
                if (uIListView.GetItem(i).transform.Find("Image_BG") != null)
                {
                    uIListView.GetItem(i).transform.Find("Image_BG").gameObject.SetActive(true);
                    uIListView.GetItem(i).GetComponentInChildren<Button>().interactable = true;
                }
                else
                {
                    levnum = levnum + 1;
                }
            }
            Debug.Log(levnum);
            uIListView.MoveTo(levnum);
            //更新金币
            uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
            UITipsWindow.Instance.Shut();

        }, (string e) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
        }, () =>
        {
            // The request body is the stored "userID" parsed as an int.
            return int.Parse(XUserInfoManager.GetUserData("userID"));
        });
    }
}
