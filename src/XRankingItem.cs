/*
 * Shows one leaderboard row: a badge for the top three ranks or a rank number otherwise, a name, a
 * ranking value, and a label and icon chosen by tab. The avatar and frame are parsed from a
 * comma-separated head string. SetInfo fills the row from another player's record, and SetInfoUser
 * uses the record but shows the logged-in user's name. SetInfoUserNone builds a placeholder from
 * the user's own profile. Clicking a row posts the stored record's uid with the current user id
 * and shows the returned profile in the user information panel, so SetInfo or SetInfoUser must run
 * first.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XRankingItem : MonoBehaviour
{

    /// <summary>
    /// 排行榜图片
    /// </summary>
    public Image imageRanking;
    /// <summary>
    /// Rank number text, shown only for ranks after third place.
    /// </summary>
    public UIText uITextRanking;
    /// <summary>
    /// 头像框
    /// </summary>
    public Image imagePictureFrame;
    /// <summary>
    /// 头像
    /// </summary>
    public Image imageHead;
    /// <summary>
    /// 名字
    /// </summary>
    public UIText uITextUserName;
    /// <summary>
    /// 点赞数
    /// </summary>
    public UIText uITextLikeNumber;
    /// <summary>
    /// Label naming what rankingNum counts, set from the tab index; the image below is shown only
    /// on tab 0.
    /// </summary>
    public UIText uIText;
    public Image image;



    public Button buttonUserMessage;


    /// <summary>
    /// Record from the last SetInfo or SetInfoUser call; ButtonUserListener reads its uid when the
    /// request body is built.
    /// </summary>
    XLevelRankingVo xLevelRankingVo;

    /// <summary>
    /// Avatar sprite names, indexed by the first field of the head string; that field must parse to
    /// 0 through 5, or int.Parse or the array index throws.
    /// </summary>
    string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3","ui_avatar4","ui_avatar5","ui_avatar6" };

    /// <summary>
    /// 调用 MonoBehaviour 的开始。
    /// </summary>
    void Start()
    {
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetInfo(XLevelRankingVo xLevelRankingVo,int tabIndex)
    {
        this.xLevelRankingVo = xLevelRankingVo;
        // The listener is removed before it is added, so reusing an item keeps one click handler.
        buttonUserMessage.onClick.RemoveListener(ButtonUserListener);
        buttonUserMessage.onClick.AddListener(ButtonUserListener);
        // The badge is made visible here, and RankingImage then hides it again for ranks above 3.
        imageRanking.gameObject.SetActive(true);
        // tabIndex is the selected leaderboard tab (0 to 3) and picks the value label; only tab 0
        // shows the extra icon.
        switch (tabIndex)
        {
            case 0:
                image.gameObject.SetActive(true);
                uIText.text = "关卡获得赞数";
                break;
            case 1:
                image.gameObject.SetActive(false);
                uIText.text = "挑战关卡数";
                break;
            case 2:
                image.gameObject.SetActive(false);
                uIText.text = "关卡最快通关数";
                break;
            case 3:
                image.gameObject.SetActive(false);
                uIText.text = "首次通关数";
                break;
        }
       


        // RankingImage sets the badge sprite for ranks 1 to 3 and hides the badge above 3. A rank
        // of 0 or below leaves it visible with whatever sprite it had before.
        RankingImage(xLevelRankingVo.index);

        PictureFrameImage();
        uITextUserName.text = xLevelRankingVo.username + string.Empty;
        uITextLikeNumber.text = xLevelRankingVo.rankingNum+string.Empty;

        // Ranks 1 to 3 rely on the badge, so the number text is hidden. Any other rank shows the
        // number; for example, index 7 shows "7".
        if (xLevelRankingVo.index == 1)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 2)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 3)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else
        {
            uITextRanking.gameObject.SetActive(true);
            uITextRanking.text = xLevelRankingVo.index + string.Empty;
        }

        // head has the form "avatarIndex" or "avatarIndex,frameName". For example, "2,abc" gives
        // avatars[2], which is "ui_avatar3", and a frame loaded from "abc".
        string[] headParts = xLevelRankingVo.head.Split(',');
        // Without a comma there is no second field, so the frame is loaded with an empty path.
        if (!Regex.IsMatch(xLevelRankingVo.head, ","))
        {
            imagePictureFrame.sprite =XResourcesUtils.ResourcesImage(string.Empty);
        }
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(headParts[1]);
        }

        // The avatar sprite is loaded by its name and by the UI texture folder path joined with
        // that name.
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])],"Texture/2019/UI/" +avatars[ int.Parse(headParts[0])]);


    }

    /// <summary>
    ///设置个人数据
    /// </summary>
    public void SetInfoUser(XLevelRankingVo xLevelRankingVo,int tabIndex)
    {
        // Same remove-then-add as SetInfo, so a reused row keeps a single click handler.
        buttonUserMessage.onClick.RemoveListener(ButtonUserListener);
        buttonUserMessage.onClick.AddListener(ButtonUserListener);
        this.xLevelRankingVo = xLevelRankingVo;
        RankingImage(xLevelRankingVo.index);
        PictureFrameImage();
        // Only the name comes from the logged-in user; the rank, value and head still come from
        // the record.
        uITextUserName.text = XUserInfoManager.XUserInfo.username + string.Empty;
        uITextLikeNumber.text = xLevelRankingVo.rankingNum + string.Empty;
        switch (tabIndex)
        {
            case 0:
                image.gameObject.SetActive(true);
                uIText.text = "关卡获得赞数";
                break;
            case 1:
                image.gameObject.SetActive(false);
                uIText.text = "挑战关卡数";
                break;
            case 2:
                image.gameObject.SetActive(false);
                uIText.text = "关卡最快通关数";
                break;
            case 3:
                image.gameObject.SetActive(false);
                uIText.text = "首次通关数";
                break;
        }
        if (xLevelRankingVo.index == 1)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 2)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 3)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else
        {
            uITextRanking.gameObject.SetActive(true);
            uITextRanking.text = xLevelRankingVo.index + string.Empty;
        }

        string[] headParts = xLevelRankingVo.head.Split(',');
        if (!Regex.IsMatch(xLevelRankingVo.head, ","))
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(string.Empty);
        }
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(headParts[1]);
        }

        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])], "Texture/2019/UI/" + avatars[int.Parse(headParts[0])]);

    }

    /// <summary>
    /// 设置头像框
    /// </summary>
    void PictureFrameImage()
    {
    }

    /// <summary>
    /// 用户数据列表没有数据
    /// </summary>
    public void SetInfoUserNone()
    {
        // The badge is hidden and the rank text reads "无数据", but this method does not change the
        // rank text's active state.
        imageRanking.gameObject.SetActive(false);
        PictureFrameImage();
        uITextUserName.text = XUserInfoManager.XUserInfo.username+string.Empty;
        image.gameObject.SetActive(false);
        uIText.text = "你还没有数据。快去挑战吧";
        uITextLikeNumber.text ="- -";
        uITextRanking.text = "无数据";
       
        // Uses the logged-in user's own head string, in the same "avatarIndex[,frameName]" form as
        // ranking records.
        string[] headParts = XUserInfoManager.XUserInfo.head.Split(',');
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])], "Texture/2019/UI/" + avatars[int.Parse(headParts[0])]);

        if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(string.Empty);
        }
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(headParts[1]);
        }



    }

    /// <summary>
    /// 图片内容
    /// </summary>
    /// <param name="rank"></param>
    void RankingImage(int rank)
    {
        // Shown first so that ranks 1 to 3 display their badge after an earlier call had hidden
        // it.
        imageRanking.gameObject.SetActive(true);
        switch (rank)
        {
            case 1:
                imageRanking.sprite = Resources.Load<Sprite>("Texture/Ranking/ui-Ranking1");
                break;
            case 2:
                imageRanking.sprite = Resources.Load<Sprite>("Texture/Ranking/ui-Ranking2");
                break;
            case 3:
                imageRanking.sprite = Resources.Load<Sprite>("Texture/Ranking/ui-Ranking3");
                break;
        }

        if (rank > 3)
        {
            imageRanking.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 领取奖励的配置表
    /// </summary>
    private void ButtonAwardListener()
    {
    }

    /// <summary>
    ///占位符
    /// </summary>
    private void ButtonAward()
    {
        AwardItem awardItem = new AwardItem();
        awardItem.id = 0;
        awardItem.number = 0;
        HWindowManager.Instance.RefirshActiveWindow();

        HWindowManager.Instance.
            GetWindow("Canvas_newMain").
            GetChildPanelExtension<XUIPanelReceiveAward>().
            BasePanel.
            Display(awardItem);

    }
    /// <summary>
    /// 用户信息展示
    /// </summary>
    private void ButtonUserListener()
    {

        // The loading dialog is closed only on the success path, once the profile panel has been
        // displayed.
        UITipsWindow.Instance.ShowDialogLoading();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_info"),
          //成功请求
          (b) =>
          {
              XUserInfoData xUserInfoData = new XUserInfoData();
              // The reply bytes are unpacked into a new XUserInfoData, which is handed to the user
              // information panel's Display.
              MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
              //加载到用户信息界面上
              HWindowManager.Instance.
                  GetWindow("Canvas_newMain").
                  GetChildPanelExtension<XUIPanelUserInfomation>().
                  BasePanel.
                  Display(xUserInfoData);

              UITipsWindow.Instance.Shut();
          },
          //失败請求
          (a) =>
          {

              // A fixed message is shown; the network layer's error text is not used here.
              UITipsWindow.Instance.ShowDialog("请求关卡数据失败", true);
          },
          //发送信息
          () =>
          {
              // The request body is the viewed player's uid first, then the current user's id.
              MessageData msg = new MessageData();
              msg.AddInt(xLevelRankingVo.uid);
              msg.AddInt(XUserInfoManager.XUserInfo.id);
              return msg;
          }
      );
    }
}
