/*
 * Drives the main menu's level-browsing screens through a scripted Host that runs text commands
 * (click, drag, type, key) and advances simulated time with Wait, then checks the resulting scene
 * objects through World.Find and World.Text and the game server's records through
 * World.Server.Store. Each test signs in, often edits the signed-in player's server record through
 * Me, and only then opens a panel, so the panel's sync picks up the new values. Shared helpers
 * build object paths, list a container's shown rows, push gold and progress, dismiss the tip
 * dialog and read a challenge level's entry fee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level browsing from the main menu: adventure list and map, challenge lobby and hub, search, the hidden
/// all-levels list, role choice (jobs L1–L21, L40–L42).</summary>
public class BrowseTests
{
    /// <summary>
    /// Bar already carries the "click " verb and a trailing slash, so callers append only a button
    /// name; the other paths are bare and callers add "click " and any child path themselves.
    /// </summary>
    const string Bar = "click Canvas_newMain/UIPanelBaseBar/";
    const string Map = "Canvas_newMain/UIPanelAdventure";
    const string List = "Canvas_newMain/XUIPanelAdventure";
    const string Lobby = "Canvas_newMain/UIPanelChallenge";
    const string Hub = "Canvas_newMain/XUIPanelChallengeMode";
    const string Role = "Canvas_newMain/UIPanelRoleChoices";
    /// <summary>
    /// Text of the single shared dialog on Canvas_Tips; tests read it after an action that should
    /// raise a message, and Ok then closes or accepts that dialog.
    /// </summary>
    const string Tip = "Canvas_Tips/dialog/textMessage";

    /// <summary>
    /// The server-side record of the signed-in player, found by the client's own user id; writing
    /// to its Info changes what the server reports, not the client's copy, until a panel syncs.
    /// </summary>
    static GameServer.Player Me { get { return World.Server.Store.Get(XUserInfoManager.XUserInfo.id); } }

    static List<GameObject> Rows(string path)
    {
        // Only direct children with activeSelf true are kept, in sibling order, so hidden pooled
        // rows are skipped and every count in these tests is a count of rows actually shown.
        return World.Find(path).transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToList();
    }

    /// <summary>Gives the signed-in player gold and progress on the server, then lets the adventure list sync them.</summary>
    static void Earn(Host host, int gold, int officialNum)
    {
        // Both values are written on the server first; the client learns them only when the
        // adventure list opens below.
        Me.Info.money_one = gold;
        Me.Info.officialNum = officialNum;
        host.Execute(Bar + "buttonAdventureList");
        // The 0.1 s wait gives the list's sync time to finish before it is closed; for example
        // Earn(host, 150, 0) lets the client count 150 gold before a paid refresh of 100 is tried.
        host.Wait(0.1f);
        // Closing the list returns to the main bar, so the caller can open its next panel from
        // there.
        host.Execute("click " + List + "/buttonRetrun");
    }

    /// <summary>
    /// On a yes/no prompt this accepts it, and on a plain tip it closes the dialog; tests call it
    /// after every tip so the next click is not blocked.
    /// </summary>
    static void Ok(Host host) { host.Execute("click Canvas_Tips/dialog/buttonOk"); }

    [Fact]
    public void L1_MapDragTurnsAQuarterOrSpringsBack()
    {
        // A 30-pixel drag is too short to turn the map, so it springs back to 0°, while a
        // 300-pixel drag turns it a quarter; eulerAngles reports z in 0–360, so that quarter turn
        // reads as 270. The waits let each animation settle, and precision 1 compares to one
        // decimal place.
        var host = World.SignIn();
        host.Execute(Bar + "buttonAdventureMap");
        host.Wait(0.1f);
        var map = World.Find(Map + "/mapback").transform;
        host.Execute("drag " + Map + " 30 0");
        host.Wait(0.4f);
        Assert.Equal(0f, map.eulerAngles.z, 1);
        host.Execute("drag " + Map + " 300 0");
        host.Wait(0.3f);
        Assert.Equal(270f, map.eulerAngles.z, 1);
    }

    [Fact]
    public void L2_L8_ChapterListsItsLevelsLockedPastProgress()
    {
        var host = World.SignIn();
        // With progress 7, chapter 2 (levels 7 to 12, its first row being level 7 as the start
        // test shows) opens levels 7 and 8, one past progress, and locks the other four.
        Me.Info.officialNum = 7;
        host.Execute(Bar + "buttonAdventureMap");
        host.Wait(0.1f);
        host.Execute("click " + Map + "/mapback/chapter2");
        var rows = Rows(Map + "/ChoicePanel/listView/content");
        Assert.Equal(new[] { "沙漠边缘", "流沙谷", "仙人掌林", "烈日神殿", "沙暴", "绿洲" }, rows.Select(r => r.GetComponent<UIAdventureItem>().textLevelName.text));
        // Each row's lock overlay is the exact opposite of its button's interactable state, which
        // the next assertion checks row by row.
        Assert.Equal(new[] { true, true, false, false, false, false }, rows.Select(r => r.GetComponent<Button>().interactable));
        Assert.Equal(new[] { false, false, true, true, true, true }, rows.Select(r => r.transform.Find("golock").gameObject.activeSelf));
        Assert.Equal("ui_adventure_chapter2", rows[0].GetComponent<UIAdventureItem>().imagePreview.sprite.name);
        // Choosing a chapter hides the rotating map back, so only the chapter's level list is
        // visible.
        Assert.False(World.Find(Map + "/mapback").activeSelf);
    }

    [Fact]
    public void L3_PreparePaneShowsCostAndReward()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonAdventureMap");
        host.Wait(0.1f);
        host.Execute("click " + Map + "/mapback/chapter1");
        host.Execute("click " + Map + "/ChoicePanel/listView/content/listItem0");
        host.Wait(0.1f);
        // Chapter 1's first level has no entry cost and a reward of 10 gold, shown with the gold
        // icon.
        Assert.Equal("初入森林", World.Text(Map + "/preparePane/dialog/textLeveName"));
        Assert.Equal("免费", World.Text(Map + "/preparePane/dialog/textDemand"));
        Assert.Equal("10", World.Text(Map + "/preparePane/dialog/textReward"));
        Assert.Equal("ui_icon_gold", World.Find(Map + "/preparePane/dialog/imgReward").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void L4_L5_PaidStartNeedsGoldThenPlaysAsStoryAndTheChapterReturns()
    {
        var host = World.SignIn();
        Me.Info.officialNum = 7;
        host.Execute(Bar + "buttonAdventureMap");
        host.Wait(0.1f);
        host.Execute("click " + Map + "/mapback/chapter2");
        host.Execute("click " + Map + "/ChoicePanel/listView/content/listItem0");
        host.Wait(0.1f);
        // Chapter 2's first level rewards 20 and costs 50, more than the player's starting gold,
        // so Start must be refused with the tip.
        Assert.Equal("20", World.Text(Map + "/preparePane/dialog/textReward"));
        Assert.Equal("50", World.Text(Map + "/preparePane/dialog/textDemand"));
        host.Execute("click " + Map + "/preparePane/dialog/btnStart");
        host.Wait(0.1f);
        Assert.Equal("没有足够的金币或钻石", World.Text(Tip));
        Ok(host);

        // The first Back only closes the chapter list, and the second closes the whole map panel.
        host.Execute("click " + Map + "/btnBack");
        Assert.False(World.Find(Map + "/ChoicePanel").activeSelf);
        host.Execute("click " + Map + "/btnBack");
        Assert.False(World.Find(Map).activeSelf);
        // The gold is raised on the server while the map is closed; reopening the map syncs it,
        // and the map comes back on chapter 2's list rather than on the map back.
        Me.Info.money_one = 60;
        host.Execute(Bar + "buttonAdventureMap");
        host.Wait(0.1f);
        Assert.Equal(60, XUserInfoManager.XUserInfo.money_one);
        Assert.Equal(6, Rows(Map + "/ChoicePanel/listView/content").Count);
        Assert.Equal("沙漠边缘", World.Text(Map + "/ChoicePanel/listView/content/listItem0/textLevelName"));

        host.Execute("click " + Map + "/ChoicePanel/listView/content/listItem0");
        host.Wait(0.1f);
        host.Execute("click " + Map + "/preparePane/dialog/btnStart");
        host.Wait(0.2f);
        // Starting takes the 50-gold fee on the server: 60 − 50 = 10.
        Assert.Equal(10, Me.Info.money_one);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.Equal(GameStatus.Story, GameCenter.Instance.GameStatus);
        Assert.Equal(7, GameCenter.Instance.userLevelVo.levelId);
        // The story run is tied to official level 7, with scene number "0" and location 7, and the
        // loaded scene's set_name metadata carries the same level number.
        Assert.Equal(("0", 7), (XMainScenes.Instance.number, XMainScenes.Instance.locationNumber));
        Assert.Equal("官方关卡7", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_name"));
    }

    [Fact]
    public void L6_LaterChapterIsComingSoon()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonAdventureMap");
        host.Execute("click " + Map + "/mapback/chapter4");
        // Chapter 4 opens no list; its click only raises the tip, and the tip is there at once,
        // without a wait.
        Assert.Equal("正式版-敬请期待", World.Text(Tip));
    }

    [Fact]
    public void L7_AdventureListOpensUpToProgressAndPlaysAsStory()
    {
        var host = World.SignIn();
        // Progress 2 should open levels 1 to 3; the 35 gold is set on the server so the list's
        // currency text can show that it synced.
        Me.Info.officialNum = 2;
        Me.Info.money_one = 35;
        host.Execute(Bar + "buttonAdventureList");
        host.Wait(0.1f);
        var rows = Rows(List + "/uIListView");
        // The 19 shown rows are 17 level rows plus two rows whose names start with gameObjectTwo
        // and which carry no XUIAdventureItem.
        Assert.Equal(19, rows.Count);
        Assert.Equal(new[] { "二", "三" }, rows.Where(r => r.name.StartsWith("gameObjectTwo")).Select(r => r.GetComponentInChildren<Text>().text));
        var levels = rows.Select(r => r.GetComponent<XUIAdventureItem>()).Where(i => i != null).ToList();
        Assert.Equal(Enumerable.Range(1, 17).Select(i => i.ToString()), levels.Select(i => i.uITextNumber.text));
        // An open level row has both an interactable button and an active Image_BG; exactly three
        // qualify, and the fourth level row is locked.
        Assert.Equal(3, levels.Count(i => i.button.interactable && i.transform.Find("Image_BG").gameObject.activeSelf));
        Assert.False(levels[3].button.interactable);
        Assert.Equal("35", World.Text(List + "/uITextCurrency"));

        // gameObjectOne0 is the first level row; clicking it plays level 1 as a story, just as the
        // map's chapter list does for level 7.
        host.Execute("click " + List + "/uIListView/gameObjectOne0");
        host.Wait(0.2f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.Equal(GameStatus.Story, GameCenter.Instance.GameStatus);
        Assert.Equal("0", XMainScenes.Instance.number);
        Assert.Equal(1, XMainScenes.Instance.locationNumber);
        Assert.Equal(1, GameCenter.Instance.userLevelVo.levelId);
        Assert.Equal("官方关卡1", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_name"));
    }

    [Fact]
    public void MainMenuOpensTheAdventureListAndMyLevelsWithClickSounds()
    {
        var host = World.SignIn();
        const string Menu = "click Canvas_newMain/UIPanel_Main/";
        host.Execute(Menu + "buttonAdventure");
        host.Wait(0.1f);
        Assert.Equal(19, Rows(List + "/uIListView").Count);
        // AudioSource.Played records the clip names that have been played, so the open and close
        // sounds can be checked after the clicks.
        Assert.Contains("Audio-Button-Press", AudioSource.Played);
        host.Execute("click " + List + "/buttonRetrun");
        Assert.Contains("Audio-Button-Close", AudioSource.Played);
        host.Execute(Menu + "buttonWorkshop");
        Assert.True(World.Find("Canvas_newMain/UIPanelEdit").activeSelf);
        // The host's output collects what the commands reported, and a refused command would
        // appear there as "refused".
        Assert.DoesNotContain("refused", host.Output.ToString());
    }

    [Fact]
    public void GuidesLastStepOpensTheFilledAdventureList()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonGuide");
        // Each letter picks the next guide step to click, N for the NPC's button and P for the
        // player's, seven steps in all; after the last, the guide hides and the adventure list is
        // open and filled.
        foreach (char who in "NNNNPNP")
            host.Execute("click Canvas_newMain/XUIPanelNoviceGuide/" + (who == 'N' ? "goNPC/buttonNPC" : "goPlayer/buttonPlayer"));
        host.Wait(0.1f);
        Assert.False(World.Find("Canvas_newMain/XUIPanelNoviceGuide").activeSelf);
        Assert.Equal(19, Rows(List + "/uIListView").Count);
    }

    [Fact]
    public void AdventureLockOpensOneLevelPastProgressAndAllAtTheEnd()
    {
        // Each tuple is a progress value and the number of levels expected to open: 0 opens 1, 16
        // opens 17, and 20 still opens 17 because only 17 levels exist.
        foreach (var (progress, open) in new[] { (0, 1), (16, 17), (20, 17) })
        {
            var host = World.SignIn();
            Me.Info.officialNum = progress;
            host.Execute(Bar + "buttonAdventureList");
            host.Wait(0.1f);
            var rows = Rows(List + "/uIListView");
            var levels = rows.Select(r => r.GetComponent<XUIAdventureItem>()).Where(i => i != null).ToList();
            // Counting the open rows and also checking that they are the first ones proves the
            // open rows are exactly levels 1 to open, with no gaps.
            Assert.Equal(open, levels.Count(i => i.button.interactable));
            Assert.True(levels.Take(open).All(i => i.button.interactable));
            // The list scrolls to the last open level's row, row 0 being the top.
            float place = 1 - (float)rows.IndexOf(levels[open - 1].gameObject) / (rows.Count - 1);
            Assert.Equal(place, World.Find(List + "/uIListView").GetComponent<ScrollRect>().verticalNormalizedPosition, 2);
        }
    }

    [Fact]
    public void L9_LobbyOpensOnRecommendedWithIntroAnimation()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        // The lobby opens on the Recommend tab, where the refresh button is hidden.
        Assert.True(World.Find(Lobby + "/toggleRootRightSide/tabRecommend").GetComponent<Toggle>().isOn);
        Assert.False(World.Find(Lobby + "/btnRefresh").activeSelf);
        // Both Spine intros, the lobby's own and the base bar's, must be running their "begin"
        // animation on track 0 when the lobby opens.
        Assert.Equal("begin", World.Find(Lobby + "/spine").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).ToString());
        Assert.Equal("begin", World.Find("Canvas_newMain/UIPanelBaseBar/barSpine").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).ToString());
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabChallenge");
        host.Wait(0.1f);
        Assert.True(World.Find(Lobby + "/btnRefresh").activeSelf);
        Assert.True(World.Find(Lobby + "/btnRefine").activeSelf);
        // The Challenge tab reuses the recommendPanel slots for its own list, so that panel stays
        // active after the tab switch.
        Assert.True(World.Find(Lobby + "/recommendPanel").activeSelf);
    }

    [Fact]
    public void L10_RecommendedAndQualityListsFillTheirSlots()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        // Recommended shows the first six player levels in the store's own order.
        var newest = World.Server.Store.PlayerLevels().Take(6).Select(l => l.Vo.levelName).ToList();
        Assert.Equal(newest, Rows(Lobby + "/recommendPanel").Select(s => s.GetComponent<UIChallengeItem>().textLevelName.text));
        Assert.Equal("ui_avatar5", World.Find(Lobby + "/recommendPanel/slot1/imgAvatar").GetComponent<Image>().sprite.name);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabQuality");
        host.Wait(0.1f);
        var quality = Rows(Lobby + "/qualityPanel").Select(s => s.GetComponent<UIChallengeItem>()).ToList();
        // Quality ranks levels by likes, highest first, breaking ties by the larger jackpot, and
        // shows the top six.
        var best = World.Server.Store.PlayerLevels().OrderByDescending(l => l.Vo.levelPraiseNum).ThenByDescending(l => l.Jackpot).Take(6).ToList();
        Assert.Equal(best.Select(l => l.Vo.levelName), quality.Select(q => q.textLevelName.text));
        Assert.Equal(best[0].Vo.userName, quality[0].textAuthorNane.text);
        // Switching to Quality hides the recommended slots.
        Assert.False(World.Find(Lobby + "/recommendPanel").activeSelf);
    }

    [Fact]
    public void L11_L18_ChallengeListIsCachedUntilSixArePassed()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabChallenge");
        host.Wait(0.1f);
        // Opening the Challenge tab stores its list locally; LoadChallengeData reads that stored
        // copy, which must hold at least two levels and none by the player.
        var cached = XUserInfoManager.LoadChallengeData().challengeLevels;
        Assert.True(cached.Count >= 2);
        Assert.True(cached.All(l => l.uid != XUserInfoManager.XUserInfo.id));
        var slots = Rows(Lobby + "/recommendPanel").Select(s => s.GetComponent<UIChallengeItem>()).ToList();
        Assert.Equal(cached.Select(l => l.levelName), slots.Select(s => s.textLevelName.text));
        Assert.Equal(cached[0].userName, slots[0].textAuthorNane.text);
        // The avatar sprite number is the author's head index plus one, so a head of "4" would
        // show ui_avatar5.
        Assert.Equal("ui_avatar" + (int.Parse(cached[0].head) + 1), slots[0].imgAvatar.sprite.name);

        // Marking only one cached level passed must not trigger a new request: the tab is left and
        // reopened, and the count of get_challenge_level requests stays the same.
        XUserInfoManager.ModifyChallengeStatus(cached[0].levelId);
        int asked = World.Server.Received.Count(k => k == "get_challenge_level");
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabRecommend");
        host.Wait(0.1f);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabChallenge");
        host.Wait(0.1f);
        Assert.Equal(asked, World.Server.Received.Count(k => k == "get_challenge_level"));
        Assert.True(World.Find(Lobby + "/recommendPanel/slot1/isPassObj").activeSelf);
        Assert.False(World.Find(Lobby + "/recommendPanel/slot2/isPassObj").activeSelf);

        // Once every cached level is passed, reopening the tab makes exactly one new request, and
        // the new stored list starts with no level passed.
        foreach (var l in cached) XUserInfoManager.ModifyChallengeStatus(l.levelId);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabRecommend");
        host.Wait(0.1f);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabChallenge");
        host.Wait(0.1f);
        Assert.Equal(asked + 1, World.Server.Received.Count(k => k == "get_challenge_level"));
        Assert.True(XUserInfoManager.LoadChallengeData().challengeLevels.All(l => l.isPassed == 0));
    }

    [Fact]
    public void LobbyRefreshOnAnotherTabLeavesItsSlots()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        var shown = Rows(Lobby + "/recommendPanel").Select(s => s.GetComponent<UIChallengeItem>().textLevelName.text).ToList();
        // OnRefersh is called directly while the Recommend tab is shown; it still leaves a
        // challenge list stored, but the recommended slots keep the names they had.
        World.Find(Lobby).GetComponent<UIPanel>().OnRefersh();
        host.Wait(0.1f);
        Assert.NotNull(XUserInfoManager.LoadChallengeData());
        Assert.Equal(shown, Rows(Lobby + "/recommendPanel").Select(s => s.GetComponent<UIChallengeItem>().textLevelName.text));
    }

    [Fact]
    public void L12_PaidRefreshNeedsAHundredGold()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabChallenge");
        host.Wait(0.1f);
        var before = XUserInfoManager.LoadChallengeData().challengeLevels.Select(l => l.levelId).ToList();
        host.Execute("click " + Lobby + "/btnRefresh");
        // The first Refresh asks for confirmation; accepting it with the starting gold only brings
        // up the not-enough-gold tip.
        Assert.Equal("是否花费100金币刷新关卡？\n(全部打通6关可自动刷新)", World.Text(Tip));
        Ok(host);
        Assert.Equal("金币不足", World.Text(Tip));
        Ok(host);

        // Earn syncs 150 gold to the client, so the next confirmed refresh is paid: 150 − 100 = 50
        // on the server, and a new list replaces the old one.
        Earn(host, 150, 0);
        host.Execute("click " + Lobby + "/btnRefresh");
        Ok(host);
        host.Wait(0.1f);
        Assert.Equal(50, Me.Info.money_one);
        var after = XUserInfoManager.LoadChallengeData().challengeLevels.Select(l => l.levelId).ToList();
        Assert.NotEqual(before, after);
        // The first slot now shows the name of the new list's first level, looked up in the store
        // by its id.
        Assert.Equal(World.Server.Store.GetLevel(after[0]).Vo.levelName, World.Text(Lobby + "/recommendPanel/slot1/textLevelName"));

        // The game still counts 150 gold; the server refuses, and its reason is shown.
        host.Execute("click " + Lobby + "/btnRefresh");
        Ok(host);
        host.Wait(0.1f);
        // The request was still sent, so the refusal shown in the tip comes from the server's
        // reply.
        Assert.Equal("get_challenge_level", World.Server.Received.Last());
        Assert.Equal("金币不足", World.Text(Tip));
    }

    [Fact]
    public void L13_FilterFourSearchesByName()
    {
        var host = World.SignIn();
        // 300 gold is synced so that two paid refreshes, at 100 each, can both go through.
        Earn(host, 300, 0);
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabChallenge");
        host.Wait(0.1f);
        host.Execute("click " + Lobby + "/btnRefine");
        host.Execute("click " + Lobby + "/panelRefine/uiToggleRoot/refineEasy");
        // The Easy filter needs no text, so choosing it disables the name field and switches the
        // refine button's label sprite.
        Assert.False(World.Find(Lobby + "/panelRefine/inputField").GetComponent<InputField>().interactable);
        Assert.Equal("ui_refine1", World.Find(Lobby + "/btnRefine/imageLable").GetComponent<Image>().sprite.name);
        // Switching to the name filter, typing a name and pressing OK only sets the filter; the
        // search runs on the next confirmed refresh.
        host.Execute("click " + Lobby + "/panelRefine/uiToggleRoot/refineName");
        host.Execute("type " + Lobby + "/panelRefine/inputField 小画家");
        host.Execute("click " + Lobby + "/panelRefine/buttonOk");
        host.Execute("click " + Lobby + "/btnRefresh");
        Ok(host);
        host.Wait(0.1f);
        Assert.Equal(new[] { "小画家的关卡1", "小画家的关卡2" }, Rows(Lobby + "/recommendPanel").Select(s => s.GetComponent<UIChallengeItem>().textLevelName.text));

        host.Execute("click " + Lobby + "/btnRefine");
        host.Execute("type " + Lobby + "/panelRefine/inputField 没有这关");
        host.Execute("click " + Lobby + "/panelRefine/buttonOk");
        host.Execute("click " + Lobby + "/btnRefresh");
        Ok(host);
        host.Wait(0.1f);
        // A name with no match leaves the previous two results in place, yet it is still charged:
        // 300 − 2 × 100 = 100.
        Assert.Equal("未找到此关卡！", World.Text(Tip));
        Assert.Equal(2, Rows(Lobby + "/recommendPanel").Count);
        Assert.Equal(100, Me.Info.money_one);
    }

    [Fact]
    public void L14_SlotThumbnailIsTheLevelCapture()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        host.Execute("click " + Lobby + "/toggleRootRightSide/tabQuality");
        host.Wait(0.1f);
        // The slot is found by its level name, so this holds wherever the quality ranking places
        // it.
        var slot = Rows(Lobby + "/qualityPanel").First(s => s.GetComponent<UIChallengeItem>().textLevelName.text == "小画家的关卡2");
        var texture = (Texture2D)slot.GetComponent<UIChallengeItem>().preview.texture;
        // The preview's encoded bytes, read as UTF-8, must equal this text, showing that the slot
        // displays that level's capture and not another one.
        Assert.Equal("thumbnail of level 2", System.Text.Encoding.UTF8.GetString(texture.EncodeToPNG()));
    }

    /// <summary>Clicks the recommended slot of a level and reads the description pane's fee.</summary>
    static string FeeOf(Host host, GameServer.Level level)
    {
        var slots = Rows(Lobby + "/recommendPanel");
        // First throws when no shown recommended slot has this name, so the level must be among
        // the first six.
        var slot = slots.First(s => s.GetComponent<UIChallengeItem>().textLevelName.text == level.Vo.levelName);
        // The click goes to the slot by its object name, for example slot1, which opens the
        // description pane for that level.
        host.Execute("click " + Lobby + "/recommendPanel/" + slot.name);
        host.Wait(0.1f);
        return World.Text(Lobby + "/paneLevelDescription/dialog/textDemand");
    }

    [Fact]
    public void L15_DescriptionPaneShowsJackpotLikesAndFee()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        var level = World.Server.Store.PlayerLevels().First();
        // The store's original values are kept and put back straight after FeeOf, so the asserts
        // below check the pane as it was filled at the click, and a failed assert leaves the store
        // unchanged.
        var kept = (level.Jackpot, level.Vo.levelPraiseNum, level.Dislikes);
        level.Jackpot = 3000;
        level.Vo.levelPraiseNum = 4;
        level.Dislikes = 1;
        string fee = FeeOf(host, level);
        (level.Jackpot, level.Vo.levelPraiseNum, level.Dislikes) = kept;
        // A jackpot of 3000 gives a fee of 3000 / 10 = 300.
        Assert.Equal("300", fee);
        Assert.Equal("3000", World.Text(Lobby + "/paneLevelDescription/dialog/textLevelJiangchi"));
        Assert.Equal("4", World.Text(Lobby + "/paneLevelDescription/dialog/textLike"));
        Assert.Equal("1", World.Text(Lobby + "/paneLevelDescription/dialog/textDislike"));
        Assert.Equal(level.Vo.levelName, World.Text(Lobby + "/paneLevelDescription/dialog/textLevelName"));
        Assert.Equal(level.Vo.userName, World.Text(Lobby + "/paneLevelDescription/dialog/textAuthor"));
    }

    [Fact]
    public void EntryFeeIsATenthOfTheJackpotAtMostFiveHundred()
    {
        var host = World.SignIn();
        var store = World.Server.Store;
        // Three new levels are made before the lobby opens, so they are among the levels the
        // recommended slots show.
        var levels = new[] { 4999, 5000, 80000 }.Select(j =>
        {
            var l = store.NewLevel(store.SeedPlayers[0], "fee" + j, GameServer.Store.PlainLevel("fee", 6));
            l.Jackpot = j;
            return l;
        }).ToList();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        // Integer division and a cap give 4999 → 499, 5000 → 500 and 80000 → 500 rather than 8000.
        Assert.Equal(new[] { "499", "500", "500" }, levels.Select(l => FeeOf(host, l)));
    }

    [Fact]
    public void L16_AuthorHeadOpensTheAuthorsProfile()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        // The profile panel is fetched before the click, so the test holds the same object the
        // click should show.
        var profile = World.Find("Canvas_newMain").GetComponent<HWindowBase>().GetChildPanelExtension<UIPanelSelfInfomation>();
        // The author is the first player level's owner, whose level fills slot1 in the recommended
        // list.
        var author = World.Server.Store.Get(World.Server.Store.PlayerLevels().First().Vo.uid);
        host.Execute("click " + Lobby + "/recommendPanel/slot1/imgAvatar");
        host.Wait(0.1f);
        Assert.True(profile.gameObject.activeSelf);
        // Host.Describe renders the profile's objects as text, and that text must contain the
        // author's id.
        Assert.Contains(author.Info.id.ToString(), Host.Describe(profile.gameObject));
    }

    [Fact]
    public void L17_StartingAChallengePaysTheFeeAndPlays()
    {
        var host = World.SignIn();
        // 120 gold is below the 200 fee set below, so the first Start is refused.
        Me.Info.money_one = 120;
        host.Execute(Bar + "buttonChallengeLobby");
        host.Wait(0.1f);
        var level = World.Server.Store.PlayerLevels().First();
        int kept = level.Jackpot;
        level.Jackpot = 2000;
        Assert.Equal("200", FeeOf(host, level));
        host.Execute("click " + Lobby + "/paneLevelDescription/dialog/buttonStart");
        host.Wait(0.1f);
        Assert.Equal("没有足够的金币", World.Text(Tip));
        Ok(host);
        // After the raise, Start succeeds and takes the fee: 250 − 200 = 50.
        Me.Info.money_one = 250;
        host.Execute("click " + Lobby + "/paneLevelDescription/dialog/buttonStart");
        host.Wait(0.2f);
        level.Jackpot = kept;
        Assert.Equal(50, Me.Info.money_one);
        Assert.Equal("EditScene", Engine.ActiveScene);
        // Player levels are played as Gaming, while official levels from the adventure screens are
        // played as Story.
        Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
        Assert.Equal(level.Vo.levelId, GameCenter.Instance.userLevelVo.levelId);
        Assert.Equal(level.Vo.levelName, GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_name"));
    }

    [Fact]
    public void L19_L20_RecommendedPagesComeWithSpaceUntilNoneAreLeft()
    {
        var host = World.SignIn();
        // The mail rewards supply the gold this test later pays with, and the final check implies
        // 400 before the fee.
        EconomyTests.ClaimMails(host);
        host.Execute(Bar + "buttonChallengeMode");
        host.Wait(0.1f);
        var all = World.Server.Store.PlayerLevels().ToList();
        // Each press and release of Space loads the next page of four recommended levels; the
        // first press shows page 1.
        host.Execute("key Space down");
        host.Execute("key Space up");
        host.Wait(0.1f);
        var rows = Rows(Hub + "/goRecommendedLevels/uIListView_Recommend/content").Select(r => r.GetComponent<XUIChallengeItem>()).ToList();
        Assert.Equal(all.Take(4).Select(l => l.Vo.levelName), rows.Select(r => r.uITextLevelName.text));
        var first = all[0].Vo.levelLabel.Split(',');
        // levelLabel is a comma-separated list, and the first two entries, mapped through
        // XLabelUtils.LabelType, fill the row's two label texts.
        Assert.Equal(XLabelUtils.LabelType(first[0]), rows[0].uITextLablOne.text);
        Assert.Equal(XLabelUtils.LabelType(first[1]), rows[0].uITextLablTwo.text);
        Assert.Equal(all[0].Vo.userName, rows[0].uITextUserName.text);

        // (all.Count + 3) / 4 is the page count; with 10 levels that is 3, so the loop presses for
        // pages 2, 3 and 4, and only the last press finds nothing left.
        for (int page = 2; page <= (all.Count + 3) / 4 + 1; page++)
        {
            host.Execute("key Space down");
            host.Execute("key Space up");
            host.Wait(0.1f);
        }
        Assert.Equal("没有关卡了", World.Text(Tip));
        Ok(host);
        // The list keeps the last real page; with 10 levels, (10 − 1) / 4 * 4 = 8, so it shows
        // levels 9 and 10.
        var last = all.Skip((all.Count - 1) / 4 * 4).Select(l => l.Vo.levelName);
        Assert.Equal(last, Rows(Hub + "/goRecommendedLevels/uIListView_Recommend/content").Select(r => r.GetComponent<XUIChallengeItem>().uITextLevelName.text));

        var played = World.Server.Store.GetLevel(all.Skip((all.Count - 1) / 4 * 4).First().Vo.levelId);
        int jackpot = played.Jackpot;
        // With a jackpot of 5000 the fee would be 500, above the 400 gold, and entering fails with
        // the tip while the loading overlay stays hidden.
        played.Jackpot = 5000;
        host.Execute("click " + Hub + "/goRecommendedLevels/uIListView_Recommend/content/listItem0/buttonPlay");
        host.Wait(0.1f);
        Assert.Equal("进入关卡失败", World.Text(Tip));
        Assert.False(World.Find("Canvas_Tips/loading").activeSelf);
        Ok(host);
        played.Jackpot = jackpot;
        host.Execute("click " + Hub + "/goRecommendedLevels/uIListView_Recommend/content/listItem0/buttonPlay");
        host.Wait(0.2f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        // With the jackpot restored, the retry pays the store's own ChallengeFee for that level
        // out of the 400 gold.
        Assert.Equal(400 - GameServer.Store.ChallengeFee(played), Me.Info.money_one);
        Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
        Assert.Equal(played.Vo.levelId, GameCenter.Instance.userLevelVo.levelId);
    }

    [Fact]
    public void L21_SearchByNameAndByIdFillsTheSearchResults()
    {
        var host = World.SignIn();
        host.Execute(Bar + "buttonChallengeMode");
        host.Wait(0.1f);
        string search = Hub + "/searchFunction";
        host.Execute("click " + Hub + "/buttonSearch");
        // Confirming with an empty field only shows a tip asking for a level name.
        host.Execute("click " + search + "/buttonConfirm");
        Assert.Equal("请输入关卡名字", World.Text(Tip));
        Ok(host);
        host.Execute("type " + search + "/inputFieldContent 没有这关");
        host.Execute("click " + search + "/buttonConfirm");
        host.Wait(0.1f);
        Assert.Equal("没有查询到此关卡", World.Text(Tip));
        Ok(host);
        host.Execute("type " + search + "/inputFieldContent 小画家");
        host.Execute("click " + search + "/buttonConfirm");
        host.Wait(0.1f);
        // A name search that finds levels closes the search box, shows the all-levels list instead
        // of the recommended one, and turns on the Search tab.
        Assert.False(World.Find(search).activeSelf);
        Assert.True(World.Find(Hub + "/goAllList").activeSelf);
        Assert.False(World.Find(Hub + "/goRecommendedLevels").activeSelf);
        Assert.True(World.Find(Hub + "/uIToggleRootTitleBar/tabSearch").GetComponent<Toggle>().isOn);
        var names = Rows(Hub + "/goAllList/uIListViewAll/content").Select(r => r.GetComponent<XUILoadItem>().uITextLeveName.text).ToList();
        Assert.Equal(new[] { "小画家的关卡1", "小画家的关卡2" }, names);

        var level = World.Server.Store.PlayerLevels().Last();
        host.Execute("click " + Hub + "/buttonSearch");
        // In ID mode, letters are refused with a tip asking for an ID.
        host.Execute("click " + search + "/uIToggleRoot/byId");
        host.Execute("type " + search + "/inputFieldContent abc");
        host.Execute("click " + search + "/buttonConfirm");
        Assert.Equal("请输入关卡ID", World.Text(Tip));
        Ok(host);
        // A lone minus, which the number field keeps, is no ID either.
        host.Execute("type " + search + "/inputFieldContent -");
        host.Execute("click " + search + "/buttonConfirm");
        Assert.True(World.Find("Canvas_Tips/dialog").activeSelf);
        Ok(host);
        // The last player level's id should bring up that one level alone.
        host.Execute("type " + search + "/inputFieldContent " + level.Vo.levelId);
        host.Execute("click " + search + "/buttonConfirm");
        host.Wait(0.1f);
        Assert.Equal(new[] { level.Vo.levelName }, Rows(Hub + "/goAllList/uIListViewAll/content").Select(r => r.GetComponent<XUILoadItem>().uITextLeveName.text));
    }

    [Fact]
    public void L40_ThreeQuickClicksOpenTheAllLevelsListWhoseRowsPlay()
    {
        var host = World.SignIn();
        // Two quick clicks and then a wait of 3.1 s let the earlier clicks lapse, so the third
        // click starts a new count and opens nothing.
        host.Execute(Bar + "hiddentButton");
        host.Execute(Bar + "hiddentButton");
        host.Wait(3.1f);
        host.Execute(Bar + "hiddentButton");
        Assert.False(World.Find("Canvas_AllLevel").activeSelf);
        // These two clicks, with the one just before, make three within a short time, which opens
        // the all-levels canvas.
        host.Execute(Bar + "hiddentButton");
        host.Execute(Bar + "hiddentButton");
        host.Wait(0.1f);
        Assert.True(World.Find("Canvas_AllLevel").activeSelf);
        var rows = Rows("Canvas_AllLevel/listView/content");
        Assert.Equal(17, rows.Count);
        Assert.Equal("初入森林", World.Text("Canvas_AllLevel/listView/content/listItem0/txt_levelName"));
        // Starting from this hidden list plays official level 1 as Gaming, not as Story.
        host.Execute("click Canvas_AllLevel/listView/content/listItem0/btn_start");
        host.Wait(0.2f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
        Assert.Equal("官方关卡1", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_name"));
        Assert.Equal(1, GameCenter.Instance.userLevelVo.levelId);
    }

    [Fact]
    public void L41_L42_RoleChoiceSavesTheRoleAndShowsItsPreview()
    {
        var host = World.SignIn();
        // The saved role is cleared first, so opening the panel must choose and save the default
        // "0", the girl.
        ChartManager.Instance.PutAndSaveSetingValue("Role", "");
        host.Execute(Bar + "buttonRoleChoices");
        host.Wait(0.1f);
        Assert.Equal("0", ChartManager.Instance.GetSetingValue("Role"));
        Assert.True(World.Find(Role + "/uiToggleRoot/girlToggle").GetComponent<Toggle>().isOn);
        var girl = World.Find(Role + "/girlRole").GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin;
        Assert.Equal("custom-girl2", girl.Name);
        // The girl's skin is built from these parts, in this order.
        Assert.Equal(new[] { "hat/bucket-hat-orange", "clothes/raincoat-orange", "accessories/necklet-and-bell", "body/white", "earl/earl-white", "eyes/eye-white", "mouth/mouth-smile", "accessories/fish" }, girl.Parts);
        Assert.False(World.Find(Role + "/boyRole").activeSelf);
        Assert.Equal("0", World.Text(Role + "/uITextCurrency"));

        // The boy may be chosen once a role is owned (get_player_goods): bought with the mails' crystals.
        var boyToggle = World.Find(Role + "/uiToggleRoot/hUIToggle").GetComponent<HUIToggle>();
        Assert.False(boyToggle.interactable);
        Assert.True(World.Find(Role + "/uiToggleRoot/hUIToggle/goUIToggle").activeSelf);
        host.Execute("click " + Role + "/buttonClose");
        EconomyTests.ClaimMails(host);
        // Buying the first toggleRole item gives the player a role, which unlocks the boy toggle
        // and hides its lock overlay.
        EconomyTests.Buy(host, "toggleRole", 0);
        host.Execute(Bar + "buttonRoleChoices");
        host.Wait(0.1f);
        Assert.True(boyToggle.interactable);
        Assert.False(World.Find(Role + "/uiToggleRoot/hUIToggle/goUIToggle").activeSelf);
        host.Execute("click " + Role + "/uiToggleRoot/hUIToggle");
        // Clicking the boy saves role "1" at once, hides the girl and shows the boy's skin with
        // its body/black part.
        Assert.Equal("1", ChartManager.Instance.GetSetingValue("Role"));
        Assert.False(World.Find(Role + "/girlRole").activeSelf);
        Assert.Contains("body/black", World.Find(Role + "/boyRole").GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Parts);
    }
}
