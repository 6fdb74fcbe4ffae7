/*
 * Shows one friend entry from a PlayerVo. When its head button is clicked, it fetches that
 * player's design info and displays it in the user information panel of Canvas_newMain.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XFriendItem : MonoBehaviour
{
    string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
    /// <summary>
    /// 玩家头像
    /// </summary>
    public Image imageHead;
    /// <summary>
    /// 玩家名字
    /// </summary>
    public UIText uITextUserName;
    /// <summary>
    /// 用于获取玩家信息处理
    /// </summary>
    public Button buttonHead;
    /// <summary>
    /// 玩家装扮
    /// </summary>
    public Image imagePlayer;

    /// <summary>
    /// SetInfo stores this so the click handler knows whose info to request; SetInfo must run
    /// before the first click.
    /// </summary>
    PlayerVo xPlayerVo;
    private void Start()
    {
        buttonHead.onClick.AddListener(ButtonUserHeadListener);
    }
    public void SetInfo(PlayerVo xPlayerVo)
    {
        this.xPlayerVo = xPlayerVo;
        // head is read as in the comment list: the part before the comma indexes the six avatar
        // names (0 to 5), and the part after it names the dress sprite.
        string[] substrings = xPlayerVo.head.Split(',');
        if (!Regex.IsMatch(xPlayerVo.head, ","))
        {
            imagePlayer.sprite = XResourcesUtils.ResourcesImage(string.Empty);

        }
        else
        {
            imagePlayer.sprite = XResourcesUtils.ResourcesImage(substrings[1]);

        }
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(substrings[0])], "Texture/2019/UI/" + avatars[int.Parse(substrings[0])]);
        uITextUserName.text = xPlayerVo.username;
    }

    /// <summary>
    /// 点击获取玩家主页信息
    /// </summary>
    void ButtonUserHeadListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        // The request carries the viewed player's uid first, then the signed-in user's id. The
        // reply fills an XUserInfoData, which is passed to the panel's Display before the loading
        // dialog closes.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_info"), (byte[] b) =>
        {
            XUserInfoData data = new XUserInfoData();
            MessageData.CreateMessage(b).Pakcet2Object(data);
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelUserInfomation>().BasePanel.Display(data);
            UITipsWindow.Instance.Shut();
        }, (string e) =>
        {
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败");

        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(xPlayerVo.uid);
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            return messageData;
        });
    }
}
