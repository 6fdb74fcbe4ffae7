/*
 * Shows one mail entry in a list and, when it is opened, asks the server to read and claim it.
 * SetInfo keeps the mail and its list, so the open handler can later pass the mail to the
 * open-mail panel and remove this entry from that list. The read flag chooses the icon and the
 * state of two marker objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class XMallItem : MonoBehaviour
{
    public Image imageMall;
    public UIText uITextContent, uITextTime;
    public Button buttonOpenMall;

    XLevelEmail xLevelEmail;

    /// <summary>
    /// Read-only access to the mail stored by SetInfo; it is null until SetInfo runs.
    /// </summary>
    public XLevelEmail Mail
    {
        get { return xLevelEmail; }
    }

    UIListView uIListView;

    public GameObject goMallOne, goMallTwo;
    // Start is called before the first frame update
    void Start()
    {
        buttonOpenMall.onClick.AddListener(ButtonOpenMall);
    }

    public void SetInfo(XLevelEmail xLevelEmail, UIListView uIListView)
    {
        this.xLevelEmail = xLevelEmail;
        this.uIListView = uIListView;
        AlreadyReceived(xLevelEmail.isRead);
        uITextContent.text = xLevelEmail.emailTitle+"";
        uITextTime.text = xLevelEmail.sendTime + "";
    }


    /// <summary>
    /// An isRead of 0 shows the first icon with both markers hidden, and 1 shows the second icon
    /// with both markers shown. Any other value leaves the row as it was.
    /// </summary>
    public void AlreadyReceived(int isRead)
    {
        switch (isRead)
        {
          
            case 0:
                imageMall.sprite = Resources.Load<Sprite>("Texture/Mall/ui-youjiantubiao1");
                goMallOne.SetActive(false);
                goMallTwo.SetActive(false);
                break;
            case 1:
                imageMall.sprite = Resources.Load<Sprite>("Texture/Mall/ui-youjiantubiao2");
                goMallOne.SetActive(true);
                goMallTwo.SetActive(true);
                break;
        }
    }

    void ButtonOpenMall()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The body is the user id, the mail id and 0. On code 0, the mail panel is shown with this
        // mail and then this entry is removed from the list. The loading tip is closed on both
        // branches.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (obj) =>
        {
            MessageData messageData = MessageData.CreateMessage(obj);
            if (messageData.GetInt() == 0)
            { 
                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelMallOpen>().BasePanel.Display(xLevelEmail);
                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelMallOpen>().DeleteItem(uIListView, this);
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("错误操作", true);
            }
            UITipsWindow.Instance.Shut();
        }, (obj) =>
        {
            UITipsWindow.Instance.ShowDialog(obj, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(xLevelEmail.id);
            messageData.AddInt(0);
            return messageData;
        });
    }
}
