/*
 * Runs the achievement panel. On each refresh it posts the user id and rebuilds the list with one
 * XAchievementItem for every table row that has a matching entry in the reply. It also sets the
 * point total text and slider. Table rows are loaded once when the panel is created. Claim-all
 * collects the rows in state 1 into XAI and claims them one at a time from the end of the list.
 * Each claim opens the reward panel, and that panel's close button calls AllGetAward again, so the
 * next claim waits for the previous reward to be closed. Instance is set on creation so the reward
 * panel can reach this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelAchievement : UIPanelExtension
{

    /// <summary>
    /// 宝箱领取（点）
    /// </summary>
    public Button buttonAward;
    /// <summary>
    /// 达成总量
    /// </summary>
    public UIText uITextPointNum;
    /// <summary>
    ///成就列表
    /// </summary>
    public UIListView uIListViewItem;

    /// <summary>
    /// Rows from the achievement table file, loaded once in OnPanelCreate; their order sets the
    /// order of the list.
    /// </summary>
    List<AchievementTables> achievementTables = new List<AchievementTables>();

    int num = 1;
    XAchievementUserVo xAchievementUserVo;
    /// <summary>
    /// 成就达成进度
    /// </summary>
    public Slider sliderAward;
    /// <summary>
    /// 兑换劵（Text）
    /// </summary>
    public UIText uITextCurrency;
    /// <summary>
    /// 返回（点）
    /// </summary>
    public Button buttonReturn;
    /// <summary>
    /// 全部领取（点）
    /// </summary>
    public Button buttonAllGetAward;
    /// <summary>
    /// 成就title
    /// </summary>
    private int numberID;
    /// <summary>
    /// 完成数
    /// </summary>
    private int numberLabelNum;
    /// <summary>
    /// 计数
    /// </summary>
    int countNumber;
    /// <summary>
    /// 是否全部领取了
    /// </summary>
    bool isStart;

    /// <summary>
    /// Set to the panel in OnPanelCreate; XUIPanelReceiveAward calls AllGetAward through it.
    /// </summary>
    public static XUIPanelAchievement Instance;
    //全部领取
    bool isGet;


    /// <summary>
    /// 面板创建时
    /// 该方法只会被调用一次
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        Instance = this;
        buttonAllGetAward.onClick.AddListener(ButtonAllGetAward);
        buttonAward.onClick.AddListener(PointTreasure);
        achievementTables = TableFileReader.Instance.LoadToBean<AchievementTables>();
        buttonReturn.onClick.AddListener(() => {
            BasePanel.Shut();
        });

    }


    public void ButtonAllGetAward()
    {
        
        // Cleared first so rows left over from an unfinished earlier claim-all are not claimed
        // again.
        XAI.Clear();
        isGet = true;

        //获取全部数据
        for (int i = 0; i < uIListViewItem.GetLength(); i++)
        {
            XAchievementItem xai = uIListViewItem.GetItem(i).GetComponent<XAchievementItem>();
            // Only rows in state 1 (claimable) are queued.
            if (xai.AchievementNum == 1)
            {
                XAI.Add(xai);
            }
        }
        AllGetAward();
    }
    /// <summary>
    /// HideInInspector keeps this public queue out of the Inspector. Pending rows are taken from
    /// the end, one per call to AllGetAward.
    /// </summary>
    [HideInInspector]
    public List<XAchievementItem> XAI = new List<XAchievementItem>();
    //全部领取
    public void AllGetAward()
    {
        // isGet stops a reward-panel close from doing anything when no claim-all is running. For
        // example, with three claimable rows, the button claims the last one, each of the next two
        // closes claims another, and the fourth close finds the queue empty and shows "领取完成".
        if (XAI.Count != 0 && isGet)
        {
            Debug.Log(XAI.Count-1);
            XAI[XAI.Count - 1].ReceiveAward(XAI[XAI.Count - 1].AchievementID);
            XAI.Remove(XAI[XAI.Count - 1]);
        }
        else if(isGet && XAI.Count == 0)
        {
            UITipsWindow.Instance.ShowDialog("领取完成",true);
            isGet = false;
        }
    }


    /// <summary>
    /// 面板打开时
    /// </summary>
    /// <param name="data"></param>
    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);

    }
    /// <summary>
    /// 刷新
    /// </summary>
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        uITextCurrency.text = XUserInfoManager.XUserInfo.money_one+string.Empty;
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_user_achievement_info"),
            //成功请求
            (b) =>
            {
                // The list is destroyed only once the reply arrives, so the old rows stay visible
                // while the request is pending.
                uIListViewItem.DestroyAllItems();
              
                XAchievementUserVo xAchievementUserVo = new XAchievementUserVo();
                MessageData.CreateMessage(b).Pakcet2Object(xAchievementUserVo);

                // The chest button is clickable only when the earned points equal the total
                // points.
                if (xAchievementUserVo.pointNum == xAchievementUserVo.allPointNum)
                {
                    buttonAward.interactable = true;
                }
                else
                {
                    buttonAward.interactable = false;
                }


                // Table rows with no matching entry in the reply are skipped. A table row with
                // several reply entries of the same labelId gets one list item per entry.
                for (int i = 0; i < achievementTables.Count; i++)
                {
           
                    xAchievementUserVo.list.Find(v => {
                        return v.labelId == achievementTables[i].id;
                    });

                    if (xAchievementUserVo.list.Find(v => {
                        return v.labelId == achievementTables[i].id;
                    }) != null)
                    {

                        for (int j = 0; j < xAchievementUserVo.list.Count; j++)
                        {

                            if (achievementTables[i].id == xAchievementUserVo.list[j].labelId)
                            {
                                numberID = xAchievementUserVo.list[j].labelId;

                                numberLabelNum = xAchievementUserVo.list[j].labelNum;

                                // The entry's labelNum is passed as the claim state (0 not
                                // reached, 1 claimable, 2 claimed).
                                uIListViewItem.AddItem<XAchievementItem>().SetInfo(xAchievementUserVo,achievementTables[i], numberID, numberLabelNum);
                            }
                        }
                    }

                    
                }

                uITextPointNum.text = xAchievementUserVo.pointNum + "/" + xAchievementUserVo.allPointNum;
                // For example, pointNum 3 and allPointNum 8 set the slider to 0.375.
                sliderAward.value = (float)Math.Round((double)xAchievementUserVo.pointNum / xAchievementUserVo.allPointNum,3);
                UITipsWindow.Instance.Shut();


            },

            //失败請求
            (a) =>
            {

                UITipsWindow.Instance.ShowDialog("加载成就失败", true);
            },
            //发送信息
            () =>
            {
                // The request body is the user id itself rather than a MessageData.
                return XUserInfoManager.XUserInfo.id;
            }
        );
    }


    /// <summary>
    ///宝箱领取
    /// </summary>
    void PointTreasure()
    {
        // The chest button only shows a dialog and sends no request.
        UITipsWindow.Instance.ShowDialog("什么都没有", true);
    }
}
