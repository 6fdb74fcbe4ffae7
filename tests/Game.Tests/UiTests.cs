/*
 * Drives the signed-in game through the host's "click path" commands and checks the resulting
 * objects by hierarchy path through the World helpers. Each test boots its own world, most of them
 * signed in as a new guest, so no test depends on another. Together they cover panel open, refresh
 * and close, list rows, tab groups, tip dialogs and refused clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's UI framework as the screens use it.</summary>
public class UiTests
{
    [Fact]
    public void PanelOpenRefreshAndShutReachTheExtension()
    {
        var host = World.SignIn();
        // The money is set before the panel opens, and the refresh must bring it into the panel's
        // text as "77".
        XUserInfoManager.XUserInfo.money_one = 77;
        host.Execute("click Canvas_newMain/UIPanel_Main/buttonSetting");
        HWindowManager.Instance.RefirshActiveWindow();
        Assert.Equal("77", World.Text("Canvas_newMain/UIPanelSetting/uIText"));
        host.Execute("click Canvas_newMain/UIPanelSetting/buttonClose");
        Assert.False(World.Find("Canvas_newMain/UIPanelSetting").activeSelf);
        // Closing must clear both the object's active state and the panel's own shown flag.
        Assert.False(World.Find("Canvas_newMain/UIPanelSetting").GetComponent<UIPanel>().shown);
    }

    [Fact]
    public void ListRowsCloneTheTemplateAndClear()
    {
        var host = World.SignIn();
        var list = World.Find("Canvas_newMain/UIPanelStandaloneSetting/screenList/screenView").GetComponent<UIListView>();
        Assert.Equal(3, list.GetLength());
        Assert.Equal("1280 x 720 @ 60Hz", list.GetItem(0).GetComponentInChildren<Text>(true).text);
        Assert.False(list.listItem.activeSelf);
        list.DestroyAllItems();
        // One frame is advanced before counting, so removal may take effect at frame end.
        host.Frames(1);
        Assert.Equal(0, list.GetLength());
        // The single remaining button belongs to the hidden row template, which only the
        // includeInactive search finds.
        Assert.Single(list.GetComponentsInChildren<Button>(true));
    }

    [Fact]
    public void ToggleRootSelectsOneAndReportsItsIndex()
    {
        var host = World.SignIn();
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonStandaloneSetting");
        var root = World.Find("Canvas_newMain/UIPanelStandaloneSetting/toggleRootLeftSide").GetComponent<UIToggleRoot>();
        host.Execute("click Canvas_newMain/UIPanelStandaloneSetting/toggleRootLeftSide/tabSound");
        // The sound tab reports index 2, and the matching Views2 object is shown.
        Assert.Equal(2, root.GetSelectIndex());
        Assert.True(World.Find("Canvas_newMain/UIPanelStandaloneSetting/Views2").activeSelf);
        Assert.False(World.Find("Canvas_newMain/UIPanelStandaloneSetting/toggleRootLeftSide/tabKeys").GetComponent<Toggle>().isOn);
        // Clicking the selected tab again must leave it on.
        host.Execute("click Canvas_newMain/UIPanelStandaloneSetting/toggleRootLeftSide/tabSound");
        Assert.True(World.Find("Canvas_newMain/UIPanelStandaloneSetting/toggleRootLeftSide/tabSound").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void ConfirmRunsTheDialogsCallbackAndCancelTheOther()
    {
        World.Boot();
        string chosen = "";
        UITipsWindow.Instance.ShowDialog("?", () => chosen = "ok", () => chosen = "cancel", TipWindowType.Dialog);
        Assert.True(World.Find("Canvas_Tips/dialog/buttonCancel").activeSelf);
        // The button is clicked directly, without the host.
        World.Find("Canvas_Tips/dialog/buttonCancel").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("cancel", chosen);
        // With no cancel callback given, the cancel button is hidden.
        UITipsWindow.Instance.ShowDialog("!", () => chosen = "ok");
        Assert.False(World.Find("Canvas_Tips/dialog/buttonCancel").activeSelf);
        World.Find("Canvas_Tips/dialog/buttonOk").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("ok", chosen);
        Assert.False(World.Find("Canvas_Tips/dialog").activeSelf);
    }

    [Fact]
    public void ClicksOnShutOrDisabledButtonsAreRefused()
    {
        var host = World.SignIn();
        host.Execute("click Canvas_newMain/UIPanelSetting/buttonAudio");
        // Refused clicks are reported in the host's output, not thrown.
        Assert.Contains("is inactive", host.Output.ToString());
        host.Execute("click Canvas_newMain/UIPanel_Main/buttonChallenge");
        Assert.Contains("is not interactable", host.Output.ToString());
    }
}
