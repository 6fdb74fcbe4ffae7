/*
 * Drives a level-browsing panel with three right-side tabs. Tab 0 fetches recommended levels and
 * tab 1 fetches a second list into another set of items. Tab 2 shows challenge levels cached
 * through XUserInfoManager, and refetches them from the server when there is no cache or when six
 * or more cached levels are passed. Every list is drawn the same way: all items are hidden, then
 * one item per level is shown, its thumbnail is fetched by LoadLevelsData and its buttons are
 * rebound. Clicking an item stores it in currentUserLevel and fills the description pane from a
 * server query. The start button then asks the server for a gold check before downloading the
 * level and loading the edit scene.
 */
using LitJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelChallenge : UIPanelExtension 
{
    public Text textLevelName;
    public Text textLevelJiangchi;
    public Text textAuthor;
    public Text textDemand;
    public Image imgAvatar;
    public Text textLike;
    public Text textDislike;
    public Button buttonStart;
    /// <summary>
    /// Set only by an item click. CheckGoldIsEnough and LoadLevel read its levelId and levelUrl.
    /// </summary>
    private XUserLevelVo currentUserLevel;

    /// <summary>
    /// Indexed by the integer parsed from a level's head field in OnLevelItemClick, and the same
    /// name ends the sprite's load path.
    /// </summary>
    string[] avatars = new string[] { "ui_avatar1", "ui_avatar2","ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
    /// <summary>
    /// 筛选器
    /// </summary>
    private int refineIndex;
    public Button btnRefresh;
    public Button btnRefine;
    public GameObject paneLevelDescription;
    public List<UIChallengeItem> listChallengeItems;
    public List<UIChallengeItem> listChallengeItems2;
    public UIToggleRoot uiToggleRoot;
    public InputField inputField;
    /// <summary>
    /// Indexed by the filter toggle index in OnToggleSelect, so it needs one sprite for each filter
    /// toggle.
    /// </summary>
    public Sprite[] sprites;
    public Image imageLable;
    public Transform panelRefine;
    public UIToggleRoot toggleRootRightSide;

    /// <summary>
    /// panels[0] serves tabs 0 and 2, which both fill listChallengeItems. panels[1] serves tab 1,
    /// which fills listChallengeItems2.
    /// </summary>
    public GameObject[] panels;
    /// <summary>
    /// Read by UpdateInfo, OnPanelRefersh and RefershChallengeLevels to decide which list to load
    /// or redraw.
    /// </summary>
    public int currentRightSideIndex;

    /// <summary>
    /// Challenge-tab levels, taken from the local cache or from the last non-empty server reply.
    /// LoadUILevels draws from this list.
    /// </summary>
    public List<XUserLevelVo> challengeLevels = new List<XUserLevelVo>();
    /// <summary>
    /// Appended as thumbnail downloads finish, so the order follows reply arrival, not item order.
    /// Cleared at the start of each recommended or challenge fetch.
    /// </summary>
    public List<EditSceneInfo> listEditSceneInfo = new List<EditSceneInfo>();

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // The local money_one value is checked against 100 before a type 1 challenge request is
        // sent. Below 100, a shortage notice is shown and nothing is sent.
        btnRefresh.onClick.AddListener(() =>
        {
            UITipsWindow.Instance.ShowDialog("是否花费100金币刷新关卡？\n(全部打通6关可自动刷新)",() => 
            {
                if (XUserInfoManager.XUserInfo.money_one >= 100)
                {
                    RefershChallengeLevels(1);
                }
                else
                {
                    Debug.Log("刷新关卡");
                    UITipsWindow.Instance.ShowDialog("金币不足", () =>
                    {
                    }, String.Empty);
                }
             
            },() =>
            {
            },TipWindowType.Dialog, "提示");
        });
        buttonStart.onClick.AddListener(() =>
        {
            CheckGoldIsEnough();
        });

        uiToggleRoot.SetToggleSelect(OnToggleSelect);
     
        // The refresh and refine buttons show only on the challenge tab. UpdateInfo then loads the
        // selected tab's data.
        toggleRootRightSide.SetToggleSelect((int index) => { 
            currentRightSideIndex = index;
            panels[0].gameObject.SetActive(index == 0 || index == 2);
            panels[1].gameObject.SetActive(index == 1);
            btnRefresh.gameObject.SetActive(index == 2);
            btnRefine.gameObject.SetActive(index == 2);
            UpdateInfo();
         });
        // Starts the filter at index 0, so refineIndex, the input field and the label sprite
        // agree.
        OnToggleSelect(0);
        paneLevelDescription.transform.GetChild(0).localScale = Vector3.one;
    }
 

    /// <summary>
    /// Stores the filter index that is sent with challenge requests. Only index 4 makes the text
    /// field editable, and every switch clears the field so old text is not sent under another
    /// filter.
    /// </summary>
    public void OnToggleSelect(int index)
    {
        refineIndex = index;
        inputField.text = String.Empty;
        if (refineIndex == 4)
        {
            inputField.interactable = true;
        }
        else
        {
            inputField.interactable = false;
        }
        imageLable.sprite = sprites[index];
    }
 
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // Returns the right-side tabs to tab 0 on every display.
        toggleRootRightSide.SelectToggle(0);
        StopAllCoroutines();
        // Restarts the non-looping "begin" animation on track 0 for each Spine graphic under this
        // panel, and for the one in the base bar panel.
        SkeletonGraphic[] skeletonGraphics = GetComponentsInChildren<SkeletonGraphic>();
        foreach (var item in skeletonGraphics)
        {
            item.AnimationState.SetAnimation(0, "begin", false);
        }
        BasePanel.windowParent.GetChildPanel("UIPanelBaseBar").GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "begin", false);
    }
    /// <summary>
    /// Uses the same cache decision as the tab 2 case of UpdateInfo, but it also hides the
    /// description pane. With a usable cache it redraws only when the challenge tab is active.
    /// </summary>
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        paneLevelDescription.SetActive(false);
        ChallengeData challengeData = XUserInfoManager.LoadChallengeData();
        if (challengeData == null)
        {
            Debug.Log(1);
            RefershChallengeLevels(0);
        }
        else
        {
            // A set with six or more passed levels counts as finished and is refetched with type
            // 0. For example, 6 of 6 passed triggers a refetch, while 5 passed reuses the cached
            // list.
            if (challengeData.challengeLevels.FindAll(v1 => v1.isPassed == 1).Count >= 6)
            { 
                Debug.Log(2);
                RefershChallengeLevels(0);
            }
            else
            {
                Debug.Log(3);
                this.challengeLevels = challengeData.challengeLevels;
                if (currentRightSideIndex == 2)
                {
                    LoadUILevels();
                }
            }
        }
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }
    public void UpdateInfo()
    {
        // Indexes other than 0, 1 and 2 fall through and load nothing.
        switch (currentRightSideIndex)
        {
            case 0:
                Debug.Log("------");
                RefershRacomendation();
                break;
            case 1:
                    RefershQualityLevel();
                break;
            case 2:
                Debug.Log("+++++");
                ChallengeData challengeData = XUserInfoManager.LoadChallengeData();
                if (challengeData == null)
                {
                    Debug.Log(1);
                    RefershChallengeLevels(0);
                }
                else
                {
                    if (challengeData.challengeLevels.FindAll(v1 => v1.isPassed == 1).Count >= 6)
                    {
                        Debug.Log(2);
                        RefershChallengeLevels(0);
                    }
                    else
                    {
                        this.challengeLevels = challengeData.challengeLevels;
                        LoadUILevels();
                    }
                }
                break;
        }
      
    }
    /// <summary>
    /// 获取推荐关卡
    /// </summary>
    public void RefershRacomendation()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The reply is parsed into a local list, so the challengeLevels field and its cache stay
        // untouched.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("offical_recommendation_levels"), (b) =>
        {
            BasePanel.windowParent.GetChildPanel("UIPanelBaseBar").OnRefersh();
            listEditSceneInfo.Clear();
            List<XUserLevelVo> challengeLevels = new List<XUserLevelVo>();
            MessageData messageData = MessageData.CreateMessage(b);
            messageData.Pakcet2Object(challengeLevels);

            for (int i = 0; i < listChallengeItems.Count; i++)
            {
                listChallengeItems[i].gameObject.SetActive(false);
            }
            // Item i shows level i, so the reply can hold at most as many levels as
            // listChallengeItems has items.
            for (int i = 0; i < challengeLevels.Count; i++)
            {
                listChallengeItems[i].gameObject.SetActive(true);
                listChallengeItems[i].SetItemInfo(challengeLevels[i].isPassed, challengeLevels[i].levelName, challengeLevels[i].userName, challengeLevels[i].head);
                LoadLevelsData(challengeLevels[i].levelUrl, i);
                OnLevelItemClick(listChallengeItems[i].GetComponent<Button>(), i, challengeLevels[i]);
                OnPlayerHeadClick(listChallengeItems[i].imgAvatar.GetComponent<Button>(), challengeLevels[i].uid);
            }
            UITipsWindow.Instance.Shut();
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () => { return 0; });
    }

    /// <summary>
    /// 获取优质关卡
    /// </summary>
    public void RefershQualityLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // Posts to the same endpoint as RefershRacomendation, but fills listChallengeItems2 and
        // passes type 1 so thumbnails land there. It neither clears listEditSceneInfo nor
        // refreshes the base bar.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("offical_recommendation_levels"), (b) =>
        {
            List<XUserLevelVo> challengeLevels = new List<XUserLevelVo>();
            MessageData messageData = MessageData.CreateMessage(b);
            messageData.Pakcet2Object(challengeLevels);

            for (int i = 0; i < listChallengeItems2.Count; i++)
            {
                listChallengeItems2[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < challengeLevels.Count; i++)
            {
                listChallengeItems2[i].gameObject.SetActive(true);
                listChallengeItems2[i].SetItemInfo(challengeLevels[i].isPassed, challengeLevels[i].levelName, challengeLevels[i].userName, challengeLevels[i].head);

                LoadLevelsData(challengeLevels[i].levelUrl, i, 1);
                OnLevelItemClick(listChallengeItems2[i].GetComponent<Button>(), i, challengeLevels[i]);
                OnPlayerHeadClick(listChallengeItems2[i].imgAvatar.GetComponent<Button>(), challengeLevels[i].uid);
            }
            UITipsWindow.Instance.Shut();
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () => { return 1; });
    }

    /// <summary>
    /// 获取推挑战关卡
    /// </summary>
    public void RefershChallengeLevels(int type)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // type is sent as the second int. The paid refresh passes 1, and the automatic refetches
        // pass 0.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_challenge_level"), (b) =>
        {
            BasePanel.windowParent.GetChildPanel("UIPanelBaseBar").OnRefersh();
            listEditSceneInfo.Clear();
            List<XUserLevelVo> challengeLevels = new List<XUserLevelVo>();
            MessageData messageData = MessageData.CreateMessage(b);
            messageData.Pakcet2Object(challengeLevels);
            // An empty reply keeps the old list and cache, then still redraws it on the challenge
            // tab, so the panel shows the previous levels.
            if (challengeLevels.Count == 0)
            {
                UITipsWindow.Instance.ShowDialog("未找到此关卡！", () => { }, String.Empty);
            }
            else
            {
                // Saving the set lets OnPanelRefersh and UpdateInfo reuse it until six of its
                // levels are passed. The saved wrapper holds this same list object.
                this.challengeLevels = challengeLevels;
                XUserInfoManager.SaveChallengeData(new ChallengeData(this.challengeLevels));
                UITipsWindow.Instance.Shut();
            }
            if (currentRightSideIndex == 2)
            {
                LoadUILevels();
            }

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () => 
        {
            // The body is, in order: user id, type, refineIndex and the filter text.
            MessageData data = new MessageData();
            data.AddInt(XUserInfoManager.XUserInfo.id);
            data.AddInt(type);
            data.AddInt(refineIndex);
            data.AddString(inputField.text);
            return data;
        });
    }
    /// <summary>
    /// Redraws listChallengeItems from the challengeLevels field. Hiding every item first means
    /// that, for example, 4 levels over 6 items shows items 0 to 3 and leaves 4 and 5 hidden.
    /// </summary>
    public void LoadUILevels()
    {
        // 初始化组件
        for (int i = 0; i < listChallengeItems.Count; i++)
        {
            listChallengeItems[i].gameObject.SetActive(false);
        }
         
        for (int i = 0; i < challengeLevels.Count; i++)
        {
            listChallengeItems[i].gameObject.SetActive(true);
            listChallengeItems[i].SetItemInfo(challengeLevels[i].isPassed, challengeLevels[i].levelName, challengeLevels[i].userName, challengeLevels[i].head);
            LoadLevelsData(challengeLevels[i].levelUrl, i);
            OnLevelItemClick(listChallengeItems[i].GetComponent<Button>(), i, challengeLevels[i]);
            OnPlayerHeadClick(listChallengeItems[i].imgAvatar.GetComponent<Button>(), challengeLevels[i].uid);
        }
    }

    /// <summary>
    /// Downloads a level file, decodes its "capture" meta value from Base64 into a texture, and
    /// sets it on item index of the list chosen by type: 0 selects listChallengeItems, any other
    /// value selects listChallengeItems2. Download failures are ignored, so the item keeps its
    /// previous texture.
    /// </summary>
    public void LoadLevelsData(string url, int index,int type = 0)
    {
        BerryNetObj.Instance.HttpGetBytes(url,(b) => {
            EditSceneInfo editSceneInfo = new EditSceneInfo();
            MessageData messageData = MessageData.CreateMessage(b);
            messageData.Pakcet2Object(editSceneInfo);
            listEditSceneInfo.Add(editSceneInfo);
            var bytes = System.Convert.FromBase64String(editSceneInfo.GetMetaValue("capture"));
            // LoadImage resizes the texture to the decoded image, so 150x100 is only the starting
            // size.
            Texture2D texture2D = new Texture2D(150, 100, TextureFormat.RGB24, false);
            texture2D.LoadImage(bytes);
            if(type == 0)
            {
                listChallengeItems[index].SetTexture(texture2D);
            }
            else
            {
                listChallengeItems2[index].SetTexture(texture2D);
            }
            
        }, (e) => { });
    }
    /// <summary>
    /// Removing old listeners first means a reused item opens only the latest user id, not every id
    /// it has shown.
    /// </summary>
    public void OnPlayerHeadClick(Button btn,int id)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(()=> 
        {
            BasePanel.windowParent.GetChildPanelExtension<UIPanelSelfInfomation>().BasePanel.Display(id);
        });
    }
    public void OnLevelItemClick(Button btn, int index, XUserLevelVo userLevelVo)
    {
        
        // Cleared first, so a reused item button fires a single query for its current level.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => 
        {
            // Set before the request, so the start button targets this level even if the detail
            // query fails.
            currentUserLevel = userLevelVo; 
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("check_challengeJackpot_level"), (b) => {
                MessageData messageData = MessageData.CreateMessage(b);
                // The reply holds three ints, in this order: jackpot, likes and dislikes.
                int jiangchi = messageData.GetInt();
                int like = messageData.GetInt();
                int dislike = messageData.GetInt();
                textLike.text = String.Empty + like;
                textDislike.text = String.Empty + dislike;
                textLevelName.text = userLevelVo.levelName;
                textAuthor.text = userLevelVo.userName;
                // Demand is a tenth of the jackpot, truncated, then clamped to 0–500. A jackpot of
                // 2345 gives 234, and 8000 gives 800, which becomes 500.
                int demand = (int)(jiangchi * 0.1);
                textDemand.text = Mathf.Clamp(demand,0,500)+ String.Empty;
                textLevelJiangchi.text = jiangchi+ String.Empty;
                // head must parse to an index from 0 to 5 in avatars.
                imgAvatar.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(userLevelVo.head)], "Texture/2019/UI/"+avatars[int.Parse(userLevelVo.head)]);
                paneLevelDescription.SetActive(true);
                OnPlayerHeadClick(imgAvatar.GetComponent<Button>(), userLevelVo.uid);
                UITipsWindow.Instance.Shut();
            }, (e) => {
             
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () => 
            {
                MessageData data = new MessageData();
                data.AddInt(XUserInfoManager.XUserInfo.id);
                data.AddInt(userLevelVo.levelId);
                return data;
            });
        });
    }

    /// <summary>
    /// The body is the user id followed by currentUserLevel.levelId. Server state 0 loads the
    /// level, and any other state shows the not-enough-gold notice.
    /// </summary>
    private void CheckGoldIsEnough()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("before_challengeAccounts_level"), (b) => {
            MessageData messageData = MessageData.CreateMessage(b);
            int state = messageData.GetInt();
            if (state == 0)
            {
                UITipsWindow.Instance.CloseDialogLoading();
                LoadLevel();
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("没有足够的金币", true);
            }
        }, (e) => {

            UITipsWindow.Instance.ShowDialog(e, true);
        } , () => 
        {
            MessageData data = new MessageData();
            data.AddInt(XUserInfoManager.XUserInfo.id);
            data.AddInt(currentUserLevel.levelId);
            return data;
        });
    }
    /// <summary>
    /// Hands the downloaded bytes and the level record to GameCenter and sets the gaming status
    /// before the async load of EditScene starts, so the data is in place when the scene begins.
    /// </summary>
    private void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpGetBytes(currentUserLevel.levelUrl, (b) => {
            UITipsWindow.Instance.CloseDialogLoading();
            GameCenter.Instance.PutSceneInfo(b);
            GameCenter.Instance.PutPalyerLevel(currentUserLevel);
            GameCenter.Instance.GameStatus = GameStatus.Gaming;
            XMainScenes.Instance.number = "1";
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (e) => {
            UITipsWindow.Instance.ShowDialog(e, true);
        });
    }
    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);

    }
}
/// <summary>
/// The wrapper that XUserInfoManager saves and loads for the challenge cache.
/// </summary>
public class ChallengeData
{
    public List<XUserLevelVo> challengeLevels = new List<XUserLevelVo>();
    public ChallengeData()
    {

    }
    /// <summary>
    /// Keeps the passed list itself, so the saved data shares its list with the panel's
    /// challengeLevels field.
    /// </summary>
    public ChallengeData(List<XUserLevelVo> challengeLevels)
    {
        this.challengeLevels = challengeLevels;
    }
}
