/*
 * Challenge mode panel that fills a recommended-level list page by page from the server. Pressing
 * Space raises the page counter and requests that page. A non-empty reply replaces the rows; one
 * frame later the list scrolls to item 12 and the loading dialog closes. A static Instance points
 * at the most recently created panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelChallengeMode : UIPanelExtension
{
    public static XUIPanelChallengeMode Instance;
    public UIListView uIListView_Recommend;
    public UIToggleRoot uIToggleRootTitleBar;
    public UIToggleRoot uIToggleRootScreen;

    List<XUserLevelVo> list = new List<XUserLevelVo>();

    /// <summary>
    /// Starts at 0 and is raised before each request, so the first Space press asks for page 1.
    /// </summary>
    int page;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Each Space press asks for the next batch; page is sent as the page index.
            page++;
            RequestRecommendLevelData();
        }
    }
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        Instance = this;


    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
       
    }

    /// <summary>
    /// Hides the open summaries of the level rows before one opens.
    /// </summary>
    public void Init()
    {
        // GetComponentsInChildren skips inactive objects by default, so only active rows are
        // collapsed.
        foreach (XUILoadItem item in GetComponentsInChildren<XUILoadItem>())
        {
            item.goExtend.SetActive(false);
        }
    }

    private void RequestRecommendLevelData()
    {
         UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_recommend_level"), (byte[] b) =>
        {
            // A reply whose first int is 0 means there are no more levels: a dialog says so and
            // the current rows stay.
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有关卡了");
                return;
            }

            uIListView_Recommend.ClearItems();

            // A fresh message reads the reply from its start into the list field, which is reused
            // across requests.
            MessageData.CreateMessage(b).Pakcet2Object(list);

            for (int i = 0; i < list.Count; i++)
            {
                uIListView_Recommend.AddItem<XUIChallengeItem>().SetInfo(list[i]);
            }
            StartCoroutine(HTimer.FrameNext(() =>
            {
                uIListView_Recommend.MoveTo(12);
                UITipsWindow.Instance.Shut();
            }));
        }, (string e) =>
        {
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败");

        }, () =>
        {
            // The request body is the signed-in user's id, then the page.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(page);
            return messageData;
        });
    }

}
