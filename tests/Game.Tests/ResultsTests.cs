/*
 * Drives level rows, level details, the finish and failed screens and the older result panels,
 * then checks both the UI and the server store's level records. Rows builds a fresh list under the
 * main canvas and fills each row with a serialized copy of a stored level record, so Details and
 * the Gaming branch of Play can click a row by its id. Play starts a run in one of three ways, and
 * End opens the finish window with the outcome. Place puts old panels that no window holds into a
 * window so their Display can be called. Fees are checked through Me.Info.money_one, clears and
 * likes through the level's Records and Likers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level rows, level details, the end-of-level screens and the old result screens, driven as a user does.
/// Seeded: levels 100 and 101 each have two comments, two clears and two likes by the other seeded players; 102 two likes.
/// Tests that add plays, clears, likes or comments to a level use a level of their own, not these.</summary>
public class ResultsTests
{
    /// <summary>
    /// Path prefixes: D for the level details panel, F for the new finish panel on the level-finish
    /// canvas, and Tip for the shared dialog text.
    /// </summary>
    const string D = "Canvas_newMain/XUIPanelLevelDetails/";
    const string F = "Canvas_LevelFinish/XUIPanelLevelFinish/";
    const string Tip = "Canvas_Tips/dialog/textMessage";

    static GameServer.Store Store { get { return World.Server.Store; } }

    static GameServer.Player Me { get { return Store.Get(XUserInfoManager.XUserInfo.id); } }

    /// <summary>Rows of the levels as the profile and search lists show them: a list of the challenge hub in the main
    /// menu, each row filled from the level's record as the server sends it. Row paths: Canvas_newMain/hub/row(id).</summary>
    static void Rows(Host host, params int[] ids)
    {
        // Any earlier hub is renamed and hidden so that a lookup of Canvas_newMain/hub reaches
        // only the one built now. Tests that call Rows more than once, directly or through Details
        // and Play, rely on this.
        var old = Host.Find("Canvas_newMain/hub");
        if (old != null)
        {
            old.name = "old hub";
            old.SetActive(false);
        }
        var hub = new GameObject("hub");
        hub.transform.SetParent(World.Find("Canvas_newMain").transform, false);
        // Besides the list, the hub gets XUIPanelChallengeMode and UIPanel components, so it is
        // built like the challenge hub's list.
        hub.AddComponent<XUIPanelChallengeMode>();
        hub.AddComponent<UIPanel>();
        var list = hub.AddComponent<UIListView>();
        list.listItem = Resources.Load<GameObject>("UI/Item/XUILoadItem");
        for (int i = 0; i < ids.Length; i++)
        {
            var row = list.AddItem<XUILoadItem>();
            // Each row is named after its level id and given its 1-based position. The record
            // passes through Sent, so the row works on a deserialized copy rather than the store's
            // own object.
            row.name = "row" + ids[i];
            row.setInfo(Sent(Store.Levels[ids[i]].Vo), list, i + 1);
        }
        // One frame passes before callers click, so the new components have started.
        host.Frames(1);
    }

    /// <summary>A level of a seeded player that no other test touches.</summary>
    static GameServer.Level NewLevel(int jackpot)
    {
        // The level is owned by seed player 1. The label string holds two tag ids, and the jackpot
        // sets the fee at a tenth of it.
        var l = Store.NewLevel(Store.SeedPlayers[1], "新关卡", GameServer.Store.PlainLevel("新关卡", 12));
        l.Vo.levelLabel = "1002,1005";
        l.Jackpot = jackpot;
        return l;
    }

    /// <summary>A record as the server sends it: a copy through the message format.</summary>
    static T Sent<T>(T value) where T : new()
    {
        // Serializes the value with AddObject and reads the bytes back into a new T. Any field the
        // message format drops or alters shows up exactly as it would from the server.
        var m = new MessageData();
        m.AddObject(value);
        var copy = new T();
        MessageData.CreateMessage(m.ToDataBytes()).Pakcet2Object(copy);
        return copy;
    }

    /// <summary>Opens a level's details from its row: summary, then details.</summary>
    static void Details(Host host, int id)
    {
        Rows(host, id);
        // The row's extend button opens the summary. The particulars button inside that summary
        // opens the details panel, whose loading needs the longer wait.
        host.Execute("click Canvas_newMain/hub/row" + id + "/buttonExtend");
        host.Wait(0.1f);
        host.Execute("click Canvas_newMain/hub/row" + id + "/goExtend/buttonExtendParticulars");
        host.Wait(0.2f);
    }

    /// <summary>Starts a level as a user does: a story level (of the first chapter) from the adventure list, a player's
    /// level from its row (the fee paid); a test run is handed to the edit scene as the editor's test button does.</summary>
    static void Play(Host host, int id, GameStatus status)
    {
        // For story levels the id is 1-based while the adventure list items are 0-based, so level
        // 1 is gameObjectOne0.
        if (status == GameStatus.Story)
        {
            host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonAdventureList");
            host.Wait(0.1f);
            host.Execute("click Canvas_newMain/XUIPanelAdventure/uIListView/gameObjectOne" + (id - 1));
        }
        else if (status == GameStatus.Gaming)
        {
            // A Gaming run gets a row and starts from its summary, so it goes through the fee
            // payment.
            Rows(host, id);
            host.Execute("click Canvas_newMain/hub/row" + id + "/buttonExtend");
            host.Wait(0.1f);
            host.Execute("click Canvas_newMain/hub/row" + id + "/goExtend/buttonExtendStart");
        }
        else
        {
            // Any other status, such as Test, skips the menus: the scene bytes and a serialized
            // level record go to GameCenter, and the edit scene loads directly.
            GameCenter.Instance.PutSceneInfo(Store.Levels[id].Bytes);
            GameCenter.Instance.PutPalyerLevel(Sent(Store.Levels[id].Vo));
            GameCenter.Instance.GameStatus = status;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }
        // Three seconds cover scene loading for every branch.
        host.Wait(3f);
    }

    /// <summary>Ends the run as the game does: reaching the goal (true) or losing the last character (false).</summary>
    static void End(Host host, bool won)
    {
        // Display is given the outcome, and the outcome decides which finish screen shows.
        HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display(won);
        host.Wait(0.2f);
    }

    /// <summary>An old panel that no window holds, placed in a window as its prefab would be.</summary>
    static T Place<T>(string window, string view) where T : Component
    {
        // The prefab is instantiated under the window and renamed to the component's type name, so
        // paths such as Canvas_LevelFinish/UIPanelLevelFinish reach it.
        var go = Object.Instantiate(Resources.Load<GameObject>(view), World.Find(window).transform);
        go.name = typeof(T).Name;
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Minutes and seconds, two digits each: 125 seconds gives 02:05, and 37 gives 00:37.
    /// </summary>
    static string Clock(int seconds) { return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00"); }

    static bool Active(string path) { return World.Find(path).activeInHierarchy; }

    /// <summary>
    /// True when the Selectable at the path accepts input.
    /// </summary>
    static bool On(string path) { return World.Find(path).GetComponent<Selectable>().interactable; }

    static void NoErrors(Host host) { Assert.DoesNotContain("exception:", host.Output.ToString()); }

    [Fact] // L22
    public void LevelRowShowsTheLevelAndItsAuthor()
    {
        var host = World.SignIn();
        Rows(host, 101);
        var vo = Store.Levels[101].Vo;
        const string R = "Canvas_newMain/hub/row101/";
        Assert.Equal(vo.levelName, World.Text(R + "uITextLeveName"));
        Assert.Equal("2", World.Text(R + "uITextLike"));
        Assert.Equal("4", World.Text(R + "uITextPlay"));
        Assert.Equal("中等", World.Text(R + "uITextLabelOne"));
        Assert.Equal("剧情", World.Text(R + "uITextLabelTwo"));
        Assert.Equal("小红", World.Text(R + "uITextUserName"));
        Assert.Equal("ui_avatar3", World.Find(R + "buttonUserHead/imageUserHead").GetComponent<Image>().sprite.name);
        // The user has not cleared this level yet, so the passed mark and the summary are hidden.
        Assert.False(Active(R + "imageIsPass"));
        Assert.False(Active(R + "goExtend"));

        // After a clear, the level's row as a search by its id finds it is marked passed.
        var level = NewLevel(0);
        Play(host, level.Vo.levelId, GameStatus.Gaming);
        End(host, true);
        host.Execute("click " + F + "buttonConfirm");
        host.Wait(0.1f);
        const string H = "Canvas_newMain/XUIPanelChallengeMode/";
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonChallengeMode");
        host.Wait(0.1f);
        host.Execute("click " + H + "buttonSearch");
        host.Execute("click " + H + "searchFunction/uIToggleRoot/byId");
        host.Execute("type " + H + "searchFunction/inputFieldContent " + level.Vo.levelId);
        host.Execute("click " + H + "searchFunction/buttonConfirm");
        host.Wait(0.1f);
        var row = World.Find(H + "goAllList/uIListViewAll/content").GetComponentInChildren<XUILoadItem>();
        Assert.Equal("新关卡", row.uITextLeveName.text);
        Assert.True(row.imageIsPass.gameObject.activeSelf);
        NoErrors(host);
    }

    [Fact] // E22: a clear counts on the fastest-clear board, and on the first-clear board only when it was the first
    public void ClearBoardsCountTheStoredClears()
    {
        var host = World.SignIn();
        var level = NewLevel(0);
        // A seeded player's clear is stored first, so the user's later clear is not the first one.
        // The fastest board counts it, while the first-clear board shows the placeholder.
        Store.Clear(level, Store.SeedPlayers[0], 1, 999);
        Play(host, level.Vo.levelId, GameStatus.Gaming);
        End(host, true);
        host.Execute("click " + F + "buttonConfirm");
        host.Wait(0.1f);
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonRanking");
        host.Wait(0.2f);
        // Each tab is clicked in turn, and the user's single row is read from that board.
        foreach (var (tab, count) in new[] { ("toggleFastest", "1"), ("toggleFirst", "- -") })
        {
            host.Execute("click Canvas_newMain/XUIPanelRanking/uIToggleRoot/" + tab);
            host.Wait(0.2f);
            var mine = World.Find("Canvas_newMain/XUIPanelRanking/uIListView").GetComponentsInChildren<XRankingItem>()
                .Single(r => r.uITextUserName.text == XUserInfoManager.XUserInfo.username);
            Assert.Equal(count, mine.uITextLikeNumber.text);
        }
        NoErrors(host);
    }

    [Fact] // L23
    public void RowAuthorHeadAsksForTheAuthorsProfile()
    {
        var host = World.SignIn();
        Rows(host, 101);
        // Clicking the author's head must send get_design_info as the last request and open the
        // new profile with the seeded author's name and id.
        host.Execute("click Canvas_newMain/hub/row101/buttonUserHead");
        host.Wait(0.1f);
        Assert.Equal("get_design_info", World.Server.Received.Last());
        Assert.True(Active("Canvas_newMain/XUIPanelUserInfomation"));
        Assert.Equal("小红", World.Text("Canvas_newMain/XUIPanelUserInfomation/uIText_Name"));
        Assert.Equal("玩家ID:" + Store.SeedPlayers[1].Info.id, World.Text("Canvas_newMain/XUIPanelUserInfomation/textID"));
        NoErrors(host);
    }

    [Fact] // L24
    public void RowSummaryShowsTheBestClearAndPassRateThenCollapses()
    {
        var host = World.SignIn();
        Rows(host, 101, 102);
        const string R = "Canvas_newMain/hub/row101/";
        host.Execute("click " + R + "buttonExtend");
        host.Wait(0.1f);
        Assert.True(Active(R + "goExtend"));
        Assert.Equal("小明", World.Text(R + "goExtend/uITextExtendUserName"));
        // Level 101's best clear of 37 seconds shows as 00:37. Two clears out of four plays gives
        // 50%, and the money field shows the 2000 jackpot.
        Assert.Equal("00:37", World.Text(R + "goExtend/uITextExtendTime"));
        Assert.Equal("50%", World.Text(R + "goExtend/uITextExtendPass"));
        Assert.Equal("101", World.Text(R + "goExtend/uITextExtendLeveID"));
        Assert.Equal("2000", World.Text(R + "goExtend/uITextExtendMoney"));
        Assert.False(Active("Canvas_Tips/loading"));
        // A second click on the extend button collapses the summary again.
        host.Execute("click " + R + "buttonExtend");
        Assert.False(Active(R + "goExtend"));

        // Nobody cleared 102: no best clear, no rate.
        host.Execute("click Canvas_newMain/hub/row102/buttonExtend");
        host.Wait(0.1f);
        Assert.Equal("- -", World.Text("Canvas_newMain/hub/row102/goExtend/uITextExtendPass"));
        Assert.False(Active("Canvas_newMain/hub/row102/goExtend/imageExtendUserHead"));
        NoErrors(host);
    }

    [Fact] // L25
    public void RowDetailsOpenTheLevelsDetails()
    {
        var host = World.SignIn();
        Details(host, 100);
        Assert.True(Active("Canvas_newMain/XUIPanelLevelDetails"));
        Assert.Equal(Store.Levels[100].Vo.levelName, World.Text(D + "uITextLeveName"));
        Assert.Equal("100", World.Text(D + "goIntroduce/uITextLeveID"));
        // The loading dialog is gone once the details have arrived.
        Assert.False(Active("Canvas_Tips/loading"));
        NoErrors(host);
    }

    [Fact] // L26
    public void RowPlayPaysTheFeeAndStartsTheLevel()
    {
        var host = World.SignIn();
        var level = NewLevel(2000);
        int id = level.Vo.levelId;
        Rows(host, id);
        host.Execute("click Canvas_newMain/hub/row" + id + "/buttonExtend");
        host.Wait(0.1f);
        // A new guest has no crystals for the fee (a tenth of the 2000 jackpot).
        host.Execute("click Canvas_newMain/hub/row" + id + "/goExtend/buttonExtendStart");
        host.Wait(0.1f);
        Assert.Equal("进入关卡失败", World.Text(Tip));
        Assert.Equal("Main", Engine.ActiveScene);

        // 250 crystals cover the 200 fee (a tenth of the 2000 jackpot) and leave 50. The level's
        // challenge count rises to 1.
        Me.Info.money_one = 250;
        host.Execute("click Canvas_newMain/hub/row" + id + "/goExtend/buttonExtendStart");
        host.Wait(0.2f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
        Assert.Equal(id, GameCenter.Instance.userLevelVo.levelId);
        Assert.Equal(50, Me.Info.money_one);
        Assert.Equal(1, level.Vo.levelChanllengeNum);
        NoErrors(host);
    }

    [Fact] // L27
    public void DetailsShowTheLevelAndTurnOffOwnLevelActions()
    {
        var host = World.SignIn();
        Details(host, 101);
        Assert.Equal("小红", World.Text(D + "iTextUserName"));
        Assert.Equal("中等", World.Text(D + "uITextLabelOne"));
        Assert.Equal("2", World.Text(D + "uITextLike"));
        Assert.Equal("4", World.Text(D + "uITextPlay"));
        Assert.Equal("过关率： 50 % ", World.Text(D + "goIntroduce/uITextPass"));
        Assert.Equal("小明", World.Text(D + "goIntroduce/uITextFirstPassUser"));
        // The user has no clear on 101, so their own time shows the placeholder while the like
        // button stays on.
        Assert.Equal("- -", World.Text(D + "uITextMyTime"));
        Assert.True(On(D + "buttonLike"));

        // After a level liked and bookmarked, an own level: like, bookmark, tags and comments are off, the texts
        // start over.
        var liked = NewLevel(0);
        // The level is liked and bookmarked on the server before opening, so the details show the
        // liked caption.
        Store.Like(liked, Me);
        liked.Collectors.Add(Me.Info.id);
        Details(host, liked.Vo.levelId);
        Assert.Equal("已点赞", World.Text(D + "buttonLike/textLikeButton"));
        var own = Store.NewLevel(Me, "我的关卡", GameServer.Store.PlainLevel("我的关卡", 12));
        own.Vo.levelLabel = "1001,1004";
        // Reopening the same panel on the user's own level must reset the like and bookmark
        // captions and disable like, bookmark and tags. With no clears, the pass rate shows the
        // placeholder.
        Details(host, own.Vo.levelId);
        Assert.Equal("我的关卡", World.Text(D + "uITextLeveName"));
        Assert.Equal("点赞", World.Text(D + "buttonLike/textLikeButton"));
        Assert.Equal("收藏", World.Text(D + "buttonCollect/textCollectButton"));
        Assert.False(On(D + "buttonLike"));
        Assert.False(On(D + "buttonCollect"));
        Assert.False(On(D + "buttonAddTags"));
        Assert.Equal("过关率： - -", World.Text(D + "goIntroduce/uITextPass"));
        NoErrors(host);
    }

    [Fact] // L28
    public void CommentsTabListsCommentsAndPostsOne()
    {
        var host = World.SignIn();
        Details(host, 100);
        host.Execute("click " + D + "uIToggleRootClassify/toggleEvaluate");
        host.Wait(0.1f);
        var texts = World.Find(D + "goEvaluate").GetComponentsInChildren<XEvaluateItem>().Select(r => r.uITextContent.text).ToList();
        // Level 100's two seeded comments, in stored order.
        Assert.Equal(new[] { "很好玩", "有点难" }, texts);

        // Publishing with an empty input shows a dialog and stores nothing.
        host.Execute("click " + D + "goEvaluate/buttonPublish");
        Assert.Equal("你什么都没有写，不能评论", World.Text(Tip));
        Assert.Equal(2, Store.Levels[100].Comments.Count);

        host.Execute("type " + D + "goEvaluate/inputField 跳得很爽");
        host.Execute("click " + D + "goEvaluate/buttonPublish");
        host.Wait(0.2f);
        Assert.Equal("评论成功", World.Text(Tip));
        var rows = World.Find(D + "goEvaluate").GetComponentsInChildren<XEvaluateItem>();
        Assert.Equal(3, rows.Length);
        // The posted comment appears as the third row with the user's name, and the input hides.
        // The stored comment's uid is the user's.
        Assert.Equal("跳得很爽", rows[2].uITextContent.text);
        Assert.Equal(XUserInfoManager.XUserInfo.username, rows[2].uITextName.text);
        Assert.False(Active(D + "goEvaluate/inputField"));
        Assert.Equal(XUserInfoManager.XUserInfo.id, Store.Levels[100].Comments.Last().uid);
        NoErrors(host);
    }

    [Fact] // L29
    public void RecordsTabListsTheClearsFastestFirst()
    {
        var host = World.SignIn();
        Details(host, 100);
        host.Execute("click " + D + "uIToggleRootClassify/toggleRecord");
        host.Wait(0.1f);
        // The records tab replaces the introduction.
        Assert.False(Active(D + "goIntroduce"));
        var rows = World.Find(D + "goRecord").GetComponentsInChildren<XRecordItem>();
        // Clears are listed fastest first, so 30 seconds comes before 41.
        Assert.Equal(new[] { "小红", "阿强" }, rows.Select(r => r.uITextUserName.text));
        Assert.Equal(new[] { "00:30", "00:41" }, rows.Select(r => r.uITextTime.text));
        Assert.Equal("ui_avatar3", rows[0].imageHead.sprite.name);
        NoErrors(host);
    }

    [Fact] // L30
    public void TagPickerStartsAtTheLevelsTagsAndAddsThePlayersTags()
    {
        var host = World.SignIn();
        Details(host, 101);
        host.Execute("click " + D + "buttonAddTags");
        // The picker opens with level 101's current tags switched on.
        Assert.True(World.Find(D + "tagSelection/uIToggleRootDifficulty/toggle1002").GetComponent<Toggle>().isOn);
        Assert.True(World.Find(D + "tagSelection/uIToggleRootType/toggle1005").GetComponent<Toggle>().isOn);
        host.Execute("click " + D + "tagSelection/uIToggleRootDifficulty/toggle1003");
        host.Execute("click " + D + "tagSelection/uIToggleRootType/toggle1008");
        host.Execute("click " + D + "tagSelection/buttonConfirm");
        host.Wait(0.1f);
        Assert.Equal("添加标签成功", World.Text(Tip));
        Assert.False(Active(D + "tagSelection"));
        // The chosen tags are stored under the player's id as a comma-separated pair.
        Assert.Equal("1003,1008", Store.Levels[101].Tags[XUserInfoManager.XUserInfo.id]);

        // Reopening the details shows the tags as added and the button disabled, so a player adds
        // tags to a level once.
        Details(host, 101);
        Assert.Equal("已添加标签", World.Text(D + "buttonAddTags/textLabelButton"));
        Assert.False(On(D + "buttonAddTags"));
        NoErrors(host);
    }

    [Fact] // L31
    public void LikeCountsOnceAndBookmarkIsTakenBack()
    {
        var host = World.SignIn();
        int me = XUserInfoManager.XUserInfo.id;
        var level = NewLevel(0);
        int id = level.Vo.levelId;
        // The level starts bookmarked by the user so the test can take the bookmark back.
        level.Collectors.Add(me);
        Details(host, id);
        host.Execute("click " + D + "buttonLike");
        host.Wait(0.1f);
        Assert.Equal("已点赞", World.Text(D + "buttonLike/textLikeButton"));
        // One like raises levelPraiseNum to 1.
        Assert.Equal(1, level.Vo.levelPraiseNum);

        // Liking twice: the details know the like, and the button is off.
        Details(host, id);
        Assert.Equal("1", World.Text(D + "uITextLike"));
        Assert.False(On(D + "buttonLike"));
        // The host rejects a click on the disabled like button with an "is not interactable"
        // message, and the likers stay at one.
        host.Execute("click " + D + "buttonLike");
        Assert.Contains("is not interactable", host.Output.ToString());
        Assert.Single(level.Likers);

        Assert.Equal("已收藏", World.Text(D + "buttonCollect/textCollectButton"));
        // The bookmark toggles off: its caption resets and the user's id leaves Collectors.
        host.Execute("click " + D + "buttonCollect");
        host.Wait(0.1f);
        Assert.Equal("收藏", World.Text(D + "buttonCollect/textCollectButton"));
        Assert.DoesNotContain(me, level.Collectors);
        Assert.False(Active("Canvas_Tips/loading"));
        NoErrors(host);
    }

    [Fact] // L32
    public void DetailsChallengeStartsTheLevel()
    {
        var host = World.SignIn();
        // 100 crystals are exactly level 100's fee, so the balance ends at 0. The detail record
        // and the user level record both point to level 100.
        Me.Info.money_one = 100;
        Details(host, 100);
        host.Execute("click " + D + "buttonChallenge");
        host.Wait(0.2f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
        Assert.Equal(100, GameCenter.Instance.xLevelDetailsVo.levelId);
        Assert.Equal(100, GameCenter.Instance.userLevelVo.levelId);
        Assert.Equal(0, Me.Info.money_one);
        NoErrors(host);
    }

    [Fact] // L33
    public void DetailsOpenByLevelId()
    {
        var host = World.SignIn();
        // The skip component is created by hand and given one frame before its Instance is used.
        new GameObject("XLevelParticularsSkip").AddComponent<XLevelParticularsSkip>();
        host.Frames(1);
        // Opens details by level id alone, with no row. Level 102 shows the placeholder challenge
        // count.
        XLevelParticularsSkip.Instance.DontDestroyWindow(new XUserLevelVo { levelId = 102 });
        host.Wait(0.2f);
        Assert.True(Active("Canvas_newMain/XUIPanelLevelDetails"));
        Assert.Equal(Store.Levels[102].Vo.levelName, World.Text(D + "uITextLeveName"));
        Assert.Equal("挑战数： - -", World.Text(D + "goIntroduce/uITextChallenge"));

        // A level the server no longer has: a failure notice takes the loading dialog's place.
        XLevelParticularsSkip.Instance.DontDestroyWindow(new XUserLevelVo { levelId = 99999 });
        host.Wait(0.2f);
        Assert.Equal("关卡详情加载失败", World.Text(Tip));
        Assert.False(Active("Canvas_Tips/loading"));
        NoErrors(host);
    }

    [Fact] // L34, a challenge level
    public void FinishedChallengeReportsTheClearAndOffersLikeAndReplay()
    {
        var host = World.SignIn();
        // 400 crystals pay the 200 fee twice, once to start and once for the replay, which ends
        // the balance at 0.
        Me.Info.money_one = 400;
        var level = NewLevel(2000);
        Play(host, level.Vo.levelId, GameStatus.Gaming);
        End(host, true);
        // The shown time is the run's game time cut to whole seconds. The level's only record
        // holds the same seconds and the user's id.
        int seconds = (int)InitGame.Instance.gameTime;
        Assert.True(seconds > 0);
        Assert.Equal(Clock(seconds), World.Text(F + "textTime"));
        // A player's level gives no first-clear reward, and its like button is on.
        Assert.False(Active(F + "goFirst"));
        Assert.True(On(F + "buttonLike"));
        var record = level.Records.Single();
        Assert.Equal((XUserInfoManager.XUserInfo.id, seconds), (record.Uid, record.Time));
        // levelPassed counts the user's clears, so it is 1 after this one.
        Assert.Equal(1, Me.Info.levelPassed);

        // Liking from the finish screen adds the user to the level's likers.
        host.Execute("click " + F + "buttonLike");
        host.Wait(0.1f);
        Assert.Equal("已点赞", World.Text(F + "buttonLike/textLike"));
        Assert.Contains(XUserInfoManager.XUserInfo.id, level.Likers);

        // Replay reloads the edit scene, hides the finish canvas and takes the fee again.
        host.Execute("click " + F + "buttonReplay");
        host.Wait(0.3f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.False(Active("Canvas_LevelFinish"));
        Assert.Equal(0, Me.Info.money_one);
        NoErrors(host);
    }

    [Fact] // L34, M1, the story: the first clear pays and shows the first-clear reward, a replay pays the later reward unshown; two clears open 挑战
    public void FinishedStoryLevelShowsTheRewardOnlyOnTheFirstClear()
    {
        var host = World.SignIn();
        Play(host, 1, GameStatus.Story);
        End(host, true);
        Assert.True(Active(F + "goFirst"));
        Assert.Equal("X10", World.Text(F + "goFirst/uITextmoney"));
        Assert.False(Active(F + "buttonLike"));
        // The first clear of story level 1 sets officialNum and levelPassed to 1 and pays 10.
        Assert.Equal((1, 1, 10), (Me.Info.officialNum, Me.Info.levelPassed, Me.Info.money_one));

        host.Execute("click " + F + "buttonReplay");
        host.Wait(3f);
        Assert.Equal(GameStatus.Story, GameCenter.Instance.GameStatus);
        End(host, true);
        // The replay pays 10 more without showing the reward, so money goes from 10 to 20. The
        // counts stay at 1, and only one record of the user is kept.
        Assert.False(Active(F + "goFirst"));
        Assert.Equal((1, 1, 20), (Me.Info.officialNum, Me.Info.levelPassed, Me.Info.money_one));
        Assert.Single(Store.Levels[1].Records, r => r.Uid == XUserInfoManager.XUserInfo.id);

        host.Execute("click " + F + "buttonConfirm");
        host.Wait(0.1f);
        // Clearing level 2 shows its own first-clear reward. After two story clears the main
        // panel's challenge button is on and opens the challenge hub.
        Play(host, 2, GameStatus.Story);
        End(host, true);
        Assert.Equal("X10", World.Text(F + "goFirst/uITextmoney"));
        host.Execute("click " + F + "buttonConfirm");
        host.Wait(0.1f);
        Assert.True(On("Canvas_newMain/UIPanel_Main/buttonChallenge"));
        host.Execute("click Canvas_newMain/UIPanel_Main/buttonChallenge");
        Assert.True(Active("Canvas_newMain/XUIPanelChallengeMode"));
        host.Execute("click Canvas_newMain/XUIPanelChallengeMode/buttonClose");

        // A player's level played after the story is no story run: no reward, a like button.
        Play(host, NewLevel(0).Vo.levelId, GameStatus.Gaming);
        End(host, true);
        Assert.False(Active(F + "goFirst"));
        Assert.True(Active(F + "buttonLike"));
        NoErrors(host);
    }

    [Fact] // L34, a test run of the editor reports nothing
    public void FinishedTestRunReportsNothing()
    {
        var host = World.SignIn();
        // Request count before the run; a test run must send no requests.
        int before = World.Server.Received.Count;
        Play(host, 102, GameStatus.Test);
        End(host, true);
        // The time text is present but empty.
        Assert.True(Active(F + "textTime"));
        Assert.Equal("", World.Text(F + "textTime"));
        Assert.Equal(before, World.Server.Received.Count);
        NoErrors(host);
    }

    [Fact] // L35
    public void OldFinishedScreenShowsTheThreeBestClears()
    {
        var host = World.SignIn();
        var level = NewLevel(0);
        // Two seeded clears come before the user's. The old panel ranks the user first and the
        // seeded players second and third, and the level holds three records afterwards.
        Store.Clear(level, Store.SeedPlayers[0], 1, 20);
        Store.Clear(level, Store.SeedPlayers[2], 1, 25);
        Play(host, level.Vo.levelId, GameStatus.Gaming);
        var panel = Place<UIPanelLevelFinish>("Canvas_LevelFinish", "UI/Panel/UIPanelLevelFinish");
        // The panel's ranklist is wired to the rank1 to rank3 image and text objects of the placed
        // prefab.
        panel.ranklist = Enumerable.Range(1, 3).Select(i => new RankatTime
        {
            image = World.Find("Canvas_LevelFinish/UIPanelLevelFinish/Content/rank" + i).GetComponent<Image>(),
            text_name = World.Find("Canvas_LevelFinish/UIPanelLevelFinish/Content/rank" + i + "/name" + i).GetComponent<Text>(),
            text_time = World.Find("Canvas_LevelFinish/UIPanelLevelFinish/Content/rank" + i + "/time" + i).GetComponent<Text>()
        }).ToList();
        HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display();
        panel.GetComponent<UIPanel>().Display();
        host.Wait(0.1f);
        const string P = "Canvas_LevelFinish/UIPanelLevelFinish/Content/";
        Assert.Equal(Clock((int)InitGame.Instance.gameTime), World.Text(P + "text_time"));
        Assert.Equal(XUserInfoManager.XUserInfo.username, World.Text(P + "rank1/name1"));
        Assert.Equal("小明", World.Text(P + "rank2/name2"));
        Assert.Equal("阿强", World.Text(P + "rank3/name3"));
        Assert.True(Active(P + "toggleLike"));
        Assert.False(Active("Canvas_Tips/loading"));
        Assert.Equal(3, level.Records.Count);

        // btn_main returns to the main scene.
        host.Execute("click " + P + "btn_main");
        host.Wait(0.1f);
        Assert.Equal("Main", Engine.ActiveScene);

        // A story level: no ranks are asked for, the time shows.
        Play(host, 1, GameStatus.Story);
        panel = Place<UIPanelLevelFinish>("Canvas_LevelFinish", "UI/Panel/UIPanelLevelFinish");
        HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display();
        panel.GetComponent<UIPanel>().Display();
        host.Wait(0.1f);
        Assert.Equal(Clock((int)InitGame.Instance.gameTime), World.Text(P + "text_time"));
        NoErrors(host);
    }

    [Fact] // L36
    public void FailedScreenShowsTheTimeAndRetriesOrGoesBack()
    {
        var host = World.SignIn();
        // 600 crystals: the start and the retry each take the 200 fee, which leaves 200.
        Me.Info.money_one = 600;
        var level = NewLevel(2000);
        Play(host, level.Vo.levelId, GameStatus.Gaming);
        End(host, false);
        const string P = "Canvas_LevelFinish/UIPanelLevelFailed/";
        // A loss shows the failed panel rather than the finish panel and stores no record.
        Assert.False(Active("Canvas_LevelFinish/XUIPanelLevelFinish"));
        Assert.Equal(Clock((int)InitGame.Instance.gameTime), World.Text(P + "uITextTiem"));
        Assert.Empty(level.Records);

        host.Execute("click " + P + "button");
        host.Wait(0.3f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.False(Active("Canvas_LevelFinish"));
        Assert.Equal(200, Me.Info.money_one);
        // After a second loss, the back button returns to the main scene.
        End(host, false);
        host.Execute("click " + P + "btn_backMain");
        host.Wait(0.1f);
        Assert.Equal("Main", Engine.ActiveScene);
        NoErrors(host);
    }

    [Fact] // L37
    public void OldCommentScreenListsCommentsAndTakesOneComment()
    {
        var host = World.SignIn();
        var level = NewLevel(0);
        // Seed players 0 and 2 each comment and like, and one dislike is set directly, so the
        // rating buttons read 2 and 1.
        foreach (var p in new[] { Store.SeedPlayers[0], Store.SeedPlayers[2] })
        {
            Store.Comment(level, p, p == Store.SeedPlayers[0] ? "跳台设计得不错" : "终点藏得好");
            Store.Like(level, p);
        }
        level.Dislikes = 1;
        Play(host, level.Vo.levelId, GameStatus.Gaming);
        var panel = Place<UIPanelFinishComment>("Canvas_LevelFinish", "UI/Panel/UIPanelFinishComment");
        const string P = "Canvas_LevelFinish/UIPanelFinishComment/Content/";
        HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display();
        panel.GetComponent<UIPanel>().Display();
        host.Wait(0.1f);
        var rows = World.Find(P + "listView").GetComponentsInChildren<UICommentItem>();
        // Comments are compared after sorting, because the list order is not part of the check.
        Assert.Equal(new[] { "跳台设计得不错", "终点藏得好" }.OrderBy(t => t), rows.Select(r => r.textComment.text).OrderBy(t => t));
        Assert.Equal("2", World.Text(P + "btnUp/Text"));
        Assert.Equal("1", World.Text(P + "btnDown/Text"));
        Assert.True(On(P + "btnComment") && On(P + "btnUp"));

        // An empty input is refused with a dialog.
        host.Execute("click " + P + "btnComment");
        Assert.Equal("评论不能为空！", World.Text(Tip));
        // Only a space: the server refuses it, the comment comes off the list and the reason shows.
        host.Type(P + "inputField  ");
        host.Execute("click " + P + "btnComment");
        host.Wait(0.1f);
        Assert.Equal("empty comment", World.Text(Tip));
        Assert.Equal(2, World.Find(P + "listView").GetComponentsInChildren<UICommentItem>().Length);
        // A real comment is stored, and the comment button then turns off.
        host.Execute("type " + P + "inputField 好关卡");
        host.Execute("click " + P + "btnComment");
        host.Wait(0.1f);
        Assert.Equal("好关卡", level.Comments.Last().text);
        Assert.False(On(P + "btnComment"));

        // Commented: commenting is off, rating stays on.
        panel.GetComponent<UIPanel>().Display();
        host.Wait(0.1f);
        // The refilled list includes the user's comment as a third row, and the up-rating button
        // stays on.
        Assert.Equal("您已经评论过", World.Text(P + "textComment"));
        Assert.False(On(P + "inputField"));
        Assert.True(On(P + "btnUp"));
        Assert.Equal(3, World.Find(P + "listView").GetComponentsInChildren<UICommentItem>().Length);
        NoErrors(host);
    }

    [Fact] // L38
    public void OldLevelResultClaimsTheJackpotShareOnce()
    {
        var host = World.SignIn();
        // The user's own level has a 600 jackpot, one like, one dislike and one comment. The panel
        // data is filled by hand with the fields the old result panel reads.
        var own = Store.NewLevel(Me, "我的关卡", GameServer.Store.PlainLevel("我的关卡", 12));
        own.Jackpot = 600;
        own.Dislikes = 1;
        Store.Like(own, Store.SeedPlayers[0]);
        Store.Comment(own, Store.SeedPlayers[1], "不错");
        var data = new UploadItemData();
        data.userLevel.levelId = own.Vo.levelId;
        data.userLevel.levelName = own.Vo.levelName;
        data.levelDetail.state = 1;
        data.levelDetail.praise = own.Likers.Count;
        data.levelDetail.tread = own.Dislikes;
        data.levelDetail.jackpot = own.Jackpot;
        data.levelDetail.playLevelNum = own.Vo.levelChanllengeNum;
        data.levelDetail.list = own.Comments.Select(c => new CommentVo { name = Store.NameOf(c.uid, ""), commentText = c.text }).ToList();
        var panel = Place<UIPanelCommnet>("Canvas_newMain", "UI/Panel/UIPanelCommnet");
        panel.GetComponent<UIPanel>().Display(data);
        host.Wait(0.1f);
        const string P = "Canvas_newMain/UIPanelCommnet/Content/";
        Assert.Equal("我的关卡", World.Text(P + "textTitle"));
        Assert.Equal("600", World.Text(P + "textRewardPool"));
        // One like out of two ratings gives 50%, and the share is 600 × 50% = 300.
        Assert.Equal("50%", World.Text(P + "textPercentage"));
        Assert.Equal("300", World.Text(P + "reward/Text"));
        Assert.Equal("不错", World.Find(P + "listView").GetComponentsInChildren<UICommentItem>().Single().textComment.text);

        // Claiming adds the 300 to the user's balance, marks the jackpot as claimed and sets the
        // claimed caption.
        host.Execute("click " + P + "buttonReward");
        host.Wait(0.1f);
        Assert.Equal("领取成功！", World.Text(Tip));
        Assert.Equal("已领取", World.Text(P + "textTips"));
        Assert.Equal(300, Me.Info.money_one);
        Assert.True(own.JackpotClaimed);
        NoErrors(host);
    }
}
