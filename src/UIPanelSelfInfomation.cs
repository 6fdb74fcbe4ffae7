/*
 * Shows a user's profile page. OnPanelDisplay takes a user id, asks user_home for the profile,
 * fills the header texts and avatar, and then requests that user's levels into the shared list
 * view. The two tab buttons clear the list and refill it from either the profile's levels or the
 * logged-in user's collection. Both fill methods append one item per LevelDynamicsVo and start a
 * thumbnail download for each item. Each item's start button runs a coin check, or goes straight
 * to test mode when the id is -1, and then LoadLevel downloads the level bytes and hands them to
 * GameCenter before EditScene is loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
///<summary>
///关注发送服务器
///</summary>
public class UIPanelSelfInfomation : UIPanelExtension
{
    /// <summary>
    /// Id of the profile being shown, taken from the OnPanelDisplay argument; -1 hides the
    /// subscribe button and makes level starts skip the coin check and run in test status.
    /// </summary>
    private int userId;
#region Define
    //UI
    public UIListView listView;
    public Button btnSubScript;
    public Button btnMyLevel;
    public Button btnMyCollection;
    public Image image;
    public Text textUsername;
    public Text textID;
    public Text textSubscriptNum;
    public Text textFocse;
    public Text textDesign;
    public Text textPass;
 #endregion
    //UI END
    //UserHomeInfoVo 可以用来存储，主页数据打开该界面直接刷新UI，
    private UserHomeInfoVo userHomeInfo = new UserHomeInfoVo();
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // The list view is initialised once here; later fills only clear and append items.
        listView.Init();
        btnSubScript.onClick.AddListener
        (
            () =>
            {
                BerryNetObj.Instance.HttpPostBytes
                (
                    HttpUrls.GetURL("subscripting_player"),
                    (b) =>
                    {
                        // Runs only on a successful reply and flips the label between 关注 and 不关注;
                        // any other text, such as the one set in OnPanelDisplay, becomes 关注.
                        btnSubScript.GetComponentInChildren<Text>().text = btnSubScript.GetComponentInChildren<Text>().text == "关注" ? "不关注" : "关注";
                    },
                    (e) => { },
                    () =>
                    {
                        MessageData md = new MessageData();
                        // The action flag is read from the label: 关注 sends 0 and any other text
                        // sends 1; the host id goes before the guest id.
                        md.AddInt((btnSubScript.GetComponentInChildren<Text>().text == "关注" ? 0 : 1));
                        md.AddInt(XUserInfoManager.XUserInfo.id);  //host
                        // The guest is the profile's owner as displayed (the button is hidden
                        // for -1), also before user_home answers.
                        md.AddInt(userId);   //guest
                        return md;
                    }
                );
            }
        );
        btnMyLevel.onClick.AddListener
        (
             () =>
             {

                 listView.ClearItems();
                 // Reloads from the id in the last user_home reply, not from the userId field;
                 // ClearItems comes first because LoadLevelList only appends.
                 LoadLevelList(userHomeInfo.userId);
             }
        );
        btnMyCollection.onClick.AddListener
        (
             () =>
             {

                 listView.ClearItems();
                 // The collection always belongs to the logged-in user, whichever profile is
                 // shown.
                 GetUserCollectLevel(XUserInfoManager.XUserInfo.id);
             }
        );
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        // The argument must be a boxed int; null or any other type throws here before any UI is
        // touched.
        userId = (int)data;
        btnSubScript.gameObject.SetActive(userId != -1);
        // Clears stale items at once, because the level list is only requested after user_home
        // replies, and that request then appends.
        listView.ClearItems();


        BerryNetObj.Instance.HttpPostBytes
        (
            HttpUrls.GetURL("user_home"),
            (b) =>
                {
                     // Unpacks the reply into the shared userHomeInfo object, overwriting the
                     // previous profile.
                     MessageData.CreateMessage(b).Pakcet2Object(userHomeInfo);
                 
                     textUsername.text = userHomeInfo.name;
                     textID.text = "" + userHomeInfo.userId;
                     textSubscriptNum.text = "" + userHomeInfo.fansNum;
                     textFocse.text = "" + userHomeInfo.followNum;
                     textDesign.text = "" + userHomeInfo.designNum;
                     textPass.text = "" + userHomeInfo.levelpassNum;

                     // headid is a string index into XUserInfoManager.avatars. A non-numeric or
                     // out-of-range value throws and stops the rest of this callback.
                     image.sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(userHomeInfo.headid)],"Texture/2019/UI/"+ XUserInfoManager.avatars[int.Parse(userHomeInfo.headid)]);
                 
                     // isDynamics 0 selects 取消关注 and any other value selects 关注; the true argument
                     // lets GetComponentInChildren find the Text even when the button is hidden
                     // for -1.
                     btnSubScript.GetComponentInChildren<Text>(true).text = (userHomeInfo.isDynamics==0)?"取消关注":"关注";
                     // The level list is chained here so it starts only after the profile id is
                     // known.
                     LoadLevelList(userHomeInfo.userId);

                 },
             (e) => {},
              () =>
              {
                  MessageData md = new MessageData();
                  // Request body: logged-in user id first, then the profile id.
                  md.AddInt( XUserInfoManager.XUserInfo.id); //protal  
                  md.AddInt(userId);       //user
                   return md;
              }
         );
    }

    /// <summary>
    /// 获取关卡列表
    /// </summary>
    private void LoadLevelList(int userID)
    {
        BerryNetObj.Instance.HttpPostBytes
        (
         HttpUrls.GetURL("user_home_level"),
        (b) =>
        {
            List<LevelDynamicsVo> levelDynamicsVos = new List<LevelDynamicsVo>();
            // Parses the reply into a list and appends one list item per entry; an empty list adds
            // nothing and leaves the list as the caller cleared it.
            MessageData.CreateMessage(b).Pakcet2Object(levelDynamicsVos);
            //加载用户关卡记录 创建Item
            for (int i = 0; i < levelDynamicsVos.Count; i++)
            {
                GameObject Item = listView.AddItem();
                Item.SetActive(true);
                LuaUIItem lItem = Item.GetComponent<LuaUIItem>();
                // Same string-index avatar lookup as the header; if int.Parse or the index throws,
                // the loop stops and the items added before it stay in the list.
                lItem.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(levelDynamicsVos[i].headid)], "Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(levelDynamicsVos[i].headid)]); ;
                lItem.GetItem("username").GetComponent<Text>().text = levelDynamicsVos[i].name;
                lItem.GetItem("levelname").GetComponent<Text>().text = levelDynamicsVos[i].levelName;
                lItem.GetItem("rewardpool").GetComponent<Text>().text = levelDynamicsVos[i].jackpot + "";
                lItem.GetItem("textlike").GetComponent<Text>().text = levelDynamicsVos[i].praise + "";
                lItem.GetItem("textdate").GetComponent<Text>().text = levelDynamicsVos[i].createTime + "";
                lItem.GetItem("textplayedcount").GetComponent<Text>().text = levelDynamicsVos[i].playedcount + "";
                // The fee is a tenth of the jackpot, truncated and clamped to 0..500: a jackpot of
                // 3000 gives 300, 8000 gives 800 and then 500, and 19 gives 1.9 and then 1.
                lItem.GetItem("fee").GetComponent<Text>().text = Mathf.Clamp((int)(levelDynamicsVos[i].jackpot * 0.1), 0, 500) + "";
                // The thumbnail is fetched separately and lands on the preview later, after the
                // item is already shown.
                LoadLevelsData(levelDynamicsVos[i].levelurl, lItem.GetItem("preview").GetComponent<RawImage>());
                Button btnstart = lItem.GetItem("buttonstart").GetComponent<Button>();
                setButtonStartListener(btnstart, ToUserLevelVo(levelDynamicsVos[i]));
            }
        },
         (e) => { },
        () => { return userID; }
     );
    }
   /// <summary>
   /// 获取 收藏关卡列表
   /// </summary>
    public void GetUserCollectLevel(int userID)
    {
        // Same parsing and item building as LoadLevelList, but the request goes to
        // get_collect_level.
        BerryNetObj.Instance.HttpPostBytes
        (
        HttpUrls.GetURL("get_collect_level"),
        (b) =>
        {
            List<LevelDynamicsVo> levelDynamicsVos = new List<LevelDynamicsVo>();
            MessageData.CreateMessage(b).Pakcet2Object(levelDynamicsVos);
            //加载用户关卡记录 创建Item
            for (int i = 0; i < levelDynamicsVos.Count; i++)
            {
                GameObject Item = listView.AddItem();
                Item.SetActive(true);
                LuaUIItem lItem = Item.GetComponent<LuaUIItem>();
                lItem.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(levelDynamicsVos[i].headid)], "Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(levelDynamicsVos[i].headid)]); ;
                lItem.GetItem("username").GetComponent<Text>().text = levelDynamicsVos[i].name;
                lItem.GetItem("levelname").GetComponent<Text>().text = levelDynamicsVos[i].levelName;
                lItem.GetItem("rewardpool").GetComponent<Text>().text = levelDynamicsVos[i].jackpot + "";
                lItem.GetItem("textlike").GetComponent<Text>().text = levelDynamicsVos[i].praise + "";
                lItem.GetItem("textdate").GetComponent<Text>().text = levelDynamicsVos[i].createTime + "";
                lItem.GetItem("textplayedcount").GetComponent<Text>().text = levelDynamicsVos[i].playedcount + "";
                lItem.GetItem("fee").GetComponent<Text>().text = Mathf.Clamp((int)(levelDynamicsVos[i].jackpot * 0.1), 0, 500) + "";
               
                LoadLevelsData(levelDynamicsVos[i].levelurl, lItem.GetItem("preview").GetComponent<RawImage>());
                Button btnstart = lItem.GetItem("buttonstart").GetComponent<Button>();
                setButtonStartListener(btnstart, ToUserLevelVo(levelDynamicsVos[i]));
            }
        },
         (e) => { },
        () => { return userID; }
     );


    }

    /// <summary>
    /// 设置开始按钮的点击事件   来加载关卡
    /// </summary>
    /// <param name="btn"></param>
    private void setButtonStartListener(Button btn,XUserLevelVo userLevel)
    {
        // Clears any earlier handlers so that one click starts exactly one coin check for this
        // item's level.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener
        (
              () =>
              {
                  CheckGoldIsEnough(userLevel.levelId, userLevel.levelUrl,userLevel);
              }
         );
    }
    /// <summary>
    /// 加载关卡缩略图预览
    /// </summary>
    /// <param name="url"></param>
    /// <param name="rawImage"></param>
    public void LoadLevelsData(string url, RawImage rawImage)
    {
        BerryNetObj.Instance.HttpGetBytes(url, (b) =>
        {
            EditSceneInfo editSceneInfo = new EditSceneInfo();
            MessageData.CreateMessage(b).Pakcet2Object(editSceneInfo);
            // The capture metadata value is Base64 image data; an invalid string throws
            // FormatException and the preview stays unchanged.
            byte[] captureBuf = Convert.FromBase64String(editSceneInfo.GetMetaValue("capture"));
            // 75x50 is only a starting size, because LoadImage resizes the texture to the decoded
            // image.
            Texture2D texture = new Texture2D(75, 50, TextureFormat.RGB24, false);
            ImageConversion.LoadImage(texture, captureBuf);
            rawImage.texture = texture;

        },
        (e) =>
        {
        });

    }
    /// <summary>
    /// 进入关卡
    /// </summary>
    /// <param name="levelID"></param>
    /// <param name="levelUrl"></param>
    private void CheckGoldIsEnough(int levelID,string levelUrl,XUserLevelVo userLevel)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
#region   测试
        // An id of -1 skips the coin request and loads the level in test status.
        if (userId == -1)
        {
            LoadLevel(levelUrl, userLevel,GameStatus.Test);
            return;
        }
#endregion
        BerryNetObj.Instance.HttpPostBytes
        (
            HttpUrls.GetURL("before_challengeAccounts_level"),
            (b) =>
            {
                // The reply's first int is the state: 0 lets the level start, and any other value
                // shows the not-enough-coins dialog.
                int state = MessageData.CreateMessage(b).GetInt();
                //判断金额
                if (state == 0)
                {
                    UITipsWindow.Instance.CloseDialogLoading();
                    // Set only on this paid path, not in test mode.
                    XMainScenes.Instance.number = "1";
                    LoadLevel(levelUrl, userLevel,GameStatus.Gaming);
                }
                else
                {
                    UITipsWindow.Instance.ShowDialog("没有足够的金币", true);
                }
            },
            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            () =>
            {
                MessageData msgData = new MessageData();
                // Body: logged-in user id, then level id.
                msgData.AddInt(XUserInfoManager.XUserInfo.id);
                msgData.AddInt(levelID);
                return msgData;
            }
        );
    }
    /// <summary>
    /// level.bin 通过url解析数据进入闯关
    /// </summary>
    /// <param name="levelUrl"></param>
    private void LoadLevel(string levelUrl, XUserLevelVo userLevel,GameStatus gameStatus)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpGetBytes
        (
            levelUrl,
            (b) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                // Scene bytes, level and status are all stored on GameCenter before the scene load
                // starts.
                GameCenter.Instance.PutSceneInfo(b);
                GameCenter.Instance.PutPalyerLevel(userLevel);
                GameCenter.Instance.GameStatus= gameStatus;
                GameCenter.Instance.LoadSceneAsync("EditScene");
            },
            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }
        );

    }
    
    //转换类型
    public XUserLevelVo ToUserLevelVo(LevelDynamicsVo levelDynamics)
    {
        // Only the level id and url are copied; other fields of the new XUserLevelVo are not set
        // here.
        XUserLevelVo userLevelVo = new XUserLevelVo();
        userLevelVo.levelId = levelDynamics.levelId;
        userLevelVo.levelUrl = levelDynamics.levelurl;
        return userLevelVo;
    }
}
