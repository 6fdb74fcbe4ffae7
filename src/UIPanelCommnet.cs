/*
 * Shows the results of one uploaded level. OnPanelDisplay(object) expects an UploadItemData and
 * fills in likes, dislikes, jackpot, play count and title, then sets the reward state and lists
 * the non-empty comments. State 0 means waiting for settlement. State 1 shows the claimable share
 * of the jackpot and a claim button that posts to the server and hides itself on success. Any
 * other state is shown as already claimed. The parameterless OnPanelDisplay destroys every list
 * item.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelCommnet : UIPanelExtension {
    public UIListView listView;
    public Text textTitle;
    public Text textLevelPassNum;
    public Text textUp;
    public Text textDown;
    public Text textRewardPool;
    public Button buttonReward;

    public Text textTips;
    public Text textPercentage;

    public GameObject reward;
    private UploadItemData uploadItemData;

    public override void OnPanelCreate()
    {
        listView.Init();

        transform.Find("Content").localScale = Vector3.one;
    }

    public override void OnPanelDisplay()
    {
        listView.DestroyAllItems();
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        uploadItemData = (UploadItemData)data; 
        textUp.text = uploadItemData.levelDetail.praise+String.Empty;
        textDown.text = uploadItemData.levelDetail.tread + String.Empty;
        textRewardPool.text = String.Empty+ uploadItemData.levelDetail.jackpot;
        textLevelPassNum.text = String.Empty + uploadItemData.levelDetail.playLevelNum+"次";
        textTitle.text = uploadItemData.userLevel.levelName;
        // The praise share of all votes, or 0 when there are none. For example, 30 up and 10 down
        // gives 0.75.
        float votes = uploadItemData.levelDetail.tread + uploadItemData.levelDetail.praise;
        float percentage = CalPercentage(votes==0? 0 : uploadItemData.levelDetail.praise / votes);
        reward.SetActive(false);
        if (uploadItemData.levelDetail.state == 0)
        {
            textTips.text = "等待结算";
            reward.SetActive(false);
            buttonReward.gameObject.SetActive(false);
        }else if(uploadItemData.levelDetail.state == 1)
        {
            buttonReward.gameObject.SetActive(true);
            // Cleared before adding, so showing the panel again does not post the claim twice per
            // click.
            buttonReward.onClick.RemoveAllListeners();
            reward.SetActive(true);
            // The reward is the share times the jackpot, truncated. A share of 0.75 of 400 shows
            // 300.
            reward.GetComponentInChildren<Text>().text = String.Empty + (int)(percentage * uploadItemData.levelDetail.jackpot);
            buttonReward.onClick.AddListener(() =>
            {
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_getgold"), (b) =>
                {
                    // On success the active window is refreshed and this panel switches to the
                    // claimed state locally.
                    HWindowManager.Instance.RefirshActiveWindow();
                    UITipsWindow.Instance.ShowDialog("领取成功！", true);
                    textTips.text = "已领取";
                    buttonReward.gameObject.SetActive(false);
                    reward.SetActive(false);
                }, (e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e, true);
                }, () =>
                {
                    MessageData data = new MessageData();
                    data.AddInt(XUserInfoManager.XUserInfo.id);
                    data.AddInt(uploadItemData.userLevel.levelId);
                    return data;
                });
            });
        }
        else
        {
            reward.SetActive(false);
            textTips.text = "已领取";
            buttonReward.gameObject.SetActive(false);
        }


        for (int i = 0; i < uploadItemData.levelDetail.list.Count; i++)
        {
            // Comments with empty text get no list item.
            if (uploadItemData.levelDetail.list[i].commentText == String.Empty)
                continue;
            UICommentItem item = listView.AddItem<UICommentItem>(1);
            item.SetComment(1 + String.Empty, uploadItemData.levelDetail.list[i].name, uploadItemData.levelDetail.list[i].commentText);
            // Layout runs one frame later through HTimer.FrameNext, using the item's height at
            // that point. Each item is moved to sibling index 0, so later comments end up above
            // earlier ones.
            StartCoroutine(HTimer.FrameNext(() =>
            {
                listView.AlignVertical(item.GetComponent<RectTransform>().sizeDelta.y);
                listView.scrollRect.velocity = Vector2.zero;
                listView.MoveEnd();
                item.transform.SetSiblingIndex(0);
            }));
        }
    }
    /// <summary>
    /// Sets the percent label and returns the share with a floor of 0.1. For example, 0.05 shows
    /// "10%" and returns 0.1, while 0.756 shows "75%" and returns 0.756.
    /// </summary>
    private float CalPercentage(float value)
    {
        float result = 0;
        if (value < 0.1f)
        {
            textPercentage.text = "10%";
            result = 0.1f;
        }
        else
        {
            textPercentage.text = ((int)(value * 100)) + "%";
            result = value;
        }
        return result;
    }
    public override void OnPanelRefersh()
    {
    }
}
