/*
 * A panel with three tabs (mail, feedback, redeem code), each shown by activating one of goMall,
 * goFeedback or goRedeemCode. The toggle callback picks the tab; the mail and feedback tabs load
 * their lists through BerryNetObj.HttpPostBytes, which takes a success callback, an error callback
 * and a builder that returns the request payload. Each load opens a loading dialog first and shuts
 * it in the success callback, while errors replace it with a message dialog. Displaying the panel
 * always returns to the mail tab, and each refresh rewrites the currency labels and reloads mail.
 * AKeyToGetListener reads back the mail rows the list currently holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class XUIPanelMail : UIPanelExtension {

    [SerializeField]
    private UIToggleRoot uIToggleRootMall;

    [SerializeField]
    private GameObject goMall;
    [SerializeField]
    private GameObject goFeedback;
    [SerializeField]
    private GameObject goRedeemCode;
    [SerializeField]
    private UIListView uIListViewMall;

    [SerializeField]
    private Button buttonReturn;
    [SerializeField]
    private Button buttonReturnTwo;
    [SerializeField]
    private Button buttonReturnThree;

    [SerializeField]
    private UIText uITextCurrency;
    [SerializeField]
    private UIText uITextCurrencyTwo;
    [SerializeField]
    private UIText uITextCurrencyThree;
    [SerializeField]
    private Button buttonGet;
    [SerializeField]
    private Button buttonDel;
    [SerializeField]
    private Button buttonConversion;
    [SerializeField]
    private Button buttonSubmit;
    [SerializeField]
    private UIListView uIListViewFeedback;
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private InputField inputFieldRedeemCode;

    /// <summary>
    /// Filled by AKeyToGetListener and cleared at the start of each pass, so pressing the button
    /// twice does not add the same mail twice.
    /// </summary>
    List<XLevelEmail> collectedMails = new List<XLevelEmail>();
    bool isGet;
    public override void OnPanelCreate() {
        base.OnPanelCreate();

        // All three tab objects are hidden before the switch, so at most one stays active; an
        // index outside 0 to 2 leaves every tab hidden.
        uIToggleRootMall.SetToggleSelect(index => {
            goMall.SetActive(false);
            goFeedback.SetActive(false);
            goRedeemCode.SetActive(false);
            switch (index) {
                case 0:
                    goMall.SetActive(true);
                    MallDisplay();
                    break;
                case 1:
                    goFeedback.SetActive(true);
                    FeedbackDisplay();
                    // Drops the mail rows while feedback is shown; MallDisplay rebuilds them when
                    // the mail tab comes back.
                    uIListViewMall.DestroyAllItems();
                    break;
                case 2:
                    // The redeem tab loads nothing; RedeemCode runs only when its button is
                    // pressed.
                    goRedeemCode.SetActive(true);
                    break;
            }
        });


        // Closes this panel, then asks the window manager to refresh whichever window is active.
        this.buttonReturn.onClick.AddListener(() => {
            BasePanel.Shut();
            HWindowManager.Instance.RefirshActiveWindow();
        });

        // Leaves feedback for mail: resets the toggle to index 0 and also calls MallDisplay
        // directly.
        this.buttonReturnTwo.onClick.AddListener(() => {
            goFeedback.SetActive(false);
            goMall.SetActive(true);
            this.uIToggleRootMall.SetToggleIndex(0);
            MallDisplay();
        });

        // Leaves the redeem tab for mail; unlike the feedback return button, it does not call
        // MallDisplay itself.
        this.buttonReturnThree.onClick.AddListener(() => {
            goRedeemCode.SetActive(false);
            goMall.SetActive(true);
            this.uIToggleRootMall.SetToggleIndex(0);
        });


        this.buttonGet.onClick.AddListener(AKeyToGetListener);
        this.buttonDel.onClick.AddListener(AKeyToDel);

        // The wiring crosses the names: buttonConversion submits feedback, and buttonSubmit runs
        // the redeem-code handler.
        this.buttonConversion.onClick.AddListener(FeedbackListener);
        this.buttonSubmit.onClick.AddListener(RedeemCode);


    }

    public override void OnPanelDisplay(object data) {
        base.OnPanelDisplay(data);
        // Every display starts on the mail tab, whatever tab was open last.
        this.uIToggleRootMall.SetToggleIndex(0);
    }

    public override void OnPanelRefersh() {
        base.OnPanelRefersh();

        // The same money_one value goes into all three currency labels, one per tab; adding
        // string.Empty turns the int into text.
        uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
        uITextCurrencyTwo.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
        uITextCurrencyThree.text = XUserInfoManager.XUserInfo.money_one + string.Empty;
        MallDisplay();
    }

    #region //邮箱

    void MallDisplay() {
        // The dialog stays open until the success callback shuts it; the error callback shows a
        // message dialog instead.
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_email"), (b) => {
            // The list is emptied on every response before rows are added, so repeated loads do
            // not stack rows.
            this.uIListViewMall.DestroyAllItems();
            List<XLevelEmail> xMall = new List<XLevelEmail>();
            MessageData md = MessageData.CreateMessage(b);
            md.Pakcet2Object(xMall);
            // A second MessageData is built over the same bytes just for GetInt, apart from md
            // used to unpack the list; a result of 0 adds no rows and only shuts the loading
            // dialog.
            if (MessageData.CreateMessage(b).GetInt() == 0) {
                UITipsWindow.Instance.Shut();
                return;
            } else {
                for (int i = 0; i < xMall.Count; i++) {
                    // Each row receives its mail entry and a reference to the list view it belongs
                    // to.
                    this.uIListViewMall.AddItem<XMallItem>(-1, false).SetInfo(xMall[i], this.uIListViewMall);
                }
                UITipsWindow.Instance.Shut();
            }
        }, (e) => {
            UITipsWindow.Instance.ShowDialog("请求邮件数据失败", true);
        },
        () => {
            // The payload carries only the current user's id.
            MessageData md = new MessageData();
            md.AddInt(XUserInfoManager.XUserInfo.id);
            return md;
        });
    }

    /// <summary>
    /// Collects mail rows whose isReceive is 1 into collectedMails and sets isGet. Nothing is sent to
    /// the server here.
    /// </summary>
    void AKeyToGetListener() {
        collectedMails.Clear();
        isGet = true;
        // Reads the mail back from each instantiated XMallItem row. After the feedback tab
        // destroys those rows, nothing is collected until MallDisplay has rebuilt them.
        for (int i = 0; i < uIListViewMall.GetLength(); i++) { 
            XLevelEmail mail = uIListViewMall.GetItem(i).GetComponent<XMallItem>().Mail;
            if (mail.isReceive == 1) {
                collectedMails.Add(mail);
            }
        }
    }

    void AKeyToDel() {  

    }

    #endregion

    #region

    /// <summary>
    /// Loads feedback entries and builds the list in two frames: ordinary entries first, then
    /// official ones, and then scrolls to the top.
    /// </summary>
    void FeedbackDisplay() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_palyer_bug_text"), (b) => {
            this.uIListViewFeedback.DestroyAllItems();
            List<XFeedback> xFeedbacks = new List<XFeedback>();
            MessageData data = MessageData.CreateMessage(b);
            data.Pakcet2Object(xFeedbacks);
            List<XFeedback> officialFeedbacks = new List<XFeedback>();
            List<XFeedback> userFeedbacks = new List<XFeedback>();
            Debug.Log(xFeedbacks.Count);
            for (int i = 0; i < xFeedbacks.Count; i++) {
                // An entry counts as official only when both userId and bugId equal 1; for example
                // userId 1 with bugId 2 goes to userFeedbacks.
                if (xFeedbacks[i].userId == 1 && xFeedbacks[i].bugId == 1) {
                    officialFeedbacks.Add(xFeedbacks[i]);
                } else {
                    userFeedbacks.Add(xFeedbacks[i]);
                }
            }
            // Rows are added on the next frame, and the official rows one frame later, so official
            // entries always come after the others in the list.
            StartCoroutine(HTimer.FrameNext(() => {
                for (int i = 0; i < userFeedbacks.Count; i++) {
                    // Entries in userFeedbacks with userId 1 (those whose bugId is not 1) still
                    // use SetInfoofficial; any other userId uses SetInfoUser.
                    if (userFeedbacks[i].userId == 1) {
                        // Sets the list's listItem template image color before each AddItem: white
                        // in this pass, gray for official rows below.
                        this.uIListViewFeedback.listItem.GetComponent<Image>().color = Color.white;
                        this.uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SetInfoofficial(userFeedbacks[i]);
                    } else {
                        this.uIListViewFeedback.listItem.GetComponent<Image>().color = Color.white;
                        this.uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SetInfoUser(userFeedbacks[i]);
                    }
                }

                StartCoroutine(HTimer.FrameNext(() => {
                    for (int i = 0; i < officialFeedbacks.Count; i++) {
                        this.uIListViewFeedback.listItem.GetComponent<Image>().color = Color.gray;
                        this.uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SetInfoofficial(officialFeedbacks[i]);
                    }
                    this.uIListViewFeedback.MoveTop();
                }));

            }));

            // Runs as soon as the frame callbacks are scheduled, so the dialog closes before the
            // rows appear.
            UITipsWindow.Instance.Shut();
        }, (e) => {
            UITipsWindow.Instance.ShowDialog("反馈失败", true);
        }, () => {
            // The payload is the current user's id alone.
            return XUserInfoManager.XUserInfo.id;
        });
    }

    void FeedbackListener() {
        // Rejects only an exact empty string; text made of spaces is still sent.
        if (inputField.text == string.Empty) {
            UITipsWindow.Instance.ShowDialog("请输入要反馈的内容", true);
            return;
        }

        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("palyer_bug_text_feed"), (b) => {
            // A result of 0 counts as success. The new row is built locally from the typed text
            // instead of being fetched again from the server.
            if (MessageData.CreateMessage(b).GetInt() == 0) {
                UITipsWindow.Instance.ShowDialog("反馈成功", true);
                this.uIListViewFeedback.listItem.GetComponent<Image>().color = Color.white;
                this.uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SteInfo(inputField.text);
                this.uIListViewFeedback.MoveTop();
            }
            // Runs after SteInfo has read the text, and for any result code, so the input is
            // emptied even when the submission is not accepted.
            this.inputField.text = string.Empty;
            UITipsWindow.Instance.Shut();
        }, (e) => {
            UITipsWindow.Instance.ShowDialog("反馈失败", true);
        }, () => {
            // Payload order: user id, then username, then the feedback text as it stands when the
            // request is built.
            MessageData md = new MessageData();
            md.AddInt(XUserInfoManager.XUserInfo.id);
            md.AddString(XUserInfoManager.XUserInfo.username);
            md.AddString(inputField.text);
            return md;
        });
    }

    /// <summary>
    /// Every submission shows the invalid-code dialog and clears the input; no request is made.
    /// </summary>
    void RedeemCode() {
        UITipsWindow.Instance.ShowDialog("兑换码无效", true);
        inputFieldRedeemCode.text = string.Empty;
    }

    #endregion

}
