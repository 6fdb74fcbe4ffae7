/*
 * Renders one row of a scrollable level list and drives the actions on it. setInfo fills the row
 * from an XUserLevelVo and must run before any button is clicked, because every handler reads the
 * stored level. Start wires the buttons and caches the list content transform that the expand
 * handler scrolls. Expanding scrolls the list, enlarges the row and fetches a summary for the
 * extra panel. The other buttons fetch author info or level details into panels on the main
 * canvas, or check with the server and then download and launch the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUILoadItem : MonoBehaviour
{
    XUserLevelVo xUserLevel;

    /// <summary>
    /// Avatar sprite names, indexed by the number before the first comma in a head string. For
    /// example, head "2,x" selects "ui_avatar3", so only indices 0 to 5 are valid.
    /// </summary>
    string[] avatars={ "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    public UIText uITextLeveName;

    public UIText uITextTime;

    public Image imageThumbnail;

    public Image imageThumbnailFrame;

    public UIText uITextLike;

    public UIText uITextPlay;

    public UIText uITextLabelOne;

    public UIText uITextLabelTwo;

    public Image imageUserHead;

    public UIText uITextUserName;

    public Image imageIsPass;

    public Button buttonExtend;

    public RectTransform rtExtend;

    public GameObject goExtend;

    private int extendState;

    public RectTransform rectTransform;


   

    /// <summary>
    /// frameNumber and numberLabel start at -1, which ScenesZhuchang treats as unset and replaces
    /// with index 0.
    /// </summary>
    int frameNumber =-1;

    string numberLabel = "-1";

    public Image imageExtendUserHead;

    public UIText uITextExtendTime;

    public UIText uITextExtendUserName;

    public UIText uITextExtendPass;

    public UIText uITextExtendLeveID;

    public UIText uITextExtendMoney;

    public Button buttonExtendInform;

    public Button buttonExtendParticulars;

    public Button buttonExtendStart;

    public Button buttonUserHead;

    UIListView uIListView;

    RectTransform rectTransformContent;

    /// <summary>
    /// numberItem is the row index passed to setInfo. scrollOffset is scratch space for the expand
    /// handler's scroll sum.
    /// </summary>
    private int numberItem;

    private float scrollOffset;

    XResource xResource;
    /// <summary>
    /// Start is called before the first frame update
    /// </summary>
    void Start()
    {
        // The camera must carry an XResource component when Start runs, or xResource stays null.
        xResource = Camera.main.GetComponent<XResource>();
        buttonExtend.onClick.AddListener(ButtonExtendListener);
        buttonExtendParticulars.onClick.AddListener(ButtonExtendParticularsListener);
        buttonExtendStart.onClick.AddListener(LoadLevel);
        buttonUserHead.onClick.AddListener(ButtonUserHeadListener);

        // The parent is taken to be the list's content rectangle, and the expand handler moves its
        // anchoredPosition to scroll.
        rectTransformContent = transform.parent.GetComponent<RectTransform>();
        imageBG.sprite = spriteOne;

    }
    /// <summary>
    /// The request sends the level author's uid followed by the current user's id. The decoded
    /// reply is shown in the user information panel of the main canvas.
    /// </summary>
    void ButtonUserHeadListener() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_info")
              ,
             (b) =>
             {

                 // The request is built only when HttpPostBytes invokes the last lambda, so it
                 // reads xUserLevel at that moment.
                 XUserInfoData xUserInfoData = new XUserInfoData();
                 Debug.Log(b.Length + "----" + b);
                 MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
                 HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelUserInfomation>().BasePanel.Display(xUserInfoData);
                 UITipsWindow.Instance.Shut();
             },


             (e) =>
             {
                 UITipsWindow.Instance.ShowDialog("请求数据失败", true);
             }, () =>
             {
                 MessageData messageData = new MessageData();
                 messageData.AddInt(xUserLevel.uid);
                 messageData.AddInt(XUserInfoManager.XUserInfo.id);
                 return messageData;
             });
    }


    /// <summary>
    /// Fills the row for one level. index is this row's index in uIListView, used later to scroll to
    /// it. The row is reset to its collapsed size and position first, because list rows can be
    /// refilled with another level.
    /// </summary>
    public  void setInfo(XUserLevelVo levelinfo,UIListView uIListView,int index) {
        numberItem = index;
        this.uIListView = uIListView;
        xUserLevel = levelinfo;

        imageBG.sprite = spriteOne;
        rtExtend.sizeDelta = new Vector2(1120, 210);
        goExtend.SetActive(false);
        extendState = 0;

        rectTransform.anchoredPosition = new Vector2(-420, 00);

        // levelLabel must hold at least two comma-separated parts, or indexing labels[1] throws. The
        // second part is also kept to pick the thumbnail.
        string[] labels = xUserLevel.levelLabel.Split(',');
        uITextLabelOne.text = XLabelUtils.LabelType(labels[0]);
        uITextLabelTwo.text = XLabelUtils.LabelType(labels[1]);
        numberLabel = labels[1];
        // Set numberLabel and frameNumber before ScenesZhuchang, because it reads both to choose the
        // sprites.
        frameNumber = xUserLevel.levelMoneytwoNum;
        ScenesZhuchang();

        uITextLeveName.text = xUserLevel.levelName;
        uITextTime.text = xUserLevel.updateTime+"";
        uITextLike.text = xUserLevel.levelPraiseNum+"";
        uITextPlay.text = xUserLevel.levelChanllengeNum+"";

        // On the player's own level, the name and head come from the logged-in user rather than
        // from the level record.
        if (levelinfo.uid == XUserInfoManager.XUserInfo.id)
        {
            uITextUserName.text = XUserInfoManager.XUserInfo.username;
            string[] userHead = XUserInfoManager.XUserInfo.head.Split(',');
            
            // Without a comma the split gives one element and userHead[1] would throw, so an empty
            // resource name is passed instead. For example, "3" gives avatars[3] and the empty
            // name, while "3,abc" also loads "abc".
            if (!System.Text.RegularExpressions.Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
            {

                buttonUserHead.GetComponent<Image>().sprite =XResourcesUtils.ResourcesImage("");
            }
            else
            { 
                buttonUserHead.GetComponent<Image>().sprite = XResourcesUtils.ResourcesImage(userHead[1]);
            }

           

            // int.Parse throws if the part before the comma is not a number, and an index outside
            // 0 to 5 throws on avatars.
            imageUserHead.sprite =AssetManager.Instance.LoadSprite(avatars[int.Parse(userHead[0])],"Texture/2019/UI/"+ avatars[int.Parse(userHead[0])]); 
        }
        else {
            uITextUserName.text = xUserLevel.userName;

            string[] userHead = xUserLevel.head.Split(',');

            if (!System.Text.RegularExpressions.Regex.IsMatch(xUserLevel.head, ","))
            {
                buttonUserHead.GetComponent<Image>().sprite = XResourcesUtils.ResourcesImage("");
            }
            else
            {
                buttonUserHead.GetComponent<Image>().sprite = XResourcesUtils.ResourcesImage(userHead[1]);
            }

            imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(userHead[0])],"Texture/2019/UI/"+ avatars[int.Parse(userHead[0])]);
        }
        // Only zero hides the passed badge; any other value shows it.
        if (xUserLevel.isPassed == 0)
        {
            imageIsPass.gameObject.SetActive(false);
        }
        else {
            imageIsPass.gameObject.SetActive(true);
        }
    }

    public void LoadPreviewImage(string url) { 
    }

    /// <summary>
    /// Toggles the summary panel. extendState is 0 while collapsed and becomes 1 only after the summary
    /// request succeeds. Until then, another click sends the request again instead of collapsing.
    /// </summary>
    void ButtonExtendListener() {
        // Expanding scrolls first, then resizes the row and shows the extra panel before the
        // request returns. The panel text is filled only when the reply arrives.
        if (extendState == 0)
        {
           XUIPanelChallengeMode.Instance.Init();
            uIListView.Init();
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            imageBG.sprite = spriteTwo;

            // Sums the heights of rows 0 to numberItem-2, then adds 40 per gap. For numberItem 3
            // with rows 210 high, this gives 210+210 = 420, plus 2*40 = 80, so 500. For numberItem
            // 0, the loop does not run and the offset is -40.
            for (int i = 0; i < numberItem-1; i++)
            {
                Debug.LogError(numberItem-1);
                scrollOffset = scrollOffset + uIListView.GetItem(i).GetComponent<RectTransform>().rect.height;
            }

            scrollOffset = scrollOffset + ((numberItem-1)*40);

            Debug.Log("有多少个预制体：" + numberItem);

            rectTransformContent.anchoredPosition = new Vector2(0, scrollOffset);

            Debug.Log("开始展开：" + scrollOffset);
            // scrollOffset is reset here because it is a field that would otherwise add up across clicks.
            scrollOffset = 0;
            // 550 is the expanded height and 210 the collapsed height that setInfo and the
            // collapse branch restore. The row is raised by 145 while expanded.
            rtExtend.sizeDelta = new Vector2(1120, 550);
            goExtend.SetActive(true);

            rectTransform.anchoredPosition = new Vector2(-420, 145);
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_synopsis")

                  , (b)
                 =>
                 {
                     var xUserSummaryLevel = new XLevelSynopsisVo();
                     MessageData.CreateMessage(b).Pakcet2Object(xUserSummaryLevel);
                     // A lid of -1 in lpv or zero passes means no player record exists, so dashes
                     // replace the time, name and pass rate and the player head is hidden.
                     if (xUserSummaryLevel.lpv.lid == -1 || xUserSummaryLevel.passedNum==0)
                     {
                         uITextExtendTime.text = "- -";
                         uITextExtendUserName.text = "- -";
                         uITextExtendPass.text = "- -";
                         uITextExtendLeveID.text = xUserSummaryLevel.lid + "";
                         uITextExtendMoney.text = xUserSummaryLevel.money + "";
                         imageExtendUserHead.gameObject.SetActive(false);
                     }
                     else {
                         imageExtendUserHead.gameObject.SetActive(true);

                         

                         string[] userHead = xUserSummaryLevel.lpv.head.Split(',');

                         imageExtendUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(userHead[0])], "Texture/2019/UI/" + avatars[int.Parse(userHead[0])]);

                         if (!System.Text.RegularExpressions.Regex.IsMatch( xUserSummaryLevel.lpv.head, ","))
                         {
                             imagePlayer.sprite = XResourcesUtils.ResourcesImage("");
                         }
                         else {
                             imagePlayer.sprite = XResourcesUtils.ResourcesImage(userHead[1]);
                         }


                         uITextExtendTime.text =GameUtils.IntToTiemrStr(xUserSummaryLevel.lpv.playTime);
                         uITextExtendUserName.text = xUserSummaryLevel.lpv.username;
                         // The cast makes the division floating point. It is rounded to two
                         // decimals, then scaled, so 1 pass in 4 tries gives 0.25 and then 25,
                         // shown as "25%".
                         double pass = System.Math.Round((double)xUserSummaryLevel.passedNum / xUserSummaryLevel.ChallageNum, 2) * 100;
                         uITextExtendPass.text = pass + "%";
                         uITextExtendLeveID.text = xUserSummaryLevel.lid + "";
                         uITextExtendMoney.text = xUserSummaryLevel.money + "";
                         
                     }
                     // Only a successful reply moves extendState off 0. After a failed request it
                     // stays 0, so the next click expands again instead of collapsing.
                     extendState++;
                     UITipsWindow.Instance.Shut();
                 },

                    (e) =>
                    {
                        UITipsWindow.Instance.ShowDialog(e, true);
                    }, () => {
                        // This request's payload is the level id alone rather than a built
                        // MessageData.
                        return xUserLevel.levelId;
                    });
                    
        }
        else if (extendState != 0)
        {
            // Collapsing undoes the expand's sprite, size, panel and position changes, but leaves
            // the list's scroll position as it is.
            imageBG.sprite = spriteOne;
            rtExtend.sizeDelta = new Vector2(1120, 210);
          
            goExtend.SetActive(false);

           


            rectTransform.anchoredPosition = new Vector2(-420, 0);
           
            extendState = 0;
        }

    }



    /// <summary>
    /// 挑战模式详情
    /// </summary>
    void ButtonExtendParticularsListener() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The request sends the current user id then the level id. The decoded XLevelDetailsVo is
        // shown in the level details panel of the main canvas.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_details")

            , (b)
           =>
            {
                 var levelDetails = new XLevelDetailsVo();
                 MessageData.CreateMessage(b).Pakcet2Object(levelDetails);

                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelLevelDetails>().BasePanel.Display(levelDetails);

                   UITipsWindow.Instance.Shut();
               },

              (e) =>
              {
                  UITipsWindow.Instance.ShowDialog("关卡详情加载失败", true);
              }, () => {
                  MessageData messageData = new MessageData();
                  messageData.AddInt(XUserInfoManager.XUserInfo.id);
                  messageData.AddInt(xUserLevel.levelId);
                  return messageData;
              });

           

        

    }

    private void ScenesZhuchang()
    {
        // The four branches cover every combination of the two sentinels, so both sprites are
        // always set. A known label goes through LabelType, while an unset label falls back to
        // LabelPicture(0). An unset frame falls back to LabelPictureFrame(0).
        if (numberLabel != "-1" && frameNumber != -1)
        {
            imageThumbnail.sprite = XResourcesUtils.LabelType(numberLabel);
            imageThumbnailFrame.sprite = XResourcesUtils.LabelPictureFrame(frameNumber);
        }
        else if (numberLabel != "-1" && frameNumber == -1)
        {
            imageThumbnail.sprite = XResourcesUtils.LabelType(numberLabel);
            imageThumbnailFrame.sprite = XResourcesUtils.LabelPictureFrame(0);
        }
        else if (numberLabel == "-1" && frameNumber != -1)
        {
            imageThumbnail.sprite = XResourcesUtils.LabelPicture(0);
            imageThumbnailFrame.sprite = XResourcesUtils.LabelPictureFrame(frameNumber);
        }
        else if (numberLabel == "-1" && frameNumber == -1)
        {
            imageThumbnail.sprite = XResourcesUtils.LabelPicture(0);
            imageThumbnailFrame.sprite = XResourcesUtils.LabelPictureFrame(0);
        }
       
    }

    public Image imagePlayer;

    public Image imageBG;

    public Sprite spriteOne;

    public Sprite spriteTwo;



    /// <summary>
    /// Launching takes two requests. The first posts the user id, the string "1" and the level id.
    /// Only a reply whose first int is 0 leads to fetching the level file from levelUrl.
    /// </summary>
    private void LoadLevel() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(
       HttpUrls.GetURL("play_level_before"), (b)
       =>
        {

            int code = MessageData.CreateMessage(b).GetInt();
            if (code == 0)
            {
                BerryNetObj.Instance.HttpGetBytes(xUserLevel.levelUrl, (bytes) =>
                {
                    Debug.Log("用户ID" + xUserLevel.uid);
                    UITipsWindow.Instance.CloseDialogLoading();
                    // The downloaded bytes and the level record are handed to GameCenter, and the
                    // status is set to Gaming before EditScene is loaded asynchronously.
                    GameCenter.Instance.PutSceneInfo(bytes);
                    GameCenter.Instance.PutPalyerLevel(xUserLevel);
                    GameCenter.Instance.GameStatus = GameStatus.Gaming;
                    XMainScenes.Instance.number = "1";
                    GameCenter.Instance.LoadSceneAsync("EditScene");
                }, (e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e, true);
                });
                return;


            }
            else
            {
                // A nonzero code shows a failure dialog and never starts the download.
                UITipsWindow.Instance.ShowDialog("进入关卡失败", true);
            }
            },
        (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddString("1");
            messageData.AddInt(xUserLevel.levelId);
            return messageData;
        });
    }
}
