/*
 * Plays scene items in small test levels and checks how they act when a character meets them.
 * Level lays a floor of sixteen bricks along y 0, puts a start at (1,1) ahead of the given items,
 * and parses each item's "key=value;key=value" parameter string into metas. Play hands that level
 * straight to GameCenter in Test status; Edit saves it, moves the start to (14,1), adds an area at
 * x -16 and opens it in the editor through the My Levels row, where items are taken from the
 * palette, dragged, numbered and then tested with the test button. Characters are found by player
 * index and either put on a cell or walked with held keys. The checks read animator states, sprite
 * names, component fields and the sounds in AudioSource.Played after fixed waits.
 */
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
    /// <summary>
    /// Prefix of the play HUD, which holds the restart button and the character toggles.
    /// </summary>
    const string Hud = "UIControlWindow/";
    const string Palette = "Canvas_EditMain/UIEditBar/list/scrollRect/content/";

    static EditSceneInfo Level(params (string id, int x, int y, string metas)[] items)
    {
        var info = new EditSceneInfo();
        info.PutMetaValue("set_name", "items");
        info.PutMetaValue("set_levelDifficulty", "0");
        info.PutMetaValue("set_levelType", "0");
        // The floor covers x 0 to 15 at y 0, so everything at y 1 stands on it.
        for (int x = 0; x < 16; x++) info.items.Add(new SceneItemInfo { id = "1003", pos = new Position2(x, 0), metas = new List<MetaValue>() });
        // The start is prepended, so it comes after the floor and before the given items; Edit
        // finds it by its id.
        foreach (var i in items.Prepend((id: "1001", x: 1, y: 1, metas: "")))
        {
            // Empty parts are skipped, so "" gives no metas; each other part is split at '=' into
            // tag and value, so "select_receiveid=4;choice_receivestatus=2" gives two entries. A
            // part without '=' throws.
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
        // The level and the status must be set before the load starts, because the scene reads
        // them when it loads.
        GameCenter.Instance.mEditSceneInfo = level;
        GameCenter.Instance.GameStatus = GameStatus.Test;
        GameCenter.Instance.LoadSceneAsync("EditScene");
        host.Frames(1);
        // A frame plus 1.3 seconds lets the level build and the characters land before a test
        // acts.
        host.Wait(1.3f);
        return host;
    }

    /// <summary>
    /// Returns null for an empty cell; an item of another class throws InvalidCastException.
    /// </summary>
    static T At<T>(int x, int y) where T : SceneItemBase { return (T)EditMesh.Instance.GetSceneItemOne(new Vector2(x, y)); }

    /// <summary>
    /// Single throws unless exactly one item of that class is in the mesh.
    /// </summary>
    static T One<T>() where T : SceneItemBase { return EditMesh.Instance.GetAllSceneItem().OfType<T>().Single(); }

    static CharacterBase Role(int i)
    {
        // First throws if no character in the scene has that player index.
        return Engine.SceneObjects().Select(o => o.GetComponent<CharacterBase>()).First(c => c != null && CharacterManager.Instance.GetPlayerIndex(c) == i);
    }

    static CharacterBase Put(int role, float x, float y)
    {
        var c = Role(role);
        // Moves the character by setting its transform, with no walking, so a test can drop it
        // onto an item.
        c.transform.position = new Vector3(x, y);
        return c;
    }

    static void Hold(Host host, string key, float seconds)
    {
        // A held key walks the active character for the given time: A to the left, D to the right.
        host.Execute("key " + key + " down");
        host.Wait(seconds);
        host.Execute("key " + key + " up");
    }

    static string State(SceneItemBase item) { return item.GetComponentInChildren<Animator>().CurrentState; }

    /// <summary>
    /// A killed character is deactivated, so its active flag tells life from death.
    /// </summary>
    static bool Alive(int role) { return Role(role).gameObject.activeSelf; }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>Signs in, saves a level of a floor, a start at (14,1) and the items (and an empty area left of
    /// the first one) and opens it in the editor, its view moved to (0,0).</summary>
    static Host Edit(params (string id, int x, int y, string metas)[] items)
    {
        var host = World.SignIn();
        var level = Level(items);
        // The start is the only 1001 unless a test passes one, and its move to (14,1) makes the
        // walking tests approach items from the right.
        level.items.Find(i => i.id == "1001").pos = new Position2(14, 1);
        // The area at x -16 gives the editor free cells left of the floor, where the portal tests
        // find their pairs.
        level.PutMetaValue("areas", "-16,0;0,0");
        ChartManager.Instance.SaveScene("L0", level);
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        host.Execute("click " + PathOf(World.Find("Canvas_newMain/UIPanelEdit/Center1/unLoadList/scrollRect/content").GetComponentInChildren<XUIUnloadItem>().transform.Find("buttonEdit").gameObject));
        host.Wait(0.2f);
        // The view is reset to the origin, so the cell where palette items appear is known.
        Camera.main.transform.position = new Vector3(0, 0, -10);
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
        // The drag is given as an offset from the item's current cell, so an item at (-1,0) sent
        // to (9,1) is dragged by 10 and 1.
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
        // The lever's number is saved as select_triggerid, while the door shows its number as
        // ReceiveID; both are 2 after one step each.
        Assert.Equal("2", At<SceneItemPullRodSingle>(9, 1).sceneItemInfos.metas.Single(m => m.tag == "select_triggerid").value);
        Assert.Equal(2, At<SingleReceiverDoorItem>(5, 1).ReceiveID);
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        var door = At<SingleReceiverDoorItem>(5, 1);
        Assert.Equal("shimenClose", State(door));
        // Walking left from (14,1) for 1.5 seconds reaches the lever at x 9, which opens the door.
        Hold(host, "A", 1.5f);
        Assert.Equal("shimenOpen", State(door));
        Hold(host, "A", 1.6f);
        // A further 1.6 seconds takes the character past the open door at x 5.
        Assert.True(Role(0).transform.position.x < 4);
    }

    [Fact]
    public void ALeverAndADoorFromThePaletteTakeTheNumberTheirWindowsShow()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType3");
        host.Execute("click " + Palette + "1007");
        Drag(host, One<SceneItemPullRodSingle>(), 9, 1);
        host.Execute("click " + Palette + "1013");
        // The door's window is confirmed without steps, so both numbers stay at their default 1
        // and still match.
        SetNumber(host, 0);
        Drag(host, One<SingleReceiverDoorItem>(), 5, 1);
        Assert.Equal("1", At<SceneItemPullRodSingle>(9, 1).sceneItemInfos.metas.Single(m => m.tag == "select_triggerid").value);
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        Hold(host, "A", 1.5f);
        Assert.Equal("shimenOpen", State(At<SingleReceiverDoorItem>(5, 1)));
    }

    /// <summary>
    /// An open door is one whose animator is in the "shimenOpen" state.
    /// </summary>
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
        // Both plates send 4 and the door listens to 4 with the receive status under test. Neither
        // character starts on a plate, since they stand at (0,1) and (1,1).
        var host = Play(Level(("1006", 5, 1, "select_triggerid=4"), ("1006", 8, 1, "select_triggerid=4"), ("1013", 11, 1, "select_receiveid=4;choice_receivestatus=" + status)));
        var door = At<SingleReceiverDoorItem>(11, 1);
        // seen records the door with no plate pressed, with one pressed and with both; status 0
        // expects "FFT" (open only with both), status 1 "FTT" (open with either), and status 4
        // "TFF" (open only with none).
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
        // The sound list is cleared here so that only sounds from this point on are counted.
        AudioSource.Played.Clear();
        Put(0, 5, 1);
        host.Wait(1f);
        // A character standing on the plate for a whole second plays the door sound once, not once
        // per frame.
        Assert.Equal(1, AudioSource.Played.Count(c => c == "Audio-stonedoor"));
        var lever = At<SceneItemPullRodSingle>(3, 1);
        Put(0, 3, 1);
        host.Wait(0.1f);
        Assert.True(lever.isTrigger);
        host.Execute("click " + Hud + "button_restart");
        host.Wait(1.5f);
        Assert.False(lever.isTrigger);
        // After the restart the lever's arm is back at 0 degrees (within two decimals) and the
        // door it never touched is closed.
        Assert.Equal(0f, lever.gan.eulerAngles.z, 2);
        Assert.False(Open(At<SingleReceiverDoorItem>(11, 1)));
    }

    [Fact]
    public void APortalComesWithItsTwinLeftWhichKeepsItsCellNumberAndFate()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType2");
        host.Execute("click " + Palette + "1011");
        // One palette click places the portal at (-1,0) and its twin in the cell to its left.
        var a = At<PortalItem>(-1, 0);
        var b = At<PortalItem>(-2, 0);
        Assert.Same(b, a.otherTwinItem);
        Assert.Same(a, b.otherTwinItem);
        // Rkey holds the twin's cell as x, a dash, then y, so the twin at (-2,0) gives "-2-0", and
        // the level string "Rkey=2-1" elsewhere points at (2,1).
        Assert.Equal("-2-0", a.sceneItemInfos.metas.Single(m => m.tag == "Rkey").value);
        Assert.Equal((1, 1), (a.number, b.number));
        host.Execute("click " + Palette + "1011");
        var c = At<PortalItem>(-1, 1);
        // The second pair takes the next number, 2.
        Assert.Equal(2, c.number);
        host.Execute("click EditRoot/EditMesh/1011");
        host.Execute("click Canvas_EditMain/buttonDelete");
        // Deleting one portal of the first pair removes its twin as well, leaving only the second
        // pair.
        Assert.Equal(new[] { c, c.otherTwinItem }, EditMesh.Instance.GetAllSceneItem().Where(i => i.ID == "1011"));
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        c = At<PortalItem>(-1, 1);
        var d = At<PortalItem>(-2, 1);
        Assert.Same(d, c.otherTwinItem);
        Assert.Same(c, d.otherTwinItem);
        // In play the twin's label shows the pair's number in cyan.
        Assert.Equal(c.number.ToString(), d.GetComponentInChildren<TextMesh>().text);
        Assert.Equal(Color.cyan, d.GetComponentInChildren<TextMesh>().color);
    }

    /// <summary>
    /// Labels are sorted as strings, so the checks do not depend on the order of the items in the
    /// mesh.
    /// </summary>
    static string[] Codes() { return EditMesh.Instance.GetAllSceneItem().OfType<PortalItem>().Select(p => p.GetComponentInChildren<TextMesh>().text).OrderBy(t => t).ToArray(); }

    [Fact]
    public void PortalPairsShowTheirNumberWhenPlacedAndAfterLoading()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType2");
        for (int i = 0; i < 3; i++)
        {
            // The view moves 4 cells left for each pair, so each pair finds free cells.
            Camera.main.transform.position = new Vector3(-4 * i, 0, -10);
            host.Execute("click " + Palette + "1011");
        }
        Assert.Equal(new[] { "1", "1", "2", "2", "3", "3" }, Codes());
        host.Execute("click Canvas_EditMain/buttonSave");
        host.Execute("click Canvas_EditMain/buttonBack");
        host.Wait(0.2f);
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        host.Execute("click " + PathOf(World.Find("Canvas_newMain/UIPanelEdit/Center1/unLoadList/scrollRect/content").GetComponentInChildren<XUIUnloadItem>().transform.Find("buttonEdit").gameObject));
        host.Wait(0.2f);
        // The numbers after saving and reopening match those shown when the pairs were placed.
        Assert.Equal(new[] { "1", "1", "2", "2", "3", "3" }, Codes());
    }

    [Fact]
    public void ThePortalsListenToCharactersOnlyAndPlatesToAnyBody()
    {
        var host = Play(Level(("1011", 5, 1, "Rkey=2-1"), ("1011", 2, 1, ""), ("1202", 5, 4, ""), ("1202", 8, 4, ""), ("1006", 8, 1, "select_triggerid=3"), ("1013", 11, 1, "select_receiveid=3")));
        host.Wait(1.5f);
        var balls = EditMesh.Instance.GetAllSceneItem().OfType<SceneItemSwitchBall>().Select(b => b.transform.position).ToArray();
        // Both balls fall straight down to y 1: the one over a portal is not moved, and the one on
        // the plate presses it.
        Assert.Equal(new[] { new Vector3(5, 1), new Vector3(8, 1) }, balls);
        // The pressed plate (trigger 3) opens the door listening to 3.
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
        // Steps frame by frame for at most 40 frames, until the body is rising faster than 0.5.
        for (int i = 0; i < 40 && vy <= 0.5f; i++)
        {
            host.Frames(1);
            vy = body.velocity.y;
        }
        // The expected speed is sqrt(gravityScale * 2 * height * 10.5); for height 3 that is
        // sqrt(63 * gravityScale).
        Assert.Equal(Mathf.Sqrt(body.gravityScale * 2 * height * 10.5f), vy, 3);
    }

    [Fact]
    public void TheOldSpringHoldsTheLanderWhileItSquashesThenReboundsArmingTheAirJump()
    {
        var host = Play(Level(("1008", 5, 1, "")));
        var spring = At<SpringItem>(5, 1);
        var c = Put(0, 5, 2.6f);
        host.Wait(0.45f);
        // While the spring squashes, the lander is held and the spring's collider is not cast.
        Assert.True(c.mHContoller.isHold);
        Assert.InRange(spring.transform.localScale.y, 0.35f, 0.9f);
        Assert.False(spring.mCollider.isCast);
        host.Wait(0.1f);
        Assert.False(c.mHContoller.isHold);
        // A tenth of a second later the lander is released, moving upward faster than 5, and the
        // spring sound has played.
        Assert.True(c.GetComponent<Rigidbody2D>().velocity.y > 5);
        Assert.Contains("Audio_Spring", AudioSource.Played);
        host.Execute("key J down");
        // Pressing J in the air after the launch gives a full jump speed at once, built from 3.69
        // and the character's jumpHeight.
        Assert.Equal(Mathf.Sqrt(3.69f * 2 * c.jumpHeight * 10.5f), c.GetComponent<Rigidbody2D>().velocity.y, 3);
        host.Execute("key J up");
        host.Wait(0.35f);
        // After 0.35 seconds more the spring is back at full height, with its collider cast again.
        Assert.Equal(1f, spring.transform.localScale.y, 3);
        Assert.True(spring.mCollider.isCast);
    }

    /// <summary>
    /// Current entry of the spine animation's track 0, read as a string.
    /// </summary>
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
        // The new spring takes control from the lander at once, while its jump animation plays.
        Assert.False(c.mHContoller.isCrtl);
        Assert.Equal("jump", Track(spring));
        host.Wait(0.2f);
        Assert.True(c.mHContoller.isCrtl);
        Assert.Contains("Audio_Spring", AudioSource.Played);
        // The spring stays inactive after the launch and is ready again, idle, half a second
        // later.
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
        // The key from the palette appears one cell left of its door.
        Assert.Equal(door.mScenePos + Vector2.left, key.mScenePos);
        Drag(host, door, 6, 1);
        Drag(host, key, 9, 1);
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        door = At<LockDoorItem>(6, 1);
        key = At<KeyItem>(9, 1);
        // In play the key and its door share a number, and the key sits on its dragged cell.
        Assert.Equal(door.number, key.number);
        Assert.Equal(new Vector3(9, 1), key.transform.position);
        Hold(host, "A", 1.5f);
        Assert.Same(key, Role(0).GetComponent<PlayerHaveItem>().haveItem);
        // Walking left over the key picks it up, and it rides one unit above the carrier.
        Assert.Equal(Role(0).transform.position + Vector3.up, key.transform.position);
        Hold(host, "A", 1.5f);
        Assert.Equal("KeyDoorOpen", State(door));
        // Reaching the door opens it and uses up the key: the key is deactivated and the carrier's
        // hand is empty.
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
        // The entering character is held half a unit above the portal's cell, and the pickup
        // effect spawns at the same point.
        Assert.Equal(new Vector3(8, 1.5f), c.transform.position);
        var effects = Engine.SceneObjects().Where(o => o.name.StartsWith("CFXM2_PickupDiamond2")).ToArray();
        Assert.Equal(new Vector3(8, 1.5f), effects.Single().transform.position);
        host.Wait(0.3f);
        // About 0.6 seconds after entering, the character is at the twin's x, 4.
        Assert.Equal(4f, c.transform.position.x);
        host.Wait(0.5f);
        // It is released roughly half a second after arriving and stays at x 4 a second later.
        Assert.False(c.mHContoller.isHold);
        host.Wait(1f);
        Assert.Equal(4f, c.transform.position.x, 2);
        // All pickup effects are inactive again once the trip is over.
        Assert.All(Engine.SceneObjects().Where(o => o.name.StartsWith("CFXM2_PickupDiamond2")), o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void TwoCharactersEnteringTogetherBothComeOutOfTheTwin()
    {
        var host = Play(Level(("1011", 8, 1, "Rkey=4-1"), ("1011", 4, 1, "")));
        Put(0, 8, 1);
        host.Wait(0.2f);
        // The second character enters while the first is still inside the portal.
        Put(1, 8, 1);
        host.Wait(2f);
        Assert.Equal(4f, Role(0).transform.position.x, 2);
        Assert.Equal(4f, Role(1).transform.position.x, 2);
        Assert.All(Engine.SceneObjects().Where(o => o.name.StartsWith("CFXM2_PickupDiamond2")), o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void TheLaserKillsFromItsDelayAlongItsLengthAndBlinks()
    {
        var host = Play(Level(("1012", 5, 4, "slider_delayed=2;slider_distance=3;slider_trigger=0;slider_interval=0"),
            ("1012", 10, 4, "slider_distance=1"), ("1012", 13, 5, "slider_trigger=1;slider_interval=1")));
        // This laser has a delay of 2 and a length of 3 from (5,4), reaching the character at
        // (5,1).
        Put(0, 5, 1);
        host.Wait(0.5f);
        Assert.True(Alive(0));
        host.Wait(1.5f);
        // The character survives half a second and is dead two seconds after being put there.
        Assert.False(Alive(0));
        Put(1, 10, 1);
        // The laser at (10,4) has a length of 1, which does not reach (10,1), so character 1
        // lives; the one at (13,5), with trigger and interval 1, is the one that blinks.
        var blinking = At<LaserItem>(13, 5).lineCollier;
        var seen = new HashSet<bool>();
        for (int i = 0; i < 120; i++)
        {
            host.Frames(1);
            seen.Add(blinking.activeSelf);
        }
        Assert.True(Alive(1));
        // Over 120 frames its line collider is seen both on and off.
        Assert.Equal(2, seen.Count);
        // A restart while it blinks leaves it blinking.
        host.Execute("click " + Hud + "button_restart");
        host.Wait(1.5f);
        seen.Clear();
        // The first sample is taken before any frame runs, and one frame passes after each sample.
        for (int i = 0; i < 120; i++, host.Frames(1)) seen.Add(blinking.activeSelf);
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void APressurePlateIsOnWhileSomethingStandsOnIt()
    {
        var host = Play(Level(("1006", 5, 1, "select_triggerid=1"), ("1013", 9, 1, "select_receiveid=1")));
        var plate = At<SingleTriggerSwitchItem>(5, 1);
        Put(0, 5, 1);
        host.Wait(0.1f);
        Assert.True(plate.Status);
        // A pressed plate's button sits at y -0.5; released it rises back to -0.35.
        Assert.Equal(-0.5f, plate.mButton.transform.localPosition.y, 3);
        // The door follows the plate: open while the character stands on it, closed after it
        // leaves.
        Assert.True(Open(At<SingleReceiverDoorItem>(9, 1)));
        Put(0, 3, 1);
        host.Wait(0.1f);
        Assert.False(plate.Status);
        Assert.Equal(-0.35f, plate.mButton.transform.localPosition.y, 3);
        Assert.False(Open(At<SingleReceiverDoorItem>(9, 1)));
    }

    [Fact]
    public void ALeverFlipsOnATouchButNotAgainWithinSixTenthsOfASecond()
    {
        var host = Play(Level(("1007", 5, 1, "")));
        var lever = At<SceneItemPullRodSingle>(5, 1);
        Put(0, 5, 1);
        host.Wait(0.1f);
        // The first touch turns the lever on: arm at 270 degrees and sprite 1007_1.
        Assert.Equal((true, 270f, "1007_1"), (lever.Status, Mathf.Round(lever.gan.eulerAngles.z), lever.spriteRenderer.sprite.name));
        Put(0, 3, 1);
        host.Wait(0.1f);
        Put(0, 5, 1);
        host.Wait(0.1f);
        // A second touch about 0.2 seconds after the first leaves the lever on.
        Assert.True(lever.Status);
        Put(0, 3, 1);
        host.Wait(0.5f);
        Put(0, 5, 1);
        host.Wait(0.1f);
        // A touch about 0.8 seconds after the first flips it off again.
        Assert.Equal((false, 0f, "1007_0"), (lever.Status, Mathf.Round(lever.gan.eulerAngles.z), lever.spriteRenderer.sprite.name));
    }

    [Fact]
    public void AGatePlacedInTheEditorBringsItsPlateWhichOpensItWhilePressed()
    {
        var host = Edit();
        host.Execute("click Canvas_EditMain/buttonType3");
        host.Execute("click " + Palette + "1019");
        var gate = One<DodgeGate>();
        var plate = One<SwitchItem>();
        // The gate brings a plate one cell to its left, with the same number and tip colour.
        Assert.Equal(gate.mScenePos + Vector2.left, plate.mScenePos);
        Assert.Equal((gate.number, gate.tipColor), (plate.number, plate.tipColor));
        Drag(host, gate, 6, 1);
        Drag(host, plate, 4, 1);
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        gate = At<DodgeGate>(6, 1);
        // After the drags and the switch to play, the gate is still paired with that plate.
        Assert.Same(At<SwitchItem>(4, 1), gate.otherTwinItem);
        Put(0, 4, 1);
        host.Wait(0.1f);
        Assert.Equal("shimenOpen", State(gate));
        // While the plate is pressed the gate is open and its leaf is hidden; release closes it
        // with the stone-door sound.
        Assert.False(gate.transform.Find("leaf").gameObject.activeSelf);
        AudioSource.Played.Clear();
        Put(0, 2, 1);
        host.Wait(0.1f);
        Assert.Equal("shimenClose", State(gate));
        Assert.Contains("Audio-stonedoor", AudioSource.Played);
    }

    [Fact]
    public void APlateWithoutItsGateGoesDownAndUpWithoutAnError()
    {
        var host = Play(Level(("1020", 4, 1, "")));
        var plate = At<SwitchItem>(4, 1);
        Put(0, 4, 1);
        host.Wait(0.1f);
        Assert.Equal(-0.5f, plate.mButton.transform.localPosition.y, 2);
        Put(0, 2, 1);
        host.Wait(0.1f);
        Assert.Equal(-0.35f, plate.mButton.transform.localPosition.y, 2);
        // Checks the host's output for any logged exception text while a plate with no gate goes
        // down and back up.
        Assert.DoesNotContain("exception:", host.Output.ToString());
    }

    [Fact]
    public void APairedLeverFlipsItsGateWithTheGateSound()
    {
        // The gate's Rkey points at the lever's cell (4,1), which pairs them.
        var host = Play(Level(("1021", 6, 1, "Rkey=4-1"), ("1022", 4, 1, "")));
        var gate = At<DodgeGate>(6, 1);
        var lever = At<SwitchOneItem>(4, 1);
        AudioSource.Played.Clear();
        Put(0, 4, 1);
        host.Wait(0.1f);
        Assert.Equal(("shimenOpen", 270f), (State(gate), Mathf.Round(lever.gan.eulerAngles.z)));
        Assert.Contains("Audio-stonedoor", AudioSource.Played);
        Put(0, 2, 1);
        // Waiting 0.6 seconds away gets past the lever's time between flips, so the next touch
        // flips it back.
        host.Wait(0.6f);
        Put(0, 4, 1);
        host.Wait(0.1f);
        Assert.Equal(("shimenClose", 0f), (State(gate), Mathf.Round(lever.gan.eulerAngles.z)));
    }

    [Fact]
    public void AReceiverDoorOpensAndClosesWithItsSoundAndLetsTheWalkerThrough()
    {
        var host = Play(Level(("1013", 5, 1, "select_receiveid=5"), ("1007", 12, 1, "select_triggerid=5")));
        var door = At<SingleReceiverDoorItem>(5, 1);
        // Selects character 1, which the held keys below then move.
        host.Execute("click " + Hud + "toggles_Content/role1");
        Hold(host, "D", 1.5f);
        // Walking right from x 1, the character is stopped before the closed door at x 5.
        Assert.True(Role(1).transform.position.x < 4.2f);
        AudioSource.Played.Clear();
        Put(0, 12, 1);
        host.Wait(0.1f);
        Assert.Equal(("shimenOpen", false), (State(door), door.transform.Find("leaf").gameObject.activeSelf));
        Assert.Contains("Audio-stonedoor", AudioSource.Played);
        Hold(host, "D", 1f);
        // With the door open, another second of walking takes the character past it.
        Assert.True(Role(1).transform.position.x > 6);
        Put(0, 10, 1);
        host.Wait(0.6f);
        Put(0, 12, 1);
        host.Wait(0.1f);
        Assert.Equal(("shimenClose", true), (State(door), door.transform.Find("leaf").gameObject.activeSelf));
    }

    [Fact]
    public void ASwitchableBlockLetsThroughWhileOnAndKillsWhoIsInsideWhenItTurnsSolid()
    {
        // The block listens to 6, which the dial at (12,4) sends with its default timing;
        // toggle_transparency 0.5 sets its alpha while passable.
        var host = Play(Level(("1018", 12, 4, "select_triggerid=6"), ("1014", 5, 1, "select_receiveid=6;toggle_transparency=0.5")));
        var block = At<InteractiveSquareSripts>(5, 1);
        Assert.True(block.GetComponent<Collider2D>().enabled);
        // Steps at most 100 frames until the dial makes the block passable; while it is, the
        // collider is off.
        for (int i = 0; i < 100 && !block.isTrigger; i++) host.Frames(1);
        Assert.False(block.GetComponent<Collider2D>().enabled);
        Assert.Equal(0.5f, block.GetComponentInChildren<SpriteRenderer>().color.a);
        Put(0, 5, 1);
        for (int i = 0; i < 100 && block.isTrigger; i++) host.Frames(1);
        // Two more frames after the block turns solid let its collider enable and the kill land.
        host.Frames(2);
        Assert.True(block.GetComponent<Collider2D>().enabled);
        Assert.False(Alive(0));
    }

    [Fact]
    public void AConveyorCarriesItsRiderUntilItIsSwitchedOn()
    {
        var host = Play(Level(("1015", 5, 1, "select_receiveid=7;toggle_bricktype=2;toggle_direction=-1"), ("1015", 6, 1, "select_receiveid=7;toggle_bricktype=2;toggle_direction=-1"),
            ("1015", 7, 1, "select_receiveid=7;toggle_bricktype=2;toggle_direction=-1"), ("1007", 12, 1, "select_triggerid=7")));
        // The rider stands at x 7 on three conveyor cells that run toward x less than 7.
        var c = Put(0, 7, 2);
        host.Wait(0.3f);
        // The conveyor pushes the rider through velocityDeltaOutSide, here (-2,0).
        Assert.Equal(new Vector2(-2, 0), c.mHContoller.velocityDeltaOutSide);
        Assert.True(c.transform.position.x < 6.6f);
        Put(1, 12, 1);
        host.Wait(0.1f);
        Assert.Equal(Vector2.zero, c.mHContoller.velocityDeltaOutSide);
        float x = c.transform.position.x;
        host.Wait(0.3f);
        Assert.Equal(x, c.transform.position.x, 3);
        // Once the lever sends 7, the push is zero, the rider stays put and the belt's animation
        // time scale is 0.
        Assert.Equal(0f, At<ConveyorPropSripts>(6, 1).hSkeletonAnimation.TimeScale);
    }

    [Fact]
    public void ACountdownGaugeCountsWhileOnThenSendsItsTrigger()
    {
        // The lever sends 8, which starts the gauge; the gauge counts from select_time 2 and sends
        // 9 to the door when it is done.
        var host = Play(Level(("1007", 3, 1, "select_triggerid=8"), ("1016", 8, 4, "select_receiveid=8;select_triggerid=9;select_time=2;choice_handle=0"), ("1013", 11, 1, "select_receiveid=9")));
        var gauge = At<SceneItemDigitalGauge>(8, 4);
        Assert.Equal("2", gauge.textMesh.text);
        Put(0, 3, 1);
        host.Wait(1.1f);
        // After about a second the display drops by one and the door is still closed.
        Assert.Equal("1", gauge.textMesh.text);
        Assert.False(Open(At<SingleReceiverDoorItem>(11, 1)));
        host.Wait(1f);
        Assert.Equal("0", gauge.textMesh.text);
        // At 0 the gauge turns gray and its trigger opens the door.
        Assert.Equal(Color.gray, gauge.srenderer.color);
        Assert.True(Open(At<SingleReceiverDoorItem>(11, 1)));
    }

    [Fact]
    public void ATimerDialSendsOffThenOnInTurnAndARestartTurnsItOff()
    {
        // The dial sends 10 with select_starttime 1 and select_endtime 2.
        var host = Play(Level(("1018", 8, 4, "select_triggerid=10;select_starttime=1;select_endtime=2"), ("1013", 11, 1, "select_receiveid=10")));
        var dial = At<SceneItemGaugeTrigger>(8, 4);
        var door = At<SingleReceiverDoorItem>(11, 1);
        int frames = 0;
        while (!Open(door) && frames++ < 100) host.Frames(1);
        Assert.Equal("1018_1", dial.spriteRenderer.sprite.name);
        frames = 0;
        while (Open(door) && frames++ < 200) host.Frames(1);
        // The door stays open for about 100 frames, and the range allows two frames either way.
        Assert.InRange(frames, 98, 102);
        frames = 0;
        while (!Open(door) && frames++ < 200) host.Frames(1);
        // It then stays closed for about 50 frames before opening again.
        Assert.InRange(frames, 48, 52);
        host.Execute("click " + Hud + "button_restart");
        // The restart closes the door straight away and turns the dial back to 1018_0.
        Assert.False(Open(door));
        Assert.Equal("1018_0", dial.spriteRenderer.sprite.name);
    }

    /// <summary>The editor places a palette item at the free cell nearest the view's centre; the view is moved
    /// there (the editor itself has no panning).</summary>
    static void PlaceAt(Host host, string id, int x, int y)
    {
        // The z of -10 is kept so that only the view's x and y change.
        Camera.main.transform.position = new Vector3(x, y, -10);
        host.Execute("click " + Palette + id);
    }

    /// <summary>
    /// A visible leaf means the door is shut.
    /// </summary>
    static bool Shut(SceneItemBase door) { return door.transform.Find("leaf").gameObject.activeSelf; }

    [Fact]
    public void AnIronDoorPlateBringsItsTwoDoorsAndPressedOpensTheLeftAndShutsTheRight()
    {
        var host = Edit(("1003", 6, 1, ""));
        host.Execute("click Canvas_EditMain/buttonType3");
        PlaceAt(host, "1209", 13, 2);
        // With the view at (13,2) the plate is not placed at all.
        Assert.Null(EditMesh.Instance.GetAllSceneItem().Find(i => i.ID == "1209"));
        PlaceAt(host, "1209", 6, 2);
        var plate = At<SceneItemIronDoorSwitch>(6, 2);
        Assert.Equal(("1207", "1208"), (At<SceneItemBase>(5, 2).ID, At<SceneItemBase>(7, 2).ID));
        // Placed at (6,2), the plate brings an iron door at (5,2) and a sub door at (7,2), and
        // records each door's cell under its id as x-y.
        Assert.Equal(new[] { "door1207:5-2", "door1208:7-2" }, plate.sceneItemInfos.metas.Select(m => m.tag + ":" + m.value));
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        var iron = At<SceneItemIronDoor>(5, 2);
        var sub = At<SceneItemSubIronDoor>(7, 2);
        // In play the iron door starts shut and the sub door open.
        Assert.Equal((true, false), (Shut(iron), Shut(sub)));
        Hold(host, "A", 2.6f);
        // Walking left from (14,1) for 2.6 seconds, the character stops at x 6.9.
        Assert.Equal(6.9f, Role(0).transform.position.x, 1);
        Put(0, 6, 2.05f);
        host.Wait(0.1f);
        // Standing on the plate swaps both doors and plays the iron-door sound; stepping off swaps
        // them back.
        Assert.Equal((false, true), (Shut(iron), Shut(sub)));
        Assert.Contains("Audio-irondoor", AudioSource.Played);
        Put(0, 10, 1);
        host.Wait(0.1f);
        Assert.Equal((true, false), (Shut(iron), Shut(sub)));
    }

    [Fact]
    public void IronDoorsStartShutAndOpenAndDeletingOneTakesItsGroup()
    {
        var host = Edit(("1209", 6, 2, "door1207=5-2;door1208=7-2"), ("1207", 5, 2, ""), ("1208", 7, 2, ""));
        var iron = At<SceneItemIronDoor>(5, 2);
        // Also in the editor, the iron door shows its closed state and the sub door its open
        // state.
        Assert.Equal(("ironDoorClose", "ironDoorOpen"), (State(iron), State(At<SceneItemSubIronDoor>(7, 2))));
        host.Execute("click EditRoot/EditMesh/1207");
        host.Execute("click Canvas_EditMain/buttonDelete");
        // Deleting any door of a group removes the whole group of three, plate included.
        Assert.DoesNotContain(EditMesh.Instance.GetAllSceneItem(), i => i.ID == "1207" || i.ID == "1208" || i.ID == "1209");
    }

    [Fact]
    public void ABallSocketBringsItsThreeDoorsWhichTheBallPushedInAndOutWorks()
    {
        var host = Edit(("1202", 10, 4, ""));
        host.Execute("click Canvas_EditMain/buttonType3");
        PlaceAt(host, "1203", 6, 1);
        var socket = At<SceneItemSwitchSocket>(6, 1);
        // The socket at (6,1) brings three doors: 1204 above it, 1205 two cells left and 1206 two
        // cells right, each recorded by cell.
        Assert.Equal(new[] { "door1204:6-2", "door1205:4-1", "door1206:8-1" }, socket.sceneItemInfos.metas.Select(m => m.tag + ":" + m.value));
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.6f);
        socket = At<SceneItemSwitchSocket>(6, 1);
        var doors = new SceneItemBase[] { At<SceneItemIronDoor>(6, 2), At<SceneItemIronDoor>(4, 1), At<SceneItemSubIronDoor>(8, 1) };
        Assert.Equal(new[] { true, true, false }, doors.Select(Shut));
        var ball = One<SceneItemSwitchBall>();
        // In play the ball falls from (10,4) to the floor at (10,1).
        Assert.Equal(new Vector3(10, 1), ball.transform.position);
        host.Execute("key A down");
        // Holding A walks the character left, pushing the ball into the socket; the loop steps up
        // to 150 frames until the first door opens.
        for (int i = 0; i < 150 && Shut(doors[0]); i++) host.Frames(1);
        Assert.Equal(new[] { false, false, true }, doors.Select(Shut));
        // With the ball in the socket all three doors flip and the socket shows 1203_1.
        Assert.Equal("1203_1", socket.GetComponent<SpriteRenderer>().sprite.name);
        for (int i = 0; i < 100 && !Shut(doors[0]); i++) host.Frames(1);
        host.Execute("key A up");
        Assert.Equal(new[] { true, true, false }, doors.Select(Shut));
        Assert.Equal("1203_0", socket.GetComponent<SpriteRenderer>().sprite.name);
        // Pushing on moves the ball out of the socket to the left, and the doors and the sprite go
        // back.
        Assert.True(ball.transform.position.x < 6);
    }

    [Fact]
    public void TheBallLeverDialAndSocketShowTheirOffSpriteInTheEditor()
    {
        Edit(("1202", 2, 4, ""), ("1007", 4, 1, ""), ("1018", 6, 1, ""), ("1203", 9, 1, ""));
        // In the editor these four items show their _0 sprite.
        Assert.Equal(new[] { "1202_0", "1007_0", "1018_0", "1203_0" }, new[] { At<SceneItemBase>(2, 4), At<SceneItemBase>(4, 1), At<SceneItemBase>(6, 1), At<SceneItemBase>(9, 1) }.Select(i => i.GetComponent<SpriteRenderer>().sprite.name));
    }

    [Fact]
    public void TheSwitchBallFallsInPlayWithItsWeightAndIsBackInPlaceAtARestart()
    {
        var host = Play(Level(("1202", 5, 4, "")));
        var ball = One<SceneItemSwitchBall>();
        var body = ball.rigidbodyball;
        // In play the ball is dynamic with gravity scale 1.3 and mass 1.
        Assert.Equal((RigidbodyType2D.Dynamic, 1.3f, 1f), (body.bodyType, body.gravityScale, body.mass));
        Assert.Equal(new Vector3(5, 1), ball.transform.position);
        ball.Switch(true);
        // Switching it on raises gravity scale to 15 and mass to 7 and shows 1202_1.
        Assert.Equal((15f, 7f, "1202_1"), (body.gravityScale, body.mass, ball.GetComponent<SpriteRenderer>().sprite.name));
        host.Execute("click " + Hud + "button_restart");
        Assert.Equal((RigidbodyType2D.Static, 1.3f, 1f), (body.bodyType, body.gravityScale, body.mass));
        // The restart puts the ball back at its placed cell (5,4) as a static body with its first
        // values, and it turns dynamic again within 1.5 seconds.
        Assert.Equal(new Vector3(5, 4), ball.transform.position);
        host.Wait(1.5f);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
    }

    [Fact]
    public void TheBlueStoneIsOnInTheEditorOnlyAndTheRedStoneAlwaysKills()
    {
        var host = Edit(("1023", 5, 1, ""), ("1024", 9, 1, ""));
        Assert.True(At<SceneItemSwitchBlueStone>(5, 1).content.activeSelf);
        Assert.True(At<SceneItemSwitchRedStone>(9, 1).content.activeSelf);
        host.Execute("click Canvas_EditMain/buttonTest");
        host.Wait(1.3f);
        // The blue stone's content is shown in the editor but hidden in play.
        Assert.False(At<SceneItemSwitchBlueStone>(5, 1).content.activeSelf);
        host.Execute("click " + Hud + "toggles_Content/role0");
        Put(0, 2, 1);
        Hold(host, "D", 2.5f);
        Assert.False(Alive(0));
        // Walking right from x 2, the character dies on reaching the red stone at x 9, stopping
        // between 8 and 8.2.
        Assert.InRange(Role(0).transform.position.x, 8, 8.2f);
    }

    [Fact]
    public void TheBreakableStoneStandsInPlayUntilSwitchedOn()
    {
        var host = Play(Level(("1025", 5, 1, "")));
        var stone = At<SceneItemBrokenStone>(5, 1);
        host.Execute("click " + Hud + "toggles_Content/role1");
        Hold(host, "D", 1.5f);
        // The closed stone stops character 1 at x 4.1, left of its cell.
        Assert.Equal(4.1f, Role(1).transform.position.x, 1);
        stone.Switch(true);
        Hold(host, "D", 1f);
        // Once switched on, the stone lets the character past x 6.
        Assert.True(Role(1).transform.position.x > 6);
        host.Execute("click " + Hud + "button_restart");
        // The restart brings the stone back.
        Assert.True(stone.gameObject.activeSelf);
    }
}
