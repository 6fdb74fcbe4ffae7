/*
 * Shows one achievement as a list row with its name, reward count and reward icon, a claim button
 * set by a claim code, and a progress bar with "current/required" text. The progress comes from
 * one of the user's counters, chosen by the achievement's type. Clicking the button posts the user
 * id and achievement id. If the reply's status is 0, it refreshes the active window and opens the
 * reward panel with the table row's reward goods and count. SetInfo must run before any claim,
 * because the reply handler reads the table row that SetInfo stores. The achievement panel's
 * claim-all also calls ReceiveAward on each claimable row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XAchievementItem : MonoBehaviour
{
    /// <summary>
    /// 名字
    /// </summary>
    public UIText uITextName;
    /// <summary>
    /// 数量
    /// </summary>
    public UIText uITextNumber;
    /// <summary>
    ///需求数量和滑动
    /// </summary>
    public UIText uITextSlider;
    /// <summary>
    /// 进度
    /// </summary>
    public Slider slider;
    /// <summary>
    /// 领取（点击）
    /// </summary>
    public Button buttonGet;
    /// <summary>
    /// 领取状态
    /// </summary>
    public Text uITextGet;

    /// <summary>
    /// User progress counters stored by SetInfo; the type switch reads one of them to fill the
    /// progress text and slider.
    /// </summary>
    private XAchievementUserVo xAchievementUserVo;
    /// <summary>
    /// Table row stored by SetInfo; the success callback of ReceiveAward builds the AwardItem from
    /// its rewardGoods and rewardNum, so it is null until SetInfo has run.
    /// </summary>
    private AchievementTables achievementTables;
    /// <summary>
    /// 列表ID
    /// </summary>
    public int AchievementID;
    /// <summary>
    /// 状态
    /// </summary>
    public int AchievementNum;

    //奖励金币
    public Image imageAward;

    /// <summary>
    /// Shown in place of the claim button once the claim state is 2.
    /// </summary>
    public GameObject ButGoAward;
    private void Start()
    {
        // The listener is added once, and ReceiveAwardListener reads AchievementID at click time.
        // If SetInfo is called again on the same row, a click claims the newest achievement id.
        buttonGet.onClick.AddListener(ReceiveAwardListener);
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="userVo"></param>
    /// <param name="table"></param>
    /// <param name="achievementID"></param>
    /// <param name="claimState"></param>
    public void SetInfo(XAchievementUserVo userVo, AchievementTables table,int achievementID,int claimState)
    {

        AchievementID = achievementID;
        // claimState: 0 not reached, 1 claimable, 2 already claimed; any other
        // value leaves the button as it was.
        AchievementNum = claimState;
        xAchievementUserVo = userVo;
        achievementTables = table;

        //先创建
        uITextName.text = achievementTables.name;
        // Concatenating string.Empty turns the integer count into text.
        uITextNumber.text = achievementTables.rewardNum + string.Empty;

        // The reward goods id is turned into a sprite path by XUtilitys.ItemTablesSprite, and that
        // path is loaded for the icon.
        imageAward.sprite = XResourcesUtils.ResourcesImage( XUtilitys.ItemTablesSprite(achievementTables.rewardGoods));

        //设置按钮领取状态
        if (AchievementNum == 0)
        {
            buttonGet.gameObject.SetActive(true);
            // State 0 keeps the button visible but not clickable, so an achievement that has not
            // been reached cannot be claimed.
            buttonGet.interactable = false;
            uITextGet.text = "未达成";
            ButGoAward.SetActive(false);
        }
        else if (AchievementNum == 1)
        {
            buttonGet.gameObject.SetActive(true);
            buttonGet.interactable = true;
            uITextGet.text = "领取";
            ButGoAward.SetActive(false);
        }else if (AchievementNum == 2)
        {
            // State 2 hides the button, so the click handler cannot send the claim again.
            buttonGet.gameObject.SetActive(false);
            ButGoAward.SetActive(true);
        }

        
       

        /*成就类型
         1、闯关类型
         2、挑战类型
         */

        switch (achievementTables.type)
        {
            //通过数
            case 1:
                // Each case uses the same pattern with a different counter. At or above the
                // requirement, the text is clamped to "requirement/requirement" and the slider is
                // set to 1. Below it, the text shows the counter over the requirement and the
                // slider shows that ratio rounded to three decimals. A type outside 1 to 6 matches
                // no case and leaves the text and slider unchanged.
                Debug.Log("通过数：" + xAchievementUserVo.oNum);
                // Clamp example: requirement 10 and oNum 14 display "10/10" rather than "14/10".
                // With a requirement of 0, any non-negative count takes this branch, so the
                // division below never sees a zero divisor.
                if (xAchievementUserVo.oNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.oNum + "/" + achievementTables.requirement;
                    // The division is done in double before rounding. For example, oNum 7 over
                    // requirement 12 gives 0.58333…, which rounds to 0.583.
                    slider.value = (float)Math.Round((double)xAchievementUserVo.oNum / achievementTables.requirement,3);
                }
                break;
            //挑战数
            case 2:
                Debug.Log("挑战数："+ xAchievementUserVo.cNum);
                if (xAchievementUserVo.cNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.cNum + "/" + achievementTables.requirement;
                    slider.value = (float)Math.Round((double)xAchievementUserVo.cNum / achievementTables.requirement,3);
                }
                break;
            //上次数
            case 3:
                Debug.Log("上次数：" + xAchievementUserVo.uNum);
                if (xAchievementUserVo.uNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.uNum + "/" + achievementTables.requirement;
                    slider.value = (float)Math.Round((double)xAchievementUserVo.uNum / achievementTables.requirement,3);
                }
                break;
            //获得点赞数
            case 4:
                Debug.Log("获得点赞数：" + xAchievementUserVo.gpNum);
                if (xAchievementUserVo.gpNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.gpNum + "/" + achievementTables.requirement;
                    slider.value = (float)Math.Round((double)xAchievementUserVo.gpNum / achievementTables.requirement,3);
                }
                break;
            //点赞数
            case 5:
                Debug.Log("点赞数：" + xAchievementUserVo.pNum);
                if (xAchievementUserVo.pNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.pNum + "/" + achievementTables.requirement;
                    slider.value = (float)Math.Round((double)xAchievementUserVo.pNum / achievementTables.requirement,3);
                }
                break;
            //评论数
            case 6:
                Debug.Log("评论数：" + xAchievementUserVo.coNum);
                if (xAchievementUserVo.coNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.coNum + "/" + achievementTables.requirement;
                    slider.value = (float)Math.Round((double)xAchievementUserVo.coNum / achievementTables.requirement,3);
                }
                break;

        }
    }

    /// <summary>
    /// 领取奖励的配置表
    /// </summary>
    private void ReceiveAwardListener()
    {
        // Claims the achievement id stored by the last SetInfo call.
        ReceiveAward(AchievementID);
    }
    /// <summary>
    /// 成就领取奖励 achievementID 成就ID
    /// </summary>
    public void ReceiveAward(int achievementID)
    {
        UITipsWindow.Instance.ShowDialogLoading();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("receive_achievement_reward"),
          //成功请求
          (b) =>
          {
              // The first integer of the reply is a status, and 0 means the claim succeeded.
              int status = MessageData.CreateMessage(b).GetInt();
              if (status == 0)
              {
                  // The reward shown comes from the stored table row, not from the reply.
                  AwardItem awardItem = new AwardItem();
                  awardItem.id = achievementTables.rewardGoods;
                  awardItem.number = achievementTables.rewardNum;
                  HWindowManager.Instance.RefirshActiveWindow();

                  // The reward panel's close button calls XUIPanelAchievement.AllGetAward, which
                  // is how claim-all moves on to its next pending row.
                  HWindowManager.Instance.
                      GetWindow("Canvas_newMain").
                      GetChildPanelExtension<XUIPanelReceiveAward>().
                      BasePanel.
                      Display(awardItem);
                  Debug.Log("来了");
              }
              else
              {
                  UITipsWindow.Instance.ShowDialog("领取奖励失败", true);
              }
            
              // Runs after either status branch, including after the failure dialog is shown.
              UITipsWindow.Instance.Shut();

          },
          //失败請求
          (a) =>
          {

              // The failure text from the network layer is shown unchanged.
              UITipsWindow.Instance.ShowDialog(a, true);
          },
          //发送信息
          () =>
          {
              // The request body is two integers in order: the current user's id, then the
              // achievement id.
              MessageData msg = new MessageData();
              msg.AddInt(XUserInfoManager.XUserInfo.id);
              msg.AddInt(achievementID);
              return msg;
          }
      );
    }

}
