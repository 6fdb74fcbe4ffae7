/*
 * Builds a two-list feed. On display, the left list is filled with subscribed players, and each
 * row has a follow toggle and a click that loads that player's posts. The right list shows level
 * posts, each with a downloaded preview, a fee, comment and collect buttons, and a start button.
 * Start first asks the server to check gold. It then downloads the level bytes, hands them to
 * GameCenter and loads EditScene. A publish button posts free text for the current user.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UIPanelMysubscribe : UIPanelExtension
{
    /// <summary>
    /// Template assigned to listViewRight.listItem before each load, so every right-hand row is
    /// created from it.
    /// </summary>
    public GameObject levelItem;
    public GameObject textItem;

    public UIListView listViewLeft;
    public UIListView listViewRight;
    public GameObject panelPublish;
    public Button btnPublish;
    public Button btnViewAll;
    public Text textTitle;
    public InputField inputfield;
    public GameObject tips;

    /// <summary>
    /// Listeners are removed before one is added, so a reused row button fires only for its current
    /// user. A click retitles the right side and loads that user's posts with isAll 0 and isText 0.
    /// </summary>
    private void InitLeftButtonEvent(Button button, GameUserVo user)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(delegate ()
        {

            textTitle.text = user.name + "的动态";

            LoadingInfomationData(user.id, 0, 0);
        });
    }

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        // Both lists are initialised here, before any ClearItems or AddItem call on them.
        listViewLeft.Init();
        listViewRight.Init();

        btnPublish.onClick.AddListener(delegate ()
        {
            // The content check runs before the length check, so rejected text never reaches the
            // length rule.
            if (!GameUtils.StrCheck(inputfield.text))
            {
                UITipsWindow.Instance.ShowDialog("内容不合法！", true);
                return;
            }

            // Length above 4 means 5 or more characters. For example, "abcd" is rejected with the
            // minimum-length notice, while "abcde" is sent.
            if (inputfield.text.Length > 4)
            {

                UITipsWindow.Instance.ShowDialogLoading("提交中...");

                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("sendDynamics"),
                    delegate (byte[] b)
                    {
                        // The reply's first int is the result code. Only 0 clears the input and
                        // hides the publish panel. Any other value keeps the text so it can be
                        // resent.
                        var submitResult = MessageData.CreateMessage(b).GetInt();

                        UITipsWindow.Instance.Shut();

                        if (submitResult == 0)
                        {
                            inputfield.text = string.Empty;
                            UITipsWindow.Instance.ShowDialog("提交成功！", true);
                            panelPublish.SetActive(false);
                        }
                        else
                        {
                            UITipsWindow.Instance.ShowDialog("提交失败！", true);
                        }
                    },
                    delegate (string e)
                    {
                        UITipsWindow.Instance.ShowDialog(e, true);
                    }
                    ,
                    delegate ()
                    {
                        // The body fields go in this order: user id, post text.
                        MessageData msg = new MessageData();
                        msg.AddInt(XUserInfoManager.XUserInfo.id);
                        msg.AddString(inputfield.text);
                        return msg;
                    }
                    );
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("内容不能小于5个字符", true);
            }
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        // Both lists are emptied on every display, so showing the panel again does not stack rows.
        listViewLeft.ClearItems();
        listViewRight.ClearItems();

        // This request's body is only the current user id.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_subscripting_player"),
            delegate (byte[] b)
            {
                List<GameUserVo> users = new List<GameUserVo>();
                MessageData.CreateMessage(b).Pakcet2Object(users);

                // The empty-state tip shows only when no subscribed players come back.
                tips.SetActive(users.Count == 0);

                for (int i = 0; i < users.Count; i++)
                {
                    var item = listViewLeft.AddItem<LuaUIItem>(-1, false);
                    item.gameObject.SetActive(true);

                    // heard is parsed with int.Parse and used as an index into avatars. A
                    // non-numeric value throws FormatException inside this callback, and the rows
                    // after it are not added.
                    item.GetItem("avatar").GetComponent<Image>().sprite =
                        AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(users[i].heard)], $"Texture/2019/UI/{XUserInfoManager.avatars[int.Parse(users[i].heard)]}");

                    item.GetItem("name").GetComponent<Text>().text = users[i].name;

                    // The follow button is tied to this user's id, and the row itself is tied to
                    // loading this user's posts.
                    SubscribeUser(item.GetItem("button").GetComponent<Button>(), users[i].id);

                    InitLeftButtonEvent(item.GetComponent<Button>(), users[i]);


                }
            },
            delegate (string e)
            {

            },
            () => XUserInfoManager.XUserInfo.id);

        // Starts loading the current user's feed with isAll 1 right away. It runs alongside the
        // subscribed-players request, not after it.
        LoadingInfomationData(XUserInfoManager.XUserInfo.id, 1, 0);


    }

    /// <summary>
    /// Replaces the right list with posts for userId. isAll and isText are passed through unchanged
    /// as request fields.
    /// </summary>
    public void LoadingInfomationData(int userId, int isAll, int isText)
    {
        listViewRight.ClearItems();
        // The template is set before AddItem, so the new rows use levelItem.
        listViewRight.listItem = levelItem;

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_level_dynamics"),
            delegate (byte[] b)
            {
                List<LevelDynamicsVo> levelDynamicses = new List<LevelDynamicsVo>();

                MessageData.CreateMessage(b).Pakcet2Object(levelDynamicses);

                Debug.Log("levelDynamics " + levelDynamicses.Count);
                for (int i = 0; i < levelDynamicses.Count; i++)
                {
                    // AddItem returns the row GameObject. Its LuaUIItem gives named access to the
                    // child widgets.
                    var currenItem = listViewRight.AddItem(-1, false, -1);
                    currenItem.SetActive(true);

                    var luaItem = currenItem.GetComponent<LuaUIItem>();

                    luaItem.GetItem("avatar").GetComponent<Image>().sprite =
                        AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(levelDynamicses[i].headid)], $"Texture/2019/UI/{XUserInfoManager.avatars[int.Parse(levelDynamicses[i].headid)]}");

                    luaItem.GetItem("username").GetComponent<Text>().text = levelDynamicses[i].name;
                    luaItem.GetItem("levelname").GetComponent<Text>().text = levelDynamicses[i].levelName;
                    luaItem.GetItem("rewardpool").GetComponent<Text>().text = levelDynamicses[i].jackpot + "";
                    luaItem.GetItem("textplayedcount").GetComponent<Text>().text = levelDynamicses[i].playedcount + "";
                    luaItem.GetItem("textlike").GetComponent<Text>().text = levelDynamicses[i].praise + "";
                    luaItem.GetItem("textdate").GetComponent<Text>().text = levelDynamicses[i].createTime + "";
                    // The fee is 10% of the jackpot, truncated to an int and clamped to 0 through
                    // 500. For example, jackpot 59 gives 5, 3000 gives 300, and 8000 gives 800,
                    // which is capped at 500.
                    luaItem.GetItem("fee").GetComponent<Text>().text =
                        Mathf.Clamp((int)(levelDynamicses[i].jackpot * 0.1), 0, 500) + "";

                    // Each preview downloads on its own, so images may arrive in any order after
                    // the rows exist.
                    LoadLevelsData(levelDynamicses[i].levelurl,
                        luaItem.GetItem("preview").GetComponent<RawImage>());

                    var buttonStart = luaItem.GetItem("buttonstart").GetComponent<Button>();
                    var buttonComment = luaItem.GetItem("buttoncomment").GetComponent<Button>();
                    var buttonCollection = luaItem.GetItem("buttoncollection").GetComponent<Button>();

                    buttonComment.GetComponentInChildren<Text>().text = "评论(" + levelDynamicses[i].textNum + ")";

                    // The comment panel is opened with isIndex, the post's id: it lists the post's replies.
                    setButtonCommentListener(buttonComment, levelDynamicses[i].isIndex);
                    // The start button keeps its own XUserLevelVo built from this post.
                    setButtonStartListener(buttonStart, ToUserLevelVo(levelDynamicses[i]));
                    SetButtonCollectionListener(buttonCollection, levelDynamicses[i].lid);
                }

            },
            delegate (string e)
            {

            },
            delegate ()
            {
                // The body fields go in this order: isAll, isText, userId.
                MessageData msg = new MessageData();
                msg.AddInt(isAll);
                msg.AddInt(isText);
                msg.AddInt(userId);
                return msg;
            });
    }

    /// <summary>
    /// Copies a post into an XUserLevelVo for GameCenter. levelName ends up as
    /// levelDynamics.levelName because that assignment comes last, and isPassed takes isIndex.
    /// </summary>
    public XUserLevelVo ToUserLevelVo(LevelDynamicsVo levelDynamics)
    {
        var userLevel = new XUserLevelVo();
        userLevel.levelName = levelDynamics.name;
        userLevel.levelUrl = levelDynamics.levelurl;
        userLevel.levelName = levelDynamics.levelName;
        userLevel.levelId = levelDynamics.lid;
        userLevel.isPassed = levelDynamics.isIndex;
        return userLevel;
    }

    private void setButtonStartListener(Button btn, XUserLevelVo userLevel)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(delegate ()
        {
            // The level URL is passed separately and also inside userLevel. LoadLevel uses the
            // separate one for the download.
            CheckGoldIsEnough(userLevel.levelId, userLevel.levelUrl, userLevel);
        });
    }

    private void setButtonCommentListener(Button btn, int postId)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(delegate ()
        {
            // Opens the window's UIPanelLevelComment child with postId as its display data.
            BasePanel.windowParent.GetChildPanel("UIPanelLevelComment").Display(postId);
        });
    }

    /// <summary>
    /// Collect works as a toggle driven by the button's own label text.
    /// </summary>
    private void SetButtonCollectionListener(Button btn, int levelId)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(delegate ()
        {
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("collect_level"),
                delegate (byte[] b)
                {
                    // On success the label flips, for example from 收藏 to 已收藏.
                    btn.GetComponentInChildren<Text>().text = btn.GetComponentInChildren<Text>().text == "已收藏" ? "收藏" : "已收藏";
                },
                delegate (string e)
                {
                    UITipsWindow.Instance.ShowDialog(e, true);
                },
                delegate ()
                {
                    MessageData msg = new MessageData();
                    // The flag comes from the label when the body is built. 收藏 sends 0, and any
                    // other label sends 1. Then come the user id and the level id.
                    msg.AddInt(btn.GetComponentInChildren<Text>().text == "收藏" ? 0 : 1);
                    msg.AddInt(XUserInfoManager.XUserInfo.id);
                    msg.AddInt(levelId);
                    return msg;
                }
            );
        });
    }

    /// <summary>
    /// The follow button works as a toggle driven by its label text, like the collect button.
    /// </summary>
    private void SubscribeUser(Button btnSubScript, int subscribeId)
    {
        btnSubScript.onClick.RemoveAllListeners();
        btnSubScript.onClick.AddListener(delegate ()
        {
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("subscripting_player"),
                delegate (byte[] b)
                {
                    // On success the label flips between 关注 and 不关注.
                    btnSubScript.GetComponentInChildren<Text>().text = btnSubScript.GetComponentInChildren<Text>().text == "关注" ? "不关注" : "关注";
                },
                delegate (string e)
                {

                }
                ,
                delegate ()
                {
                    MessageData msg = new MessageData();
                    // The label 关注 sends 0 and anything else sends 1. Then come the current user
                    // id and the target player's id.
                    msg.AddInt(btnSubScript.GetComponentInChildren<Text>().text == "关注" ? 0 : 1);
                    msg.AddInt(XUserInfoManager.XUserInfo.id);
                    msg.AddInt(subscribeId);
                    return msg;
                }
            );
        });
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();

        // Rows are cleared on shut as well as on display.
        listViewLeft.ClearItems();
        listViewRight.ClearItems();
    }

    /// <summary>
    /// Downloads the level file at url, unpacks it into EditSceneInfo, and turns its base64
    /// "capture" meta value into the preview texture.
    /// </summary>
    public void LoadLevelsData(String url, RawImage rawImage)
    {
        BerryNetObj.Instance.HttpGetBytes(url,
            delegate (Byte[] bytes)
            {
                EditSceneInfo sceneInfo = new EditSceneInfo();
                MessageData message = MessageData.CreateMessage(bytes);

                message.Pakcet2Object(sceneInfo);

                // Convert.FromBase64String throws FormatException on invalid input, and in that
                // case the preview is left unset.
                byte[] imageData = Convert.FromBase64String(sceneInfo.GetMetaValue("capture"));

                // The 75 by 50 size is only a starting size, because LoadImage resizes the texture
                // to the decoded image.
                Texture2D texture = new Texture2D(75, 50, TextureFormat.ARGB32, false);

                texture.LoadImage(imageData);
                rawImage.texture = texture;
            },
            delegate (string error)
            {
            });
    }

    /// <summary>
    /// Asks the server whether the user can pay for levelID. A reply code of 0 closes the loading
    /// dialog and goes on to LoadLevel. Any other code shows the not-enough-gold notice instead.
    /// </summary>
    private void CheckGoldIsEnough(int levelID, string levelUrl, XUserLevelVo userLevel)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("before_challengeAccounts_level"),
            delegate (byte[] b)
            {
                int state = MessageData.CreateMessage(b).GetInt();

                if (state == 0)
                {
                    UITipsWindow.Instance.CloseDialogLoading();
                    LoadLevel(levelUrl, userLevel);
                }
                else
                {
                    UITipsWindow.Instance.ShowDialog("没有足够的金币", true);
                }
            },
            delegate (string e)
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            delegate ()
            {
                // The body fields go in this order: user id, level id.
                MessageData msg = new MessageData();
                msg.AddInt(XUserInfoManager.XUserInfo.id);
                msg.AddInt(levelID);
                return msg;
            });
    }

    private void LoadLevel(string levelUrl, XUserLevelVo userLevel)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpGetBytes(levelUrl, delegate (Byte[] bytes)
        {
            UITipsWindow.Instance.CloseDialogLoading();

            // The scene data and player level are stored, and the status is set, before the async
            // load of EditScene begins.
            GameCenter.Instance.PutSceneInfo(bytes);
            GameCenter.Instance.PutPalyerLevel(userLevel);

            GameCenter.Instance.GameStatus = GameStatus.Gaming;
            XMainScenes.Instance.number = "1";
            GameCenter.Instance.LoadSceneAsync("EditScene");


        }, delegate (String error)
        {
            UITipsWindow.Instance.ShowDialog(error, true);
        });
    }

}
