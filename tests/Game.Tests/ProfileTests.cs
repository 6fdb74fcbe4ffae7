/*
 * Drives the profile, wardrobe, homepage and feed screens through a signed-in host, then checks
 * both the UI text and the server store's player records. Each test first calls Start to sign in.
 * Most helpers put the main canvas in front of a path, click or type through the host, and wait so
 * replies land before the assertions run. Store and Me are read again from World.Server on every
 * access, so a test can change a player record (follows, goods, levels) directly and the next
 * screen it opens shows that change. Profile repeats the get_design_info request that list rows
 * send, while OldProfile calls the old panel's Display directly.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Profile and social screens (P1–P19, L39), driven from the main menu as a user does.</summary>
public class ProfileTests
{
    /// <summary>
    /// Click, Type, Text, Shown and List put this prefix in front of each path. Dialog uses its own
    /// full path, and Press works on list objects rather than paths.
    /// </summary>
    const string M = "Canvas_newMain/";
    Host host;
    /// <summary>
    /// It is read through World.Server on every access rather than cached, so each test sees the
    /// store of the server it signed in to.
    /// </summary>
    static Store Store { get { return World.Server.Store; } }
    /// <summary>
    /// The store's record for the signed-in user, looked up by the client-side id. Changes made to
    /// it are server-side state that the screens then fetch.
    /// </summary>
    static Player Me { get { return Store.Get(XUserInfoManager.XUserInfo.id); } }

    /// <summary>
    /// EnsureProfileSeed runs before SeedPlayers is indexed, so Seed(i) works even when no earlier
    /// step filled the seed list. The index i must still be valid for that list.
    /// </summary>
    static Player Seed(int i)
    {
        Store.EnsureProfileSeed();
        return Store.SeedPlayers[i];
    }

    /// <summary>
    /// Every test calls this first. The host field belongs to one test, because xUnit builds a new
    /// class instance for each test.
    /// </summary>
    void Start()
    {
        host = World.SignIn();
    }
    /// <summary>
    /// Each click is followed by a 0.1 s wait, so the handler's request and reply settle before the
    /// next assertion.
    /// </summary>
    void Click(string path) { host.Click(M + path); host.Wait(0.1f); }
    /// <summary>
    /// Path and text reach the host as one string, with the text after a single space. Unlike
    /// Click, Type does not wait afterwards.
    /// </summary>
    void Type(string path, string text) { host.Type(M + path + " " + text); }
    /// <summary>
    /// Finds the button through the row's LuaUIItem lookup rather than by scene path, invokes its
    /// onClick directly and then waits like Click.
    /// </summary>
    void Press(UIListView list, int row, string button)
    {
        list.GetItem(row).GetComponent<LuaUIItem>().GetItem(button).GetComponent<Button>().onClick.Invoke();
        host.Wait(0.1f);
    }
    static string Text(string path) { return World.Text(M + path); }
    static bool Shown(string path) { return World.Find(M + path).activeInHierarchy; }
    static UIListView List(string path) { return World.Find(M + path).GetComponent<UIListView>(); }
    /// <summary>
    /// Cell reads the Text on a named child of a row. Label reads the first Text beneath a button,
    /// which is the button's caption.
    /// </summary>
    static string Cell(UIListView list, int row, string key) { return list.GetItem(row).GetComponent<LuaUIItem>().GetItem(key).GetComponent<Text>().text; }
    static string Label(UIListView list, int row, string button) { return list.GetItem(row).GetComponent<LuaUIItem>().GetItem(button).GetComponentInChildren<Text>().text; }
    /// <summary>
    /// The shared tips dialog lives outside the main canvas, so its path is given in full.
    /// </summary>
    static string Dialog { get { return World.Text("Canvas_Tips/dialog/textMessage"); } }

    void MyLevels(params string[] names)
    {
        // Each name becomes a level owned by the signed-in user with a 2000 jackpot. With the fee
        // at a tenth of the jackpot, as P3 checks, each of these rows shows a fee of 200.
        foreach (var n in names) Store.NewLevel(Me, n, Store.PlainLevel(n, 12)).Jackpot = 2000;
    }

    /// <summary>The old profile, as the lobby's author head (L16) opens it.</summary>
    void OldProfile(int uid)
    {
        World.Find(M + "UIPanelSelfInfomation").GetComponent<UIPanel>().Display(uid);
        host.Wait(0.2f);
    }

    /// <summary>The new profile, as the level, ranking and friend rows open it: get_design_info, then Display.</summary>
    void Profile(int uid)
    {
        // Sends the same request the level, ranking and friend rows send, parses the reply into
        // XUserInfoData and hands it to the new profile panel's Display. The error callback does
        // nothing, so a failed request only shows up through the assertions that follow.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_info"), b =>
        {
            var data = new XUserInfoData();
            MessageData.CreateMessage(b).Pakcet2Object(data);
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelUserInfomation>().BasePanel.Display(data);
        }, e => { }, () =>
        {
            var m = new MessageData();
            // The request body carries the profile owner's id first and the viewer's id second.
            m.AddInt(uid);
            m.AddInt(XUserInfoManager.XUserInfo.id);
            return m;
        });
        // The 0.2 s wait lets the reply arrive and the panel fill before the caller reads it.
        host.Wait(0.2f);
    }

    [Fact]
    public void P1_AvatarOpensMyOldProfileWithoutFollowButton()
    {
        Start();
        // Two levels of the user's own, so the design count reads 2 and the list has exactly two
        // rows.
        MyLevels("我的关卡一", "我的关卡二");
        Click("UIPanel_Main/avatarButton");
        Assert.True(Shown("UIPanelSelfInfomation"));
        Assert.Equal(XUserInfoManager.XUserInfo.username, Text("UIPanelSelfInfomation/textUsername"));
        Assert.Equal(Me.Info.id.ToString(), Text("UIPanelSelfInfomation/textID"));
        Assert.Equal("2", Text("UIPanelSelfInfomation/textDesign"));
        // On the user's own profile the follow button must stay hidden.
        Assert.False(Shown("UIPanelSelfInfomation/btnSubScript"));
        var list = List("UIPanelSelfInfomation/listView");
        Assert.Equal(2, list.GetLength());
        Assert.Equal("我的关卡一", Cell(list, 0, "levelname"));
        // The host's output is scanned for any exception logged while the panel filled.
        Assert.DoesNotContain("exception:", host.Output.ToString());
    }

    [Fact]
    public void P2_FollowAndUnfollowOnAnotherOldProfile()
    {
        Start();
        // The test expects seed player 2's old profile to list two levels.
        int uid = Seed(2).Info.id;
        OldProfile(uid);
        Assert.True(Shown("UIPanelSelfInfomation/btnSubScript"));
        Assert.Equal("关注", Text("UIPanelSelfInfomation/btnSubScript/Text"));
        Assert.Equal(2, List("UIPanelSelfInfomation/listView").GetLength());
        // Follow state is checked in two places: in Me.Following on the server record, and in the
        // button caption, which switches between its follow and unfollow texts.
        Click("UIPanelSelfInfomation/btnSubScript");
        Assert.Contains(uid, Me.Following);
        Assert.Equal("不关注", Text("UIPanelSelfInfomation/btnSubScript/Text"));
        Click("UIPanelSelfInfomation/btnSubScript");
        Assert.DoesNotContain(uid, Me.Following);
        Assert.Equal("关注", Text("UIPanelSelfInfomation/btnSubScript/Text"));
    }

    [Fact]
    public void P3_OldProfileTabsListTheOwnersLevelsAndMyFavourites()
    {
        Start();
        var owner = Seed(2);
        var levels = Store.LevelsOf(owner.Info.id);
        // Bookmarks are set on seed player 0's levels. The favourites tab should therefore list
        // rows authored by player 0, even though the profile shown belongs to player 2.
        Me.Collected.AddRange(Store.LevelsOf(Seed(0).Info.id).Select(l => l.Vo.levelId));
        OldProfile(owner.Info.id);
        var list = List("UIPanelSelfInfomation/listView");
        // Favourites are opened before the owner's levels, which checks that switching tabs
        // refills the same list view.
        Click("UIPanelSelfInfomation/btnMyCollection");
        Assert.Equal(2, list.GetLength());
        Assert.Equal(Seed(0).Info.username, Cell(list, 0, "username"));
        Click("UIPanelSelfInfomation/btnMyLevel");
        Assert.Equal(2, list.GetLength());
        Assert.Equal(levels[1].Vo.levelName, Cell(list, 1, "levelname"));
        // The fee cell is the jackpot divided by ten with integer division, so a 2000 jackpot
        // shows 200.
        Assert.Equal((levels[0].Jackpot / 10).ToString(), Cell(list, 0, "fee"));
        Assert.Equal("500", Cell(list, 1, "fee"));
    }

    [Fact]
    public void P4_StartingMyListedLevelTestsItWithoutTheFeeCheck()
    {
        Start();
        MyLevels("试玩关卡", "另一关卡");
        Click("UIPanel_Main/avatarButton");
        Click("UIPanelSelfInfomation/btnMyLevel");
        // Only requests sent after this count are examined, through Skip(sent), so traffic from
        // sign-in and from opening panels is ignored.
        int sent = World.Server.Received.Count;
        Press(List("UIPanelSelfInfomation/listView"), 1, "buttonstart");
        host.Wait(0.2f);
        // Starting an own level goes straight to a test run in the edit scene, with no fee check
        // request.
        Assert.DoesNotContain("before_challengeAccounts_level", World.Server.Received.Skip(sent));
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.Equal(GameStatus.Test, GameCenter.Instance.GameStatus);
        // Row 1 is the second level created, so the loaded scene's set_name must be that level's
        // name.
        Assert.Equal("另一关卡", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_name"));
    }

    [Fact]
    public void P4_StartingAnotherPlayersLevelAsksForTheFeeFirst()
    {
        Start();
        OldProfile(Seed(1).Info.id);
        int sent = World.Server.Received.Count;
        Press(List("UIPanelSelfInfomation/listView"), 0, "buttonstart");
        // Another player's level sends the fee check request first. The test checks only that the
        // request was sent.
        Assert.Contains("before_challengeAccounts_level", World.Server.Received.Skip(sent));
    }

    [Fact]
    public void P5_NewProfileShowsOwnOrOtherButtonsAndStats()
    {
        Start();
        // On the user's own profile the probability stat shows the "- -" placeholder instead of a
        // rate.
        Profile(Me.Info.id);
        Assert.Equal("我的ID:" + Me.Info.id, Text("XUIPanelUserInfomation/textID"));
        Assert.True(Shown("XUIPanelUserInfomation/button_Edit") && Shown("XUIPanelUserInfomation/button_PictureFrame"));
        Assert.False(Shown("XUIPanelUserInfomation/button_Attention") || Shown("XUIPanelUserInfomation/uIToggleRoot/goLikeLevels"));
        Assert.Equal("- -", Text("XUIPanelUserInfomation/goData/uIText_Probability"));
        var other = Seed(1);
        // The stats are set on the server record before the panel is requested, so the reply
        // carries them. Three passes out of eight challenges is 37.5%, which the panel shows
        // rounded as 38%.
        other.Info.chanllangeNUm = 8;
        other.Info.levelPassed = 3;
        other.Info.chanllageGrade = 25;
        Profile(other.Info.id);
        Assert.Equal("玩家ID:" + other.Info.id, Text("XUIPanelUserInfomation/textID"));
        Assert.Equal("他的资料", Text("XUIPanelUserInfomation/uIToggleRoot/toggleData/textData"));
        Assert.True(Shown("XUIPanelUserInfomation/button_Attention") && Shown("XUIPanelUserInfomation/uIToggleRoot/goLikeLevels"));
        Assert.False(Shown("XUIPanelUserInfomation/button_Edit"));
        Assert.Equal(other.Info.username, Text("XUIPanelUserInfomation/uIText_Name"));
        Assert.Equal(Store.LevelsOf(other.Info.id).Count.ToString(), Text("XUIPanelUserInfomation/goData/uIText_Creation"));
        Assert.Equal("38%", Text("XUIPanelUserInfomation/goData/uIText_Probability"));
        // A challenge grade of 25 must select the ChallengeRating2 sprite.
        Assert.Equal("ChallengeRating2", World.Find(M + "XUIPanelUserInfomation/goData/imageChallengeRating").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void P6_NewProfileButtonsOpenEditAndFramesAndClose()
    {
        Start();
        Profile(Me.Info.id);
        Click("XUIPanelUserInfomation/button_Edit");
        Assert.True(Shown("UIPanelChangeInfo"));
        // The edit panel opens with the current user name already filled in.
        Assert.Equal(Me.Info.username, World.Find(M + "UIPanelChangeInfo/frame/inputField").GetComponent<InputField>().text);
        Click("XUIPanelUserInfomation/button_PictureFrame");
        Assert.True(Shown("XUIPictureFrame"));
        // Close hides the whole new profile panel.
        Click("XUIPanelUserInfomation/button_Close");
        Assert.False(Shown("XUIPanelUserInfomation"));
    }

    [Fact]
    public void P7_FollowAndUnfollowOnTheNewProfileKeepsItsOwner()
    {
        Start();
        var other = Seed(0);
        Profile(other.Info.id);
        // The followed caption here differs from the one the old profile uses.
        Assert.Equal("关注", Text("XUIPanelUserInfomation/button_Attention/textAttention"));
        Click("XUIPanelUserInfomation/button_Attention");
        Assert.Contains(other.Info.id, Me.Following);
        Assert.Equal("已关注", Text("XUIPanelUserInfomation/button_Attention/textAttention"));
        Click("XUIPanelUserInfomation/button_Attention");
        Assert.DoesNotContain(other.Info.id, Me.Following);
        Assert.Equal("关注", Text("XUIPanelUserInfomation/button_Attention/textAttention"));
        // Following and unfollowing must not refill the panel with another user's data, so the
        // name shown is still the owner's.
        Assert.Equal(other.Info.username, Text("XUIPanelUserInfomation/uIText_Name"));
    }

    [Fact]
    public void P8_LevelTabsListUploadsAndTheShownPlayersLikes()
    {
        XUIPanelChallengeMode.Instance = null; // as at a fresh start: the hub was never opened
        Start();
        var other = Seed(1);
        Me.Praised.Add(Store.LevelsOf(Seed(0).Info.id)[0].Vo.levelId);
        Profile(other.Info.id);
        // Both level tabs share this list view, and its rows are XUILoadItem components.
        var list = List("XUIPanelUserInfomation/goLevel/UIListView_UploadingLevel");
        Click("XUIPanelUserInfomation/uIToggleRoot/toggleLevel");
        // The uploads tab lists the shown player's levels in store order.
        Assert.Equal(Store.LevelsOf(other.Info.id).Select(l => l.Vo.levelName), Enumerable.Range(0, list.GetLength()).Select(i => list.GetItem(i).GetComponent<XUILoadItem>().uITextLeveName.text));
        // Clicking the first row's extend button must open its goExtend section.
        Click("XUIPanelUserInfomation/goLevel/UIListView_UploadingLevel/content/listItem0/buttonExtend");
        Assert.True(list.GetItem(0).GetComponent<XUILoadItem>().goExtend.activeSelf);
        // The likes tab lists the shown player's likes, not the viewer's. Me.Praised was given a
        // level so that a mix-up would show.
        Click("XUIPanelUserInfomation/uIToggleRoot/goLikeLevels");
        Assert.Equal(other.Praised.Count, list.GetLength());
        Assert.Equal(Store.GetLevel(other.Praised[1]).Vo.levelName, list.GetItem(1).GetComponent<XUILoadItem>().uITextLeveName.text);
        // The seeded likes: each level once, its count its likers.
        var liked = Enumerable.Range(0, list.GetLength()).Select(i => list.GetItem(i).GetComponent<XUILoadItem>()).ToList();
        Assert.Equal(liked.Select(r => r.uITextLeveName.text).Distinct(), liked.Select(r => r.uITextLeveName.text));
        // Each row's like count must equal the number of likers stored for that level, taken in
        // the order of other.Praised.
        Assert.Equal(other.Praised.Select(id => Store.GetLevel(id).Likers.Count.ToString()), liked.Select(r => r.uITextLike.text));
        // Switching to the user's own profile must refill the same list with the two new uploads,
        // with the user's name as author.
        MyLevels("上传一", "上传二");
        Profile(Me.Info.id);
        Click("XUIPanelUserInfomation/uIToggleRoot/toggleLevel");
        Assert.Equal(2, list.GetLength());
        Assert.Equal(Me.Info.username, list.GetItem(0).GetComponent<XUILoadItem>().uITextUserName.text);
    }

    [Fact]
    public void P9_WardrobeListsOwnedSkinsByTab()
    {
        Start();
        Click("UIPanelBaseBar/buttonCabin");
        // Before any purchase, the wardrobe opens on the empty-items dialog, and the character
        // wears its default outfit with the orange bucket hat.
        Assert.Equal("没有物品", Dialog);
        var skeleton = World.Find(M + "XUIPanelUserCabin/RoleOne/skeletonAnimation").GetComponent<Spine.Unity.SkeletonAnimation>();
        Assert.Contains("hat/bucket-hat-orange", skeleton.Skeleton.Skin.Parts);
        Click("XUIPanelUserCabin/buttonRetrun");
        // The EconomyTests helpers claim the mails, then buy shop items by tab and by index in
        // that tab.
        EconomyTests.ClaimMails(host);
        EconomyTests.Buy(host, "toggleSkin", 0, 1, 4, 5);
        EconomyTests.Buy(host, "toggleFrame", 0);
        // The four skin purchases and the single frame purchase must arrive in Me.Goods as these
        // five ids, in this order.
        Assert.Equal(new[] { 4001, 4002, 4005, 4006, 3001 }, Me.Goods);
        Click("UIPanelBaseBar/buttonCabin");
        var list = List("XUIPanelUserCabin/uIListViewItem");
        Click("XUIPanelUserCabin/uIToggleRootItem/toggleHat");
        // Of the owned goods, the hat tab and the other tab each list two rows. The first row of
        // the other tab shows the scarf sprite.
        Assert.Equal(2, list.GetLength());
        Click("XUIPanelUserCabin/uIToggleRootItem/toggleOther");
        Assert.Equal(2, list.GetLength());
        Assert.Equal("SkinScarf", list.GetItem(0).GetComponent<XSkinItem>().imageItem.sprite.name);
    }

    [Fact]
    public void P10_TryingOnAndSavingAnOutfit()
    {
        Start();
        EconomyTests.ClaimMails(host);
        EconomyTests.Buy(host, "toggleSkin", 0, 1, 2);
        Click("UIPanelBaseBar/buttonCabin");
        Click("XUIPanelUserCabin/uIToggleRootItem/toggleHat");
        var list = List("XUIPanelUserCabin/uIListViewItem");
        // Tapping an item tries it on at once, so the skeleton's skin parts show it before any
        // save.
        list.GetItem(1).GetComponent<XSkinItem>().buttonItem.onClick.Invoke();
        var skeleton = World.Find(M + "XUIPanelUserCabin/RoleOne/skeletonAnimation").GetComponent<Spine.Unity.SkeletonAnimation>();
        Assert.Contains("hat/straw-hat", skeleton.Skeleton.Skin.Parts);
        Click("XUIPanelUserCabin/buttonSava");
        Assert.Equal("保存成功", Dialog);
        // Saving writes the outfit into userSkin as a comma-separated list of parts, hat first.
        // The client's copy must then match the server record.
        Assert.StartsWith("hat/straw-hat,clothes/raincoat-orange,", Me.Info.userSkin);
        Assert.Equal(Me.Info.userSkin, XUserInfoManager.XUserInfo.userSkin);
    }

    [Fact]
    public void P11_PersonalHomepageShowsMeAndTheDesigners()
    {
        Start();
        Click("UIPanelBaseBar/buttonHomepage");
        Assert.Equal(Me.Info.id.ToString(), Text("UIPabelPersonalHomepage/idText"));
        Assert.Equal(Me.Info.username, Text("UIPabelPersonalHomepage/nameText"));
        var list = List("UIPabelPersonalHomepage/uiListView");
        // The list holds at least two designers. The numbers in verbalContentText must run from
        // largest to smallest.
        Assert.True(list.GetLength() >= 2);
        var nums = Enumerable.Range(0, list.GetLength()).Select(i => int.Parse(list.GetItem(i).transform.Find("verbalContentText").GetComponent<Text>().text)).ToList();
        Assert.Equal(nums.OrderByDescending(n => n), nums);
    }

    [Fact]
    public void P12_ChangingNameAndAvatarChecksLengthAndKeepsTheFrame()
    {
        Start();
        // Head is stored as "avatar,frame". The frame part is set here so the test can check that
        // it survives a name and avatar change.
        Me.Info.head = XUserInfoManager.XUserInfo.head = "0,PictureFrame1";
        string before = Me.Info.username;
        Profile(Me.Info.id);
        Click("XUIPanelUserInfomation/button_Edit");
        // A one-character name and, next, a sixteen-character name both fall outside the allowed 2
        // to 15 range. Both are refused without changing the stored name.
        Type("UIPanelChangeInfo/frame/inputField", "A");
        Click("UIPanelChangeInfo/frame/btnSubmint");
        Assert.Equal("名字的长度范围为2~15个字符", Dialog);
        Type("UIPanelChangeInfo/frame/inputField", "一二三四五六七八九十一二三四五六");
        Click("UIPanelChangeInfo/frame/btnSubmint");
        Assert.Equal("名字的长度范围为2~15个字符", Dialog);
        Assert.Equal(before, Me.Info.username);
        // Picking avatar3 with a valid name turns head into "2,PictureFrame1": the avatar part
        // changes and the frame part is kept.
        Click("UIPanelChangeInfo/frame/toggleGroup/avatar3");
        Type("UIPanelChangeInfo/frame/inputField", "新名字");
        Click("UIPanelChangeInfo/frame/btnSubmint");
        Assert.Equal("修改成功！", Dialog);
        Assert.Equal("新名字", Me.Info.username);
        Assert.Equal("2,PictureFrame1", Me.Info.head);
        Assert.Equal(Me.Info.head, XUserInfoManager.XUserInfo.head);
        // The new name must show both on the profile panel and on the main panel.
        Assert.Equal("新名字", Text("XUIPanelUserInfomation/uIText_Name"));
        Assert.Equal("新名字", Text("UIPanel_Main/textName"));
    }

    [Fact]
    public void P14_FramePickerListsOwnedFramesAndUsesOne()
    {
        Start();
        // Two frames and one skin are added, and the picker is expected to list two rows.
        Me.Goods.AddRange(new[] { 3001, 3002, 4001 });
        Profile(Me.Info.id);
        Click("XUIPanelUserInfomation/button_PictureFrame");
        // Before any choice is made, the picker shows the default frame's name.
        Assert.Equal("默认头像框", Text("XUIPictureFrame/uITextName"));
        var list = List("XUIPictureFrame/uIListView_PictureFrame");
        Assert.Equal(2, list.GetLength());
        // Selecting row 1 shows item 3002's name from the chart data. Using it sets the frame part
        // of head to PictureFrame2 while avatar 0 is kept.
        list.GetItem(1).transform.Find("buttonItem").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(ChartManager.Instance.GetItemInfoByID("3002").itemName, Text("XUIPictureFrame/uITextName"));
        Click("XUIPictureFrame/buttonUse");
        Assert.Equal("修改成功！", Dialog);
        Assert.Equal("0,PictureFrame2", Me.Info.head);
        Assert.Equal("PictureFrame2", World.Find(M + "XUIPanelUserInfomation/image_HeadFrame").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void P16_FeedListsFollowedPlayersAndTheirPosts()
    {
        Start();
        Click("UIPanelBaseBar/buttonSubscribe");
        // With no follows, the feed shows its empty tips.
        Assert.True(Shown("UIPanelMysubscribe/tips"));
        Click("UIPanelMysubscribe/buttonClose");
        // Follows are added directly on the server record, and the feed is reopened so it fetches
        // the new list.
        Me.Following.AddRange(new[] { Seed(0).Info.id, Seed(1).Info.id });
        Click("UIPanelBaseBar/buttonSubscribe");
        Assert.False(Shown("UIPanelMysubscribe/tips"));
        var left = List("UIPanelMysubscribe/listViewLeft");
        var right = List("UIPanelMysubscribe/listViewRight");
        Assert.Equal(new[] { Seed(0).Info.username, Seed(1).Info.username }, new[] { Cell(left, 0, "name"), Cell(left, 1, "name") });
        int a = Seed(0).Info.id, b = Seed(1).Info.id;
        // With no player selected, the right list holds every post by either followed player.
        Assert.Equal(Store.Dynamics.Count(d => d.Uid == a || d.Uid == b), right.GetLength());
        // Selecting the second followed player filters the right list to that player's posts and
        // changes the feed's title.
        left.GetItem(1).GetComponent<Button>().onClick.Invoke();
        host.Wait(0.1f);
        Assert.Equal(Seed(1).Info.username + "的动态", Text("UIPanelMysubscribe/textTitle"));
        Assert.Equal(Store.Dynamics.Count(d => d.Uid == b), right.GetLength());
        Assert.Equal(Seed(1).Info.username, Cell(right, 1, "username"));
    }

    [Fact]
    public void P17_FeedRowsCollectUnfollowCommentAndStart()
    {
        Start();
        var seed = Seed(2);
        Me.Following.Add(seed.Info.id);
        Click("UIPanelBaseBar/buttonSubscribe");
        var right = List("UIPanelMysubscribe/listViewRight");
        // The feed's first row is expected to hold this player's last level, so that level's id is
        // what collecting adds.
        int lid = Store.LevelsOf(seed.Info.id).Last().Vo.levelId;
        // The collect button toggles. The first press adds the level to Me.Collected and changes
        // the caption; the second press removes it.
        Press(right, 0, "buttoncollection");
        Assert.Contains(lid, Me.Collected);
        Assert.Equal("已收藏", Label(right, 0, "buttoncollection"));
        Press(right, 0, "buttoncollection");
        Assert.DoesNotContain(lid, Me.Collected);
        Press(right, 0, "buttoncomment");
        Assert.True(Shown("UIPanelLevelComment"));
        // Starting a followed player's level from the feed sends the fee check request, as
        // starting any other player's level does.
        int sent = World.Server.Received.Count;
        Press(right, 0, "buttonstart");
        Assert.Contains("before_challengeAccounts_level", World.Server.Received.Skip(sent));
        // The follow button in the left list unfollows the player and resets its caption.
        Click("UIPanelMysubscribe/listViewLeft/content/listItem0/button");
        Assert.DoesNotContain(seed.Info.id, Me.Following);
        Assert.Equal("关注", Text("UIPanelMysubscribe/listViewLeft/content/listItem0/button/Text"));
    }

    [Fact]
    public void P18_PublishingAPostNeedsFiveCharacters()
    {
        Start();
        Click("UIPanelBaseBar/buttonSubscribe");
        Click("UIPanelMysubscribe/buttonWrite");
        // Three characters are fewer than the five required, so publishing is refused.
        Type("UIPanelMysubscribe/panelPublish/inputfield", "太短了");
        Click("UIPanelMysubscribe/panelPublish/btnPublish");
        Assert.Equal("内容不能小于5个字符", Dialog);
        Type("UIPanelMysubscribe/panelPublish/inputfield", "今天做了一个新关卡");
        Click("UIPanelMysubscribe/panelPublish/btnPublish");
        Assert.Equal("提交成功！", Dialog);
        // A successful post is stored on the server, closes the publish panel and clears the
        // input.
        Assert.Contains(Store.Dynamics, d => d.Uid == Me.Info.id && d.Text == "今天做了一个新关卡");
        Assert.False(Shown("UIPanelMysubscribe/panelPublish"));
        Assert.Equal("", World.Find(M + "UIPanelMysubscribe/panelPublish/inputfield").GetComponent<InputField>().text);
    }

    [Fact]
    public void P19_BannedWordsAreRefusedInNamesAndPosts()
    {
        Start();
        Profile(Me.Info.id);
        Click("XUIPanelUserInfomation/button_Edit");
        // Requests are counted from here, so the final check covers both refusals.
        int sent = World.Server.Received.Count;
        Type("UIPanelChangeInfo/frame/inputField", "大笨蛋");
        Click("UIPanelChangeInfo/frame/btnSubmint");
        Assert.Equal("输入内容不合法", Dialog);
        Click("UIPanelBaseBar/buttonSubscribe");
        Click("UIPanelMysubscribe/buttonWrite");
        Type("UIPanelMysubscribe/panelPublish/inputfield", "这个关卡的作者是傻瓜");
        Click("UIPanelMysubscribe/panelPublish/btnPublish");
        Assert.Equal("内容不合法！", Dialog);
        // Banned words are refused before either the rename request or the post request is sent.
        Assert.DoesNotContain(World.Server.Received.Skip(sent), k => k == "reset_nameAndhead" || k == "sendDynamics");
    }

    [Fact]
    public void L39_PostRepliesListAndAddMine()
    {
        Start();
        // Seed(0) is called only for its side effect: it makes sure the seed data, including the
        // posts, exists.
        Seed(0);
        var post = Store.Dynamics[0];
        Me.Following.Add(post.Uid);
        Click("UIPanelBaseBar/buttonSubscribe");
        var right = List("UIPanelMysubscribe/listViewRight");
        // The row index is the post author's level count minus one; an author with three levels
        // puts the post on row 2.
        int row = Store.LevelsOf(post.Uid).Count - 1;
        int count = post.Replies.Count;
        // The comment button's caption carries the reply count in brackets.
        Assert.Equal("评论(" + count + ")", Label(right, row, "buttoncomment"));
        Press(right, row, "buttoncomment");
        var list = List("UIPanelLevelComment/listView");
        Assert.Equal(count, list.GetLength());
        Assert.Equal(post.Replies[1].name, Cell(list, 1, "name"));
        // Submitting with an empty input is refused with a dialog.
        Click("UIPanelLevelComment/buttonSubmit");
        Assert.Equal("评论内容不能为空！", Dialog);
        Type("UIPanelLevelComment/inputField", "我也来试试");
        Click("UIPanelLevelComment/buttonSubmit");
        // After a reply, the list grows by one, the new last row shows the user's name, and the
        // post's last stored reply holds the user's text.
        Assert.Equal(count + 1, list.GetLength());
        Assert.Equal(Me.Info.username, Cell(list, count, "name"));
        Assert.Equal("我也来试试", post.Replies.Last().commentText);
    }
}
