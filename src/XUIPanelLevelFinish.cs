/*
 * Shows the end-of-level panel. On display it sets the like button and the first-clear reward from
 * XMainScenes.Instance.number. For Story or Gaming status it then posts the result to
 * play_level_after; when that answers, it fills in the time and either reads the like state or
 * resyncs the user info. The replay button posts play_level_before, downloads the level bytes from
 * userLevelVo.levelUrl, hands them to GameCenter and loads EditScene, while confirm loads Main.
 * The adventure table is read once at creation and only searched afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class XUIPanelLevelFinish : UIPanelExtension
{
    public Text textTime;
    public Button buttonParticulars;
    public Button buttonReplay;
    public Button buttonConfirm;
    public List<XRankatTime> ranklist;
    public GameObject goFirst;
    public UIText uITextmoney;

    /// <summary>
    /// Filled once in OnPanelCreate and searched in OnPanelDisplay for the row whose id equals the
    /// cleared locationNumber. Until creation it is empty, so no reward is found.
    /// </summary>
    private List<AdventureTables> adventureTables = new List<AdventureTables>();
    //赞
    public Button buttonLike;
    public Text textLike;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        // Reads every AdventureTables row at creation, so each display only searches the list in
        // memory.
        adventureTables = TableFileReader.Instance.LoadToBean<AdventureTables>(null);
        // Handlers are added here rather than on each display, since each AddListener call adds
        // one more handler.
        buttonReplay.onClick.AddListener(LoadLevel);
        buttonConfirm.onClick.AddListener(() =>
        {
            GameCenter.Instance.LoadSceneAsync("Main");
        });
        buttonLike.onClick.AddListener(ButtonLike);
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        // The button is shown for any number other than "0", but its text and interactable state
        // are set later only when number is "1".
        if (XMainScenes.Instance.number != "0")
        {
            buttonLike.gameObject.SetActive(true);
        }
        else {//不显示
            buttonLike.gameObject.SetActive(false);
        }


        //如果剧情模式的关卡编号+XUserInfo.officialNum+1==通关时的编号才会显示冒险奖励
        if (XMainScenes.Instance.number == "0")
        {
            //如果剧情模式的关卡编号+XUserInfo.officialNum+1==通关时的编号才会显示冒险奖励
            if (XMainScenes.Instance.locationNumber == (XUserInfoManager.XUserInfo.officialNum + 1))
            {
                // Every row with a matching id turns goFirst on and writes its reward, so with
                // duplicate ids the last one wins. With no match, or when locationNumber is not
                // officialNum + 1, goFirst keeps whatever state it had. Example: officialNum 4 and
                // locationNumber 5 show the reward of row id 5.
                for (int i = 0; i < adventureTables.Count; i++)
                {
                    if (adventureTables[i].id == XMainScenes.Instance.locationNumber)
                    {
                        goFirst.SetActive(true);
                        // A reward of 50 shows as "X50".
                        uITextmoney.text = "X" + adventureTables[i].reward;
                    }
                }
            }
        }
        else
        {
            Debug.Log("玩家关卡");
            goFirst.SetActive(false);
        }

            //测试模式直接返回
            if (GameCenter.Instance.GameStatus == GameStatus.Test) { return; }
        else if (GameCenter.Instance.GameStatus == GameStatus.Story || GameCenter.Instance.GameStatus == GameStatus.Gaming)
        {
            // The time is formatted before the request and captured by the callback, and the int
            // cast drops the fraction, so 83.7 seconds is formatted as 83.
            string time = GameUtils.IntToTiemrStr((int)InitGame.Instance.gameTime);


            // Closed in the success callback; the error callback shows the error dialog instead.
            UITipsWindow.Instance.ShowDialogLoading("正在计算结果中");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_after"), (by) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                textTime.text = time;
                

                //赞
                if (XMainScenes.Instance.number == "1")
                {
                    // Level details are fetched only to learn whether this user already liked the
                    // level. isPraise 1 locks the button as liked, and any other value re-enables
                    // it.
                    BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_details"), (b) =>
                    {
                        XLevelDetailsVo levelDetails = new XLevelDetailsVo();

                        MessageData.CreateMessage(b).Pakcet2Object(levelDetails);

                        Debug.Log("是否点赞：" + levelDetails.isPraise);
                        if (levelDetails.isPraise == 1)
                        {
                            this.textLike.text = "已点赞";
                            this.buttonLike.interactable = false;        //影响子物体  
                        }
                        else {
                            this.textLike.text = "点赞";
                            this.buttonLike.interactable = true;        //影响子物体
                        }
                    }, (e) =>
                    {
                     
                    }, () =>
                    {
                        MessageData messageData = new MessageData();
                        messageData.AddInt(XUserInfoManager.XUserInfo.id);
                        messageData.AddInt(GameCenter.Instance.userLevelVo.levelId);
                        return messageData;
                    });
                }
                else
                {
                    // A story clear may raise the progress on the server: the player's data is taken again from it.
                    BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("syn_user_info"), (b) => MessageData.CreateMessage(b).Pakcet2Object(XUserInfoManager.XUserInfo), (e) => { }, () => XUserInfoManager.XUserInfo.id);
                }


            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                // userLevelVo is preferred, and when it is null the id comes from xLevelDetailsVo.
                int levelId;
                if (GameCenter.Instance.userLevelVo == null)
                {
                    levelId = GameCenter.Instance.xLevelDetailsVo.levelId;
                }
                else {
                    levelId = GameCenter.Instance.userLevelVo.levelId;
                }



                // Payload order: user id, level id, 0 for Story or 1 otherwise, whole seconds
                // played, then a constant 0. Example: Story at 95.4 seconds sends id, levelId, 0,
                // 95, 0.
                MessageData messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(levelId);
                messageData.AddInt(GameCenter.Instance.GameStatus == GameStatus.Story ? 0 : 1);
                messageData.AddInt((int)InitGame.Instance.gameTime);
                messageData.AddInt(0);
                return messageData;
            });
        }
    }

    //加载再来一次
    private void LoadLevel()
    {
        //请求进入关卡
        UITipsWindow.Instance.ShowDialogLoading($"loading...");
        // Two steps: play_level_before must answer code 0 before the level file is downloaded. Any
        // other code shows the failure dialog and nothing loads.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (b) =>
        {
            int code = MessageData.CreateMessage(b).GetInt();

            if (code == 0)//请求进入关卡成功才请求数据开始加载则不添加
            {
                //请求数据开始加载
                BerryNetObj.Instance.HttpGetBytes(GameCenter.Instance.userLevelVo.levelUrl, (bytes) =>
                {
                    UITipsWindow.Instance.CloseDialogLoading();//只需要在这关闭就好了其他挂了自动关闭

                    // The downloaded scene bytes and the level record are handed to GameCenter
                    // before the scene load starts.
                    GameCenter.Instance.PutSceneInfo(bytes);
                    GameCenter.Instance.PutPalyerLevel(GameCenter.Instance.userLevelVo);

                    // Number "0" replays as Story and "1" as Gaming. For any other value
                    // GameStatus keeps its current value.
                    if (XMainScenes.Instance.number == "0")
                    {
                        GameCenter.Instance.GameStatus = GameStatus.Story;
                    }
                    else if (XMainScenes.Instance.number == "1")
                    {
                        GameCenter.Instance.GameStatus = GameStatus.Gaming;
                    }

                    GameCenter.Instance.LoadSceneAsync("EditScene");
                }, (e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e, true);
                });
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("进入关卡失败", true);
            }
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            // Number is sent as a string, between the user id and the level id.
            messageData.AddString(XMainScenes.Instance.number);
            messageData.AddInt(GameCenter.Instance.userLevelVo.levelId);
            return messageData;
        });
    }
    /// <summary>
    /// 赞
    /// </summary>
    void ButtonLike()
    {
        UITipsWindow.Instance.ShowDialogLoading($"loading...");

        // On code 0 the button is locked as liked, the same state OnPanelDisplay sets when
        // isPraise is 1. Other codes show a failure dialog and leave the button unchanged, and
        // Shut runs after either branch.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_thumbs_up"), (b) =>
        {
            int code = MessageData.CreateMessage(b).GetInt();

            if (code == 0)
            {
                this.textLike.text = "已点赞";
                this.buttonLike.interactable = false;        //影响子物体  
            }
            else {
                UITipsWindow.Instance.ShowDialog("点赞失败", true);
            }
            UITipsWindow.Instance.Shut();

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            // Same level id choice as the finish request: userLevelVo unless it is null.
            int levelId;
            if (GameCenter.Instance.userLevelVo == null)
            {
                levelId = GameCenter.Instance.xLevelDetailsVo.levelId;
            }
            else
            {
                levelId = GameCenter.Instance.userLevelVo.levelId;
            }

            Debug.Log(levelId);

            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(levelId);
            return messageData;
        });
    }
}
