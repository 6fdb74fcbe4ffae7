/*
 * Drives the economy screens through the UI the way a player would. Each test signs in as a fresh
 * guest and may seed that player's server-side record. It then presses a button on the main menu
 * bar and asserts on both the rendered rows and the server store. Helpers turn list paths into row
 * objects, click children of a chosen row, and run the shared buy and mail-claim flows. Clicks
 * that reach the server are followed by a short Wait, giving replies and panel refreshes time
 * before anything is read.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Shop, mail, feedback, achievements, tasks, rewards, encyclopedia and leaderboards, driven from the main
/// menu's bar as a user does.</summary>
public class EconomyTests
{
    /// <summary>
    /// Each panel path ends in a slash, so a child name can be appended directly.
    /// </summary>
    const string Main = "Canvas_newMain/";
    const string Shop = Main + "XUIPanelShop/";
    const string Mail = Main + "XUIPanelMail/";
    const string Open = Main + "XUIPanelMallOpen/";
    const string Award = Main + "XUIPanelReceiveAward/";
    const string Achieve = Main + "XUIPanelAchievement/";
    const string Activity = Main + "XUIPanelActivity/";
    const string Rank = Main + "XUIPanelRanking/";
    /// <summary>
    /// This tip dialog is shared by the screens; tests read server replies and input prompts from
    /// its text.
    /// </summary>
    const string Message = "Canvas_Tips/dialog/textMessage";

    /// <summary>
    /// This is the server's copy of the signed-in player, found by the client's user id. Tests
    /// change it to set up state the server will see on its next request, and compare it with the
    /// client's XUserInfo copy.
    /// </summary>
    static Player Me { get { return World.Server.Store.Get(XUserInfoManager.XUserInfo.id); } }

    /// <summary>Signs in as a new guest and opens a screen from the bar.</summary>
    static Host Start(string barButton, System.Action<Player> before = null)
    {
        var host = SignIn();
        // The seeding callback runs after sign-in but before the panel opens, so the panel's first
        // request already sees the seeded values.
        before?.Invoke(Me);
        host.Execute("click " + Main + "UIPanelBaseBar/" + barButton);
        host.Wait(0.2f);
        return host;
    }

    static Host SignIn()
    {
        return World.SignIn();
    }

    /// <summary>The rows of a list, as its path from the root.</summary>
    static GameObject[] Rows(string list)
    {
        // Tolist is copied into an array, so a later refresh does not change an array already
        // taken; tests call Rows again after each refresh.
        return World.Find(list).GetComponent<UIListView>().Tolist().ToArray();
    }

    /// <summary>Clicks an object of a row: rows share their template's name, so the row is named by its index.</summary>
    static void ClickRow(Host host, string list, int index, string child)
    {
        Rows(list)[index].name = "row" + index;
        // An empty child clicks the row itself, as the encyclopedia test does.
        host.Execute("click " + list + "/content/row" + index + (child == "" ? "" : "/" + child));
        host.Wait(0.2f);
    }

    /// <summary>Takes the crystals of the two seeded mails (400), as a user does.</summary>
    internal static void ClaimMails(Host host)
    {
        host.Execute("click " + Main + "UIPanelBaseBar/buttonMail");
        host.Wait(0.2f);
        foreach (int row in new[] { 0, 1 })
        {
            // Rows here are addressed directly as listItem0 and listItem1, without the renaming
            // that ClickRow does.
            host.Execute("click " + Mail + "goMall/uIListViewMall/content/listItem" + row + "/buttonOpenMall");
            host.Wait(0.2f);
            host.Execute("click " + Open + "buttonAward");
            host.Wait(0.2f);
        }
        host.Execute("click " + Mail + "goMall/buttonReturn");
    }

    /// <summary>Buys rows of a shop tab (toggleRole, toggleFrame, toggleSkin) and leaves the shop, as a user does.</summary>
    internal static void Buy(Host host, string tab, params int[] rows)
    {
        host.Execute("click " + Main + "UIPanelBaseBar/buttonShop");
        host.Wait(0.2f);
        host.Execute("click " + Shop + "uIToggleRootShop/" + tab);
        foreach (int row in rows)
        {
            host.Execute("click " + Shop + "uIListViewShop/content/listItem" + row + "/buttonBuy");
            // Each purchase opens the confirm popup and confirms it, and the wait lets the reply
            // arrive before the next row is bought.
            host.Execute("click " + Shop + "goBuyItem/buttonBuyOne");
            host.Wait(0.2f);
        }
        host.Execute("click " + Shop + "buttonRetrun");
    }

    static string Text(GameObject row, string child)
    {
        return row.transform.Find(child).GetComponent<Text>().text;
    }

    static bool Clickable(GameObject row, string child)
    {
        var b = row.transform.Find(child).GetComponent<Button>();
        // A button counts as clickable only if it is both shown in the hierarchy and interactable.
        return b.gameObject.activeInHierarchy && b.interactable;
    }

    [Fact]
    public void E1_ShopListsEachTabAndMarksOwnedGoods()
    {
        // Good 2002 is owned before the shop opens, so the second role row shows the owned label
        // with a disabled button. A new guest has 0 crystals.
        var host = Start("buttonShop", p => p.Goods.Add(2002));
        var rows = Rows(Shop + "uIListViewShop");
        Assert.Equal(new[] { "300", "800", "2000" }, rows.Select(r => Text(r, "uITextMoney")));
        Assert.Equal(new[] { "购买", "已购买", "购买" }, rows.Select(r => Text(r, "buttonBuy/uITextBuy")));
        Assert.False(Clickable(rows[1], "buttonBuy"));
        Assert.Equal("0", World.Text(Shop + "uITextCurrency"));
        host.Execute("click " + Shop + "uIToggleRootShop/toggleFrame");
        Assert.Equal(new[] { "PictureFrame1", "PictureFrame2", "PictureFrame3" },
            Rows(Shop + "uIListViewShop").Select(r => r.transform.Find("imageItem").GetComponent<Image>().sprite.name));
        host.Execute("click " + Shop + "uIToggleRootShop/toggleSkin");
        Assert.Equal(new[] { "SkinHatBlue", "SkinHatStraw", "SkinClothesBlue", "SkinClothesRed", "SkinScarf", "SkinMouthLaugh" },
            Rows(Shop + "uIListViewShop").Select(r => r.transform.Find("imageItem").GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void E2_BuyingLowersTheBalanceAndOwnsTheGoods()
    {
        var host = Start("buttonShop");
        Me.Info.money_one = 1000;
        // Both copies are set to 1000. Row 2 costs 2000, more than the balance, so its confirm
        // button is disabled.
        XUserInfoManager.XUserInfo.money_one = 1000;
        ClickRow(host, Shop + "uIListViewShop", 2, "buttonBuy");
        Assert.False(World.Find(Shop + "goBuyItem/buttonBuyOne").GetComponent<Button>().interactable);
        host.Execute("click " + Shop + "goBuyItem/buttonCancelOne");
        ClickRow(host, Shop + "uIListViewShop", 0, "buttonBuy");
        Assert.Equal("机灵鬼", World.Text(Shop + "goBuyItem/uITextItemName"));
        host.Execute("click " + Shop + "goBuyItem/buttonBuyOne");
        host.Wait(0.2f);
        // After paying 300, 1000 - 300 = 700, and this must show on the server, on the client copy
        // and in the currency text.
        Assert.Equal(700, Me.Info.money_one);
        Assert.Equal(700, XUserInfoManager.XUserInfo.money_one);
        Assert.Contains(2001, Me.Goods);
        Assert.Equal("700", World.Text(Shop + "uITextCurrency"));
        Assert.Equal("已购买", Text(Rows(Shop + "uIListViewShop")[0], "buttonBuy/uITextBuy"));
        Assert.True(World.Find(Award).activeSelf);
        // The purchase is also reported to analytics, with the good's id as text and the role
        // type.
        Assert.Contains(JAnalytics.JAnalyticsBinding.Events.OfType<JAnalytics.PurchaseEvent>(), e => e.id == "2001" && e.type == "角色");
    }

    [Fact]
    public void E2_BuyRepliesOwnedAndNotEnoughCrystals()
    {
        var host = Start("buttonShop");
        XUserInfoManager.XUserInfo.money_one = 1000;
        Me.Info.money_one = 1000;
        // Only the server learns of the ownership after the shop has loaded, so the client still
        // offers the purchase and the server's owned reply appears in the tip.
        Me.Goods.Add(2001);
        ClickRow(host, Shop + "uIListViewShop", 0, "buttonBuy");
        host.Execute("click " + Shop + "goBuyItem/buttonBuyOne");
        host.Wait(0.2f);
        Assert.Equal("你已经拥有这个物品了，不能再次购买", World.Text(Message));
        // Only the server balance drops to 100, so the request is still sent. The server answers
        // that crystals are short and leaves both balance and goods unchanged.
        Me.Info.money_one = 100;
        ClickRow(host, Shop + "uIListViewShop", 1, "buttonBuy");
        host.Execute("click " + Shop + "goBuyItem/buttonBuyOne");
        host.Wait(0.2f);
        Assert.Equal("你的结晶不足", World.Text(Message));
        Assert.Equal(100, Me.Info.money_one);
        Assert.DoesNotContain(2002, Me.Goods);
        // The loading overlay must be hidden again after an error reply.
        Assert.False(World.Find("Canvas_Tips/loading").activeSelf);
    }

    [Fact]
    public void E2_ShopNetworkErrorsCloseTheLoadingAndShowTheError()
    {
        var host = SignIn();
        XUserInfoManager.XUserInfo.money_one = 1000;
        // Requests are pointed at an unused local port, so every shop request fails at the network
        // level.
        HttpUrls.Server = "http://127.0.0.1:" + Server.FreePort() + "/";
        host.Execute("click " + Main + "UIPanelBaseBar/buttonShop");
        host.Wait(0.2f);
        // This is read after the shop has opened, when its first request has already failed.
        bool afterOwned = World.Find("Canvas_Tips/loading").activeSelf;
        host.Execute("click " + Shop + "uIListViewShop/content/listItem0/buttonBuy");
        host.Execute("click " + Shop + "goBuyItem/buttonBuyOne");
        host.Wait(0.2f);
        // The server url is restored before the asserts, so a failing assert cannot leave later
        // tests pointed at the dead port.
        HttpUrls.Server = World.Server.Url;
        Assert.False(afterOwned);
        Assert.False(World.Find("Canvas_Tips/loading").activeSelf);
        Assert.True(World.Find("Canvas_Tips/dialog").activeSelf);
    }

    [Fact]
    public void E3_MallPagesStayWithinTheFourPages()
    {
        var host = Start("buttonShop");
        string pager = Shop + "gameMall/";
        Assert.Equal("1/4", World.Text(pager + "pagination"));
        // The pager clamps at both ends. Going left on page 1 keeps 1/4, and five clicks right
        // from page 1 stop at 4/4 instead of 6/4.
        host.Execute("click " + pager + "button_Lfet");
        Assert.Equal("1/4", World.Text(pager + "pagination"));
        for (int i = 0; i < 5; i++) host.Execute("click " + pager + "button_Right");
        Assert.Equal("4/4", World.Text(pager + "pagination"));
        Assert.True(World.Find(pager + "uIViewPager/page4").activeSelf);
        host.Execute("click " + pager + "button_Lfet");
        Assert.Equal("3/4", World.Text(pager + "pagination"));
        Assert.True(World.Find(pager + "uIViewPager/page3").activeSelf);
    }

    [Fact]
    public void E4_E5_MailboxListsMailsAndBulkButtonsSendNothing()
    {
        var host = Start("buttonMail");
        var rows = Rows(Mail + "goMall/uIListViewMall");
        Assert.Equal(new[] { "欢迎来到砖块世界", "维护补偿", "社区公告" }, rows.Select(r => Text(r, "uITextContent")));
        Assert.Equal("ui-youjiantubiao1", rows[0].transform.Find("imageMall").GetComponent<Image>().sprite.name);
        // Requests are counted before the bulk buttons are pressed. An unchanged count afterwards
        // shows they send nothing, and all three mails remain.
        int sent = World.Server.Received.Count;
        host.Execute("click " + Mail + "goMall/buttonGet");
        host.Execute("click " + Mail + "goMall/buttonDel");
        host.Wait(0.2f);
        Assert.Equal(sent, World.Server.Received.Count);
        Assert.Equal(3, Rows(Mail + "goMall/uIListViewMall").Length);
    }

    [Fact]
    public void E6_OpeningAMailReadsIt_AGoneMailIsAWrongOperation()
    {
        var host = Start("buttonMail");
        ClickRow(host, Mail + "goMall/uIListViewMall", 1, "buttonOpenMall");
        Assert.Equal("维护补偿", World.Text(Open + "uITextUserName"));
        Assert.Equal("100", World.Text(Open + "uITextAward"));
        // Opening a mail marks it read on the server, and on return that row's icon switches.
        Assert.Equal(1, Me.Mails.First(m => m.emailTitle == "维护补偿").isRead);
        host.Execute("click " + Open + "buttonRetrun");
        host.Wait(0.2f);
        Assert.Equal("ui-youjiantubiao2", Rows(Mail + "goMall/uIListViewMall")[1].transform.Find("imageMall").GetComponent<Image>().sprite.name);
        // The mail is deleted only on the server, so it is still listed. Opening it gets the
        // wrong-operation reply, and the popup stays closed.
        Me.Mails.First(m => m.emailTitle == "社区公告").idDel = 1;
        ClickRow(host, Mail + "goMall/uIListViewMall", 2, "buttonOpenMall");
        Assert.Equal("错误操作", World.Text(Message));
        Assert.False(World.Find(Open.TrimEnd('/')).activeSelf);
    }

    [Fact]
    public void E7_ClaimAddsCrystalsOnce()
    {
        XUIPanelAchievement.Instance = null; // as at a fresh start: the achievements were never opened
        var host = Start("buttonMail");
        ClickRow(host, Mail + "goMall/uIListViewMall", 0, "buttonOpenMall");
        Assert.Equal("领取", World.Text(Open + "buttonAward/textAward"));
        host.Execute("click " + Open + "buttonAward");
        host.Wait(0.2f);
        host.Execute("click " + Award + "buttonClose");
        Assert.DoesNotContain("refused", host.Output.ToString());
        // The first mail pays 300 crystals from 0, checked on the server, on the client copy and
        // in the mailbox text.
        Assert.Equal(300, Me.Info.money_one);
        Assert.Equal(300, XUserInfoManager.XUserInfo.money_one);
        Assert.Equal("300", World.Text(Mail + "goMall/uITextCurrency"));
        // On reopening, the mail shows the claimed label and a disabled button, so it cannot be
        // claimed twice from the UI.
        ClickRow(host, Mail + "goMall/uIListViewMall", 0, "buttonOpenMall");
        Assert.Equal("已领取", World.Text(Open + "buttonAward/textAward"));
        Assert.False(World.Find(Open + "buttonAward").GetComponent<Button>().interactable);
        host.Execute("click " + Open + "buttonRetrun");
        ClickRow(host, Mail + "goMall/uIListViewMall", 1, "buttonOpenMall");
        // The mail is marked claimed on the server after its popup opened, so the client still
        // offers the claim. The server refuses, and the balance stays at 300.
        Me.Mails.First(m => m.emailTitle == "维护补偿").isReceive = 1;
        host.Execute("click " + Open + "buttonAward");
        host.Wait(0.2f);
        Assert.Equal("领取失败", World.Text(Message));
        Assert.Equal(300, Me.Info.money_one);
    }

    [Fact]
    public void E7_DeleteRefetchesTheList()
    {
        var host = Start("buttonMail");
        ClickRow(host, Mail + "goMall/uIListViewMall", 2, "buttonOpenMall");
        // Deleting from the popup closes it and fetches the list again. The third mail drops out,
        // and the server marks it deleted.
        host.Execute("click " + Open + "buttonAwardDel");
        host.Wait(0.2f);
        Assert.False(World.Find(Open.TrimEnd('/')).activeSelf);
        Assert.Equal(new[] { "欢迎来到砖块世界", "维护补偿" }, Rows(Mail + "goMall/uIListViewMall").Select(r => Text(r, "uITextContent")));
        Assert.Equal(1, Me.Mails.First(m => m.emailTitle == "社区公告").idDel);
    }

    [Fact]
    public void E8_FeedbackTabListsOfficialAndOwnTexts()
    {
        var host = Start("buttonMail");
        host.Execute("click " + Mail + "uIToggleRootMall/toggleFeedback");
        host.Wait(0.2f);
        string list = Mail + "goFeedback/uIListViewFeedback";
        Assert.Equal("官方", Text(Rows(list).Single(), "iTextUserName"));
        // The official row is tinted gray.
        Assert.Equal(Color.gray, Rows(list)[0].GetComponent<Image>().color);
        host.Execute("click " + Mail + "goFeedback/buttonConversion");
        // Submitting an empty input only shows a prompt.
        Assert.Equal("请输入要反馈的内容", World.Text(Message));
        host.Execute("type " + Mail + "goFeedback/inputField 关卡加载有点慢");
        host.Execute("click " + Mail + "goFeedback/buttonConversion");
        host.Wait(0.2f);
        Assert.Equal("反馈成功", World.Text(Message));
        Assert.Equal("关卡加载有点慢", Text(Rows(list)[1], "iTextContent"));
        Assert.Equal(XUserInfoManager.XUserInfo.username, Text(Rows(list)[1], "iTextUserName"));
        // A reply is injected straight into the store with an id of 900000 plus the player id. Its
        // bugId links it to this player's latest feedback.
        var reply = new XFeedback { id = 900000 + Me.Info.id, userId = 1, bugId = World.Server.Store.Feedback.Last(f => f.userId == Me.Info.id).id, playerText = "已优化", officalText = "", createTime = "" };
        World.Server.Store.Feedback.Add(reply);
        // Switching tabs away and back fetches the feedback again. The list then shows the
        // player's text, the reply, then the official welcome.
        host.Execute("click " + Mail + "uIToggleRootMall/toggleMail");
        host.Execute("click " + Mail + "uIToggleRootMall/toggleFeedback");
        host.Wait(0.2f);
        Assert.Equal(new[] { "关卡加载有点慢", "已优化", "欢迎反馈问题和建议，官方会尽快回复。" }, Rows(list).Select(r => Text(r, "iTextContent")));
    }

    [Fact]
    public void E9_OldFeedbackChatShowsTheWelcomeAndSendsTwoToTwentyChars()
    {
        var host = Start("buttonFeedback");
        string list = Main + "UIPanelFeedback/listView";
        var rows = Rows(list);
        Assert.Equal(new[] { "官方", "官方" }, rows.Select(r => Text(r, "CommentBody/TextName")));
        Assert.StartsWith("您好", Text(rows[1], "CommentBody/Text"));
        // One character is too short, so submitting adds no row and the list keeps only the two
        // official rows.
        host.Execute("type " + Main + "UIPanelFeedback/inputField 好");
        host.Execute("click " + Main + "UIPanelFeedback/buttonSubmit");
        Assert.Equal(2, Rows(list).Length);
        host.Execute("type " + Main + "UIPanelFeedback/inputField 跳跃手感很好");
        host.Execute("click " + Main + "UIPanelFeedback/buttonSubmit");
        host.Wait(0.2f);
        Assert.Equal("跳跃手感很好", Text(Rows(list)[2], "CommentBody/Text"));
        Assert.Equal("跳跃手感很好", World.Server.Store.Feedback.Last(f => f.userId == Me.Info.id).playerText);
    }

    [Fact]
    public void E10_RedeemCodeIsAlwaysInvalid()
    {
        var host = Start("buttonMail");
        host.Execute("click " + Mail + "uIToggleRootMall/toggleRedeemCode");
        int sent = World.Server.Received.Count;
        host.Execute("type " + Mail + "goRedeemCode/inputFieldRedeemCode VIP2020");
        host.Execute("click " + Mail + "goRedeemCode/buttonSubmit");
        // The code is turned down without a request: the tip appears, the input is cleared and the
        // server's count is unchanged.
        Assert.Equal("兑换码无效", World.Text(Message));
        Assert.Equal("", World.Find(Mail + "goRedeemCode/inputFieldRedeemCode").GetComponent<InputField>().text);
        Assert.Equal(sent, World.Server.Received.Count);
    }

    [Fact]
    public void E11_E12_AchievementsShowProgressOfEachTypeAndClaim()
    {
        var host = Start("buttonAchievement", p =>
        {
            p.Info.levelPassed = 3; p.Info.chanllangeNUm = 10; p.Info.uploadNum = 2; p.Info.praiseNum = 4;
            p.Tally["like"] = 5; p.Tally["comment"] = 1;
        });
        string list = Achieve + "uIListViewItem";
        var rows = Rows(list);
        Assert.Equal(9, rows.Length);
        // Each achievement reads its own seeded counter against a target. levelPassed 3 shows
        // 3/10, and a counter above its target, like 10 challenges, shows 10/10.
        Assert.Equal(new[] { "1/1", "3/10", "1/1", "10/10", "1/1", "2/5", "4/10", "5/5", "1/5" }, rows.Select(r => Text(r, "uITextSlider")));
        // Five of the nine rows are complete: the three 1/1 rows, 10/10 and 5/5.
        Assert.Equal("5/9", World.Text(Achieve + "uITextPointNum"));
        Assert.Equal("未达成", Text(rows[1], "buttonGet/uITextGet"));
        Assert.False(Clickable(rows[1], "buttonGet"));
        ClickRow(host, list, 0, "buttonGet");
        // Claiming row 0 pays 20 from a 0 balance and swaps its claim button for the claimed
        // marker.
        Assert.Equal(20, Me.Info.money_one);
        Assert.Equal("X20", World.Text(Award + "uIListView/content/listItem0/uITextAward"));
        rows = Rows(list);
        Assert.False(rows[0].transform.Find("buttonGet").gameObject.activeSelf);
        Assert.True(rows[0].transform.Find("ButGoAward").gameObject.activeSelf);
        Me.Info.uploadNum = 0;
        // Row 4 still looks claimable on the client, but with uploadNum now 0 on the server, the
        // server refuses the claim.
        ClickRow(host, list, 4, "buttonGet");
        Assert.Equal("领取奖励失败", World.Text(Message));
    }

    [Fact]
    public void E13_E18_ClaimAllGoesOnAsEachRewardPopupCloses()
    {
        // One passed level and one upload make exactly two achievements claimable.
        var host = Start("buttonAchievement", p => { p.Info.levelPassed = 1; p.Info.uploadNum = 1; });
        host.Execute("click " + Achieve + "buttonAllGetAward");
        host.Wait(0.2f);
        Assert.Equal("X30", World.Text(Award + "uIListView/content/listItem0/uITextAward"));
        Assert.Equal("Crystal", World.Find(Award + "uIListView/content/listItem0/imageAward").GetComponent<Image>().sprite.name);
        // Claim all shows one reward popup per claim, and closing one starts the next: 30, then
        // 20, then the done tip, for 50 in total.
        host.Execute("click " + Award + "buttonClose");
        host.Wait(0.2f);
        Assert.Equal("X20", World.Text(Award + "uIListView/content/listItem0/uITextAward"));
        Assert.Single(Rows(Award + "uIListView"));
        host.Execute("click " + Award + "buttonClose");
        Assert.Equal("领取完成", World.Text(Message));
        Assert.False(World.Find(Award.TrimEnd('/')).activeSelf);
        Assert.Equal(50, Me.Info.money_one);
    }

    [Fact]
    public void E14_E15_DailyTasksShowProgressAndClaim()
    {
        // Four challenges and one like are recorded, with a starting balance of 7 crystals.
        var host = Start("buttonActivity", p => { for (int i = 0; i < 4; i++) p.Did("challenge"); p.Did("like"); p.Info.money_one = 7; });
        string list = Activity + "uIListViewActivity";
        var rows = Rows(list);
        Assert.Equal(new[] { "上传1个关卡", "挑战3个关卡", "为关卡点赞3次", "发表2条评论", "分享游戏1次" }, rows.Select(r => Text(r, "uITextName")));
        // Progress is capped at the target, so four challenges show 3/3, while one like shows 1/3.
        Assert.Equal(new[] { "0/1", "3/3", "1/3", "0/2", "0/1" }, rows.Select(r => Text(r, "uITextTime")));
        Assert.Equal("7", World.Text(Activity + "uITextCurrency"));
        Assert.Equal("结晶", Text(rows[1], "UIText"));
        Assert.False(Clickable(rows[0], "buttonAward"));
        Assert.False(rows[2].transform.Find("buttonLeave").gameObject.activeSelf);
        ClickRow(host, list, 1, "buttonAward");
        // 7 + 20 = 27, on both the server and the panel text.
        Assert.Equal(27, Me.Info.money_one);
        Assert.Equal("27", World.Text(Activity + "uITextCurrency"));
        Assert.Equal("X20", World.Text(Award + "uIListView/content/listItem0/uITextAward"));
        Assert.Equal("已领取", Text(Rows(list)[1], "buttonAward/textButtonAward"));
        // The share row's go button opens the share view on the background panel and closes the
        // task panel.
        ClickRow(host, list, 4, "buttonLeave");
        Assert.True(World.Find(Main + "XUIPanelBackground/goUIShare").activeSelf);
        Assert.False(World.Find(Activity.TrimEnd('/')).activeSelf);
    }

    [Fact]
    public void E16_PlayTimeTasksClaimByMinutes()
    {
        // 30 online minutes reach the 10 and 30 minute tiers only; the 60 and 120 minute tiers
        // stay unreached.
        var host = Start("buttonActivity", p => p.OnlineMinutes = 30);
        host.Execute("click " + Activity + "uIToggleRootActivity/toggleAccumulative");
        host.Wait(0.2f);
        string list = Activity + "uIListViewActivity";
        var rows = Rows(list);
        Assert.Equal(new[] { "10分钟", "30分钟", "60分钟", "120分钟" }, rows.Select(r => Text(r, "uITextTime")));
        Assert.Equal(new[] { "领取", "领取", "未达成", "未达成" }, rows.Select(r => Text(r, "buttonAward/textButtonAward")));
        ClickRow(host, list, 1, "buttonAward");
        Assert.Equal(20, Me.Info.money_one);
        // The claimed time task is recorded under its id in the server's claimed set.
        Assert.Contains("t1006", Me.Claimed);
    }

    [Fact]
    public void E19_RewardIconsComeFromTheItemTable()
    {
        var host = SignIn();
        // A temporary mail is sent to every player and removed after the claim, so other tests
        // that list mails do not see it.
        var gift = World.Server.Store.SendToAll("神秘礼物", "打开看看", 9999, 1);
        host.Execute("click " + Main + "UIPanelBaseBar/buttonMail");
        host.Wait(0.2f);
        int last = Rows(Mail + "goMall/uIListViewMall").Length - 1;
        ClickRow(host, Mail + "goMall/uIListViewMall", last, "buttonOpenMall");
        host.Execute("click " + Open + "buttonAward");
        host.Wait(0.2f);
        World.Server.Store.SystemMails.Remove(gift);
        // The reward icon comes from the item table entry for the mailed item.
        Assert.Equal("PictureFrame0", World.Find(Award + "uIListView/content/listItem0/imageAward").GetComponent<Image>().sprite.name);
        Assert.Equal("Crystal", XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(1001)).name);
    }

    [Fact]
    public void E21_EncyclopediaListsItemsByTypeAndShowsTheChosenOne()
    {
        var host = Start("buttonCollection");
        string panel = Main + "UIPanelCollection/";
        // The first tab lists every table item whose ItemType is not zero.
        Assert.Equal(TableFileReader.Instance.LoadToBean<ItemTables>().FindAll(v => v.ItemType != 0).Count, Rows(panel + "list").Length);
        Assert.Equal("结晶", World.Text(panel + "textTitle"));
        host.Execute("click " + panel + "toggleRoot/toggleFrame");
        var rows = Rows(panel + "list");
        Assert.Equal(3, rows.Length);
        Assert.Equal("金色头像框", World.Text(panel + "textTitle"));
        // Clicking the row itself selects it: title, description and preview follow it, and only
        // that row's highlight is on.
        ClickRow(host, panel + "list", 1, "");
        Assert.Equal("花朵头像框", World.Text(panel + "textTitle"));
        Assert.Equal("开满小花的边框", World.Text(panel + "textDescript"));
        Assert.Equal("PictureFrame2", World.Find(panel + "preview").GetComponent<Image>().sprite.name);
        Assert.True(rows[1].transform.Find("hightline").gameObject.activeSelf);
        Assert.False(rows[0].transform.Find("hightline").gameObject.activeSelf);
    }

    [Fact]
    public void E22_E23_LeaderboardRanksPlayersAndAppendsTheOwnRow()
    {
        var host = Start("buttonRanking");
        string list = Rank + "uIListView";
        var rows = Rows(list);
        // The expected order is built from the server: players with likes, highest first, the top
        // 20, then the signed-in player appended as an extra row.
        var board = World.Server.Store.Players.Values.Where(p => p.Info.praiseNum > 0).OrderByDescending(p => p.Info.praiseNum).ToList();
        Assert.Equal(board.Take(20).Select(p => p.Info.username).Concat(new[] { XUserInfoManager.XUserInfo.username }), rows.Select(r => Text(r, "uITextUserName")));
        Assert.Equal("ui-Ranking1", rows[0].transform.Find("imageRanking").GetComponent<Image>().sprite.name);
        // The first rank shows an image instead of a number.
        Assert.False(rows[0].transform.Find("uITextRanking").gameObject.activeSelf);
        // The player's own row has no data yet, so it is gray and shows a prompt.
        Assert.Equal("你还没有数据。快去挑战吧", Text(rows.Last(), "uIText"));
        Assert.Equal(Color.gray, rows.Last().GetComponent<Image>().color);
        Assert.Equal("关卡获得赞数", Text(rows[0], "uIText"));
        // With 1000 challenges the player tops the challenge board, so the gray own row comes
        // first.
        Me.Info.chanllangeNUm = 1000;
        host.Execute("click " + Rank + "uIToggleRoot/toggleChallenge");
        host.Wait(0.2f);
        rows = Rows(list);
        Assert.Equal(XUserInfoManager.XUserInfo.username, Text(rows[0], "uITextUserName"));
        Assert.Equal(Color.gray, rows[0].GetComponent<Image>().color);
        Assert.Equal("挑战关卡数", Text(rows[1], "uIText"));
        int sent = World.Server.Received.Count;
        ClickRow(host, list, 1, "buttonUserMessage");
        // A row's user button asks the server for that player's design info.
        Assert.Contains("get_design_info", World.Server.Received.Skip(sent));
    }

    [Fact]
    public void E24_OldLeaderboardListsPlayersByCount()
    {
        var host = Start("buttonOldRanking");
        string list = Main + "UIPanelRanking/uIListView";
        foreach (string toggle in new[] { "toggleDesign", "toggleChallenge" })
        {
            host.Execute("click " + Main + "UIPanelRanking/toggleRoot/" + toggle);
            host.Wait(0.2f);
            var rows = Rows(list);
            Assert.True(rows.Length >= 2);
            // Whatever the data, ranks run from 1 to n, counts never rise down the list, and every
            // name belongs to a stored player.
            Assert.Equal(Enumerable.Range(1, rows.Length).Select(i => i.ToString()), rows.Select(r => Text(r, "textRank")));
            var counts = rows.Select(r => int.Parse(Text(r, "textNum"))).ToArray();
            Assert.Equal(counts.OrderByDescending(n => n), counts);
            Assert.All(rows, r => Assert.Contains(World.Server.Store.Players.Values, p => p.Info.username == Text(r, "textName")));
        }
    }
}
