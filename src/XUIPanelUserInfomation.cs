/*
 * Shows a player's profile from the XUserInfoData passed to OnPanelDisplay. The same panel serves
 * the signed-in user and other players, switching labels and buttons by comparing ids. A toggle
 * bar switches between the data page and a level list that is refilled on each switch, from
 * get_design_level for uploaded levels or get_collect_or_praise_level for liked ones. The follow
 * button posts subscribe or cancel, and its own label text decides which request goes next.
 * OnPanelRefersh redraws name, introduction and avatar from the signed-in user's record instead of
 * the passed data.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelUserInfomation : UIPanelExtension
{
    /// <summary>
    /// Set on each display; the level requests and the follow button read the shown player's id
    /// from it.
    /// </summary>
    private XUserInfoData xUserInfoData;

    public UIToggleRoot uIToggleRoot;
    public Button button_Close;
    public Button button_Edit;
    public Button button_Attention;
    public Button button_PictureFrame;
    public Text textAttention;

    public Image image_Head;
    public Image image_HeadFrame;
    public UIText uIText_Name;
    public UIText uIText_Introduction;
    public UIText uIText_Attention;
    public UIText uIText_Fans;
    public UIText uIText_Like;
    public UIText uIText_Challenge;
    public UIText uIText_Edit;

    public UIText uIText_Play;
    public UIText uIText_Pass;
    public UIText uIText_Creation;
    public UIText uIText_Probability;

    public GameObject goLikeLevels;

    public Text textData;
    public Text textLevel;
    public GameObject goData;
    public GameObject goLevel;
    public GameObject goPictureFrame;
    public UIListView UIListView_UploadingLevel;
    [SerializeField] private Image imageChallengeRating;
    [SerializeField] private Image imageEditRating;

    public Text textID;

    int userId;

    /// <summary>
    /// Avatar sprite names are indexed by the number before the comma in head, which must be 0 to
    /// 5. Example: head "2" loads "ui_avatar3".
    /// </summary>
    readonly string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        button_Close.onClick.AddListener(() =>
        {

            BasePanel.Shut();
        });
        button_Edit.onClick.AddListener(() =>
        {

            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelChangeInfo>().BasePanel.Display();
        });
        button_Attention.onClick.AddListener(AttentionListener);
        uIToggleRoot.SetToggleSelect((index) =>
        {
            TitleBarNumber(index);
        });
        button_PictureFrame.onClick.AddListener(() =>
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPictureFrame>().BasePanel.Display();

        });
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);

        // data must be an XUserInfoData. A null passes this cast and then fails at the id check
        // below.
        xUserInfoData = (XUserInfoData)data;

        // The data page is also selected directly, so it is set here whether or not SetToggleIndex
        // raises the toggle callback.
        uIToggleRoot.SetToggleIndex(0);
        TitleBarNumber(0);

        // Own profile: edit and frame buttons, no follow button and no liked-levels object.
        // Another player's profile gets the reverse.
        if (xUserInfoData.id == XUserInfoManager.XUserInfo.id)
        {
            textID.text = "我的ID:" + xUserInfoData.id;
            textData.text = "我的资料";
            textLevel.text = "我上传的关卡";
            goLikeLevels.SetActive(false);

            button_Edit.gameObject.SetActive(true);
            button_Attention.gameObject.SetActive(false);
            button_PictureFrame.gameObject.SetActive(true);

        }
        else
        {
            textID.text = "玩家ID:" + xUserInfoData.id;
            textData.text = "他的资料";
            textLevel.text = "他上传的关卡";
            goLikeLevels.SetActive(true);

            button_Edit.gameObject.SetActive(false);
            button_Attention.gameObject.SetActive(true);
            button_PictureFrame.gameObject.SetActive(false);
        }


        // head holds an avatar index, optionally followed by a comma and a frame name. Example:
        // "3" gives avatar index 3, that is ui_avatar4, and no frame.
        string[] headParts = xUserInfoData.head.Split(',');

        image_Head.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])], "Texture/2019/UI/" + avatars[int.Parse(headParts[0])]);
        // Without a comma there is no frame part, so an empty name is passed instead of headParts[1].
        bool hasFrame = Regex.IsMatch(xUserInfoData.head, ",");

        if (!hasFrame)
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage(string.Empty);
        }
        else
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage(headParts[1]);
        }

        // Only grades 1, 25 and 50 change the badge. Any other value leaves the sprite it had
        // before.
        switch (xUserInfoData.chanllageGrade)
        {
            case 1:
                imageChallengeRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/ChallengeRating1");
                break;
            case 25:
                imageChallengeRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/ChallengeRating2");
                break;
            case 50:
                imageChallengeRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/ChallengeRating3");
                break;
        }
        // Same mapping for the upload grade, using the EditRating sprites.
        switch (xUserInfoData.uploadGrade)
        {
            case 1:
                imageEditRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/EditRating1");
                break;
            case 25:
                imageEditRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/EditRating2");
                break;
            case 50:
                imageEditRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/EditRating3");
                break;
        }

        uIText_Name.text = xUserInfoData.username;
        uIText_Introduction.text = xUserInfoData.playSynopais;
        // Adding string.Empty turns the number into its text.
        uIText_Attention.text = xUserInfoData.subscribeNum + string.Empty;
        uIText_Fans.text = xUserInfoData.fanNum + string.Empty;
        uIText_Like.text = xUserInfoData.praiseNum + string.Empty;
        uIText_Challenge.text = xUserInfoData.chanllageGrade + string.Empty;
        uIText_Edit.text = xUserInfoData.uploadGrade + string.Empty;

        uIText_Play.text = xUserInfoData.chanllangeNUm + string.Empty;

        Debug.Log(xUserInfoData.levelPassed);
        uIText_Pass.text = xUserInfoData.levelPassed + string.Empty;
        uIText_Creation.text = xUserInfoData.uploadNum + string.Empty;

        // isSub 0 means not followed, and any other value shows followed. AttentionListener later
        // branches on this label text.
        if (xUserInfoData.isSub == 0)
        {
            textAttention.text = "关注";
        }
        else
        {
            textAttention.text = "已关注";
        }


        //解决除数为零的情况
        if (xUserInfoData.chanllangeNUm == 0)
        {
            uIText_Probability.text = "- -";
        }
        else
        {
            // The cast to double avoids integer division. Example: 7 passed of 12 played gives
            // 0.5833, rounded to 58, shown as "58%". Math.Round rounds halves to even, so 1 of 8
            // gives 12.5 and shows "12%".
            double passRate = ((double)xUserInfoData.levelPassed / xUserInfoData.chanllangeNUm);

            passRate = Math.Round(passRate * 100);

            uIText_Probability.text = passRate + "%";
        }
    }
    /// <summary>
    /// Reads XUserInfoManager.XUserInfo, not xUserInfoData, so it draws the signed-in user's own
    /// name, introduction and avatar. The stats, badges and follow label stay as they were.
    /// </summary>
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        uIText_Introduction.text = string.Empty;


        string[] headParts = XUserInfoManager.XUserInfo.head.Split(',');

        image_Head.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])], "Texture/2019/UI/" + avatars[int.Parse(headParts[0])]);
        bool hasFrame = Regex.IsMatch(XUserInfoManager.XUserInfo.head, ",");

        if (!hasFrame)
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage(string.Empty);
        }
        else
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage(headParts[1]);
        }



        uIText_Name.text = XUserInfoManager.XUserInfo.username;
        uIText_Introduction.text = XUserInfoManager.XUserInfo.playSynopais;
    }

    /// <summary>
    /// 标题栏切换区域
    /// </summary>
    private void TitleBarNumber(int index)
    {

        // Both pages are hidden first, so an index other than 0, 1 or 2 leaves both hidden.
        goData.SetActive(false);
        goLevel.SetActive(false);
        Debug.Log(index);
        switch (index)
        {
            case 0:
                goData.SetActive(true);
                break;
            case 1:
                goLevel.SetActive(true);
                UIListView_UploadingLevel.ClearItems();//清空一下防止重复加载

                UpLevelsList();
                break;
            case 2:
                goLevel.SetActive(true);
                UIListView_UploadingLevel.ClearItems();//清空一下防止重复加载

                LikeLevelsList();
                break;
        }
    }

    /// <summary>
    /// The label text is the follow state: "关注" sends subscribe_player and "已关注" sends
    /// cancel_subscribing_player, while any other text sends nothing. A non-zero code leaves the
    /// label unchanged but still shuts the loading dialog.
    /// </summary>
    private void AttentionListener()
    {
        if (textAttention.text == "关注")
        {
            UITipsWindow.Instance.ShowDialogLoading($"loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("subscribe_player"), (b) =>
            {
                int StateCode = MessageData.CreateMessage(b).GetInt();

                if (StateCode == 0)
                {
                    textAttention.text = "已关注";
                }

                UITipsWindow.Instance.Shut();



            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                // Payload: the viewer's id, then the shown player's id.
                MessageData messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(xUserInfoData.id);
                return messageData;
            });
        }
        else if (textAttention.text == "已关注")
        {
            UITipsWindow.Instance.ShowDialogLoading($"loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("cancel_subscribing_player"), (b) =>
            {
                int StateCode = MessageData.CreateMessage(b).GetInt();

                if (StateCode == 0)
                {
                    textAttention.text = "关注";
                }

                UITipsWindow.Instance.Shut();

            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                MessageData messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(xUserInfoData.id);
                return messageData;
            });
        }
    }

    #region 上传的关卡
    private void UpLevelsList()
    {
        // Both branches call the same endpoint and parse the reply the same way; only the payload
        // differs.
        if (xUserInfoData.id == XUserInfoManager.XUserInfo.id)//自己上传自己的
        {
            UITipsWindow.Instance.ShowDialogLoading($"loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_level"), (b) =>
            {
                // Loading is closed as soon as the reply arrives, before the items are added.
                UITipsWindow.Instance.CloseDialogLoading();

                List<XUserLevelVo> levelVos = new List<XUserLevelVo>();

                MessageData.CreateMessage(b).Pakcet2Object(levelVos);

                for (int i = 0; i < levelVos.Count; i++)
                {
                    UIListView_UploadingLevel.AddItem<XUILoadItem>().setInfo(levelVos[i], UIListView_UploadingLevel, i + 1);
                }

            }, (e) =>
            {
               UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                MessageData messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                // Own list: the user's id, then -1.
                messageData.AddInt(-1);  
                return messageData;
            });
        }
        else
        {
            UITipsWindow.Instance.ShowDialogLoading($"loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_level"), (b) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();

                List<XUserLevelVo> levelVos = new List<XUserLevelVo>();

                MessageData.CreateMessage(b).Pakcet2Object(levelVos);

                for (int i = 0; i < levelVos.Count; i++)
                {
                    UIListView_UploadingLevel.AddItem<XUILoadItem>().setInfo(levelVos[i], UIListView_UploadingLevel, i + 1);
                }

            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                MessageData messageData = new MessageData();
                // Another player's list: that player's id, then the viewer's id, the reverse of
                // the follow payload order.
                messageData.AddInt(xUserInfoData.id);
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                return messageData;
            });
        }
    }

    #endregion

    /// <summary>
    /// 点赞的关卡
    /// </summary>
    private void LikeLevelsList()
    {
        UITipsWindow.Instance.ShowDialogLoading($"loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_collect_or_praise_level"), (b) =>
        {
            List<XUserLevelVo> levelVos = new List<XUserLevelVo>();

            // TitleBarNumber clears the list before calling this, so the items here are appended
            // and numbered from 1.
            MessageData.CreateMessage(b).Pakcet2Object(levelVos);

            for (int i = 0; i < levelVos.Count; i++)
            {
                UIListView_UploadingLevel.AddItem<XUILoadItem>().setInfo(levelVos[i], UIListView_UploadingLevel, i + 1);
            }
            UITipsWindow.Instance.Shut();
           

        }, (e) =>
        {
            // A fixed message is shown on failure instead of the error text e.
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败", true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            // The shown player's id and 1: the levels that player liked.
            messageData.AddInt(xUserInfoData.id);
            messageData.AddInt(1);
            return messageData;
        });
    }
}
