/*
 * Shows a single mail entry, passed to OnPanelDisplay as an XLevelEmail, and lets the player claim
 * its reward or delete it. Claiming and deleting post to the same endpoint with the user id, the
 * mail id and an action code: 1 claims and 2 deletes. A reply status of 0 means success. Claiming
 * updates the mail's list row and the cached currency. Deleting reloads and rebuilds the whole
 * mail list. Claiming uses xMallItem and deleting uses uIListView, so DeleteItem must hand this
 * panel both references before either button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelMallOpen : UIPanelExtension
{
    public Button buttonRetrun;
    public UIText uITextCurrency;
    public UIText uITextUserName;
    public UIText uITextContent;
    public UIText uITextAward;
    public Button buttonAward;
    public Text textAward;
    public Button buttonAwardDel;


    /// <summary>
    /// 邮件数据
    /// </summary>
    private XLevelEmail xLevelEmail;
    private UIListView uIListView;
    private XMallItem xMallItem;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Returning shuts the panel and refreshes the active window. It then blanks the three
        // texts so the next mail never briefly shows the previous one's content.
        buttonRetrun.onClick.AddListener(()=> {

            BasePanel.Shut();
            HWindowManager.Instance.RefirshActiveWindow();
            uITextUserName.text = string.Empty;
            uITextContent.text = string.Empty;
            uITextAward.text = string.Empty;
        });

        buttonAward.onClick.AddListener(ButtonAwardListener);
        buttonAwardDel.onClick.AddListener(ButtonAwardDelListener);
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        // The button is enabled before the cast, so an isReceive value other than 0 or 1 leaves it
        // enabled and leaves the label text unchanged.
        buttonAward.interactable = true;
        // The display data must be an XLevelEmail, otherwise the cast throws InvalidCastException.
        xLevelEmail = (XLevelEmail)data;
        uITextUserName.text = xLevelEmail.emailTitle + string.Empty;
        uITextContent.text = xLevelEmail.emailText + string.Empty;
        uITextAward.text = xLevelEmail.goodsNum + string.Empty;

        if (xLevelEmail.isReceive == 0)
        {
            buttonAward.interactable = true;
            textAward.text = "领取";
        }
        else if (xLevelEmail.isReceive == 1)
        {
            buttonAward.interactable = false;
            textAward.text = "已领取";
        }
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();


        // Shows the locally cached money_one, which a successful claim raises before it refreshes
        // the windows.
        uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
    }

    /// <summary>
    /// 按钮领取
    /// </summary>
    private void ButtonAwardListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The three callbacks are, in order, the success handler given the reply bytes, the error
        // handler, and the builder of the request body.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (b) =>
        {
            int status = MessageData.CreateMessage(b).GetInt();
            if (status == 0)
            {

                AwardItem awardItem = new AwardItem();
                awardItem.id = xLevelEmail.goodsId;
                awardItem.number = xLevelEmail.goodsNum;

                XUIPanelReceiveAward xUIPanelReceiveAward = HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>();
                xUIPanelReceiveAward.BasePanel.Display(awardItem);
                // Only goodsId 1001 changes the cached money_one here. For example, a goodsNum of
                // 20 adds 20. Any other reward is only shown through the award panel.
                if (xLevelEmail.goodsId == 1001)
                {
                    XUserInfoManager.XUserInfo.money_one += xLevelEmail.goodsNum;
                }

                textAward.text = "已领取";
                buttonAward.interactable = false;
                // Marks the mail's row in the list as received so it matches this panel without a
                // reload.
                xMallItem.AlreadyReceived(1);

                HWindowManager.Instance.RefirshActiveWindow();
                BasePanel.Shut();
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("领取失败", true);
            }
            // Runs after both status branches, so the loading dialog closes whether the claim
            // succeeded or failed.
            UITipsWindow.Instance.Shut();

        }, (e) =>
         {
             UITipsWindow.Instance.ShowDialog(e, true);
         }, () =>
         {
             MessageData messageData = new MessageData();
             messageData.AddInt(XUserInfoManager.XUserInfo.id);
             messageData.AddInt(xLevelEmail.id);             
             messageData.AddInt(1);
             return messageData;
         });
    }

    /// <summary>
    /// Stores the list view and row that this mail belongs to. The claim and delete handlers need
    /// them.
    /// </summary>
    public void DeleteItem(UIListView uIListView,XMallItem xMallItem)
    {
        this.uIListView = uIListView;
        this.xMallItem = xMallItem;
     }

    /// <summary>
    /// 按钮删除
    /// </summary>
    private void ButtonAwardDelListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (b) =>
        {
            int status = MessageData.CreateMessage(b).GetInt();
            // Closes the first loading dialog before a second one opens for the reload request.
            UITipsWindow.Instance.Shut();
            if (status == 0)
            {
                UITipsWindow.Instance.ShowDialogLoading("loading...");
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_email"), (by) =>
                {
                    // The server returns the full mail list, so every existing row is destroyed
                    // and rebuilt. Each new row receives the list view.
                    uIListView.DestroyAllItems();
                    List<XLevelEmail> xLevelEmails = new List<XLevelEmail>();

                    MessageData.CreateMessage(by).Pakcet2Object(xLevelEmails);

                    for (int i = 0; i < xLevelEmails.Count; i++)
                    {
                        uIListView.AddItem<XMallItem>().SetInfo(xLevelEmails[i], uIListView);
                    }
                    BasePanel.Shut();
                    UITipsWindow.Instance.Shut();

                }, (e) =>
                {
                    UITipsWindow.Instance.ShowDialog("请求关卡数据失败", true);
                }, () =>
                {
                    MessageData messageData = new MessageData();
                    messageData.AddInt(XUserInfoManager.XUserInfo.id);
                    return messageData;
                });

            }
            else
            {
                UITipsWindow.Instance.ShowDialog("错误操作", true);
            }

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(xLevelEmail.id);
            // Action code 2 asks the shared endpoint to delete instead of claim.
            messageData.AddInt(2);
            return messageData;
        });
    }
}
