/*
 * Runs the login panel. When it is displayed and a stored userID exists, it posts that id to a
 * sync endpoint, stores the returned profile as the current user, and loads the Main scene.
 * Without a stored id, it opens the registration panel through a coroutine. The visitor button
 * registers with the device identifier and follows the same store-and-load path on success.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelLogin : UIPanelExtension
{
    /// <summary>
    /// 微信登录（点）
    /// </summary>
    public Button buttonWeChatLogin;
    /// <summary>
    /// 游客注册（点）
    /// </summary>
    public Button buttonVisitorLogin;


    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
       
        buttonWeChatLogin.onClick.AddListener(WeChatLoginListener);
        buttonVisitorLogin.onClick.AddListener(VisitorLoginListener);
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // An empty stored value means no earlier login. A non-empty value must parse as an
        // integer, or int.Parse in the request builder throws.
        if (XUserInfoManager.GetUserData("userID") != string.Empty)
        {
            UITipsWindow.Instance.ShowDialogLoading();
                   
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"),
                //成功请求
                (b) =>
                {
                    XUserInfoData xUserInfoData = new XUserInfoData();
                    MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
                    // The profile is stored before the scene load, so XUserInfoManager.XUserInfo
                    // is set when Main starts.
                    XUserInfoManager.XUserInfo = xUserInfoData;
                    UITipsWindow.Instance.Shut();
                    GameCenter.Instance.LoadSceneAsync("Main");
                },
                //失败請求
                (a) =>
                {
                    // On failure only the loading dialog is closed; the player stays on this panel
                    // with no message.
                    UITipsWindow.Instance.CloseDialogLoading();
                },
                //发送信息
                () => {

                    return int.Parse(XUserInfoManager.GetUserData("userID"));
                }
            );
           
        }
        else
        {
           
           
            // The registration panel is opened through a coroutine from HTimer.FrameNext rather
            // than directly within OnPanelDisplay.
            StartCoroutine(HTimer.FrameNext(()=> {
                Debug.Log("打开UI");
                HWindowManager.Instance.GetWindow("Canvas_UserLogin").OpenChildPanel("UIPanel_UserRegistration");
            }));
          
        }
      

    }



    /// <summary>
    /// 微信登录
    /// </summary>
    void WeChatLoginListener()
    {
       
    }



    /// <summary>
    /// 游客登录
    /// </summary>
    public void VisitorLoginListener()
    {
        UITipsWindow.Instance.ShowDialogLoading();
      
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("register"),
           //成功请求
           (b) =>
           {
               Debug.Log("注册成功");
               XUserInfoData xUserInfoData = new XUserInfoData();
               MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
               XUserInfoManager.XUserInfo = xUserInfoData;

               UITipsWindow.Instance.Shut();
               GameCenter.Instance.LoadSceneAsync("Main");
           },
           //失败請求
           (a) =>
           {
               UITipsWindow.Instance.ShowDialog(a, true);
           },
           //发送信息
           () => {
               MessageData msg = new MessageData();
               // The request body is the integer 0 followed by SystemInfo.deviceUniqueIdentifier.
               msg.AddInt(0);
               msg.AddString(SystemInfo.deviceUniqueIdentifier);
               return msg;
           }
       );
    }


}
