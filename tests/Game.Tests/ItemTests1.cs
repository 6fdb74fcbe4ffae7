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

    /// <summary>Signs in, saves a level of a floor, a start at (14,1) and the items (and an empty area left of
    /// the first one) and opens it in the editor, whose view is centred on (0,0).</summary>
    static Host Edit(params (string id, int x, int y, string metas)[] items)
    {
        var host = World.SignIn();
        var level = Level(items);
        level.items.Find(i => i.id == "1001").pos = new Position2(14, 1);
        level.PutMetaValue("areas", "-16,0;0,0");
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

    /// <summary>Drags a placed item to a cell with the mouse.</summary>
    static void Drag(Host host, SceneItemBase item, int x, int y)
    {
        host.Execute("drag " + PathOf(item.gameObject) + " " + (x - item.mScenePos.x) + " " + (y - item.mScenePos.y));
    }

    [Fact]
    public void ALeverWiredToADoorInTheEditorOpensItForTheWalker()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType3");
        host.Execute("click " + Palette + "1007");
        SetNumber(host, 1);
        Drag(host, One<SceneItemPullRodSingle>(), 9, 1);
        host.Execute("click " + Palette + "1013");
        SetNumber(host, 1);
        Drag(host, One<SingleReceiverDoorItem>(), 5, 1);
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

    static bool Open(SceneItemBase door) { return State(door) == "shimenOpen"; }

    [Theory]
    [InlineData(0, "FFT")]
    [InlineData(1, "FTT")]
    [InlineData(2, "FTF")]
    [InlineData(3, "FTF")]
    [InlineData(4, "TFF")]
    [InlineData(5, "TTF")]
    public void AReceiverCombinesItsSendersByItsReceiveStatus(int status, string expected)
    {
        var host = Play(Level(("1006", 5, 1, "select_triggerid=4"), ("1006", 8, 1, "select_triggerid=4"), ("1013", 11, 1, "select_receiveid=4;choice_receivestatus=" + status)));
        var door = At<SingleReceiverDoorItem>(11, 1);
        string seen = Open(door) ? "T" : "F";
        Put(0, 5, 1);
        host.Wait(0.1f);
        seen += Open(door) ? "T" : "F";
        Put(1, 8, 1);
        host.Wait(0.1f);
        seen += Open(door) ? "T" : "F";
        Assert.Equal(expected, seen);
    }

    [Fact]
    public void ASwitchActsOnChangesOnlyAndARestartPutsTheItemsBackInTheirEditState()
    {
        var host = Play(Level(("1006", 5, 1, "select_triggerid=1"), ("1013", 11, 1, "select_receiveid=1"), ("1007", 3, 1, "")));
        AudioSource.Played.Clear();
        Put(0, 5, 1);
        host.Wait(1f);
        Assert.Equal(1, AudioSource.Played.Count(c => c == "Audio-stonedoor"));
        var lever = At<SceneItemPullRodSingle>(3, 1);
        Put(0, 3, 1);
        host.Wait(0.1f);
        Assert.True(lever.isTrigger);
        host.Execute("click " + Hud + "button_restart");
        host.Wait(1.5f);
        Assert.False(lever.isTrigger);
        Assert.Equal(0f, lever.gan.eulerAngles.z, 2);
        Assert.False(Open(At<SingleReceiverDoorItem>(11, 1)));
    }

    [Fact]
    public void APortalComesWithItsTwinLeftWhichKeepsItsCellNumberAndFate()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType2");
        host.Execute("click " + Palette + "1011");
        var a = At<PortalItem>(-1, 0);
        var b = At<PortalItem>(-2, 0);
        Assert.Same(b, a.otherTwinItem);
        Assert.Same(a, b.otherTwinItem);
        Assert.Equal("-2-0", a.sceneItemInfos.metas.Single(m => m.tag == "Rkey").value);
        Assert.Equal((1, 1), (a.number, b.number));
        host.Execute("click " + Palette + "1011");
        var c = At<PortalItem>(-1, 1);
        Assert.Equal(2, c.number);
        host.Execute("click EditRoot/EditMesh/1011");
        host.Execute("click Canvas_EditMain/buttonDelete");
        Assert.Equal(new[] { c, c.otherTwinItem }, EditMesh.Instance.GetAllSceneItem().Where(i => i.ID == "1011"));
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        c = At<PortalItem>(-1, 1);
        var d = At<PortalItem>(-2, 1);
        Assert.Same(d, c.otherTwinItem);
        Assert.Same(c, d.otherTwinItem);
        Assert.Equal(c.number.ToString(), d.GetComponentInChildren<TextMesh>().text);
        Assert.Equal(Color.cyan, d.GetComponentInChildren<TextMesh>().color);
    }

    [Fact]
    public void ThePortalsListenToCharactersOnlyAndPlatesToAnyBody()
    {
        var host = Play(Level(("1011", 5, 1, "Rkey=2-1"), ("1011", 2, 1, ""), ("1202", 5, 4, ""), ("1202", 8, 4, ""), ("1006", 8, 1, "select_triggerid=3"), ("1013", 11, 1, "select_receiveid=3")));
        host.Wait(1.5f);
        var balls = EditMesh.Instance.GetAllSceneItem().OfType<SceneItemSwitchBall>().Select(b => b.transform.position).ToArray();
        Assert.Equal(new[] { new Vector3(5, 1), new Vector3(8, 1) }, balls);
        Assert.True(Open(At<SingleReceiverDoorItem>(11, 1)));
    }

    [Theory]
    [InlineData("1008", 3)]
    [InlineData("1009", 5)]
    public void ASpringLaunchesAtTheSpeedOfItsHeight(string id, int height)
    {
        var host = Play(Level((id, 5, 1, "slider_height=" + height)));
        var body = Put(0, 5, 2.2f).GetComponent<Rigidbody2D>();
        float vy = 0;
        for (int i = 0; i < 40 && vy <= 0.5f; i++)
        {
            host.Frames(1);
            vy = body.velocity.y;
        }
        Assert.Equal(Mathf.Sqrt(body.gravityScale * 2 * height * 10.5f), vy, 3);
    }

    [Fact]
    public void TheOldSpringHoldsTheLanderWhileItSquashesThenReboundsAndRearms()
    {
        var host = Play(Level(("1008", 5, 1, "")));
        var spring = At<SpringItem>(5, 1);
        var c = Put(0, 5, 2.05f);
        host.Wait(0.15f);
        Assert.True(c.mHContoller.isHold);
        Assert.InRange(spring.transform.localScale.y, 0.35f, 0.9f);
        Assert.False(spring.mCollider.isCast);
        host.Wait(0.3f);
        Assert.False(c.mHContoller.isHold);
        Assert.True(c.GetComponent<Rigidbody2D>().velocity.y > 5);
        Assert.Contains("Audio_Spring", AudioSource.Played);
        host.Wait(0.35f);
        Assert.Equal(1f, spring.transform.localScale.y, 3);
        Assert.True(spring.mCollider.isCast);
    }

    static string Track(SceneItemBase item) { return item.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).ToString(); }

    [Fact]
    public void TheNewSpringTakesControlPlaysItsJumpAndIsReadyHalfASecondAfterTheLaunch()
    {
        var host = Play(Level(("1009", 5, 1, "")));
        var spring = At<NewSpringItem>(5, 1);
        Assert.Equal("idle", Track(spring));
        AudioSource.Played.Clear();
        var c = Put(0, 5, 1.6f);
        host.Wait(0.1f);
        Assert.False(c.mHContoller.isCrtl);
        Assert.Equal("jump", Track(spring));
        host.Wait(0.2f);
        Assert.True(c.mHContoller.isCrtl);
        Assert.Contains("Audio_Spring", AudioSource.Played);
        Assert.False(spring.itemCollider.isCast);
        host.Wait(0.5f);
        Assert.True(spring.itemCollider.isCast);
        Assert.Equal("idle", Track(spring));
    }

    [Fact]
    public void ALockDoorPlacedInTheEditorBringsItsKeyWhichOpensItForItsCarrier()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType2");
        host.Execute("click " + Palette + "1010");
        var door = One<LockDoorItem>();
        var key = One<KeyItem>();
        Assert.Equal(door.mScenePos + Vector2.left, key.mScenePos);
        Drag(host, door, 6, 1);
        Drag(host, key, 9, 1);
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        door = At<LockDoorItem>(6, 1);
        key = At<KeyItem>(9, 1);
        Assert.Equal(door.number, key.number);
        Assert.Equal(new Vector3(9, 1), key.transform.position);
        Hold(host, "A", 1.5f);
        Assert.Same(key, Role(0).GetComponent<PlayerHaveItem>().haveItem);
        Assert.Equal(Role(0).transform.position + Vector3.up, key.transform.position);
        Hold(host, "A", 1.5f);
        Assert.Equal("KeyDoorOpen", State(door));
        Assert.False(key.gameObject.activeSelf);
        Assert.Null(Role(0).GetComponent<PlayerHaveItem>().haveItem);
        Assert.True(Role(0).transform.position.x < 5.5f);
    }

    [Fact]
    public void AnEnteringCharacterComesOutOfTheTwinHalfASecondLaterAndStaysThere()
    {
        var host = Play(Level(("1011", 8, 1, "Rkey=4-1"), ("1011", 4, 1, "")));
        var c = Put(0, 8, 1);
        host.Wait(0.3f);
        Assert.True(c.mHContoller.isHold);
        Assert.Equal(new Vector3(8, 1.5f), c.transform.position);
        var effects = Engine.SceneObjects().Where(o => o.name.StartsWith("CFXM2_PickupDiamond2")).ToArray();
        Assert.Equal(new Vector3(8, 1.5f), effects.Single().transform.position);
        host.Wait(0.3f);
        Assert.Equal(4f, c.transform.position.x);
        host.Wait(0.5f);
        Assert.False(c.mHContoller.isHold);
        host.Wait(1f);
        Assert.Equal(4f, c.transform.position.x, 2);
        Assert.All(Engine.SceneObjects().Where(o => o.name.StartsWith("CFXM2_PickupDiamond2")), o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void TheLaserKillsFromItsDelayAlongItsLengthAndBlinks()
    {
        var host = Play(Level(("1012", 5, 4, "slider_delayed=2;slider_distance=3;slider_trigger=0;slider_interval=0"),
            ("1012", 10, 4, "slider_distance=1"), ("1012", 13, 5, "slider_trigger=1;slider_interval=1")));
        Put(0, 5, 1);
        host.Wait(0.5f);
        Assert.True(Alive(0));
        host.Wait(1.5f);
        Assert.False(Alive(0));
        Put(1, 10, 1);
        var blinking = At<LaserItem>(13, 5).lineCollier;
        var seen = new HashSet<bool>();
        for (int i = 0; i < 120; i++)
        {
            host.Frames(1);
            seen.Add(blinking.activeSelf);
        }
        Assert.True(Alive(1));
        Assert.Equal(2, seen.Count);
    }
}
