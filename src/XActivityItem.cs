/*
 * Fills one row of the activity list in one of three forms and sends the claim for it.
 * SetInfoSevenDays shows a sign-in button that posts to the seven-day sign-in endpoint.
 * SetInfoEveryday and SetInfoAccumulative show a reward button whose label and state come from
 * num, and its request posts the task ID. The fields activityTables, numMoney and ID are filled by
 * the SetInfo methods and read later by the request callbacks, so a row must be set up before its
 * buttons are clicked. A successful claim opens the reward panel through AwardItemCtrl and
 * refreshes the active window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XActivityItem : MonoBehaviour
{
    [SerializeField]
    UIText uITextName,uITextTime,uITextAward,UIText;
    [SerializeField]
    Image imageAward;
    [SerializeField]
    Button buttonGetAward, buttonAward,buttonLeave;
    [SerializeField]
    Text textButton, textButtonAward;
    [SerializeField]
    GameObject goShare;

    /// <summary>
    /// This row's activity record. AwardItemCtrl reads it to build the reward shown after a
    /// successful claim.
    /// </summary>
    ActivityTable activityTables;

    /// <summary>
    /// numMoney is the reward amount added to the player's money after a daily claim. ID is the
    /// task id sent in that claim's request.
    /// </summary>
    int numMoney,ID;
    void Start()
    {

        // These listeners are added once in Start, while the SetInfo methods may run many times,
        // so these two buttons do not collect extra handlers. The leave button is reset per setup
        // further down instead.
        buttonGetAward.onClick.AddListener(() => 
        {
            DataRequest();
        });

        buttonAward.onClick.AddListener(() =>
        {
            DataRequestAward();
        });
    }

    void DataRequestAward()
    {
        UITipsWindow.Instance.ShowDialogLoading("正在领取奖励");
        // The request body is the user id and then ID. A first int of 0 means the reward was
        // granted; any other value only closes the loading tip.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("recive_every_day_task"), (bytes) =>
        {
            MessageData messageData = MessageData.CreateMessage(bytes);

            if (messageData.GetInt() == 0)
            {
                // AwardItemCtrl runs before the money update because it also sets numMoney from
                // the current table. This keeps the amount added equal to the reward shown: for
                // example, a RewardNumber of 50 adds 50 to money_one.
                AwardItemCtrl();
                Debug.Log("来了");
                // The button is locked and relabelled to the same claimed state that
                // SetInfoEveryday shows for num 2, without waiting for a fresh list from the
                // server.
                buttonAward.interactable = false;
                textButtonAward.text = "已领取";
                XUserInfoManager.XUserInfo.money_one += numMoney;
                // The refresh is requested after money_one changes, so open windows can redraw
                // from the new value.
                HWindowManager.Instance.RefirshActiveWindow();

            }
            else if (MessageData.CreateMessage(bytes).GetInt() == 1)
            {
                UITipsWindow.Instance.Shut();
                return;
            }

            UITipsWindow.Instance.Shut();
        }, (error) =>
        {
            UITipsWindow.Instance.ShowDialog(error, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(ID);
            return messageData;
        });
    }


    public void SetInfoSevenDays(ActivityTable activityTables, int num,List<ItemTables> itemTables)
    {
        // The loop keeps scanning after a match, so if several items share the reward id, the last
        // one's name is shown. With no match, the name text keeps its previous value.
        for (int i = 0; i < itemTables.Count; i++)
        {
            if (itemTables[i].id == activityTables.RewardItemsID)
            {
                UIText.text = itemTables[i].ItemName;
            }
        }

        // Sign-in rows use only buttonGetAward. The reward button is hidden, and the sign-in
        // button's interactable state is left as it was.
        buttonGetAward.gameObject.SetActive(true);
        buttonAward.gameObject.SetActive(false);

        this.activityTables = activityTables;
        uITextName.text = activityTables.name;
        uITextTime.gameObject.SetActive(false);
        // The icon comes from the reward item id. The amount text reads like "X10" for a
        // RewardNumber of 10.
        imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(activityTables.RewardItemsID));
        uITextAward.text = "X" +activityTables.RewardNumber + "";
        textButton.text = "签到";
    }

    public void SetInfoEveryday(ActivityTable activityTables, int id, int num, XEveryDayTaskVo xEveryDayTaskVo,List<ItemTables> itemTables)
    {
        this.activityTables = activityTables;
        numMoney = activityTables.RewardNumber;

        for (int i = 0; i < itemTables.Count; i++)
        {
            if (itemTables[i].id == activityTables.RewardItemsID)
            {
                UIText.text = itemTables[i].ItemName;
            }
        }

        buttonLeave.gameObject.SetActive(true);
        buttonGetAward.gameObject.SetActive(false);
        buttonAward.gameObject.SetActive(true);

        ID = id;
        Debug.Log(num);

        // num encodes the claim state: 1 means it can be claimed, 2 means it was already claimed,
        // and any other value means the goal is not reached. Only 1 leaves the button clickable.
        if (num == 1)
        {
            textButtonAward.text = "领取";
            buttonAward.interactable = true;
        }
        else if (num == 2)
        {
            textButtonAward.text = "已领取";
            buttonAward.interactable = false;
        }
        else
        {
            textButtonAward.text = "未达成";
            buttonAward.interactable = false;
        }

        uITextName.text = activityTables.name;
        uITextTime.gameObject.SetActive(true);

        // A row can be set up again for another task, so old leave handlers are cleared before the
        // matching case adds the one for this id. Ids 1003 and 1004 hide the leave button instead
        // of adding a handler.
        buttonLeave.onClick.RemoveAllListeners();
        // Each case picks the counter that matches its task and caps the progress text at the
        // goal. For example, with condition "3", an uploadNum of 5 shows "3/3" and an uploadNum of
        // 1 shows "1/3". condition must parse as an int, or int.Parse throws.
        switch (id)
        {
            case 1001:

                buttonLeave.onClick.AddListener(() =>
                {
                    // Leaving closes the activity panel and opens the panel where this task is
                    // done.
                    HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelActivity>().BasePanel.Shut();
                    HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelEdit>().BasePanel.Display();
                });

                if (xEveryDayTaskVo.uploadNum >= int.Parse(activityTables.condition))
                {
                    uITextTime.text = activityTables.condition + "/" + activityTables.condition;
                }
                else
                {
                    uITextTime.text = xEveryDayTaskVo.uploadNum + "/" + activityTables.condition;
                }

                break;
            case 1002:

                buttonLeave.onClick.AddListener(() =>
                {
                    HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelActivity>().BasePanel.Shut();
                    HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelChallengeMode>().BasePanel.Display();
                });

                if (xEveryDayTaskVo.challNum >= int.Parse(activityTables.condition))
                {
                    uITextTime.text = activityTables.condition + "/" + activityTables.condition;
                }
                else
                {
                    uITextTime.text = xEveryDayTaskVo.challNum + "/" + activityTables.condition;
                }
                break;
            case 1003:

                buttonLeave.gameObject.SetActive(false);

                if (xEveryDayTaskVo.praiseNum >= int.Parse(activityTables.condition))
                {
                    uITextTime.text = activityTables.condition + "/" + activityTables.condition;
                }
                else
                {
                    uITextTime.text = xEveryDayTaskVo.praiseNum + "/" + activityTables.condition;
                }
                break;
            case 1004:

                buttonLeave.gameObject.SetActive(false);

                if (xEveryDayTaskVo.CommentNum >= int.Parse(activityTables.condition))
                {
                    uITextTime.text = activityTables.condition + "/" + activityTables.condition;
                }
                else
                {
                    uITextTime.text = xEveryDayTaskVo.CommentNum + "/" + activityTables.condition;
                }
                break;
            case 1016:

                buttonLeave.onClick.AddListener(() =>
                {
                    HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelActivity>().BasePanel.Shut();
                    XUIPanelBackground.Instance.goUIShare.SetActive(true);
                    
                });

                if (xEveryDayTaskVo.shareNum >= int.Parse(activityTables.condition))
                {
                    uITextTime.text = activityTables.condition + "/" + activityTables.condition;
                }
                else
                {
                    uITextTime.text = xEveryDayTaskVo.shareNum + "/" + activityTables.condition;
                }
                break;
        }
        // An id outside the listed cases still gets its name, icon and amount. Its progress text
        // keeps the previous value, and the leave button stays visible with no handler.
        imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(activityTables.RewardItemsID));
        uITextAward.text = "X" + activityTables.RewardNumber + "";
    }

    public void SetInfoAccumulative(ActivityTable activityTables, int id, int num, XEveryDayTaskVo xEveryDayTaskVo, List<ItemTables> itemTables)
    {
        numMoney = activityTables.RewardNumber;

        buttonLeave.gameObject.SetActive(false);
        buttonGetAward.gameObject.SetActive(false);
        buttonAward.gameObject.SetActive(true);
        for (int i = 0; i < itemTables.Count; i++)
        {
            if (itemTables[i].id == activityTables.RewardItemsID)
            {
                UIText.text = itemTables[i].ItemName;
            }
        }

        ID = id;

        this.activityTables = activityTables;

        // Same num states as in SetInfoEveryday: 1 is claimable, 2 is claimed, and anything else
        // is not reached.
        if (num == 1)
        {
            textButtonAward.text = "领取";
            buttonAward.interactable = true;
        }
        else if (num == 2)
        {
            textButtonAward.text = "已领取";
            buttonAward.interactable = false;
        }
        else
        {
            textButtonAward.text = "未达成";
            buttonAward.interactable = false;
        }

        
        uITextTime.gameObject.SetActive(true);
        // Cases 1005 to 1008 each show the condition followed by the minutes suffix. Any other id
        // keeps the previous progress text.
        switch (id)
        {
            case 1005:
                uITextTime.text = activityTables.condition + "分钟";
                break;
            case 1006:
                uITextTime.text = activityTables.condition + "分钟";
                break;
            case 1007:
                uITextTime.text = activityTables.condition + "分钟";
                break;
            case 1008:
                uITextTime.text = activityTables.condition + "分钟";
                break;
        }

        uITextName.text = activityTables.name;
        imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(activityTables.RewardItemsID));
        uITextAward.text = "X" + activityTables.RewardNumber +"";
        textButton.text = "领取";
    }


    void DataRequest()
    {
        UITipsWindow.Instance.ShowDialogLoading("正在签到");
        // The body holds only the user id. On code 0, the shared day counter on the activity panel
        // goes up by one before the refresh, so the redraw sees the new day, and then the sign-in
        // button is locked.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("recive_seven_sign_goods"), (bytes) =>
        {
            MessageData messageData = MessageData.CreateMessage(bytes);

            if (messageData.GetInt() == 0)
            {
                AwardItemCtrl();
                XUIPanelActivity.instance.dayNumber++;
                HWindowManager.Instance.RefirshActiveWindow();
                buttonGetAward.interactable = false;

                HWindowManager.Instance.RefirshActiveWindow();
            }
            else if (MessageData.CreateMessage(bytes).GetInt() == 1)
            {
                UITipsWindow.Instance.Shut();
                return;
            }

            UITipsWindow.Instance.Shut();
        }, (error) =>
        {
            UITipsWindow.Instance.ShowDialog(error, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            return messageData;
        });
    }

    /// <summary>
    /// Builds the reward display from this row's table, so a SetInfo call must come first. It also
    /// resets numMoney to the table's reward amount, which DataRequestAward then adds to the
    /// player's money.
    /// </summary>
    void AwardItemCtrl()
    {
        var awardItem = new AwardItem()
        {
            id = activityTables.RewardItemsID,
            number = activityTables.RewardNumber,
        };
        HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(awardItem);
        numMoney = activityTables.RewardNumber;
    }

    /// <summary>
    /// 0 enables the sign-in button and 1 disables it; any other value changes nothing.
    /// </summary>
    void ButtonSwitch(int num)
    {
        switch (num)
        {
            case 0:
                buttonGetAward.interactable = true;
                break;
            case 1:
                buttonGetAward.interactable = false;
                break;
        }
    }
}
