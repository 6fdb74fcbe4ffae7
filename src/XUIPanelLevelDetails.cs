/*
 * Shows one shared player level's details and lets the viewer act on it. OnPanelDisplay takes an
 * XLevelDetailsVo and copies it into a reused XUserLevelVo for play. It then fills the header and
 * intro tab and downloads the level's scene bytes to pick a thumbnail. A classify toggle switches
 * between intro, comments and records, and the last two are fetched from the server each time
 * their tab is shown. Like, bookmark, tag, comment and challenge each post the user id and level
 * id through BerryNetObj and update their buttons from the returned int, where 0 is success.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelLevelDetails : UIPanelExtension {

    public GameObject tagSelection;
    public UIToggleRoot uIToggleRootDifficulty;
    public UIToggleRoot uIToggleRootType;
    public UIToggleRoot uIToggleRootClassify;
    public Button buttonRetrun;
    public Button buttonConfirm;
    public Button buttonChallenge;
    public Button buttonLabelRetrun;
    public Button buttonLike;
    public Button buttonCollect;
    public Button buttonShare;
    public Button buttonAddTags;
    public GameObject goIntroduce;
    public GameObject goEvaluate;
    public GameObject goRecord;
    private string labelString;
    private XLevelDetailsVo xLevelDetailsVo;
    private string[] avatars = new string[] {"ui_avatar1","ui_avatar2","ui_avatar3","ui_avatar4","ui_avatar5","ui_avatar6"};
    //简介
    public UIText uITextLeveName;
    public Image imageThumbnail;
    public Image imageThumbnailFrame;
    public Image imageUserHead;
    public Image imageUserHeadFrame;
    
    public UIText iTextUserName;
    public UIText uITextUP;
    public UIText uITextMyTime;
    public UIText uITextLike;
    public UIText uITextPlay;
    public UIText uITextLabelOne;
    public UIText uITextLabelTwo;
    public Text textLikeButton;
    public Text textCollectButton;
    public Text textShareButton;
    public Text textLabelButton;
    public UIText uITextLeveID;
    public UIText uITextLeveDescribe;
    public UIText uITextChallenge;
    public UIText uITextPass;
    public Image imageFirstPassUser;
    public UIText uITextFirstPassUser;
    private string[] levelLabels;
    //评论
    public UIListView uIListViewEvaluate;
    public InputField inputField;
    public Button buttonPublish;
    //记录
    public UIListView uIListViewRecord;
    public Image imageUser;

    private XResource xResource;
    //程序返回的关卡数据
    private XUserLevelVo xUserLevelVo=new XUserLevelVo();

    /// <summary>
    /// Registers every button listener and the classify toggle callback, and caches xResource,
    /// which the thumbnail callback in ScenesZhuchang needs, so it has to run before the first
    /// OnPanelDisplay.
    /// </summary>
    public override void OnPanelCreate() {
        base.OnPanelCreate();

        xResource = Camera.main.GetComponent<XResource>();
        UIToggleRootClassify();
        buttonRetrun.onClick.AddListener(ButtonRetrunListener);
        buttonConfirm.onClick.AddListener(ButtonConfirmListener);
        buttonChallenge.onClick.AddListener(ButtonChallengeListener);
        buttonLabelRetrun.onClick.AddListener(ButtonLabelRetrunListener);
        buttonLike.onClick.AddListener(ButtonLikeListener);
        buttonCollect.onClick.AddListener(ButtonCollectListener);
        buttonShare.onClick.AddListener(ButtonShareListener);
        buttonAddTags.onClick.AddListener(ButtonAddTagsListener);
        buttonPublish.onClick.AddListener(() => PublishEvaluate());
    }

    /// <summary>
    /// The panel is reused across levels, so this first re-enables the controls and clears the
    /// comment box, because a previous level may have disabled or hidden them; only then does it
    /// apply the new level's state.
    /// </summary>
    public override void OnPanelDisplay(System.Object data) {
        base.OnPanelDisplay(data);
        inputField.text = string.Empty;
        buttonPublish.interactable = true;
        buttonAddTags.interactable = true;
        buttonCollect.interactable = true;
        buttonLike.interactable = true;
        inputField.gameObject.SetActive(true);
        uIToggleRootClassify.SetToggleIndex(0);
        // ClassifySwitch(0) runs before xLevelDetailsVo is assigned, which works because index 0
        // only toggles panes and reads no level data; indices 1 and 2 would still request with the
        // previous level's id here.
        ClassifySwitch(0);
        xLevelDetailsVo = (XLevelDetailsVo)data;
        // Starts an asynchronous download, so the thumbnail and frame appear later, once the bytes
        // arrive, while the rest of the panel fills in immediately below.
        ScenesZhuchang();
        //存储玩关卡的数据
        PlayerGame(xLevelDetailsVo);
        //如果点开的关卡是自己创建的，按钮禁止使用的
        if (xLevelDetailsVo.uid==XUserInfoManager.XUserInfo.id) {
            buttonAddTags.interactable = false;
            buttonCollect.interactable = false;
            buttonLike.interactable = false;
            buttonPublish.interactable = false;
        }
        uITextLeveName.text = xLevelDetailsVo.levelName;        
        // head is read as "avatarIndex,frameName", for example "2,frameA" giving avatar ui_avatar3
        // and frame resource frameA; without a comma head has one part and the frame call gets no
        // name part.
        string[] head= xLevelDetailsVo.head.Split(',');
        // Matching "," here is a plain contains-comma test, so head[1] is read only when the split
        // produced a second part.
        if (!Regex.IsMatch(xLevelDetailsVo.head, ",")) {
            imageUserHeadFrame.sprite = XResourcesUtils.ResourcesImage("");
        }
        else {
            imageUserHeadFrame.sprite = XResourcesUtils.ResourcesImage(head[1]);
        }
        // head[0] must parse to an integer from 0 to 5, the indexes of avatars; anything else
        // throws before the rest of the panel is filled.
        imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], "Texture/2019/UI/" + avatars[int.Parse(head[0])]);
        iTextUserName.text = xLevelDetailsVo.userName;       
        uITextUP.text = xLevelDetailsVo.updateTime;
        uITextLike.text = xLevelDetailsVo.levelPraiseNum + "";
        uITextPlay.text = xLevelDetailsVo.levelChanllengeNum + "";
        // levelLabel is read as two comma-separated parts, difficulty then type; levelLabels is kept in
        // the field because ButtonAddTagsListener reuses it to preselect the tag toggles.
        levelLabels = xLevelDetailsVo.levelLabel.Split(',');
        uITextLabelOne.text = XLabelUtils.LabelType(levelLabels[0]);
        // A label with no comma has no levelLabels[1], so this line needs at least two parts.
        uITextLabelTwo.text = XLabelUtils.LabelType(levelLabels[1]);
        // The like, bookmark, tag and best-time texts follow the data for other people's levels;
        // an own level shows them reset.
        if (xLevelDetailsVo.uid!= XUserInfoManager.XUserInfo.id) {
            // The bookmark button text also serves as its state: ButtonCollectListener compares
            // against these exact strings to choose between collecting and cancelling, so the
            // texts here must match the ones there.
            if (xLevelDetailsVo.isCollect != 0) {
                textCollectButton.text = "已收藏";
            }
            else {
                textCollectButton.text = "收藏";
            }
            // A non-zero isLabel0 means a tag has already been added, so the tag button is
            // disabled as well as relabelled.
            if (xLevelDetailsVo.isLabel0 != 0) {
                buttonAddTags.interactable = false;
                textLabelButton.text = "已添加标签";
            }
            else {
                textLabelButton.text = "添加标签";
            }

            Debug.Log("此关卡是否通过:" + xLevelDetailsVo.isPassed);
            // Only a passed level has a meaningful myTime; it is an int that
            // GameUtils.IntToTiemrStr turns into a display string.
            if (xLevelDetailsVo.isPassed!=0) {
                Debug.Log("收到的时间:" + xLevelDetailsVo.myTime);
                uITextMyTime.text = GameUtils.IntToTiemrStr(xLevelDetailsVo.myTime);
            }
            else {
                uITextMyTime.text = "- -";
            }

            Debug.Log(xLevelDetailsVo.isPraise);
            // The like button is set explicitly both ways, because the reset at the top of the
            // method would otherwise leave it enabled for an already liked level.
            if (xLevelDetailsVo.isPraise != 0) {
                textLikeButton.text = "已点赞";
                buttonLike.interactable = false;
            }
            else {
                buttonLike.interactable = true;
                textLikeButton.text = "点赞";
            }
        }
        else {
            // For an own level the texts are reset explicitly, so labels from a previously
            // displayed level do not carry over.
            textCollectButton.text = "收藏";
            textLabelButton.text = "添加标签";
            textLikeButton.text = "点赞";
            uITextMyTime.text = "- -";
        }
        Introduce();
    }
    /// <summary>
    /// 照片的主场 图片
    /// </summary>
    private void ScenesZhuchang() {
        BerryNetObj.Instance.HttpGetBytes(xLevelDetailsVo.levelUrl, (bytes) => {
            //照片数据发布场景读取的
            EditSceneInfo editSceneInfo = new EditSceneInfo();
            MessageData messageData = MessageData.CreateMessage(bytes);
            messageData.Pakcet2Object(editSceneInfo);
            if (editSceneInfo != null) {
                string[] labels = xLevelDetailsVo.levelLabel.Split(',');
                // The "set_zhuti" meta value must be an integer string, or int.Parse throws inside
                // the download callback.
                int theme= int.Parse(editSceneInfo.GetMetaValue("set_zhuti"));                
                Debug.Log("标签上："+ labels[1]);
                if(labels[1]!="-1"){
                    imageThumbnail.sprite = xResource.LabelType(labels[1]);
                    imageThumbnailFrame.sprite = xResource.LabelPictureFrame(theme);
                }
                else {
                    imageThumbnail.sprite = xResource.LabelPicture(theme);
                    imageThumbnailFrame.sprite = xResource.LabelPictureFrame(theme);
                }

            }
        }, (error) => {
            // Download failures show the error text in a dialog, and the thumbnail keeps whatever
            // sprite it had.
            UITipsWindow.Instance.ShowDialog(error, true);
        });
    }
    public override void OnPanelRefersh() {
        base.OnPanelRefersh();
    }
    //简介
    private void Introduce() {
        uITextLeveID.text = xLevelDetailsVo.levelId+"";
        uITextLeveDescribe.text = xLevelDetailsVo.Leveldescribe;
        if (xLevelDetailsVo.levelChanllengeNum==0) {
            uITextChallenge.text = "挑战数： - -";
            uITextPass.text = "过关率： - -";
            uITextFirstPassUser.text = "- -";
            imageFirstPassUser.gameObject.SetActive(false);
        }
        else {
            // Past this point playerVo must be set, because any level with at least one challenge
            // reads its username and head.
            Debug.Log("首次通过玩家名字：" + xLevelDetailsVo.playerVo.username);         
            uITextChallenge.text = "挑战数： " + xLevelDetailsVo.levelChanllengeNum;
            // The ratio is scaled to a percent and rounded with Math.Round's default to-even rule:
            // 3 of 8 gives 37.5, shown as 38, and 1 of 8 gives 12.5, shown as 12.
            double passRate = Math.Round(((double)xLevelDetailsVo.levelPassedNum / xLevelDetailsVo.levelChanllengeNum) * 100);
            uITextPass.text = "过关率： " + passRate + " % ";
            Debug.Log(xLevelDetailsVo.head);
            // The first-pass player's head uses the same "avatarIndex,frameName" format as the
            // author's; an empty first part hides that avatar.
            string[] firstPassHead = xLevelDetailsVo.playerVo.head.Split(',');
            if (firstPassHead[0] == string.Empty) {
                imageFirstPassUser.gameObject.SetActive(false);
            }
            else {
                imageFirstPassUser.gameObject.SetActive(true);
                imageFirstPassUser.sprite= AssetManager.Instance.LoadSprite(avatars[int.Parse(firstPassHead[0])], "Texture/2019/UI/" + avatars[int.Parse(firstPassHead[0])]);
                uITextFirstPassUser.text = xLevelDetailsVo.playerVo.username;
                // The first-pass player's frame goes to imageUser rather than to
                // imageFirstPassUser.
                if (!Regex.IsMatch(xLevelDetailsVo.playerVo.head, ",")) {
                    imageUser.sprite = XResourcesUtils.ResourcesImage("");
                }
                else {
                    imageUser.sprite = XResourcesUtils.ResourcesImage(firstPassHead[1]);
                }
            }
        }
    }
    //评论
    private void Evaluate() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_comments"), (b) => {
            uIListViewEvaluate.DestroyAllItems();
            List<XLevelCommentVo> list = new List<XLevelCommentVo>();
            MessageData messageData = MessageData.CreateMessage(b);
            messageData.Pakcet2Object(list);
            for (int i = 0; i < list.Count; i++) {
                // The template's Image colour is set before each AddItem, gray for the current
                // user's comment and white otherwise. Finding an own comment also disables
                // publishing and hides the input, so each user can only add one visible comment.
                if (list[i].uid == XUserInfoManager.XUserInfo.id) {
                    uIListViewEvaluate.listItem.GetComponent<Image>().color = Color.gray;
                    buttonPublish.interactable = false;
                    inputField.gameObject.SetActive(false);
                }
                else {
                    uIListViewEvaluate.listItem.GetComponent<Image>().color = Color.white;
                }
                uIListViewEvaluate.AddItem<XEvaluateItem>().SetInfo(list[i]);
            }
            // The loading dialog is closed only in the success callback; the error callback is
            // empty.
            UITipsWindow.Instance.Shut();
            //返回的数据进行循环添加
        }, (error) => {
        }, () => {
            MessageData messageData = new MessageData();
            messageData.AddInt(xLevelDetailsVo.levelId);
            messageData.AddInt(1);
            return messageData;
            //评论
        });
    }

    //记录
    private void Record() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_records"), (b) => {
            uIListViewRecord.DestroyAllItems();
            List<XLevelRecordVo> list = new List<XLevelRecordVo>();
            MessageData messageData = MessageData.CreateMessage(b);
            messageData.Pakcet2Object(list);
            for (int i = 0; i < list.Count; i++) {
                if (list[i].uid == XUserInfoManager.XUserInfo.id) {
                    uIListViewRecord.listItem.GetComponent<Image>().color=Color.grey;
                }
                else {
                    uIListViewRecord.listItem.GetComponent<Image>().color = Color.white;
                }
                
                uIListViewRecord.AddItem<XRecordItem>().Setinfo(list[i]);
            }
            UITipsWindow.Instance.Shut();
            //返回的数据进行循环添加
        }, (error) => {
        }, () => {
            return xLevelDetailsVo.levelId;
        });
    }

    /// <summary>
    /// 发布评论
    /// </summary>
    private void PublishEvaluate() {
        if (inputField.text==string.Empty) {
            UITipsWindow.Instance.ShowDialog("你什么都没有写，不能评论", true);
        }
        else {
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("level_comment"), (b) => {
                int resultInt = MessageData.CreateMessage(b).GetInt();
                Debug.Log(resultInt);
                // A result of 0 reloads the comments, and because the list now holds the user's
                // own comment, Evaluate hides the input and disables publishing.
                if (resultInt == 0) {
                    Evaluate();
                    UITipsWindow.Instance.ShowDialog("评论成功", true);
                    inputField.text = string.Empty;
                }
                else {
                    UITipsWindow.Instance.ShowDialog("评论失败", true);
                }
                //如果返回为0  重新进行加载评论
            }, (error) => {
            }, () => {
                MessageData messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(xLevelDetailsVo.levelId);
                messageData.AddString(inputField.text);
                return messageData;
                //评论
            });
        }

    }
    private void ButtonRetrunListener() {
        BasePanel.Shut();
    }
    /// <summary>
    /// Posts the user id, level id and the "difficulty,type" string from LabelsNumber. A result of
    /// 0 marks the level as tagged and disables the tag button. The tag chooser is closed after any
    /// server reply, but it stays open after a network error.
    /// </summary>
    private void ButtonConfirmListener() {
        UITipsWindow.Instance.ShowDialogLoading("正在给玩家关卡添加标签");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("add_level_label"), (b) => {
            int resultInt = MessageData.CreateMessage(b).GetInt();
            //如果返回为0  添加标签成功，如果为1  参数不全，如果为2  关卡不存在
            Debug.Log(resultInt);
            if (resultInt == 0) {
                textLabelButton.text = "已添加标签";
                buttonAddTags.interactable = false;
                UITipsWindow.Instance.ShowDialog("添加标签成功", true);
            }
            else {
                UITipsWindow.Instance.ShowDialog("添加标签失败", true);
            }           
            UITipsWindow.Instance.Shut();
            tagSelection.SetActive(false);
        }, (error) => {
            UITipsWindow.Instance.ShowDialog("添加标签失败", true);
        }, () => {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(xLevelDetailsVo.levelId);
            messageData.AddString(LabelsNumber());
            return messageData;
        });

    }
    private void ButtonChallengeListener() {
        LoadLevel();
    }
    private void ButtonLabelRetrunListener() {
        tagSelection.SetActive(false);
    }
    //点赞
    private void ButtonLikeListener() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_thumbs_up"), (b) => {
            int resultInt = MessageData.CreateMessage(b).GetInt();
            //如果返回为0  点赞成功，如果为1  参数不全，如果为2  关卡不存在
            if (resultInt == 0) {
                textLikeButton.text = "已点赞";
                buttonLike.interactable = false;
            }
            else {
                UITipsWindow.Instance.ShowDialog("点赞失败", true);
            }
            UITipsWindow.Instance.Shut();
        }, (error) => {
        }, () => {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(xLevelDetailsVo.levelId);
            return messageData;
        });
    }
    //收藏
    private void ButtonCollectListener() {
        //我收藏

        if (textCollectButton.text == "收藏") {
            UITipsWindow.Instance.ShowDialogLoading("正在收藏关卡");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("collect_level"), (b) => {
                int resultInt = MessageData.CreateMessage(b).GetInt();
                //如果返回为0  收藏成功，如果为1  参数不全，如果为2  关卡不存在
                if (resultInt == 0) {
                    if (textCollectButton.text == "收藏") {
                        textCollectButton.text = "已收藏";
                    } else {
                        UITipsWindow.Instance.ShowDialog("收藏失败", true);
                    }
                }
                else {
                    UITipsWindow.Instance.ShowDialog("收藏失败", true);
                }
                UITipsWindow.Instance.Shut();
            }, (error) => {
            }, () => {
                MessageData messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(xLevelDetailsVo.levelId);
                return messageData;
            });
        }else if (textCollectButton.text == "已收藏") {
            UITipsWindow.Instance.ShowDialogLoading("正在取消收藏关卡");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("cancel_collect_level"), (b) => {
                int resultInt = MessageData.CreateMessage(b).GetInt();
                //如果返回为0  收藏成功，如果为1  参数不全，如果为2  关卡不存在
                if (resultInt == 0) {
                    if (textCollectButton.text == "已收藏") {
                        textCollectButton.text = "收藏";
                    } else {
                        UITipsWindow.Instance.ShowDialog("取消收藏失败", true);
                    }
                }
                else {
                    UITipsWindow.Instance.ShowDialog("取消收藏失败", true);
                }
                UITipsWindow.Instance.Shut();
            }, (error) => {
            }, () => {
                MessageData messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(xLevelDetailsVo.levelId);
                return messageData;
            });
        }
    }
    private void ButtonShareListener() {
        //分享  
    }
    /// <summary>
    /// Opens the tag chooser. levelLabels is the array split in OnPanelDisplay, so this button
    /// depends on the panel having been displayed first.
    /// </summary>
    private void ButtonAddTagsListener() {
        // The stored label codes (1001-1003, 1004-1011) preselect their toggles; -1 (no tag) preselects nothing.
        if (levelLabels[0] != "-1") uIToggleRootDifficulty.SetToggleIndex(int.Parse(levelLabels[0]) - 1001);
        if (levelLabels[1] != "-1") uIToggleRootType.SetToggleIndex(int.Parse(levelLabels[1]) - 1004);
        // The chooser stays open until the label-return button or a server reply to
        // ButtonConfirmListener closes it.
        tagSelection.SetActive(true);
    }
    /// <summary>
    /// 把发布的列名的编号返回
    /// </summary>
    /// <returns></returns>
    private string LabelsNumber() {
        string labelsNumber0;
        string labelsNumber1;
        labelsNumber0 =  uIToggleRootDifficulty.GetSelectIndex() + 1001 + "";
        labelsNumber1 =  uIToggleRootType.GetSelectIndex() + 1004 + "";
        return labelsNumber0 + "," + labelsNumber1;
    }

    private void UIToggleRootClassify() {
        // Every change of the classify toggle goes through ClassifySwitch, so switching to
        // comments or records sends a fresh request each time.
        uIToggleRootClassify.SetToggleSelect((index) => {
            ClassifySwitch(index);
        });
    }
    /// <summary>
    /// Hides all three panes first, so exactly one is visible for indices 0 to 2; any other index
    /// leaves all of them hidden and sends no request.
    /// </summary>
    private void ClassifySwitch(int index) {
        goIntroduce.SetActive(false);
        goEvaluate.SetActive(false);
        goRecord.SetActive(false);
        switch (index) {
            case 0:
                goIntroduce.SetActive(true);
                break;
            case 1:
                goEvaluate.SetActive(true);
                Evaluate();
                break;
            case 2:
                goRecord.SetActive(true);
                Record();
                break;
        }
    }
    /// <summary>
    /// 返回程序 关卡数据
    /// </summary>
    private void PlayerGame(XLevelDetailsVo xLevelDetailsVo) {
        xUserLevelVo.uid = xLevelDetailsVo.uid;
        xUserLevelVo.head = xLevelDetailsVo.head;
        xUserLevelVo.userName = xLevelDetailsVo.userName;
        xUserLevelVo.levelId = xLevelDetailsVo.levelId;
        xUserLevelVo.levelName = xLevelDetailsVo.levelName;
        xUserLevelVo.levelScreenshotUrl = xLevelDetailsVo.levelUrl;
        xUserLevelVo.levelLabel = xLevelDetailsVo.levelLabel;
        xUserLevelVo.levelUrl = xLevelDetailsVo.levelUrl;
        xUserLevelVo.levelPraiseNum = xLevelDetailsVo.levelPraiseNum;
        xUserLevelVo.levelCommentNum = xLevelDetailsVo.isLabel0;
        xUserLevelVo.levelMoneyoneNum=xLevelDetailsVo.levelMoneyoneNum;
        xUserLevelVo.levelMoneytwoNum = xLevelDetailsVo.levelMoneyoneNum;
        xUserLevelVo.levelChanllengeNum = xLevelDetailsVo.levelChanllengeNum;
        xUserLevelVo.levelPassedNum = xLevelDetailsVo.levelPassedNum;
        xUserLevelVo.isPassed = xLevelDetailsVo.isPassed;       
        xUserLevelVo.isPraise = xLevelDetailsVo.isPraise;
        xUserLevelVo.isComment = xLevelDetailsVo.isCollect;
        xUserLevelVo.updateTime = xLevelDetailsVo.updateTime;
    }
    /// <summary>
    /// 挑战这个关卡
    /// </summary>
    private void LoadLevel() {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (b) => {
            int resultInt = MessageData.CreateMessage(b).GetInt();
            if (resultInt == 0) {
                BerryNetObj.Instance.HttpGetBytes(xLevelDetailsVo.levelUrl, (bytes) => {
                    Debug.Log("用户ID" + xLevelDetailsVo.uid);
                    UITipsWindow.Instance.CloseDialogLoading();
                    // The scene bytes, both level objects, the Gaming status and number are all
                    // stored before LoadSceneAsync is called, so they are set before the EditScene
                    // load starts.
                    GameCenter.Instance.PutSceneInfo(bytes);
                    GameCenter.Instance.PutPalyerLevelID(xLevelDetailsVo);
                    GameCenter.Instance.PutPalyerLevel(xUserLevelVo);
                    GameCenter.Instance.GameStatus = GameStatus.Gaming;
                    XMainScenes.Instance.number = "1";
                    GameCenter.Instance.LoadSceneAsync("EditScene");
                }, (error) => {
                    UITipsWindow.Instance.ShowDialog(error, true);
                });
            }
            else {
                // A non-zero pre-check result stops here without downloading the level.
                UITipsWindow.Instance.ShowDialog("进入关卡失败", true);
            }
        }, (error) => {
            UITipsWindow.Instance.ShowDialog(error, true);
        }, () => {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddString("1");
            messageData.AddInt(xLevelDetailsVo.levelId);
            return messageData;
        });
    }
}
/// <summary>
/// 为了取得时间综合排行 时间
/// </summary>
public class XRankatTime {
    //头像
    public Image image;
    //名字
    public Text text_name;
    //通关时间
    public Text text_time;
}
