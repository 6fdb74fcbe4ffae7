/*
 * Drives the level editor end to end through a Host that runs user commands ("click", "drag",
 * "type") against slash-joined object paths, then checks scene objects, managers and the
 * in-process game server. Levels are built as EditSceneInfo objects, saved through ChartManager
 * and opened through the My Levels list and a row's edit button, the way a user reaches them. The
 * property-window tests add six SceneItemMeta rows to the table reader's private cache and remove
 * them in a finally block, so no other test sees them. The brick tests open levels made only of
 * bricks and match each cell's sprite name against patterns for each kind.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level editor: my levels, the workshop, the palette, placing and saving items, their parameters,
/// the edit area and the bricks' tiling, driven as a user does from the start.</summary>
public class EditorTests
{
    /// <summary>
    /// Ends in a slash so that appending a child name gives a full path.
    /// </summary>
    const string Panel = "Canvas_newMain/UIPanelEdit/";
    /// <summary>
    /// Saved-level rows (XUIUnloadItem) and uploaded rows (XUILoadItem) are both looked up under
    /// this one content node.
    /// </summary>
    const string Rows = Panel + "Center1/unLoadList/scrollRect/content";
    /// <summary>
    /// Appending an item id gives the path of that palette cell; the scroll test trims the trailing
    /// slash to reach the content node itself.
    /// </summary>
    const string Palette = "Canvas_EditMain/UIEditBar/list/scrollRect/content/";

    /// <summary>
    /// Fills the meta keys the list and editor read (name, difficulty, type, description) and gives
    /// every item an empty, non-null metas list, so OpenProperties can add parameters later. Items
    /// keep their argument order, and tests that index items[0] rely on that.
    /// </summary>
    static EditSceneInfo Level(string name, string difficulty, string type, params (string id, int x, int y)[] items)
    {
        var info = new EditSceneInfo();
        info.PutMetaValue("set_name", name);
        info.PutMetaValue("set_zhuti", "1");
        info.PutMetaValue("set_levelDifficulty", difficulty);
        info.PutMetaValue("set_levelType", type);
        // The description is the name plus a fixed suffix, and the upload test expects exactly
        // this string on the server.
        info.PutMetaValue("set_describe", name + "的说明");
        info.PutMetaValue("set_jiangchi", "2");
        foreach (var i in items) info.items.Add(new SceneItemInfo { id = i.id, pos = new Position2(i.x, i.y), metas = new List<MetaValue>() });
        return info;
    }

    /// <summary>
    /// Walks up the parents, prepending each name, so a "buttonEdit" child of a row yields the full
    /// path from the root (".../content/&lt;row&gt;/buttonEdit"). Host commands address objects
    /// only by such strings.
    /// </summary>
    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>
    /// Rows come back in hierarchy order, which the list tests expect to match the order the levels
    /// were saved.
    /// </summary>
    static GameObject[] RowsShown() { return World.Find(Rows).GetComponentsInChildren<XUIUnloadItem>().Select(r => r.gameObject).ToArray(); }

    static void Click(Host host, GameObject go) { host.Execute("click " + PathOf(go)); }

    /// <summary>Signs in with saved levels and opens the first one in the editor through its row.</summary>
    static Host Edit(params EditSceneInfo[] levels)
    {
        // Each level is saved under "L" plus its index, so the first one is "L0", the id that
        // EditSavedLevelOpensItWithItsItems expects in selectEditMap.
        var host = World.SignIn();
        for (int i = 0; i < levels.Length; i++) ChartManager.Instance.SaveScene("L" + i, levels[i]);
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        // The list needs a short wait to fill before its first row can be clicked.
        host.Wait(0.1f);
        Click(host, RowsShown()[0].transform.Find("buttonEdit").gameObject);
        // The wait gives the scene load time, and the assert fails at once if the edit button did
        // not open the editor.
        host.Wait(0.2f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        return host;
    }

    /// <summary>
    /// GetSceneItemOne returns null for an empty cell (the deletion test asserts this), so calling
    /// this on an empty cell throws instead of returning a name.
    /// </summary>
    static string Sprite(int x, int y) { return EditMesh.Instance.GetSceneItemOne(new Vector2(x, y)).GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void MyLevelsListSavedLevelsThenUploadedOnes()
    {
        var host = World.SignIn();
        ChartManager.Instance.SaveScene("a", Level("甲", "0", "0"));
        ChartManager.Instance.SaveScene("b", Level("乙", "0", "0"));
        // The level is created under the signed-in user's server record, which is what makes it
        // show up under the uploaded tab.
        var me = World.Server.Store.Get(XUserInfoManager.XUserInfo.id);
        World.Server.Store.NewLevel(me, "我传的", GameServer.Store.PlainLevel("我传的", 5));
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        // Only the two local saves are listed, in save order; the server level does not appear
        // among the saved rows.
        Assert.Equal(new[] { "甲", "乙" }, RowsShown().Select(r => r.GetComponent<XUIUnloadItem>().levelNameText.text));
        host.Execute("click " + Panel + "Center1/toggleGroup/toggleUploaded");
        host.Wait(0.2f);
        // The uploaded tab replaces the saved rows entirely, so no XUIUnloadItem is left under the
        // content node.
        Assert.Empty(RowsShown());
        var uploaded = World.Find(Rows).GetComponentsInChildren<XUILoadItem>();
        Assert.Equal(new[] { "我传的" }, uploaded.Select(r => r.uITextLeveName.text));
    }

    [Fact]
    public void NewLevelOpensAnEmptyEditor()
    {
        var host = World.SignIn();
        // Setting a stale value first shows that New clears the selected map to "" rather than
        // only leaving it unset.
        ChartManager.selectEditMap = "old";
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Execute("click " + Panel + "buttonNew");
        host.Wait(0.2f);
        Assert.Equal("EditScene", Engine.ActiveScene);
        Assert.Equal("", ChartManager.selectEditMap);
        Assert.Equal(GameStatus.Edit, GameCenter.Instance.GameStatus);
        Assert.True(World.Find("Canvas_EditMain").activeSelf);
        Assert.False(Host.Find("UIControlWindow").activeSelf);
        // A new level starts with no items at all, not even a start point.
        Assert.Empty(EditMesh.Instance.GetAllSceneItem());
    }

    [Fact]
    public void DesignerKeyOpensTheToolsOnce()
    {
        var host = World.SignIn();
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonProduction");
        host.Execute("click Canvas_newMain/UIPanelProductionBegan/startButton");
        Assert.True(World.Find("Canvas_newMain/UIPanel_ToolsSection").activeSelf);
        host.Execute("click Canvas_newMain/UIPanel_ToolsSection/buttonClose");
        // The second press of the start button must not bring the tools panel back once it has
        // been closed.
        host.Execute("click Canvas_newMain/UIPanelProductionBegan/startButton");
        Assert.False(World.Find("Canvas_newMain/UIPanel_ToolsSection").activeSelf);
    }

    [Fact]
    public void SavedLevelRowShowsNameDateAndTags()
    {
        var host = World.SignIn();
        ChartManager.Instance.SaveScene("a", Level("甲", "2", "3"));
        // An empty name falls back to the map id "b", and difficulty and type "0" show the
        // placeholder "- -" on both labels.
        ChartManager.Instance.SaveScene("b", Level("", "0", "0"));
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        var rows = RowsShown().Select(r => r.GetComponent<XUIUnloadItem>()).ToArray();
        // Difficulty "2" and type "3" are shown as the two label texts, and the description comes
        // from set_describe.
        Assert.Equal(("甲", "中等", "限时过关", "甲的说明"), (rows[0].levelNameText.text, rows[0].uITextLabelOne.text, rows[0].uITextLabelTwo.text, rows[0].uITextDescribe.text));
        // The row's date is the mapDate that ChartManager keeps for the first saved map.
        Assert.Equal(ChartManager.Instance.ReadMapList()[0].mapDate, rows[0].dateText.text);
        Assert.True(rows[0].buttonUpLoad.gameObject.activeSelf);
        Assert.Equal(("b", "- -", "- -"), (rows[1].levelNameText.text, rows[1].uITextLabelOne.text, rows[1].uITextLabelTwo.text));
    }

    [Fact]
    public void EditSavedLevelOpensItWithItsItems()
    {
        var host = Edit(Level("甲", "0", "0", ("1003", 0, 0), ("1001", 0, 1)));
        Assert.Equal("L0", ChartManager.selectEditMap);
        Assert.Equal(GameStatus.Edit, GameCenter.Instance.GameStatus);
        // Item ids are sorted before comparing, so the order in which the mesh loads items does
        // not matter.
        Assert.Equal(new[] { "1001", "1003" }, EditMesh.Instance.GetAllSceneItem().Select(i => i.ID).OrderBy(i => i));
        Assert.Equal("甲", World.Find("Canvas_EditMain/settings/inputName").GetComponent<InputField>().text);
        // Opening a level for editing also records a count event with this id in the analytics
        // binding.
        Assert.Contains(JAnalytics.JAnalyticsBinding.Events, e => (e as JAnalytics.CountEvent)?.eventId == "event_Edit_Levels");
    }

    [Fact]
    public void DeleteSavedLevelAsksThenTakesItOffTheList()
    {
        var host = World.SignIn();
        ChartManager.Instance.SaveScene("a", Level("甲", "0", "0"));
        ChartManager.Instance.SaveScene("b", Level("乙", "0", "0"));
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        Click(host, RowsShown()[0].transform.Find("buttonRemove").gameObject);
        // The confirmation message contains the level's name.
        Assert.Equal("是否删除 甲 这个关卡？", World.Text("Canvas_Tips/dialog/textMessage"));
        host.Execute("click Canvas_Tips/dialog/buttonOk");
        // Confirming removes the map from storage, leaving only "b", and rebuilds the list from
        // what remains.
        Assert.Equal(new[] { "b" }, ChartManager.Instance.ReadMapList().Select(m => m.mapID));
        Assert.Equal(new[] { "乙" }, RowsShown().Select(r => r.GetComponent<XUIUnloadItem>().levelNameText.text));
    }

    [Fact]
    public void UploadSavedLevelStoresItOnlineAndOffersTheShareText()
    {
        var host = World.SignIn();
        ChartManager.Instance.SaveScene("a", Level("甲", "2", "3", ("1003", 0, 0)));
        // The saved bytes are read before uploading so they can be compared with what the server
        // stores; the local copy is gone afterwards.
        byte[] bytes = ChartManager.Instance.ReadSceneOfBytes("a");
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        Click(host, RowsShown()[0].transform.Find("buttonUpLoad").gameObject);
        Assert.Equal("是否上传此关卡?", World.Text("Canvas_Tips/dialog/textMessage"));
        host.Execute("click Canvas_Tips/dialog/buttonOk");
        host.Wait(0.2f);
        var level = World.Server.Store.Levels.Values.Single(l => l.Vo.uid == XUserInfoManager.XUserInfo.id);
        // The server level carries the name, the label string "1002,1006", a jackpot of 3000 and
        // the description, all taken from the saved level's metas.
        Assert.Equal(("甲", "1002,1006", 3000, "甲的说明"), (level.Vo.levelName, level.Vo.levelLabel, level.Jackpot, level.Describe));
        Assert.Equal(bytes, level.Bytes);
        // The share text is text 300403 followed by the level name.
        Assert.Equal(ChartManager.Instance.GetTextInfoByID("300403").content + "甲", World.Text(Panel + "shareRoot/shareText"));
        // A successful upload removes the level from the local list, so both storage and the rows
        // end up empty.
        Assert.Empty(ChartManager.Instance.ReadMapList());
        Assert.Empty(RowsShown());
    }

    [Fact]
    public void PaletteListsATypeBySubtypeAndPlacesTheClickedItem()
    {
        var host = World.SignIn();
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Execute("click " + Panel + "buttonNew");
        host.Wait(0.2f);
        host.Execute("click Canvas_EditMain/buttonType1");
        var list = World.Find("Canvas_EditMain/UIEditBar/list").GetComponent<UIListView>();
        // Type 1 lists three ids before any subtype is chosen; choosing sub1 replaces them with
        // the other two.
        Assert.Equal(new[] { "1001", "1002", "1003" }, list.Tolist().Select(g => g.name));
        host.Execute("click Canvas_EditMain/UIEditBar/toggleRoot/sub1");
        host.Wait(0.1f);
        Assert.Equal(new[] { "1004", "1005" }, list.Tolist().Select(g => g.name));
        host.Execute("click " + Palette + "1005");
        var bar = World.Find("Canvas_EditMain/UIEditBar").GetComponent<UIEditBar>();
        // The clicked cell takes selectColor and the other cell disableColor, so exactly one
        // palette cell looks selected.
        Assert.Equal(bar.selectColor, World.Find(Palette + "1005").GetComponent<Image>().color);
        Assert.Equal(bar.disableColor, World.Find(Palette + "1004").GetComponent<Image>().color);
        // A click on a palette cell places the item at once; with the view untouched it lands at
        // (8,5), and the label shows "id (x,y)".
        Assert.Equal("1005", EditMesh.Instance.GetSceneItemOne(new Vector2(8, 5)).ID);
        Assert.Equal("1005 (8,5)", World.Text("Canvas_EditMain/text_selected"));
    }

    [Fact]
    public void ToolbarKeepsTheSelectedTab()
    {
        var host = World.SignIn();
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonProduction");
        host.Execute("click Canvas_newMain/UIPanelProductionBegan/startButton");
        host.Execute("click Canvas_newMain/UIPanel_ToolsSection/uiToggleRoot/tab3");
        // The tab index is held in a static field, which is why it can be read without looking up
        // the panel.
        Assert.Equal(3, UIPanelToolbar.interest.indexNumber);
    }

    /// <summary>Places two kinds, moves, turns, saves, restarts the program and opens the level again.</summary>
    [Fact]
    public void PlacedItemsKeepTheirCellsAngleAndKindAcrossARestart()
    {
        var host = World.SignIn();
        // The data path is kept so that the restarted program below reads the same files.
        string dir = Application.persistentDataPath;
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Execute("click " + Panel + "buttonNew");
        host.Wait(0.2f);
        // With the view at the origin, 1003 lands at (0,0) and 1001 beside it; the drag by (0,2)
        // then puts 1001 at (1,2).
        Camera.main.transform.position = new Vector3(0, 0, -10);
        host.Execute("click Canvas_EditMain/buttonType1");
        host.Execute("click " + Palette + "1003");
        host.Execute("click " + Palette + "1001");
        host.Execute("drag EditRoot/EditMesh/1001 0 2");
        Assert.Equal("1001", EditMesh.Instance.GetSceneItemOne(new Vector2(1, 2)).ID);
        // Moving 1001 by (-1,-2) aims at (0,0), which 1003 holds, so a tip dialog appears and the
        // item stays at (1,2).
        host.Execute("drag EditRoot/EditMesh/1001 -1 -2");
        Assert.Equal("这里放不下", World.Text("Canvas_Tips/dialog/textMessage"));
        host.Execute("click Canvas_Tips/dialog/buttonOk");
        Assert.Equal("1001", EditMesh.Instance.GetSceneItemOne(new Vector2(1, 2)).ID);
        host.Execute("click EditRoot/EditMesh/1003");
        host.Execute("click Canvas_EditMain/buttonRotate");
        host.Execute("type Canvas_EditMain/settings/inputName 两样");
        host.Execute("click Canvas_EditMain/buttonSave");
        // Saving clears NeedSave, and a single rotation sets it again.
        Assert.False(EditMesh.Instance.NeedSave);
        host.Execute("click Canvas_EditMain/buttonRotate");
        Assert.True(EditMesh.Instance.NeedSave);
        // Counting the rotation before the first save, 1003 is turned five times in all; at 90
        // degrees each that is 450, which equals the 90 degrees asserted after the restart.
        host.Execute("click Canvas_EditMain/buttonRotate");
        host.Execute("click Canvas_EditMain/buttonRotate");
        host.Execute("click Canvas_EditMain/buttonRotate");
        host.Execute("click Canvas_EditMain/buttonSave");

        // The restart is simulated by reading userData.xbc back into a fresh userMeta and building
        // a new Host over the same directory.
        XUserInfoManager.fi = new FileIO(dir);
        XUserInfoManager.userMeta.Clear();
        MessageData.CreateMessage(XUserInfoManager.fi.ReadFile("userData.xbc")).Pakcet2Object(XUserInfoManager.userMeta);
        host = new Host(dir, false);
        host.Wait(0.3f);
        // After the restart the program comes up in the main scene, not in the editor.
        Assert.Equal("Main", Engine.ActiveScene);
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        Assert.Equal("两样", RowsShown()[0].GetComponent<XUIUnloadItem>().levelNameText.text);
        Click(host, RowsShown()[0].transform.Find("buttonEdit").gameObject);
        host.Wait(0.2f);
        var brick = EditMesh.Instance.GetSceneItemOne(Vector2.zero);
        // The z angle is rounded because it is read back through Euler angles as a float.
        Assert.Equal(("1003", 90f), (brick.ID, Mathf.Round(brick.transform.eulerAngles.z)));
        Assert.Equal("1001", EditMesh.Instance.GetSceneItemOne(new Vector2(1, 2)).ID);
        // Only the two placed items come back: the rejected drag added nothing.
        Assert.Equal(2, EditMesh.Instance.GetAllSceneItem().Count);
    }

    /// <summary>Parameter rows of the start point, as the property window reads them (the items of other
    /// kinds bring their own rows).</summary>
    static readonly SceneItemMeta[] Rows6 =
    {
        new SceneItemMeta { item_id = "1001", meta_key = "toggle_direction", meta_value = "左:0|右:1", meta_value2 = "方向" },
        new SceneItemMeta { item_id = "1001", meta_key = "slider_height", meta_value = "1|2|3|4", meta_value2 = "高度" },
        new SceneItemMeta { item_id = "1001", meta_key = "input_noticeboard", meta_value = "", meta_value2 = "内容" },
        new SceneItemMeta { item_id = "1001", meta_key = "select_time", meta_value = "1|5|1", meta_value2 = "时间" },
        new SceneItemMeta { item_id = "1001", meta_key = "choice_direction", meta_value = "上:0|下:1|左:2", meta_value2 = "朝向" },
        new SceneItemMeta { item_id = "1001", meta_key = "scrollbar_starttime", meta_value = "10|90", meta_value2 = "角度" },
    };

    /// <summary>
    /// Loads the SceneItemMeta table, then reads the reader's private "cache" field by reflection
    /// and returns the list stored under the SceneItemMeta type, so rows added to it are seen by
    /// the property window. Renaming that field breaks every property test.
    /// </summary>
    static IList MetaTable()
    {
        // The load must come first so that the cache already holds a list for this type.
        TableFileReader.Instance.LoadToBean<SceneItemMeta>();
        var cache = (IDictionary)typeof(TableFileReader).GetField("cache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(TableFileReader.Instance);
        return (IList)cache[typeof(SceneItemMeta)];
    }

    /// <summary>Opens a level whose start point has saved parameters, with the six rows in the table, and its
    /// property window.</summary>
    static Host OpenProperties(System.Action<Host> act)
    {
        // Rows are added before the level opens, because the window reads them when it is built.
        var table = MetaTable();
        foreach (var row in Rows6) table.Add(row);
        try
        {
            var level = Level("甲", "0", "0", ("1001", 2, 2));
            // Three of the six keys carry saved values; the other three take their defaults, which
            // the OK test checks.
            level.items[0].metas.Add(new MetaValue("select_time", "3"));
            level.items[0].metas.Add(new MetaValue("choice_direction", "1"));
            level.items[0].metas.Add(new MetaValue("toggle_direction", "1"));
            var host = Edit(level);
            host.Execute("click EditRoot/EditMesh/1001");
            host.Execute("click Canvas_EditMain/buttonProperty");
            // One frame lets the window build its controls before act looks them up.
            host.Frames(1);
            act(host);
            return host;
        }
        finally
        {
            // Runs even when act throws, so the added rows never stay in the shared cache; the
            // returned host still shows the window that was already built.
            foreach (var row in Rows6) table.Remove(row);
        }
    }

    /// <summary>
    /// Returns the first control of the type under the window root; with these six rows each type
    /// appears once.
    /// </summary>
    static T Control<T>() where T : Component { return World.Find("UIDynamicWindow/root").GetComponentInChildren<T>(); }

    [Fact]
    public void PropertyWindowShowsOneControlARowAndWritesThemAllOnOk()
    {
        SceneItemBase start = null;
        OpenProperties(host =>
        {
            // The cell is read inside the callback, while the level is open, and its metas are
            // checked after OK.
            start = EditMesh.Instance.GetSceneItemOne(new Vector2(2, 2));
            // Six rows give seven children under the root, one more than the number of rows.
            Assert.Equal(7, World.Find("UIDynamicWindow/root").transform.childCount);
            // The saved select_time 3 and choice_direction 1 are shown; value 1 is the second
            // option of the choice list.
            Assert.Equal("3", Control<UIDynamicSelect>().textInfo.text);
            Assert.Equal("下", Control<UIDynamicChoice>().textInfo.text);
            host.Execute("click " + PathOf(World.Find("UIDynamicWindow/root").GetComponentInChildren<Button>().gameObject));
        });
        Assert.False(World.Find("UIDynamicWindow").activeSelf);
        var metas = start.sceneItemInfos.metas.ToDictionary(m => m.tag, m => m.value);
        // OK writes all six keys, including the three that were never saved: the slider's first
        // value "1", an empty input and the scrollbar's lower bound "10".
        Assert.Equal(6, metas.Count);
        Assert.Equal(("1", "1", "", "3", "1", "10"), (metas["toggle_direction"], metas["slider_height"], metas["input_noticeboard"], metas["select_time"], metas["choice_direction"], metas["scrollbar_starttime"]));
    }

    [Fact]
    public void PropertyControlsFollowTheirValueAndWrapRules()
    {
        OpenProperties(host =>
        {
            var select = Control<UIDynamicSelect>();
            // select_time starts at its saved 3; two right steps give 5, a third wraps to 1, and a
            // left step from 1 wraps back to 5, so the values run from 1 to 5.
            for (int i = 0; i < 2; i++) Click(host, select.rightButton.gameObject);
            Assert.Equal("5", select.GetSelectValue());
            Click(host, select.rightButton.gameObject);
            Assert.Equal("1", select.GetSelectValue());
            Click(host, select.leftButton.gameObject);
            Assert.Equal("5", select.GetSelectValue());
            var choice = Control<UIDynamicChoice>();
            // choice_direction starts at 1; two right steps pass 2 and wrap to 0, and a left step
            // from 0 wraps to the last value, 2.
            Click(host, choice.rightButton.gameObject);
            Click(host, choice.rightButton.gameObject);
            Assert.Equal(("上", "0"), (choice.textInfo.text, choice.GetSelectValue()));
            Click(host, choice.leftButton.gameObject);
            Assert.Equal("2", choice.GetSelectValue());
            var toggle = Control<UIDynamicToggle>();
            // Clicking the first toggle turns it on and the other off, and the value becomes that
            // option's 0.
            Click(host, toggle.m_Toggles[0].gameObject);
            Assert.Equal(new[] { true, false }, toggle.m_Toggles.Select(t => t.isOn));
            Assert.Equal("0", toggle.GetSelectValue());
            var slider = Control<UIDynamicSlider>();
            host.Execute("drag " + PathOf(slider.scrollbar.gameObject) + " 40 0");
            // With four heights the expected result of the 40-unit drag is the bar at 1/3 reading
            // the second height, "2".
            Assert.Equal((1f / 3, "2"), (slider.scrollbar.value, slider.GetSelectValue()));
            var bar = Control<UIDynamicScrollbar>();
            host.Execute("drag " + PathOf(bar.slider.gameObject) + " 50 0");
            // The scrollbar writes its value to the item's metas straight away, before any OK.
            Assert.Equal("50", EditMesh.Instance.GetSceneItemOne(new Vector2(2, 2)).sceneItemInfos.metas.Find(m => m.tag == "scrollbar_starttime").value);
            host.Execute("type " + PathOf(Control<UIDynamicInput>().input.gameObject) + " 你好");
            Assert.Equal("你好", Control<UIDynamicInput>().GetSelectValue());
        });
    }

    [Fact]
    public void ItemParametersMarkTheLevelUnsavedAndComeBackWithIt()
    {
        var host = OpenProperties(h => h.Execute("click " + PathOf(World.Find("UIDynamicWindow/root").GetComponentInChildren<Button>().gameObject)));
        // OK marks the level as needing a save, even though the values only restate what the
        // window offered.
        Assert.True(EditMesh.Instance.NeedSave);
        host.Execute("click Canvas_EditMain/buttonSave");
        // After the save the level is read from storage under "L0" rather than from the open mesh.
        var saved = ChartManager.Instance.ReadScene("L0").items[0].metas;
        Assert.Equal(6, saved.Count);
        Assert.Equal("3", saved.Find(m => m.tag == "select_time").value);
    }

    [Fact]
    public void ExpandingAskThenAddsTheNextArea()
    {
        var host = World.SignIn();
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Execute("click " + Panel + "buttonNew");
        host.Wait(0.2f);
        // Before expanding, a cell of the area to the right (x 20) does not exist in the mesh.
        Assert.Null(EditMesh.Instance.FindMeshItem(new Vector2(20, 5)));
        host.Execute("click EditRoot/EditMesh/AreaButton16,0");
        // The button asks first with text 300116; nothing is added until OK.
        Assert.Equal(ChartManager.Instance.GetTextInfoByID("300116").content, World.Text("Canvas_Tips/dialog/textMessage"));
        host.Execute("click Canvas_Tips/dialog/buttonOk");
        Assert.NotNull(EditMesh.Instance.FindMeshItem(new Vector2(20, 5)));
        Assert.False(World.Find("EditRoot/EditMesh/AreaButton16,0").activeSelf);
        // Once an area is added, its button hides and the next one along, at x 32, appears.
        Assert.True(World.Find("EditRoot/EditMesh/AreaButton32,0").activeSelf);
    }

    [Fact]
    public void AReopenedLevelHidesTheButtonsOfItsAreas()
    {
        var level = Level("甲", "0", "0");
        // "areas" lists x,y origins separated by semicolons; a reopened level hides the buttons of
        // the areas it already has and shows the next one.
        level.PutMetaValue("areas", "0,0;16,0");
        Edit(level);
        Assert.False(World.Find("EditRoot/EditMesh/AreaButton16,0").activeSelf);
        Assert.True(World.Find("EditRoot/EditMesh/AreaButton32,0").activeSelf);
    }

    [Fact]
    public void DraggingAPaletteCellScrollsThePalette()
    {
        var host = World.SignIn();
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Execute("click " + Panel + "buttonNew");
        host.Wait(0.2f);
        host.Execute("click Canvas_EditMain/buttonType1");
        // One frame lets the list lay out its cells before the drag.
        host.Frames(1);
        var content = (RectTransform)World.Find(Palette.TrimEnd('/')).transform;
        host.Execute("drag " + Palette + "1002 0 -40");
        // A vertical drag started on a palette cell scrolls the content by the drag and places
        // nothing in the level.
        Assert.Equal(-40f, content.anchoredPosition.y);
        Assert.Empty(EditMesh.Instance.GetAllSceneItem());
    }

    /// <summary>The sprites of each brick kind: top, horizontal, column head, middle and bottom, darker, darkest.</summary>
    static readonly Dictionary<string, string[]> Looks = new Dictionary<string, string[]>
    {
        ["1003"] = new[] { "ui-cA[1-4]", "ui-h[1-4]", "ui-sA1", "ui-sA[4-7]", "ui-sA8", "ui-cB[1-4]", "ui-cC[1-4]" },
        ["1004"] = new[] { "ui-A[12]", "ui-H[12]", "ui-S1", "ui-S[23]", "ui-S2", "ui-B[12]", "ui-C[12]" },
        ["1005"] = new[] { "ui-cA[1-4]", "ui-h[1-4]", "ui-sA1", "ui-sA[4-7]", "ui-sA8", "ui-cB[1-4]", "ui-cC[1-4]" },
    };

    static void Look(string id, int look, params (int x, int y)[] cells)
    {
        // Anchoring with ^ and $ makes the whole sprite name match, not just a part of it.
        foreach (var c in cells) Assert.Matches("^" + Looks[id][look] + "$", Sprite(c.x, c.y));
    }

    static void Bricks(string id, params (int x, int y)[] cells)
    {
        // The level holds only these bricks, with no floor, so only they touch each other.
        Edit(Level("砖", "0", "0", cells.Select(c => (id, c.x, c.y)).ToArray()));
    }

    [Theory, InlineData("1003"), InlineData("1004"), InlineData("1005")]
    public void LoneBrickTakesTheTopSprite(string id)
    {
        Bricks(id, (1, 1));
        Look(id, 0, (1, 1));
    }

    [Theory, InlineData("1003"), InlineData("1004"), InlineData("1005")]
    public void StripTakesTheHorizontalSprites(string id)
    {
        Bricks(id, (3, 1), (4, 1), (5, 1));
        Look(id, 1, (3, 1), (4, 1), (5, 1));
    }

    [Theory, InlineData("1003"), InlineData("1004"), InlineData("1005")]
    public void ColumnTakesHeadMiddleAndBottom(string id)
    {
        // y grows upward, so (7,4) is the column's head and (7,1) its bottom.
        Bricks(id, (7, 1), (7, 2), (7, 3), (7, 4));
        Look(id, 2, (7, 4));
        Look(id, 3, (7, 3), (7, 2));
        Look(id, 4, (7, 1));
    }

    [Theory, InlineData("1003"), InlineData("1004"), InlineData("1005")]
    public void GroundUnderATileGetsDarker(string id)
    {
        // In this two-by-three block the top row keeps the top sprite, and each row lower gets
        // darker.
        Bricks(id, (9, 1), (10, 1), (9, 2), (10, 2), (9, 3), (10, 3));
        Look(id, 0, (9, 3), (10, 3));
        Look(id, 5, (9, 2), (10, 2));
        Look(id, 6, (9, 1), (10, 1));
    }

    [Theory, InlineData("1003"), InlineData("1004"), InlineData("1005")]
    public void MovingABrickRetilesItsOldAndNewNeighbours(string id)
    {
        // A column top at (8,5) stands on a strip at y 4.
        var host = Edit(Level("砖", "0", "0", (id, 8, 5), (id, 7, 4), (id, 8, 4), (id, 9, 4)));
        // Reading the bracket index as zero-based in level order, [1] is (7,4) and moves to (8,3),
        // and [3] is (9,4) and moves to (12,1), leaving a column at x 8 from y 5 down to 3.
        host.Execute("drag EditRoot/EditMesh/" + id + "[1] 1 -1");
        host.Execute("drag EditRoot/EditMesh/" + id + "[3] 3 -3");
        // One frame lets the retiling after the moves take effect.
        host.Frames(1);
        Look(id, 2, (8, 5));
        Look(id, 3, (8, 4));
        Look(id, 4, (8, 3));
    }

    [Theory, InlineData("1003"), InlineData("1004"), InlineData("1005")]
    public void DeletingABrickRetilesItsNeighbours(string id)
    {
        var host = World.SignIn();
        ChartManager.Instance.SaveScene("s", Level("砖", "0", "0", (id, 4, 1), (id, 3, 1), (id, 5, 1)));
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        Click(host, RowsShown()[0].transform.Find("buttonEdit").gameObject);
        host.Wait(0.2f);
        // The path names one of three same-named bricks, and the assert below shows it is the one
        // at (4,1), the first in level order.
        host.Execute("click EditRoot/EditMesh/" + id);
        host.Execute("click Canvas_EditMain/buttonDelete");
        Assert.Null(EditMesh.Instance.GetSceneItemOne(new Vector2(4, 1)));
        // Once the middle brick is gone, both end bricks stand alone and take the top sprite.
        Look(id, 0, (3, 1), (5, 1));
    }
}
