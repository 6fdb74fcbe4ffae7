/*
 * Drives the login window: account login, registration, guest sign-in, password reset by
 * verification code, and WeChat login or binding through ShareSDK. OnCreate routes ShareSDK's
 * authorization and user-info callbacks into this class, and Start attaches every button listener.
 * Each server call goes through BerryNetObj.Instance.HttpPostBytes with a success callback, an
 * error callback and a builder that appends the request fields in order. The WeChat callbacks
 * share weChatAction and WeiXinID with the button handlers, so what follows an authorization
 * depends on which button last set weChatAction.
 */
using cn.sharesdk.unity3d;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CanvasLogin : HWindowBase
{
    #region ComponentsInit

    public Button btn_toggle_login;
    public Button btn_toggle_regist;

    public Button btn_toggle_visitor;

    public Button btn_wx_login;
    [Header("登录面板")]
    public UIPanel panel_login;
    public InputField input_loginUsername, input_loginPassword;
    public Button btn_login, btn_lastPassword;
    [Header("注册面板")]
    public UIPanel panel_regist;
    public InputField input_registUsername, input_registPassword,input_registNickName;
    public Button btn_Regist;
    [Header("忘记密码面板")]
    public UIPanel panel_lastpassword;
    public InputField input_lastUsername, input_verifyCode;
    public Button btn_getVerify,btn_lastbtn;

    [Header("修改密码面板")]
    public UIPanel panel_changepassword;
    public InputField input_newPassword, input_newPasswrod2;
    public Button btn_changePassword;

    [Header("选择服务器")]
    public UIToggleRoot toggleRoot;

    [Header("提示信息是否绑定微信")]
    public Button buttonBinding;
    public Button buttonCancel;


    [Header("绑定微信")]
    public Button butBinding;
    public Button butCancel;

    public UIText uITextid;
    public UIText uITextName;

    /// <summary>
    /// Set by the button that starts a WeChat authorization and read in GetUserInfoResultHandler: 1
    /// selects the guest-binding path and 2 selects WeChat login; with any other value, a
    /// successful user-info reply only stores the openid.
    /// </summary>
    int weChatAction;

    /// <summary>
    /// Assigned in OnCreate, so it stays null until this window has been created.
    /// </summary>
    public static CanvasLogin Instance;


    /// <summary>
    /// Holds the openid from the last successful WeChat user-info reply; the bind button sends it,
    /// so binding needs a completed authorization first.
    /// </summary>
    string WeiXinID;
    //准备界面
    public GameObject readyPanel;
    //ShareSDK管理组件
    public ShareSDK shareSDK;
    #endregion

    protected override void OnCreate()
    {
        base.OnCreate();
        Instance = this;
        // Both handlers must be set before any Authorize call, because the WeChat flow runs
        // Authorize, then GetUserInfo, then the user-info handler.
        shareSDK.authHandler = AuthResultHandler;
        shareSDK.showUserHandler = GetUserInfoResultHandler;

    }

    void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {

        if (state == ResponseState.Success)
        {
            // A successful authorization only leads to the user-info request; the openid is read
            // from that second reply.
            shareSDK.GetUserInfo(PlatformType.WeChat);
        }
        else if (state == ResponseState.Fail)
        {
            UITipsWindow.Instance.ShowDialog("微信授权失败", true);
        }
        else if (state == ResponseState.Cancel)
        {
            UITipsWindow.Instance.ShowDialog("已取消微信授权", true);
        }
    }

    void GetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {

        if (state == ResponseState.Success)
        {
            // Kept in a field because the bind button later sends it in a separate request.
            WeiXinID = result["openid"].ToString();
            Debug.Log("反馈信息");
            // Path 1 starts from the bind-confirm button: it shows the current guest id and name
            // and opens the confirmation panel, where butBinding sends the stored openid.
            if (weChatAction == 1)
            {
                uITextid.text = "游客账号ID：" + XUserInfoManager.XUserInfo.id;
                uITextName.text = "游客账号名称：" + XUserInfoManager.XUserInfo.username;
                HWindowManager.Instance.GetWindow("Canvas_Login").GetChildPanel("UIPanel_ConfirmationInformation").Display();
            }
            else if (weChatAction == 2)
            {
                // Path 2 logs in with WeChat: the reply replaces XUserInfoManager.XUserInfo with a
                // freshly filled object before the Main scene loads.
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("we_chat_resiter"),
                    (b) => {
                        XUserInfoData userdata = new XUserInfoData();
                        MessageData m = MessageData.CreateMessage(b);
                        m.Pakcet2Object(userdata);
                        XUserInfoManager.XUserInfo = userdata;
                        UITipsWindow.Instance.Shut();
                        GameCenter.Instance.LoadSceneAsync("Main");
                    },
                (e) => {
                    UITipsWindow.Instance.ShowDialog(e, delegate { }, string.Empty);
                },
                () => {
                    // Sends the openid and then this device's identifier.
                    MessageData md = new MessageData();
                    md.AddString(result["openid"].ToString());
                    md.AddString(SystemInfo.deviceUniqueIdentifier);
                    return md;
                });
            }
        }
        else if (state == ResponseState.Fail)
        {
            UITipsWindow.Instance.ShowDialog("获取信息失败", true);
        }
        else if (state == ResponseState.Cancel)
        {
        }
    }

    private void Start()
    {
        //加载音频设置
        string audioInfo = ChartManager.Instance.GetSetingValue("audio_set");
        // An empty value means nothing was saved; bool.Parse accepts only true or false text and
        // throws on anything else.
        if (audioInfo != string.Empty) AudioManager.Instance.SetAudioStatus(bool.Parse(audioInfo));


        //加载动画设置
        string autoSave = ChartManager.Instance.GetSetingValue("setatuosave");
        // Writes the stored value back unchanged when one exists.
        if (autoSave != string.Empty) ChartManager.Instance.PutAndSaveSetingValue("setatuosave", autoSave);

       
        butBinding.onClick.AddListener(() =>
        {
            // Moves the guest account to WeChat by sending the guest id and the openid saved by
            // the last user-info reply.
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("data_migrations"),
                   (b) => {
                       int status = MessageData.CreateMessage(b).GetInt();
                       // The first integer in the reply is the status, and only 0 counts as
                       // success; in that case the dialog's callback disables the guest button.
                       if (status == 0)
                       {
                           UITipsWindow.Instance.ShowDialog("账号绑定成功,请使用微信登录", () => {
                               btn_toggle_visitor.interactable = false;
                           }, string.Empty);
                       }
                       else
                       {
                           UITipsWindow.Instance.ShowDialog("账号绑定失败", true);
                       }
                   },
               (e) => {
                   UITipsWindow.Instance.ShowDialog(e, delegate { }, string.Empty);
               },
               () => {
                   MessageData md = new MessageData();
                   md.AddInt(XUserInfoManager.XUserInfo.id);
                   md.AddString(WeiXinID);
                 
                   return md;
               });

        });
        //跳过绑定，进入主界面
        butCancel.onClick.AddListener(() =>
        {
            GameCenter.Instance.LoadSceneAsync("Main");
        });
        //确认绑定微信
        buttonBinding.onClick.AddListener(() =>
        {
            // Marks the next WeChat reply as a binding rather than a login, before authorization
            // starts.
            weChatAction = 1;
            shareSDK.Authorize(PlatformType.WeChat);
        });
        //取消
        buttonCancel.onClick.AddListener(() =>
        {
            GameCenter.Instance.LoadSceneAsync("Main");
        });

        btn_login.onClick.AddListener(OnLoginClick);
        btn_Regist.onClick.AddListener(OnRegistClick);
        btn_getVerify.onClick.AddListener(OnGetVerfiyClick);
        btn_lastPassword.onClick.AddListener(OnLastPassClick);
        btn_changePassword.onClick.AddListener(OnChangePasswordClick);
        // Second step of the password reset: sends the username and code, and opens the
        // change-password panel only on success.
        btn_lastbtn.onClick.AddListener(() =>
        {
            // Read at click time, so later edits do not change this request.
            string _username = input_lastUsername.text;
            string _verifyCode = input_verifyCode.text;

            BerryNetObj.Instance.HttpPostBytes(HttpUrls.VerifyChangePassword,
            (b) =>
            {
                panel_changepassword.Display();
            },
            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            () =>
            {
                MessageData md = new MessageData();
                md.AddString(_username);
                md.AddString(_verifyCode);
                return md;
            });
        });
        // Each of the two tab buttons shows its panel, colours itself white and the other gray,
        // and clears all inputs so nothing typed in one panel carries over.
        btn_toggle_login.onClick.AddListener(() =>
        {
            panel_login.Display();
            btn_toggle_login.GetComponent<Image>().color = Color.white;
            btn_toggle_regist.GetComponent<Image>().color = Color.gray;
            ClearInputText();
        });
        btn_toggle_regist.onClick.AddListener(() =>
        {
            panel_regist.Display();
            btn_toggle_login.GetComponent<Image>().color = Color.gray;

            btn_toggle_regist.GetComponent<Image>().color = Color.white;
            ClearInputText();
        });

        // Guest sign-in: shows a loading dialog, registers with an integer 0 and the device
        // identifier, then unpacks the reply into a new user object.
        btn_toggle_visitor.onClick.AddListener(() =>
        {
            UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("register"),
                (b) => {
                    Debug.Log("注册成功");
                    XUserInfoData userdata = new XUserInfoData();
                    MessageData m = MessageData.CreateMessage(b);
                    m.Pakcet2Object(userdata);
                    XUserInfoManager.XUserInfo = userdata;
                    Debug.Log("123:" + XUserInfoManager.XUserInfo.money_two);
                    // When money_two is 2 or 3, the guest is told to log in with WeChat instead,
                    // and the login prompt panel is not shown.
                    if (XUserInfoManager.XUserInfo.money_two == 2 || XUserInfoManager.XUserInfo.money_two == 3)
                    {
                        UITipsWindow.Instance.ShowDialog("已绑定微信，请使用微信登录", true);
                    }
                    else
                    {
                        HWindowManager.Instance.GetWindow("Canvas_Login").GetChildPanel("UIPanel_LoginPrompt").Display();
                        UITipsWindow.Instance.Shut();
                    }
                },
            (e) => {
                // On failure only the loading dialog is closed; no error text is shown.
                UITipsWindow.Instance.CloseDialogLoading();
                    },
            () => {
                MessageData md = new MessageData();
                md.AddInt(0);
                        md.AddString(SystemInfo.deviceUniqueIdentifier);
                 
                        return md;
                    });
        });
        //微信登录 weChatAction = 2
        btn_wx_login.onClick.AddListener(() =>
        {
            // Marks the next WeChat reply as a login before authorization starts.
            weChatAction = 2;
            UITipsWindow.Instance.ShowDialogLoading("正在登陆");
            shareSDK.Authorize(PlatformType.WeChat);

        });
    }

    public void OnLastPassClick()
    {
        panel_lastpassword.Display();
    }

    public void OnGetVerfiyClick()
    {
        // Disabled first and re-enabled only by the timer's completion callback, so the button
        // cannot be pressed again during the countdown.
        btn_getVerify.interactable = false;
        string _username = input_lastUsername.text;
        Text countdown = btn_getVerify.GetComponentInChildren<Text>();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetVerifyCode,
        (b) =>
        {
        },
        (e) =>
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100511").content, true);
        },
        () =>
        {
            MessageData md = new MessageData();
            md.AddString(_username);
            return md;
        });

        // Starts right after the request is sent, whatever its outcome; each tick writes the tick
        // value into the button label, and the end restores the label text.
        StartCoroutine(HTimer.IntervalTiming(60, 1, (t) =>
        {
            countdown.text = t + "";
        }, () =>
        {
            btn_getVerify.interactable = true;
            countdown.text = ChartManager.Instance.GetTextInfoByID("100202").content;
        }));
    }

    public void OnChangePasswordClick()
    {
        // Accepts 6 to 16 characters inclusive: a 5-character password is rejected and a
        // 16-character one passes.
        if (input_newPassword.text.Length < 6 || input_newPassword.text.Length > 16)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100405").content, true);
            return;
        }

        if (input_newPassword.text != input_newPasswrod2.text)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100504").content, true);
            return;
        }

        UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.ChangePassword,
        (b) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            // The reply body is read as UTF-8 text and only the exact string "1" counts as
            // success; any other body leaves the panels as they are and shows no message.
            string result = System.Text.Encoding.UTF8.GetString(b);
            if (result == "1")
            {
                UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100510").content, true);
                btn_toggle_login.GetComponent<Image>().color = Color.white;
                btn_toggle_regist.GetComponent<Image>().color= Color.gray;
                ClearInputText();
            }
            else
            {

            }
        },
        (e) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            UITipsWindow.Instance.ShowDialog(e + "\n", delegate
            {
            }, string.Empty);
        },
        () =>
        {
            // These fields are read when the request builder runs, not at click time; the username
            // comes from the reset panel's field.
            string username = input_lastUsername.text;
            string password = input_newPassword.text;

            MessageData md = new MessageData();
            md.AddString(username);
            md.AddString(password);
            return md;
        });
    }

    public void OnLoginClick()
    {
        string username = input_loginUsername.text;
        string password = input_loginPassword.text;

        // The username must be 4 to 10 characters and the password 6 to 16, both inclusive; for
        // example, a 3-letter name shows the error dialog and sends nothing.
        if (username.Length >= 4 && username.Length <= 10 && password.Length >= 6 && password.Length <= 16)
        {
            UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login"),
                (b) => {
                    UITipsWindow.Instance.CloseDialogLoading();
                    UITipsWindow.Instance.Shut();
                    MessageData m = new MessageData(b);
                    // Unpacks the reply into the existing XUserInfoManager.XUserInfo object, while
                    // the guest and WeChat paths assign a new one.
                    m.Pakcet2Object(XUserInfoManager.XUserInfo);
                    // Saves the user id under the usercode setting once the reply has been
                    // unpacked.
                    ChartManager.Instance.PutAndSaveSetingValue("usercode", XUserInfoManager.XUserInfo.id + "");
                    GameCenter.Instance.LoadSceneAsync("Main");
                },
                (e) => {
                    UITipsWindow.Instance.CloseDialogLoading();
                    UITipsWindow.Instance.ShowDialog(e + "\n", delegate {
                        UITipsWindow.Instance.Shut();
                    }, string.Empty);

                },
                () => {
                    MessageData md = new MessageData();
                    md.AddString(username);
                    md.AddString(password);
                    md.AddString(SystemInfo.deviceUniqueIdentifier);
                    return md;
                });
        }
        else
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100502").content, delegate {
                UITipsWindow.Instance.Shut();
            }, string.Empty);
        }



    }
    public void OnRegistClick()
    {
        // Checks run in this order: username, password, confirmation; the first check that fails
        // shows its message and returns before any request is sent.
        string username = input_registUsername.text;
        string password = input_registPassword.text;
        // The nickname field serves as the password confirmation: its text is compared with the
        // password below.
        string rePass = input_registNickName.text;



        //防止应用审核人员恶意填入不合法字符串
        if (username.Length < 4 || username.Length > 10)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100404").content, true);
            return;
        }

        if (password.Length < 6 || password.Length > 16)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100405").content, true);
            return;
        }

        if (password != rePass)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100504").content, true);
            return;
        }

        UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.RegistUrl,
            (b) => {
                // On success the same unpack-and-save steps as login run, then Main loads.
                UITipsWindow.Instance.ShowDialog("注册成功！", true);
                MessageData m = new MessageData(b);
                m.Pakcet2Object(XUserInfoManager.XUserInfo);
                ChartManager.Instance.PutAndSaveSetingValue("usercode", XUserInfoManager.XUserInfo.id + "");
                GameCenter.Instance.LoadSceneAsync("Main");
            },
        (e) => {
            UITipsWindow.Instance.ShowDialog(e, true);
        },
        () => {
            MessageData md = new MessageData();
            md.AddString(username);
            md.AddString(password);
            md.AddString(SystemInfo.deviceUniqueIdentifier);
            return md;
        });
    }

    /// <summary>
    /// Clears all nine input fields across the login, register, reset and change-password panels.
    /// </summary>
    public void ClearInputText()
    {
        input_lastUsername.text = string.Empty;
        input_loginPassword.text = string.Empty;
        input_loginUsername.text = string.Empty;
        input_newPassword.text = string.Empty;
        input_newPasswrod2.text = string.Empty;
        input_registNickName.text = string.Empty;
        input_registPassword.text = string.Empty;
        input_registUsername.text = string.Empty;
        input_verifyCode.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
