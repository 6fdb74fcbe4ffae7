/*
 * Runs the leaderboard panel with four tabs. Selecting a tab posts the tab index and user id, then
 * rebuilds the list with one XRankingItem per entry. The user's own entry is tinted grey and
 * filled by SetInfoUser, SetInfoUserNone or SetInfo according to isContain and rankingNum. Buttons
 * open and close the rules and reward overlays, and a refresh writes money_one into three text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelRanking : UIPanelExtension
{
    /// <summary>
    /// 返回（点击）
    /// </summary>
    public Button buttonReturn;
    /// <summary>
    /// 返回规格（点击）
    /// </summary>
    public Button buttonReturnOne;
    /// <summary>
    /// 返回奖励（点击）
    /// </summary>
    public Button buttonReturnTwo;
    /// <summary>
    /// 规格
    /// </summary>
    public GameObject goSpecification;
    /// <summary>
    /// 奖励
    /// </summary>
    public GameObject goAward;
    /// <summary>
    /// 排行榜规则（点击）
    /// </summary>
    public Button buttonExplain;
    /// <summary>
    /// 金币（Text）
    /// </summary>
    public UIText uITextCurrency;
    /// <summary>
    /// 金币（Text）
    /// </summary>
    public UIText uITextCurrencyOne;
    /// <summary>
    /// 金币（Text）
    /// </summary>
    public UIText uITextCurrencyTwo;
    /// <summary>
    /// 开关按钮
    /// </summary>
    public UIToggleRoot uIToggleRoot;
    /// <summary>
    /// 返回玩家全服列表
    /// </summary>
    public UIListView uIListView;

    /// <summary>
    /// Never assigned in this class, so OnPanelDisplay requests category 0.
    /// </summary>
    int category;

    public UIText uIText;


    /// <summary>
    /// 面板创建时
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonReturn.onClick.AddListener(() =>
        {
            BasePanel.Shut();
        });
        buttonReturnOne.onClick.AddListener(() => {
            goSpecification.SetActive(false);
        });
        buttonReturnTwo.onClick.AddListener(() =>
        {
            goAward.SetActive(false);
        });
        buttonExplain.onClick.AddListener(() => {
            goSpecification.SetActive(true);
        });

        // The toggle root passes the selected tab index, which is sent as the category.
        uIToggleRoot.SetToggleSelect(index => {
            ButtonRanking(index);
        });
    }



    /// <summary>
    /// 面板打开时
    /// </summary>
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        // Requests the current category first, then resets the toggle root to the first tab.
        ButtonRanking(category);


        //开关控制，初始化
        uIToggleRoot.SetToggleIndex(0);
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        uITextCurrency.text= XUserInfoManager.XUserInfo.money_one+string.Empty;
        uITextCurrencyOne.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
        uITextCurrencyTwo.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
    }

    /// <summary>
    /// 排行榜数据
    /// 通关数 挑战关卡数 排行榜
    /// </summary>
    /// <param name="category"></param>
    private void ButtonRanking(int category)
    {
        UITipsWindow.Instance.ShowDialogLoading();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("m_level_ranking"),
           //成功请求
           (b) =>
           {
               // The list is cleared before the status is checked, so a failed status leaves it
               // empty.
               uIListView.DestroyAllItems();
               XLevelRankingUserVo xLevelRankingUserVo = new XLevelRankingUserVo();

               MessageData message = MessageData.CreateMessage(b);

               // Here a status of 0 means failure, the reverse of the achievement claim reply.
               int  status= message.GetInt();
               if (status == 0)
               { 
                   UITipsWindow.Instance.ShowDialog("加载排行失败", true);
                   return;
               }
              
              // A new MessageData is created over the same bytes, so Pakcet2Object starts reading
              // from the beginning of the reply, not after the status read above.
              MessageData.CreateMessage(b).Pakcet2Object(xLevelRankingUserVo);
               for (int i = 0; i < xLevelRankingUserVo.list.Count; i++)
               {
                   Debug.Log(xLevelRankingUserVo.isContain);
                   if (xLevelRankingUserVo.list[i].uid == XUserInfoManager.XUserInfo.id)
                   {
                       Debug.Log(1111);
                   }

                   // With isContain 1, the user's entry uses SetInfoUser; a rankingNum of -1 shows
                   // the SetInfoUserNone placeholder instead.
                   if (xLevelRankingUserVo.list[i].uid == XUserInfoManager.XUserInfo.id && xLevelRankingUserVo.isContain == 1)

                   {
                       //为自己做出特殊显示
                       Debug.Log("不包含");
                       // The template item's colour is set just before each AddItem: grey for the
                       // user's own entry, white for others.
                       uIListView.listItem.GetComponent<Image>().color = Color.gray;
                       if (xLevelRankingUserVo.list[i].rankingNum == -1)
                       {
                           uIListView.AddItem<XRankingItem>().SetInfoUserNone();
                       }
                       else
                       {
                           // The tab index passed to the row comes from the toggle root, not from
                           // the category argument.
                           uIListView.AddItem<XRankingItem>().SetInfoUser(xLevelRankingUserVo.list[i], uIToggleRoot.GetSelectIndex());
                       }
                   }
                   else if (xLevelRankingUserVo.list[i].uid == XUserInfoManager.XUserInfo.id && xLevelRankingUserVo.isContain == 0)
                   {
                       //为自己做出特殊显示
                       Debug.Log("包含");
                       uIListView.listItem.GetComponent<Image>().color = Color.gray;
                       uIListView.AddItem<XRankingItem>().SetInfo(xLevelRankingUserVo.list[i], uIToggleRoot.GetSelectIndex());

                   }

                   else if (xLevelRankingUserVo.list[i].uid != XUserInfoManager.XUserInfo.id)
                   {
                       uIListView.listItem.GetComponent<Image>().color = Color.white;
                       uIListView.AddItem<XRankingItem>().SetInfo(xLevelRankingUserVo.list[i], uIToggleRoot.GetSelectIndex());
                   }
               }
               UITipsWindow.Instance.Shut();
           },
           //失败請求
           (a) =>
           {
               UITipsWindow.Instance.ShowDialog("加载排行失败", true);

           },
           //发送信息
           () =>
           {
               MessageData msg = new MessageData();
               // The request body is the category first, then the current user's id.
               msg.AddInt(category);
               msg.AddInt(XUserInfoManager.XUserInfo.id);
               return msg;
           }
       );

    }
}
