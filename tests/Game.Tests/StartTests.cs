/*
 * Drives the game from a cold start through sign-in, the main menu, settings and sound, then
 * checks both the screen and the in-memory server store. Each test boots or signs in through
 * World, acts only through host commands (click, type, key, drag, waiting for time to pass), and
 * asserts on scene names, UI text, saved settings and player records. The helpers Type and Click
 * put a prefix on paths in different ways, so the tests pass full paths to Click. Tests that
 * change the shared WeChat openid setting put it back from HttpUrls at the end, so later tests see
 * the default.
 */
using System.IO;
using System.Linq;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Start-up, sign-in, the main menu, settings and sound, driven as a user does from the start.</summary>
public class StartTests
{
    /// <summary>
    /// Path prefix for the older login canvas. Type always adds it, while Click expects callers to
    /// add it themselves.
    /// </summary>
    const string Old = "Canvas_Login/";
    /// <summary>
    /// The tips dialog's message text. Every validation and success message asserted below is read
    /// from here.
    /// </summary>
    const string Message = "Canvas_Tips/dialog/textMessage";

    /// <summary>
    /// Boots a fresh world on the start scene and advances it 0.1 seconds before returning, so the
    /// older login panels can be used at once.
    /// </summary>
    static Host OldLogin()
    {
        var host = World.Boot();
        host.Wait(0.1f);
        return host;
    }

    /// <summary>
    /// Because Old is always added, this only reaches fields under Canvas_Login. Tests that type
    /// into Canvas_newMain call host.Execute directly instead.
    /// </summary>
    static void Type(Host host, string path, string text) { host.Execute("type " + Old + path + " " + text); }
    /// <summary>
    /// Waits 0.1 seconds after each click so the panel switch, message or scene change has happened
    /// before the next assert.
    /// </summary>
    static void Click(Host host, string path) { host.Execute("click " + path); host.Wait(0.1f); }

    [Fact]
    public void GuestSignInReachesTheMainMenuWithANewAccount()
    {
        var host = World.Boot();
        host.Wait(0.1f);
        // Counting the players first lets the test check that the guest login added exactly one
        // account rather than reusing one.
        int before = World.Server.Store.Players.Count;
        Click(host, "Canvas_UserLogin/UIPanel_Login/UIPanel_UserRegistration/buttonVisitorLogin");
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.Equal(before + 1, World.Server.Store.Players.Count);
        // The name shown on the main menu and the saved userID must both match the signed-in user
        // returned by the server.
        Assert.Equal(XUserInfoManager.XUserInfo.username, World.Text("Canvas_newMain/UIPanel_Main/textName"));
        Assert.Equal(XUserInfoManager.XUserInfo.id.ToString(), XUserInfoManager.GetUserData("userID"));
        Assert.True(Host.Find("GameRoot") != null);
    }

    [Fact]
    public void SavedUserSignsInAgainAfterARestart()
    {
        // A fresh directory for each run keeps saved data from other tests out. The same directory
        // and device name are passed to both Restart calls, so the second boot finds what the
        // first one saved.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-restart-" + System.Guid.NewGuid().ToString("N"));
        var host = World.Restart(dir, "restart-device");
        host.Wait(0.1f);
        Click(host, "Canvas_UserLogin/UIPanel_Login/UIPanel_UserRegistration/buttonVisitorLogin");
        // Claiming the mail gives the user currency, which makes money_one non-zero. That way the
        // equality after the restart shows the balance was reloaded, not just left at zero.
        EconomyTests.ClaimMails(host);
        var user = XUserInfoManager.XUserInfo;
        // A tuple snapshot lets one Assert.Equal compare id, name and balance together after the
        // restart.
        var before = (user.id, user.username, user.money_one);
        Assert.NotEqual(0, before.money_one);
        host = World.Restart(dir, "restart-device");
        // The longer wait gives the automatic sign-in time to reach the main scene without any
        // click.
        host.Wait(0.3f);
        Assert.Equal("Main", Engine.ActiveScene);
        user = XUserInfoManager.XUserInfo;
        Assert.Equal(before, (user.id, user.username, user.money_one));
    }

    [Fact]
    public void LockedChallengeExplainsTheLock()
    {
        var host = World.SignIn();
        // The challenge button stays disabled for a new account. The lock button on top of it is
        // the only thing that reacts to a click.
        Assert.False(World.Find("Canvas_newMain/UIPanel_Main/buttonChallenge").GetComponent<Button>().interactable);
        Click(host, "Canvas_newMain/UIPanel_Main/buttonLock");
        Assert.Equal("您需要完成冒险模式新手关卡后才可解锁此模式", World.Text(Message));
    }

    [Fact]
    public void OldTabsShowTheirPanelAndClearTheInputs()
    {
        var host = OldLogin();
        Type(host, "panel_login/input_loginUsername", "abcd");
        Click(host, Old + "btn_toggle_regist");
        Assert.False(World.Find(Old + "panel_login").activeSelf);
        Assert.True(World.Find(Old + "panel_regist").activeSelf);
        Assert.Equal(Color.white, World.Find(Old + "btn_toggle_regist").GetComponent<Image>().color);
        Assert.Equal(Color.gray, World.Find(Old + "btn_toggle_login").GetComponent<Image>().color);
        Assert.Equal("", World.Find(Old + "panel_login/input_loginUsername").GetComponent<InputField>().text);
    }

    [Fact]
    public void OldRegistrationChecksAndCreatesTheAccount()
    {
        var host = OldLogin();
        Click(host, Old + "btn_toggle_regist");
        // Checks run in a fixed order: "abc" (3 characters) fails the 4 to 10 name rule before any
        // password check. "12345" (5 characters) then fails the 6 to 16 password rule.
        Type(host, "panel_regist/input_registUsername", "abc");
        Click(host, Old + "panel_regist/btn_Regist");
        Assert.Equal("用户名和密码长度为4~10个字符", World.Text(Message));
        Type(host, "panel_regist/input_registUsername", "player1");
        Type(host, "panel_regist/input_registPassword", "12345");
        Click(host, Old + "panel_regist/btn_Regist");
        Assert.Equal("密码长度为6~16个字符", World.Text(Message));
        Type(host, "panel_regist/input_registPassword", "123456");
        // In this form, input_registNickName is compared with the password. Typing "123457"
        // against "123456" brings up the mismatch message.
        Type(host, "panel_regist/input_registNickName", "123457");
        Click(host, Old + "panel_regist/btn_Regist");
        Assert.Equal("两次输入的密码不一致", World.Text(Message));
        // "u" plus 8 hex characters gives a 9-character name, inside the 4 to 10 range and unique
        // across runs.
        string user = "u" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
        Type(host, "panel_regist/input_registUsername", user);
        Type(host, "panel_regist/input_registNickName", "123456");
        Click(host, Old + "panel_regist/btn_Regist");
        Assert.Equal("Main", Engine.ActiveScene);
        var account = World.Server.Store.Players.Values.Single(p => p.Account == user);
        // After registering, the usercode setting holds the new account's server id.
        Assert.Equal(account.Info.id.ToString(), ChartManager.Instance.GetSetingValue("usercode"));
    }

    [Fact]
    public void OldLoginChecksLengthsAndTheAccountsPassword()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-old-" + System.Guid.NewGuid().ToString("N"));
        var host = World.Restart(dir, "old-device");
        host.Wait(0.1f);
        Click(host, Old + "btn_toggle_regist");
        Type(host, "panel_regist/input_registUsername", "olduser");
        // An 11-character password passes the 6 to 16 rule. The same value goes into the
        // confirmation field so registration succeeds.
        Type(host, "panel_regist/input_registPassword", "12345678901");
        Type(host, "panel_regist/input_registNickName", "12345678901");
        Click(host, Old + "panel_regist/btn_Regist");
        int id = XUserInfoManager.XUserInfo.id;
        // Same data directory but a different device, so the saved user must sign in by name and
        // password rather than by device.
        host = World.Restart(dir, "other-device");
        host.Wait(0.1f);
        Type(host, "panel_login/input_loginUsername", "olduser");
        // A 3-character password fails the client length check, so no request is sent and the
        // combined length message shows.
        Type(host, "panel_login/input_loginPassword", "123");
        Click(host, Old + "panel_login/btn_login");
        Assert.Equal("用户名长度为4~10个字符，密码长度为6~16个字符", World.Text(Message));
        Type(host, "panel_login/input_loginPassword", "1234567890");
        Click(host, Old + "panel_login/btn_login");
        // "1234567890" has a valid length but is the wrong password. The server's text is shown as
        // it is, newline included, and the scene stays on Start.
        Assert.Equal("wrong password\n", World.Text(Message));
        Assert.Equal("Start", Engine.ActiveScene);
        Type(host, "panel_login/input_loginPassword", "12345678901");
        Click(host, Old + "panel_login/btn_login");
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.Equal(id, XUserInfoManager.XUserInfo.id);
    }

    [Fact]
    public void PasswordResetCountsDownAndChangesThePassword()
    {
        var host = OldLogin();
        var account = World.Server.Store.NewPlayer("resetme");
        // Adding the id to the account name keeps it unique in the shared store across tests.
        account.Account = "resetme" + account.Info.id;
        Click(host, Old + "panel_login/btn_lastPassword");
        Type(host, "panel_lastpassword/input_lastUsername", account.Account);
        Click(host, Old + "panel_lastpassword/btn_getVerify");
        // One second after requesting a code, the button is disabled and shows 59, so the
        // countdown starts from 60.
        host.Wait(1f);
        Assert.False(World.Find(Old + "panel_lastpassword/btn_getVerify").GetComponent<Button>().interactable);
        Assert.Equal("59", World.Text(Old + "panel_lastpassword/btn_getVerify/Text"));
        // The verification code is read straight from the server record.
        Type(host, "panel_lastpassword/input_verifyCode", account.Code);
        Click(host, Old + "panel_lastpassword/btn_lastbtn");
        Assert.True(World.Find(Old + "panel_changepassword").activeSelf);
        // "abcd" has 4 characters and fails the 6 to 16 rule before the two new passwords are
        // compared.
        Type(host, "panel_changepassword/input_newPassword", "abcd");
        Click(host, Old + "panel_changepassword/btn_changePassword");
        Assert.Equal("密码长度为6~16个字符", World.Text(Message));
        Type(host, "panel_changepassword/input_newPassword", "newpass1");
        Type(host, "panel_changepassword/input_newPasswrod2", "newpass2");
        Click(host, Old + "panel_changepassword/btn_changePassword");
        Assert.Equal("两次输入的密码不一致", World.Text(Message));
        Assert.Equal("", account.Password);
        Type(host, "panel_changepassword/input_newPasswrod2", "newpass1");
        Click(host, Old + "panel_changepassword/btn_changePassword");
        Assert.Equal("密码修改成功", World.Text(Message));
        Assert.Equal("newpass1", account.Password);
        host.Wait(59f);
        Assert.True(World.Find(Old + "panel_lastpassword/btn_getVerify").GetComponent<Button>().interactable);
        Assert.Equal("获取验证码", World.Text(Old + "panel_lastpassword/btn_getVerify/Text"));
    }

    [Fact]
    public void OldGuestLoginOffersWeChatBindingAndBinds()
    {
        var host = OldLogin();
        Click(host, Old + "btn_toggle_visitor");
        // The guest button opens the binding prompt instead of signing in directly.
        Assert.True(World.Find(Old + "UIPanel_LoginPrompt").activeSelf);
        Click(host, Old + "UIPanel_LoginPrompt/buttonBinding");
        // With no openid set yet, the first binding click shows the confirmation panel with the
        // guest account id.
        Assert.Equal("游客账号ID：" + XUserInfoManager.XUserInfo.id, World.Text(Old + "UIPanel_ConfirmationInformation/uITextid"));
        // An openid made from the user id keeps this binding apart from other accounts in the
        // store.
        ShareSDK.Settings["wechat_openid"] = "openid-" + XUserInfoManager.XUserInfo.id;
        Click(host, Old + "UIPanel_LoginPrompt/buttonBinding");
        Click(host, Old + "UIPanel_ConfirmationInformation/butBinding");
        Assert.Equal("账号绑定成功,请使用微信登录", World.Text(Message));
        Click(host, "Canvas_Tips/dialog/buttonOk");
        Assert.False(World.Find(Old + "btn_toggle_visitor").GetComponent<Button>().interactable);
        // Binding gives the account money_two of 2, checked on the server record rather than in
        // the UI.
        Assert.Equal(2, World.Server.Store.Get(XUserInfoManager.XUserInfo.id).Info.money_two);
        // Booting with the bound player's device, in a new directory, makes guest login find that
        // account and refuse it as already bound to WeChat.
        host = World.Boot(Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N")), World.Server.Store.Get(XUserInfoManager.XUserInfo.id).Device);
        host.Wait(0.1f);
        Click(host, Old + "btn_toggle_visitor");
        Assert.Equal("已绑定微信，请使用微信登录", World.Text(Message));
        // Puts the shared openid setting back to its configured value so later tests are not
        // affected.
        ShareSDK.Settings["wechat_openid"] = HttpUrls.Setting("wechat_openid");
    }

    [Fact]
    public void WeChatLoginSignsInOrReportsTheFailedAuthorization()
    {
        var host = OldLogin();
        // wechat_state decides whether the mocked authorization fails or succeeds.
        ShareSDK.Settings["wechat_state"] = "Fail";
        Click(host, Old + "btn_wx_login");
        Assert.Equal("微信授权失败", World.Text(Message));
        ShareSDK.Settings["wechat_state"] = "Success";
        Click(host, Old + "btn_wx_login");
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.Equal(HttpUrls.Setting("wechat_openid"), World.Server.Store.Get(XUserInfoManager.XUserInfo.id).OpenId);
    }

    [Fact]
    public void SavedSoundSettingIsAppliedAtStart()
    {
        // The first boot makes ChartManager available so the setting can be saved before booting
        // again.
        World.Boot();
        ChartManager.Instance.PutAndSaveSetingValue("audio_set", "False");
        // Booting with AssetPath.filepath reuses the storage path where the setting was just
        // saved, so the new AudioManager reads it.
        var host = World.Boot(AssetPath.filepath, "sound-device");
        Assert.False(AudioManager.audioStauts);
        ChartManager.Instance.PutAndSaveSetingValue("audio_set", "True");
        World.Boot(AssetPath.filepath, "sound-device");
        Assert.True(AudioManager.audioStauts);
    }

    [Fact]
    public void PlayTimeIsReportedOnce600SecondsHaveGathered()
    {
        var host = World.SignIn();
        var player = World.Server.Store.Get(XUserInfoManager.XUserInfo.id);
        // A cache of 500 seconds plus one minute gives 560, below 600, so nothing is reported yet.
        XMainScenes.SaveTimeData("cacheTime", "500");
        host.Wait(60f);
        Assert.Equal(0, player.OnlineMinutes);
        // 550 plus 60 gives 610 seconds. 600 seconds are reported as 10 minutes, and the cache is
        // reset to "0".
        XMainScenes.SaveTimeData("cacheTime", "550");
        host.Wait(60f);
        Assert.Equal(10, player.OnlineMinutes);
        Assert.Equal("0", XMainScenes.GetTimeData("cacheTime"));
    }

    [Fact]
    public void TestObjectHidesAndShowsItsTarget()
    {
        var host = World.Boot();
        host.Wait(0.1f);
        // The two buttons work as a pair: button hides the target object and button11 shows it
        // again.
        Click(host, "XBCTEST/button");
        Assert.False(World.Find("XBCTEST/gameObject").activeSelf);
        Click(host, "XBCTEST/button11");
        Assert.True(World.Find("XBCTEST/gameObject").activeSelf);
    }

    [Fact]
    public void MobileSettingsSwitchSoundAndAutosave()
    {
        var host = World.SignIn();
        Click(host, "Canvas_newMain/UIPanel_Main/buttonSetting");
        // An account without WeChat shows the bind label on the settings button.
        Assert.Equal("绑定", World.Text("Canvas_newMain/UIPanelSetting/weixinGo/buttonWeiXin/iTextWeixin"));
        Click(host, "Canvas_newMain/UIPanelSetting/buttonAudio");
        Assert.False(AudioManager.audioStauts);
        Assert.Equal("False", ChartManager.Instance.GetSetingValue("audio_set"));
        Click(host, "Canvas_newMain/UIPanelSetting/buttonAutoSave");
        Assert.Equal("False", ChartManager.Instance.GetSetingValue("setatuosave"));
        Click(host, "Canvas_newMain/UIPanelSetting/buttonAudio");
        Assert.True(AudioManager.audioStauts);
    }

    [Fact]
    public void SettingsBindWeChatAndGiveItsRewardOnce()
    {
        var host = World.SignIn();
        var player = World.Server.Store.Get(XUserInfoManager.XUserInfo.id);
        // A per-player openid keeps this binding unique. The reward is checked on the server
        // record: money_two 3 and money_one 50.
        ShareSDK.Settings["wechat_openid"] = "settings-openid-" + player.Info.id;
        Click(host, "Canvas_newMain/UIPanel_Main/buttonSetting");
        Click(host, "Canvas_newMain/UIPanelSetting/weixinGo/buttonWeiXin");
        Click(host, "Canvas_Tips/dialog/buttonOk");
        host.Wait(0.2f);
        Assert.Equal("已绑定", World.Text("Canvas_newMain/UIPanelSetting/weixinGo/buttonWeiXin/iTextWeixin"));
        Assert.Equal(3, player.Info.money_two);
        Assert.Equal(50, player.Info.money_one);
        ShareSDK.Settings["wechat_openid"] = HttpUrls.Setting("wechat_openid");
    }

    [Fact]
    public void GuestBindsANameAndPassword()
    {
        var host = World.SignIn();
        string root = "Canvas_newMain/UIPanelMainSetBindAccount/";
        Click(host, "Canvas_newMain/UIPanelBaseBar/buttonBindAccount");
        host.Execute("type " + root + "input_username bindme");
        host.Execute("type " + root + "input_password 123");
        Click(host, root + "btn_bind");
        // A 3-character password fails the combined length rule even though "bindme" is a valid
        // name.
        Assert.Equal("用户名长度为4~10个字符，密码长度为6~16个字符", World.Text(Message));
        host.Execute("type " + root + "input_password 123456");
        // "b" plus the id gives a name unique to this player.
        string user = "b" + XUserInfoManager.XUserInfo.id;
        host.Execute("type " + root + "input_username " + user);
        Click(host, root + "btn_bind");
        Assert.Equal("账号绑定成功", World.Text(Message));
        // A successful bind also opens Panel_wsxy.
        Assert.True(World.Find("Canvas_newMain/Panel_wsxy").activeSelf);
        Assert.Equal(user, World.Server.Store.Get(XUserInfoManager.XUserInfo.id).Account);
    }

    [Fact]
    public void DesktopKeysRefuseTakenKeysAndAreSaved()
    {
        var host = World.SignIn();
        string views = "Canvas_newMain/UIPanelStandaloneSetting/Views0/";
        Click(host, "Canvas_newMain/UIPanelBaseBar/buttonStandaloneSetting");
        Click(host, views + "buttonLeft");
        // Clicking a key button puts it in capture mode, shown by a white image.
        Assert.Equal(Color.white, World.Find(views + "buttonLeft/Image").GetComponent<Image>().color);
        // D is already in use, so it is refused and the label stays empty. Q, pressed next, is
        // free and is taken.
        host.Execute("key D down");
        host.Execute("key D up");
        Assert.Equal("", World.Text(views + "buttonLeft/Text"));
        host.Execute("key Q down");
        host.Execute("key Q up");
        Click(host, views + "buttonSave");
        Assert.Equal("Q", ChartManager.Instance.GetSetingValue("set_key_Left"));
        // Restore puts back the default A, even though Q was saved.
        Click(host, views + "buttonRestore");
        Assert.Equal("A", World.Text(views + "buttonLeft/Text"));
    }

    [Fact]
    public void DesktopScreenListsWideResolutionsAndApplies()
    {
        var host = World.SignIn();
        string panel = "Canvas_newMain/UIPanelStandaloneSetting/";
        Click(host, "Canvas_newMain/UIPanelBaseBar/buttonStandaloneSetting");
        Click(host, panel + "toggleRootLeftSide/tabScreen");
        var rows = World.Find(panel + "screenList/screenView").GetComponent<UIListView>();
        // Only wide resolutions are listed, which gives three rows here.
        Assert.Equal(3, rows.GetLength());
        Click(host, panel + "Views1/buttonScreen");
        host.Execute("click " + panel + "screenList/screenView/listItem0");
        // Applying listItem0 sets the screen width to 1280 and saves the setting as "1280 x 720".
        Click(host, panel + "Views1/buttonApply");
        Assert.Equal(1280, Screen.width);
        Assert.Equal("1280 x 720", ChartManager.Instance.GetSetingValue("set_screen"));
    }

    [Fact]
    public void DesktopVolumeAndSoundAreSaved()
    {
        var host = World.SignIn();
        string panel = "Canvas_newMain/UIPanelStandaloneSetting/";
        Click(host, "Canvas_newMain/UIPanelBaseBar/buttonStandaloneSetting");
        Click(host, panel + "toggleRootLeftSide/tabSound");
        // The drag of -100 first pushes the slider to its low end, so the following drag of +50
        // leaves the saved volume at "0.5".
        host.Execute("drag " + panel + "Views2/slider -100 0");
        host.Execute("drag " + panel + "Views2/slider 50 0");
        Assert.Equal("0.5", ChartManager.Instance.GetSetingValue("set_volume"));
        Click(host, panel + "Views2/toggleRootAudio/soundOff");
        Assert.False(AudioManager.audioStauts);
        // Exit asks the engine to quit, which the test reads from QuitRequested.
        Click(host, panel + "Views2/buttonExit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void GuideStepsThroughItsLines()
    {
        var host = World.SignIn();
        string guide = "Canvas_newMain/XUIPanelNoviceGuide/";
        Click(host, "Canvas_newMain/UIPanelBaseBar/buttonGuide");
        Assert.Equal("造梦师你好，欢迎来到幻境制造。", World.Text(guide + "goNPC/buttonNPC/uITextNPC"));
        // Four clicks on the NPC move through its lines. After that the player's reply is shown
        // and the NPC part is hidden.
        for (int i = 0; i < 4; i++) Click(host, guide + "goNPC/buttonNPC");
        Assert.Equal("我知道了。", World.Text(guide + "goPlayer/buttonPlayer/uITextPlayer"));
        Assert.False(World.Find(guide + "goNPC").activeSelf);
    }

    [Fact]
    public void WelcomeAwardPlaysItsSoundAndCloses()
    {
        var host = World.SignIn();
        Click(host, "Canvas_newMain/UIPanelBaseBar/buttonWelcome");
        // Opening the welcome panel plays the award clip, recorded in AudioSource.Played.
        Assert.Contains("Audio-Award", AudioSource.Played);
        Click(host, "Canvas_newMain/XUIPanelWeiXinAward/buttonClose");
        Assert.False(World.Find("Canvas_newMain/XUIPanelWeiXinAward").activeSelf);
    }

    [Fact]
    public void MutedSoundPlaysNothingAndUnmutingRestoresTheVolume()
    {
        var host = World.SignIn();
        // The saved volume of 0.4 is what unmuting must bring back.
        ChartManager.Instance.PutAndSaveSetingValue("set_volume", "0.4");
        // Muting sets the source volume to 0, and clips played while muted are not recorded.
        AudioManager.Instance.SetAudioStatus(false);
        Assert.Equal(0f, AudioManager.Instance.asource.volume);
        AudioManager.Instance.PlayAudioClip("Audio-Button-Press");
        Assert.DoesNotContain("Audio-Button-Press", AudioSource.Played);
        AudioManager.Instance.SetAudioStatus(true);
        // After unmuting, AudioOpen reads the saved volume again, so the source goes back to 0.4.
        AudioManager.Instance.AudioOpen();
        Assert.Equal(0.4f, AudioManager.Instance.asource.volume);
        // A button click after unmuting plays the press sound again.
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonShop");
        Assert.Contains("Audio-Button-Press", AudioSource.Played);
    }
}
