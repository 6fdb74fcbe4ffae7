using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene items, part 1 (senders, receivers, springs, key and door, portals, laser, switches, doors,
/// gauges, socket, ball, stones): each placed in a level on a floor (cells 0..15 at y 0, start at (1,1): the
/// characters at (0,1) and (1,1)), played in Test status and met by a character; a few placed in the editor.</summary>
public class ItemTests1
{
    const string Hud = "UIControlWindow/";
    const string Palette = "Canvas_EditMain/UIEditBar/list/scrollRect/content/";

    static EditSceneInfo Level(params (string id, int x, int y, string metas)[] items)
    {
        var info = new EditSceneInfo();
        info.PutMetaValue("set_name", "items");
        for (int x = 0; x < 16; x++) info.items.Add(new SceneItemInfo { id = "1003", pos = new Position2(x, 0), metas = new List<MetaValue>() });
        foreach (var i in items.Prepend((id: "1001", x: 1, y: 1, metas: "")))
        {
            var metas = i.metas.Split(';').Where(m => m.Length > 0).Select(m => new MetaValue(m.Split('=')[0], m.Split('=')[1])).ToList();
            info.items.Add(new SceneItemInfo { id = i.id, pos = new Position2(i.x, i.y), metas = metas });
        }
        return info;
    }

    /// <summary>Hands the level to the edit scene in Test status, as the editor's test button does.</summary>
    static Host Play(EditSceneInfo level)
    {
        var host = World.Boot();
        host.Wait(0.1f);
        GameCenter.Instance.mEditSceneInfo = level;
        GameCenter.Instance.GameStatus = GameStatus.Test;
        GameCenter.Instance.LoadSceneAsync("EditScene");
        host.Frames(1);
        host.Wait(1.3f);
        return host;
    }

    static T At<T>(int x, int y) where T : SceneItemBase { return (T)EditMesh.Instance.GetSceneItemOne(new Vector2(x, y)); }

    static T One<T>() where T : SceneItemBase { return EditMesh.Instance.GetAllSceneItem().OfType<T>().Single(); }

    static CharacterBase Role(int i)
    {
        return Engine.SceneObjects().Select(o => o.GetComponent<CharacterBase>()).First(c => c != null && CharacterManager.Instance.GetPlayerIndex(c) == i);
    }

    static CharacterBase Put(int role, float x, float y)
    {
        var c = Role(role);
        c.transform.position = new Vector3(x, y);
        return c;
    }

    static void Hold(Host host, string key, float seconds)
    {
        host.Execute("key " + key + " down");
        host.Wait(seconds);
        host.Execute("key " + key + " up");
    }

    static string State(SceneItemBase item) { return item.GetComponentInChildren<Animator>().CurrentState; }

    static bool Alive(int role) { return Role(role).gameObject.activeSelf; }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>Signs in, saves a level of a floor and a start at (14,1) and opens it in the editor.</summary>
    static Host Edit()
    {
        var host = World.SignIn();
        var level = Level();
        level.items.Last().pos = new Position2(14, 1);
        ChartManager.Instance.SaveScene("L0", level);
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        host.Execute("click " + PathOf(World.Find("Canvas_newMain/UIPanelEdit/Center1/unLoadList/scrollRect/content").GetComponentInChildren<XUIUnloadItem>().transform.Find("buttonEdit").gameObject));
        host.Wait(0.2f);
        return host;
    }

    /// <summary>Opens the selected item's properties, steps its first number up a few times, and clicks OK.</summary>
    static void SetNumber(Host host, int steps)
    {
        host.Execute("click Canvas_EditMain/buttonProperty");
        host.Frames(1);
        var select = World.Find("UIDynamicWindow/root").GetComponentInChildren<UIDynamicSelect>();
        for (int i = 0; i < steps; i++) host.Execute("click " + PathOf(select.rightButton.gameObject));
        host.Execute("click " + PathOf(World.Find("UIDynamicWindow/root").GetComponentInChildren<Button>().gameObject));
    }

    [Fact]
    public void ALeverWiredToADoorInTheEditorOpensItForTheWalker()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType3");
        host.Execute("click " + Palette + "1007");
        SetNumber(host, 1);
        host.Execute("drag EditRoot/EditMesh/1007 9 0");
        host.Execute("click " + Palette + "1013");
        SetNumber(host, 1);
        host.Execute("drag EditRoot/EditMesh/1013 5 0");
        Assert.Equal("2", At<SceneItemPullRodSingle>(9, 1).sceneItemInfos.metas.Single(m => m.tag == "select_triggerid").value);
        Assert.Equal(2, At<SingleReceiverDoorItem>(5, 1).ReceiveID);
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        var door = At<SingleReceiverDoorItem>(5, 1);
        Assert.Equal("shimenClose", State(door));
        Hold(host, "A", 1.5f);
        Assert.Equal("shimenOpen", State(door));
        Hold(host, "A", 1.6f);
        Assert.True(Role(0).transform.position.x < 4);
    }
}
