/*
 * Drives the settings panel: audio and auto-save toggles, a quit button, a coin count refreshed
 * from XUserInfoManager, and WeChat account binding through ShareSDK. Each toggle flips its state
 * and moves the button's Image child to x = -90.5 for on or 90.5 for off. Binding starts in
 * ButtonWeiXin, which sets weChatAction and asks ShareSDK for WeChat user info.
 * GetUserInfoResultHandler then posts the openid to data_migrations and, after a successful bind
 * and the dialog's callback, requests the WeChat reward and shows the award panel. OnPanelCreate
 * must run before OnPanelDisplay, because it registers the ShareSDK handlers and seeds the stored
 * auto-save value that OnPanelDisplay parses.
 */
using cn.sharesdk.unity3d;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIPanelSetting : UIPanelExtension
{
    public Button buttonAudio;
    public Button buttonAutoSave;
    public UIText uIText;
    public Button button;
    public Button buttonWeiXin;
    public Text iTextWeixin;

    /// <summary>
    /// Mirrors the stored setatuosave value; it is reloaded from storage on each display and
    /// flipped on each click.
    /// </summary>
    private bool isAutoSave = true;
    /// <summary>
    /// Set to 1 by ButtonWeiXin; only that value makes a user-info success send the binding
    /// request.
    /// </summary>
    int weChatAction;
    public GameObject weixinGo;

    public ShareSDK shareSDK;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // On success AuthResultHandler asks for user info, so both handlers end in
        // GetUserInfoResultHandler.
        shareSDK.authHandler =new ShareSDK.EventHandler(AuthResultHandler);
        shareSDK.showUserHandler = new ShareSDK.EventHandler(GetUserInfoResultHandler);

        buttonWeiXin.onClick.AddListener(() => { ButtonWeiXin(); });

        this.button.onClick.AddListener(() =>
        {
            Application.Quit();
        });

        this.buttonAudio.onClick.AddListener(OnBtnAudio);
        this.buttonAutoSave.onClick.AddListener(OnBtnAutoSave);

        // Seeds True when the setting is missing, so bool.Parse in OnPanelDisplay receives a
        // parseable value.
        if (ChartManager.Instance.GetSetingValue("setatuosave") == string.Empty)
        {
            ChartManager.Instance.PutAndSaveSetingValue("setatuosave", "True");
        }
    }
    #region 微信数据回调函数
    // 处理授权结果
    void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Fail and Cancel show their own dialogs; other states do nothing.
        if (state == ResponseState.Success)
        {
            shareSDK.GetUserInfo(PlatformType.WeChat);
        }
        else if (state == ResponseState.Fail)
        {
            UITipsWindow.Instance.ShowDialog("\u5fae\u4fe1\u6388\u6743\u5931\u8d25", true);
        }
        else if (state == ResponseState.Cancel)
        {
            UITipsWindow.Instance.ShowDialog("\u5df2\u53d6\u6d88\u5fae\u4fe1\u6388\u6743", true);
        }
    }

    //得到授权回调
    void GetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            // A Hashtable indexer returns null for a missing key, so a reply without openid throws
            // NullReferenceException here before any binding.
            UITipsWindow.Instance.ShowDialog(result["openid"].ToString(), () =>
            {

            }, string.Empty);

            Debug.Log("反馈信息");
            if (weChatAction == 1)  //绑定微信时
            {
                // weChatAction is never reset, so every later user-info success repeats this binding
                // request.
                BerryNetObj.Instance.HttpPostBytes
                    (
                    HttpUrls.GetURL("data_migrations"),
                    (b) =>
                    {
                        int status = MessageData.CreateMessage(b).GetInt();
                        if (status == 0)
                        {
                            // The reward request is sent from this dialog's callback, so it runs
                            // only after the bind succeeded and the callback fires.
                            UITipsWindow.Instance.ShowDialog("\u8d26\u53f7\u7ed1\u5b9a\u6210\u529f\uff0c\u4f60\u5df2\u4f7f\u7528\u5fae\u4fe1\u767b\u5f55", () =>
                            {
                                // Disables the button right away so the bind cannot be started
                                // again from this display.
                                buttonWeiXin.interactable = false;
                                this.iTextWeixin.text = "已绑定";

                                //获取 三角币
                                BerryNetObj.Instance.HttpPostBytes
                                (HttpUrls.GetURL("receive_wechat_rewords"),
                                (by) =>
                                {
                                    int rewardStatus = MessageData.CreateMessage(by).GetInt();
                                    // Only status 0 opens the award panel; other statuses show
                                    // nothing.
                                    if (rewardStatus == 0)
                                    {
                                        //打开得到奖励 窗口
                                        AwardItem item = new AwardItem
                                        {
                                            id = 1001,
                                            number = 50
                                        };
                                        // The award panel is found as a child of the
                                        // Canvas_newMain window and displayed with the item built
                                        // above.
                                        HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(item);
                                    }
                                },
                                (e) =>
                                {
                                    // Closes any loading dialog before showing the error text.
                                    UITipsWindow.Instance.CloseDialogLoading();
                                    UITipsWindow.Instance.ShowDialog(e, true);
                                },
                                () =>
                                {
                                    MessageData msgData = new MessageData();
                                    msgData.AddInt(XUserInfoManager.XUserInfo.id);
                                    return msgData;
                                }
                                );
                            }, string.Empty);
                        }
                        else
                        {
                            UITipsWindow.Instance.ShowDialog("账号绑定失败", () => { }, string.Empty);
                        }
                    },
                    (e) =>
                    {
                        UITipsWindow.Instance.ShowDialog(e, true);
                    },
                    () => {
                        MessageData md = new MessageData();
                        // Body: logged-in user id, then the WeChat openid string.
                        md.AddInt(XUserInfoManager.XUserInfo.id);              //id
                        md.AddString(result["openid"].ToString());
                        return md;

                    });
            }
        }
        else if (state == ResponseState.Fail)
        {
            UITipsWindow.Instance.ShowDialog("\u83b7\u53d6\u4fe1\u606f\u5931\u8d25", true);

        }
        else if (state == ResponseState.Cancel)
        {
        }

    }
    #endregion

    public override void OnPanelDisplay()
    {
       
        base.OnPanelDisplay();

        // money_two values 2 and 3 both count as bound and hide weixinGo; any other value offers
        // binding again.
        if (XUserInfoManager.XUserInfo.money_two == 2)
        {
            weixinGo.SetActive(false);
            this.buttonWeiXin.interactable = false;
            this.iTextWeixin.text = "已绑定";
        }
        else if (XUserInfoManager.XUserInfo.money_two == 3)
        {
            weixinGo.SetActive(false);
            buttonWeiXin.interactable = false;
            iTextWeixin.text = "已绑定";
        }
        else
        {
            weixinGo.SetActive(true);
            this.buttonWeiXin.interactable = true;
            this.iTextWeixin.text = "绑定";
    }
        string autoSaveSetting = ChartManager.Instance.GetSetingValue("setatuosave");
        // bool.Parse accepts only True or False, ignoring case; any other stored text throws
        // FormatException.
        isAutoSave = bool.Parse(autoSaveSetting);
        if (isAutoSave)
        {
            RectTransform knob = this.buttonAutoSave.transform.Find("Image").GetComponent<RectTransform>();
            // The knob at -90.5 means on and at 90.5 means off; the same positions are used for
            // the audio toggle and in the click handlers.
            knob.anchoredPosition3D = new Vector3(-90.5f, 0, 0);
        }
        else
        {
            RectTransform knob = this.buttonAutoSave.transform.Find("Image").GetComponent<RectTransform>();
            knob.anchoredPosition3D = new Vector3(90.5f, 0, 0);
        }


        // The audio knob follows AudioManager.audioStauts rather than a value stored by this
        // panel.
        if (AudioManager.audioStauts)
        {


            RectTransform knob = this.buttonAudio.transform.Find("Image").GetComponent<RectTransform>();
            knob.anchoredPosition3D = new Vector3(-90.5f, 0, 0);

        }
        else
        {

            RectTransform knob = this.buttonAudio.transform.Find("Image").GetComponent<RectTransform>();
            knob.anchoredPosition3D = new Vector3(90.5f, 0, 0);
        }
    }

    //绑定微信
    void ButtonWeiXin()
    {
        // The flag is set before the request so that the callback treats the user info as a bind.
        weChatAction = 1;
        shareSDK.GetUserInfo(PlatformType.WeChat);
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        // Shows money_one as the coin count on every refresh.
        uIText.text = XUserInfoManager.XUserInfo.money_one + "";
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    private void OnBtnAudio()
    {
        Debug.LogError("点击缓存音效：" + ChartManager.Instance.GetSetingValue("audio_set"));
        // The status is flipped first, and then the knob is placed from the new value.
        AudioManager.Instance.SetAudioStatus(!AudioManager.audioStauts);

        if (AudioManager.audioStauts)
        {
            //将cell按钮位置调整为开
            RectTransform knob = this.buttonAudio.transform.Find("Image").GetComponent<RectTransform>();
            knob.anchoredPosition3D = new Vector3(-90.5f, 0, 0);
            AudioManager.Instance.SetAudioStatus(true);
        }
        else
        {
            //将cell按钮位置调整为关
            RectTransform knob = this.buttonAudio.transform.Find("Image").GetComponent<RectTransform>();
            knob.anchoredPosition3D = new Vector3(90.5f, 0, 0);
            AudioManager.Instance.SetAudioStatus(false);
        }
    }

    /// <summary>
    /// 自动保存界面设置点击按钮
    /// </summary>
    private void OnBtnAutoSave()
    {
        // Flips and stores at once: "" + true stores True, which matches what bool.Parse reads
        // back on display.
        isAutoSave = !isAutoSave;
        ChartManager.Instance.PutAndSaveSetingValue("setatuosave", "" + isAutoSave);
        if (isAutoSave)
        {
            //将cell按钮位置调整为开
            RectTransform knob = this.buttonAutoSave.transform.Find("Image").GetComponent<RectTransform>();
            knob.anchoredPosition3D = new Vector3(-90.5f, 0, 0);
            ChartManager.Instance.PutAndSaveSetingValue("setatuosave", "True");
        }
        else
        {
            //将cell按钮位置调整为关
            RectTransform knob = this.buttonAutoSave.transform.Find("Image").GetComponent<RectTransform>();
            knob.anchoredPosition3D = new Vector3(90.5f, 0, 0);
            ChartManager.Instance.PutAndSaveSetingValue("setatuosave", "False");
        }
    }

}
