/*
 * Renders one recommended level row and starts that level when its play button is pressed. SetInfo
 * stores the XUserLevelVo and fills in the pass mark, names and two labels. LoadLevel first asks
 * play_level_before whether the level may be entered. It then downloads the level file from
 * levelUrl and hands the bytes and the level record to GameCenter before loading EditScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIChallengeItem : MonoBehaviour
{
    /// <summary>
    /// 判断是否通关
    /// </summary>
    public GameObject isPass;
    /// <summary>
    /// 关卡的缩略图
    /// </summary>
    public RawImage imageThumbnail;
    /// <summary>
    /// 自定义关卡名字
    /// </summary>
    public UIText uITextUserName;
    /// <summary>
    /// 关卡名字
    /// </summary>
    public UIText uITextLevelName;
    /// <summary>
    /// 开始游戏的按钮
    /// </summary>
    public Button buttonPlay;
    /// <summary>
    /// 第一个标签
    /// </summary>
    public UIText uITextLablOne;
    /// <summary>
    /// 第二个标签
    /// </summary>
    public UIText uITextLablTwo;
    /// <summary>
    /// 关卡
    /// </summary>
    XUserLevelVo xUserLevelVo;
    /// <summary>
    /// 关卡信息
    /// </summary>
    private EditSceneInfo mEditSceneInfo;

    private void Start()
    {
        buttonPlay.onClick.AddListener(LoadLevel);
    }

    public void PutSceneInfo(byte[] data)
    {
        MessageData.CreateMessage(data).Pakcet2Object(mEditSceneInfo);
    }
    public void SetTexture(string url)
    {
    }
    public void SetInfo(XUserLevelVo xUserLevelVo)
    {
        this.xUserLevelVo = xUserLevelVo;
        //设置放缩图
        SetTexture(xUserLevelVo.levelUrl);
        // isPassed 0 hides the pass mark; any other value shows it.
        if (xUserLevelVo.isPassed == 0)
        {
            isPass.SetActive(false);
        }
        else
        {
            isPass.SetActive(true);

        }

        // Appending string.Empty turns a null userName into an empty string.
        uITextUserName.text = xUserLevelVo.userName + string.Empty;
        uITextLevelName.text = xUserLevelVo.levelName;
        // levelLabel must hold at least two comma-separated codes: "3,7" gives the labels for "3"
        // and "7", while a value with no comma has no second part to read.
        string[] substrings = xUserLevelVo.levelLabel.Split(',');
        uITextLablOne.text = XLabelUtils.LabelType(substrings[0]);
        uITextLablTwo.text = XLabelUtils.LabelType(substrings[1]);
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (byte[] b) =>
        {
            // The reply's first int is a status; only 0 lets the level download go ahead, and any
            // other value shows a failure dialog.
            int code = MessageData.CreateMessage(b).GetInt();

            if (code == 0)
            {
                //找到服务器关卡的url
                BerryNetObj.Instance.HttpGetBytes(xUserLevelVo.levelUrl, (byte[] bytes) =>
                {
                    Debug.Log("用户ID" + xUserLevelVo.uid);
                    UITipsWindow.Instance.CloseDialogLoading();
                    // The scene bytes and level record go into GameCenter, and the status is set
                    // to Gaming, before the scene load starts.
                    GameCenter.Instance.PutSceneInfo(bytes);
                    GameCenter.Instance.PutPalyerLevel(xUserLevelVo);
                    GameCenter.Instance.GameStatus = GameStatus.Gaming;
                    XMainScenes.Instance.number = "1";
                    GameCenter.Instance.LoadSceneAsync("EditScene");


                }, (string e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e);

                });
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("进入关卡失败");
            }

        }, (string e) =>
        {
            UITipsWindow.Instance.ShowDialog(e);

        }, () =>
        {
            // The request body is the signed-in user's id, the string "1", then the level id, in
            // that order.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddString("1");
            messageData.AddInt(xUserLevelVo.levelId);
            return messageData;
        });
    }


}
