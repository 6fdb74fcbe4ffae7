/*
 * Activity panel with two tabs, daily tasks and cumulative tasks. Creation loads the item and
 * activity tables and wires up the back button and the tab callback. Each display or tab change
 * rebuilds the list: it filters activity rows by type and matches them against the task progress
 * the server returns. A refresh resyncs the user record and updates the currency text. The panel
 * publishes itself through a static field and hands the item table to every row it creates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class XUIPanelActivity : UIPanelExtension
{
    [SerializeField]
    private UIListView uIListViewActivity;//列表的数据
    [SerializeField]
    private UIToggleRoot uIToggleRootActivity;//选项卡

    [SerializeField]
    private Button buttonRtrun;//回退
    [SerializeField]
    private UIText uITextCurrency;//关卡币
    [SerializeField]
    private UIText uITextSign;//签到天数
    private int number;

    [SerializeField]
    private UIText uITextDay;//天数

    public int dayNumber;//活动排序

    /// <summary>
    /// Rows of the activity table; type 1 rows feed the daily tab and type 2 rows feed the
    /// cumulative tab.
    /// </summary>
    List<ActivityTable> activityTables = new List<ActivityTable>();

    /// <summary>
    /// 物品表的数据
    /// </summary>
    static List<ItemTables> itemTables = new List<ItemTables>();

    /// <summary>
    /// 活动的类
    /// </summary>
    public static XUIPanelActivity instance;

    [SerializeField]
    private GameObject npc;

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        //刷新界面
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // Reloads the user record so the currency reflects the server; a reply whose first int is
        // 1 leaves the old record.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"), (byte[] b) =>
        {
            XUserInfoData user = new XUserInfoData();
            if (MessageData.CreateMessage(b).GetInt() == 1)
            {
                UITipsWindow.Instance.Shut();
                return;
            }
            // A fresh message is built from the same bytes, so the user record is filled from the
            // start of the reply.
            MessageData.CreateMessage(b).Pakcet2Object(user);
            XUserInfoManager.XUserInfo = user;
            uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
            UITipsWindow.Instance.Shut();

        }, (string e) =>
        {
            // On a failed request the loading dialog closes with no message, and the currency text
            // keeps its old value.
            UITipsWindow.Instance.CloseDialogLoading();

        }, () =>
        {
            // The request body is the stored "userID" value parsed as an int, so a non-numeric
            // value throws here.
            return int.Parse(XUserInfoManager.GetUserData("userID"));
        });
    }

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // itemTables is static, so every panel instance shares the list loaded by the latest
        // creation.
        itemTables = TableFileReader.Instance.LoadToBean<ItemTables>(null);
        instance = this;
        uITextSign.gameObject.SetActive(false);
        activityTables = TableFileReader.Instance.LoadToBean<ActivityTable>(null);
        buttonRtrun.onClick.AddListener(() => {

            //退出回到第一张界面
            BasePanel.Shut();
        });

        //选项卡选择
        uIToggleRootActivity.SetToggleSelect((index) =>
        {
            ActivityNumber(index);
        });
    }

    /// <summary>
    /// 活动数字
    /// </summary>
    /// <param name="tabIndex"></param>
    void ActivityNumber(int tabIndex)
    {
        uITextSign.gameObject.SetActive(false);
      
        // Index 0 loads daily tasks and 1 loads cumulative ones; any other index only hides the
        // sign-in text.
        switch (tabIndex)
        {
            //每日活动
            case 0:
                Everyday();
                break;
            //累计活动
            case 1:
                Accumulative();
                break;
        }
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        npc.SetActive(true);
        // Re-applying the current tab index and rebuilding its list means each display fetches
        // fresh task progress instead of showing the previous rows.
        uIToggleRootActivity.SetToggleIndex(uIToggleRootActivity.GetSelectIndex());
        ActivityNumber(uIToggleRootActivity.GetSelectIndex());
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
        npc.SetActive(false);
    }

    /// <summary>
    /// 每日活动
    /// </summary>
    void Everyday()
    {
        uITextDay.gameObject.SetActive(false);
       
        
        List<ActivityTable>taskList=new List<ActivityTable>();
       
        
        // Keeps the type 1 rows in table order; the list rows later follow this order, not the
        // server's.
        for (int i = 0; i < activityTables.Count; i++)
        {
            if (activityTables[i].type == 1)
            {
                taskList.Add(activityTables[i]);
            }
        }
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_every_day_task_info"), (byte[] b) =>
        {
           
            XEveryDayTaskVo everyDayTaskVo = new XEveryDayTaskVo();
            MessageData.CreateMessage(b).Pakcet2Object(everyDayTaskVo);
            uIListViewActivity.ClearItems();

            // For each daily task, one row is added per server entry with the same labelId. A task
            // missing from the reply gets no row, and a labelId the server lists twice gets two
            // rows.
            for (int i = 0; i < taskList.Count; i++)
            {
               
                if (everyDayTaskVo.list.Find(v => v.labelId == taskList[i].id) != null)
                {
                    for (int j = 0; j < everyDayTaskVo.list.Count; j++)
                    {
                        if (taskList[i].id == everyDayTaskVo.list[j].labelId)
                        {
                            Debug.LogError("来了几次");
                            int id = everyDayTaskVo.list[j].labelId;
                            int labelNum = everyDayTaskVo.list[j].labelNum;
                            // Each row gets the table row, the server's labelId and labelNum, the
                            // whole reply and the shared item table.
                            uIListViewActivity.AddItem<XActivityItem>().SetInfoEveryday(taskList[i], id,labelNum,everyDayTaskVo, itemTables);
                        }
                    }
                }

            }
            UITipsWindow.Instance.Shut();

        }, (string e) =>
        {
            UITipsWindow.Instance.ShowDialog(e);

        }, () =>
        {
            // The request body is only the signed-in user's id.
            return XUserInfoManager.XUserInfo.id;
        });
    }
    /// <summary>
    /// 累计活动
    /// </summary>
    void Accumulative()
    {
        uITextDay.gameObject.SetActive(false);
        List<ActivityTable> taskList = new List<ActivityTable>();

       
        for (int i = 0; i < activityTables.Count; i++)
        {
            // Cumulative tasks are the type 2 rows, filtered in the same way as the daily ones.
            if (activityTables[i].type == 2)
            {
                taskList.Add(activityTables[i]);
            }
        }
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        // The reply is matched exactly as in Everyday, but rows are filled through
        // SetInfoAccumulative.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_every_day_task_info"), (byte[] b) =>
        {

            XEveryDayTaskVo everyDayTaskVo = new XEveryDayTaskVo();
            MessageData.CreateMessage(b).Pakcet2Object(everyDayTaskVo);
            uIListViewActivity.ClearItems();

            for (int i = 0; i < taskList.Count; i++)
            {
                if (everyDayTaskVo.list.Find(v => v.labelId == taskList[i].id) != null)
                {
                    for (int j = 0; j < everyDayTaskVo.list.Count; j++)
                    {
                        if (taskList[i].id == everyDayTaskVo.list[j].labelId)
                        {
                            int id = everyDayTaskVo.list[j].labelId;
                            int labelNum = everyDayTaskVo.list[j].labelNum;
                            uIListViewActivity.AddItem<XActivityItem>().SetInfoAccumulative(taskList[i], id, labelNum, everyDayTaskVo,itemTables);
                        }
                    }
                }
            }
            UITipsWindow.Instance.Shut();

        }, (string e) =>
        {
            UITipsWindow.Instance.ShowDialog(e);

        }, () =>
        {
            return XUserInfoManager.XUserInfo.id;
        });
    }
}
