/*
 * Builds small levels from scene items, plays them in Test status and checks how each item acts on
 * the two characters. Level adds the floor and the start item to the test's items. Play packs the
 * level into MessageData bytes, hands it to GameCenter, sets Test status and loads EditScene.
 * Tests then drive input through Host commands, fetch items by their cell through EditMesh, and
 * poll with Until, which counts each frame as 0.02 s. The Editor, Place and Test helpers near the
 * end instead sign in, save a level, open it from My levels, place items by palette clicks and
 * drags, and press the test button. Every test boots its own host.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scene items, part 2 (enemies, hazards, movers, pickups, one-way bricks): each placed in a level (a floor
/// at y 0 over x 0..19, the start at (1,1): the characters stand at (0,1) and (1,1)), played in Test status and met
/// by a character walking, jumping or falling into it; a few set up in the editor from the start.</summary>
public class ItemTests2
{
    static CharacterManager Manager { get { return CharacterManager.Instance; } }

    /// <summary>An item of a level: its id, cell and parameters ("key=value;key=value").</summary>
    static SceneItemInfo It(string id, int x, int y, string metas = "")
    {
        // Splits on ';', drops empty pieces and splits each piece on '='. For example
        // "toggle_speed=1;slider_move=1" gives two MetaValue pairs, and the default "" gives an
        // empty list. Each non-empty piece must contain '=', or indexing [1] throws.
        var list = metas.Split(';').Where(m => m.Length > 0).Select(m => new MetaValue(m.Split('=')[0], m.Split('=')[1])).ToList();
        return new SceneItemInfo { id = id, pos = new Position2(x, y), metas = list };
    }

    static EditSceneInfo Level(params SceneItemInfo[] items)
    {
        var info = new EditSceneInfo();
        // Gives the level its name meta; the level content comes only from the items below.
        info.PutMetaValue("set_name", "物件");
        for (int x = 0; x < 20; x++) info.items.Add(It("1003", x, 0));
        info.items.Add(It("1001", 1, 1));
        // Test items go in last, after the floor and the start item, so tests may place items next
        // to or on top of them.
        info.items.AddRange(items);
        return info;
    }

    /// <summary>Hands the level to the edit scene in Test status, as the editor's test button does, and waits until
    /// the characters stand at the start.</summary>
    static Host Play(params SceneItemInfo[] items)
    {
        var host = World.Boot();
        // A short wait after boot, before the scene info is put into GameCenter.
        host.Wait(0.1f);
        var m = new MessageData();
        m.AddObject(Level(items));
        // The level reaches GameCenter as serialized bytes, the same form the editor's test button
        // hands over.
        GameCenter.Instance.PutSceneInfo(m.ToDataBytes());
        // The status is set before the load is requested, so it is already Test when EditScene
        // starts.
        GameCenter.Instance.GameStatus = GameStatus.Test;
        GameCenter.Instance.LoadSceneAsync("EditScene");
        // One frame lets the load begin. The 1.3 s wait then lets the characters drop onto the
        // start, so every test begins with both standing still.
        host.Frames(1);
        host.Wait(1.3f);
        return host;
    }

    static CharacterBase Role(int i)
    {
        // Index 0 and 1 are the two characters. First throws InvalidOperationException if no
        // character has the index.
        return Engine.SceneObjects().Select(o => o.GetComponent<CharacterBase>()).First(c => c != null && Manager.GetPlayerIndex(c) == i);
    }

    /// <summary>
    /// Looks up the item in the cell; GetComponent returns null if that item has no T.
    /// </summary>
    static T Item<T>(int x, int y) where T : Component { return EditMesh.Instance.GetSceneItemOne(new Vector2(x, y)).GetComponent<T>(); }

    /// <summary>
    /// Reads the Spine animation on track 0 as text, which the tests compare with names such as
    /// "fish_idle".
    /// </summary>
    static string Clip(Component item) { return item.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).ToString(); }

    /// <summary>
    /// A character counts as dead when its GameObject is inactive.
    /// </summary>
    static bool Dead(int i) { return !Role(i).gameObject.activeSelf; }

    static void Hold(Host host, string key, float seconds)
    {
        // Press and release are separate commands with a wait between, so the key stays held for
        // that many seconds of play.
        host.Execute("key " + key + " down");
        host.Wait(seconds);
        host.Execute("key " + key + " up");
    }

    /// <summary>Puts a character somewhere (as if it had jumped there) and lets it fall or stand.</summary>
    static void Drop(Host host, int i, float x, float y, float seconds = 0.5f)
    {
        // Only the position is set; the character then falls under its own physics during the
        // wait.
        Role(i).transform.position = new Vector3(x, y);
        host.Wait(seconds);
    }

    /// <summary>
    /// Degrees in (-180, 180]. For example, a vector (0, -2) gives -90.
    /// </summary>
    static float Angle(Vector2 v) { return (float)(System.Math.Atan2(v.y, v.x) * 180 / System.Math.PI); }

    static void Tap(Host host, string key)
    {
        host.Execute("key " + key + " down");
        // Down and up in the same step, so the key is pressed once without being held.
        host.Execute("key " + key + " up");
    }

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    static void Until(Host host, System.Func<bool> condition, float seconds = 5f)
    {
        // At the default 5 s this runs at most 250 frames and stops as soon as the condition
        // holds. The condition is asserted once more afterwards, so a timeout fails the test.
        for (int i = 0; i < seconds / 0.02f && !condition(); i++) host.Frames(1);
        Assert.True(condition());
    }

    [Fact]
    public void CorpseFlowerGetsReadyBitesAndKills()
    {
        var host = Play(It("1308", 8, 1));
        var flower = Item<SceneItemCorpseFlower>(8, 1);
        // After E, holding D walks character 1 to the right, as the later checks on Role(1) show.
        Tap(host, "E");
        host.Execute("key D down");
        // The flower first shows "attack-begin", then enters Attack with the "attack_attack" clip.
        Until(host, () => Clip(flower) == "attack-begin");
        Until(host, () => flower.FlowerState == SceneItemCorpseFlower.CorpseFlowerState.Attack);
        Assert.Equal("attack_attack", Clip(flower));
        Until(host, () => Dead(1));
        host.Execute("key D up");
        // Once character 1 dies, control is with character 0.
        Assert.Same(Role(0), Manager.currentPlayer);
        host.Wait(1f);
        Assert.Equal(SceneItemCorpseFlower.CorpseFlowerState.Idle, flower.FlowerState);
    }

    [Fact]
    public void ABombStunsTheCorpseFlowerAndAStompTramplesIt()
    {
        var host = Play(It("1308", 8, 1));
        var flower = Item<SceneItemCorpseFlower>(8, 1);
        // The bomb reaction is called directly instead of being set off by a bomb.
        flower.OnBombTrigger();
        // A drop from 3.5 onto the stunned flower leaves character 0 alive and moves the flower to
        // Trample1. Two seconds later it is in Trample2, and 0.5 s after that its attack collider
        // is off.
        Drop(host, 0, 8, 3.5f, 0.6f);
        Assert.False(Dead(0));
        Assert.Equal(SceneItemCorpseFlower.CorpseFlowerState.Trample1, flower.FlowerState);
        host.Wait(2f);
        Assert.Equal(SceneItemCorpseFlower.CorpseFlowerState.Trample2, flower.FlowerState);
        host.Wait(0.5f);
        Assert.False(flower.attackCollider.GetComponent<Collider2D>().enabled);
        Assert.False(Dead(0));
    }

    [Fact]
    public void WalkingOffAStepIntoTheStunnedFlowerIsNoStomp()
    {
        // Cells (5,1) and (6,1) form a step one cell high. Character 0 walks off its right end
        // toward the flower at x 8.
        var host = Play(It("1003", 5, 1), It("1003", 6, 1), It("1308", 8, 1));
        var flower = Item<SceneItemCorpseFlower>(8, 1);
        flower.OnBombTrigger();
        Drop(host, 0, 5, 2, 0.1f);
        Hold(host, "D", 1f);
        // Reaching the flower sideways leaves it in Muddle rather than a Trample state.
        Assert.Equal(SceneItemCorpseFlower.CorpseFlowerState.Muddle, flower.FlowerState);
    }

    [Fact]
    public void OctopusTurnsAtLedgesAndCarriesARider()
    {
        // The octopus starts on a ledge over cells 5..8 at height 2.
        var host = Play(It("1003", 5, 2), It("1003", 6, 2), It("1003", 7, 2), It("1003", 8, 2), It("1301", 7, 3));
        var octopus = Item<ItemOctopus>(7, 3);
        float min = 99, max = 0;
        // 400 frames are 8 s at 0.02 s a frame, enough to see both turns.
        for (int i = 0; i < 400; i++)
        {
            host.Frames(1);
            min = Mathf.Min(min, octopus.transform.position.x);
            max = Mathf.Max(max, octopus.transform.position.x);
        }
        // The turns come about half a cell past the end cells: near 4.5 and 8.5 for cells 5 and 8.
        // The height stays 3, so the octopus never walks off the ledge.
        Assert.InRange(min, 4.3f, 4.7f);
        Assert.InRange(max, 8.3f, 8.7f);
        Assert.Equal(3f, octopus.transform.position.y, 1);
        Drop(host, 0, octopus.transform.position.x, 4.5f);
        // Landing on the octopus makes it the rider's parent.
        Assert.Same(octopus.transform, Role(0).transform.parent);
        float dx = Role(0).transform.position.x - octopus.transform.position.x;
        host.Wait(1f);
        // The rider's x offset from the octopus is unchanged after a second of walking, to two
        // decimals, so it rides along and is not killed.
        Assert.Equal(dx, Role(0).transform.position.x - octopus.transform.position.x, 2);
        Assert.False(Dead(0));
    }

    [Fact]
    public void OctopusKillsWhomItTouchesAndTurnsAway()
    {
        var host = Play(It("1301", 6, 1));
        var octopus = Item<ItemOctopus>(6, 1);
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => Dead(1));
        host.Execute("key D up");
        float x = octopus.transform.position.x;
        host.Wait(0.5f);
        // After the kill the octopus moves toward larger x, away from the side character 1 came
        // from.
        Assert.True(octopus.transform.position.x > x);
    }

    [Fact]
    public void OctopusTurnsWhereNothingIsBelow()
    {
        // The ledge lies over cells 21..23, past the floor's end at 19, so nothing is below it on
        // either side.
        var host = Play(It("1003", 21, 5), It("1003", 22, 5), It("1003", 23, 5), It("1301", 22, 6));
        // The octopus is found by type, since it may have left its starting cell.
        var octopus = EditMesh.Instance.GetAllSceneItem().OfType<ItemOctopus>().Single();
        host.Wait(8f);
        // After 8 s it is still at height 6 and within about half a cell of the ledge.
        Assert.Equal(6f, octopus.transform.position.y, 1);
        Assert.InRange(octopus.transform.position.x, 20.4f, 23.6f);
    }

    [Fact]
    public void NoticeBoardShowsItsTextToACharacterAtItAndClosesWhenItLeaves()
    {
        // The text to show comes from the input_noticeboard meta of the item.
        var host = Play(It("1302", 4, 1, "input_noticeboard=小心前面"));
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => World.Find("Canvas_Tips/dialog").activeSelf);
        Assert.Equal("小心前面", World.Text("Canvas_Tips/dialog/textMessage"));
        // With D still held, the character walks past the board and the dialog closes.
        Until(host, () => !World.Find("Canvas_Tips/dialog").activeSelf);
    }

    [Fact]
    public void ArrowTowerShootsItsBurstEveryTwoSecondsAtSpeedEightOnItsOpenSide()
    {
        // The brick at (9,1) sits right of the tower. slider_count=2 sets two arrows per burst.
        var host = Play(It("1309", 8, 1, "toggle_direction=0;slider_count=2"), It("1003", 9, 1));
        System.Func<arrow1309[]> arrows = () => Engine.SceneObjects().Select(o => o.GetComponent<arrow1309>()).Where(a => a != null && a.gameObject.activeSelf).ToArray();
        Until(host, () => arrows().Length == 1, 3f);
        float start = Time.time;
        var first = arrows()[0];
        // The first arrow appears half a cell left of the tower, at height 1.3.
        Assert.Equal(new Vector3(7.5f, 1.3f), first.transform.position);
        host.Wait(0.2f);
        Assert.Equal(2, arrows().Length);
        // At speed 8, after 0.2 s it is at 7.5 - 1.6 = 5.9. The second arrow of the burst is out
        // by then, and every arrow is left of x 8.
        Assert.Equal(7.5f - 8 * 0.2f, first.transform.position.x, 1);
        Assert.All(arrows(), a => Assert.True(a.transform.position.x < 8));
        Until(host, () => Dead(1), 1f);
        Until(host, () => arrows().Length == 3, 2f);
        // The third arrow, the start of the next burst, comes 2 s after the first.
        Assert.Equal(2f, Time.time - start, 2);
    }

    [Fact]
    public void ArrowsStopAtABrick()
    {
        // toggle_direction=-1 and a brick at (5,1) between the tower and the characters.
        var host = Play(It("1309", 8, 1, "toggle_direction=-1"), It("1003", 5, 1));
        host.Wait(2.7f);
        var arrow = Engine.SceneObjects().Select(o => o.GetComponent<arrow1309>()).Single(a => a != null);
        // After 2.7 s the only arrow is inactive and still right of the brick, and neither
        // character was hit.
        Assert.False(arrow.gameObject.activeSelf);
        Assert.True(arrow.transform.position.x > 5);
        Assert.False(Dead(0) || Dead(1));
    }

    [Fact]
    public void SpikedBallRingTurnsItsThreeBallsAndKills()
    {
        var host = Play(It("1303", 3, 1, "toggle_speed=2"));
        var ring = Item<MaoQiuItem>(3, 1);
        var balls = ring.root.GetComponentsInChildren<SceneItemCollider>();
        Assert.Equal(3, balls.Length);
        // Each ball lies between 0.5 and 2.01 from the ring's centre. The Center object is hidden
        // in play.
        Assert.All(balls, b => Assert.InRange(Vector2.Distance(b.transform.position, ring.transform.position), 0.5f, 2.01f));
        Assert.False(ring.Center.activeSelf);
        float angle = ring.root.eulerAngles.z;
        host.Frames(1);
        // One frame at toggle_speed 2 turns the root by -20 × 0.02 = -0.4 degrees. Repeat wraps
        // the value, so 0 becomes 359.6.
        Assert.Equal(Mathf.Repeat(angle - 20 * 0.02f, 360), ring.root.eulerAngles.z, 2);
        Until(host, () => Dead(1));
    }

    [Fact]
    public void MovingPlatformRisesByDefaultTurnsBackAfterItsRangeAndCarriesItsRider()
    {
        // toggle_speed=1 and slider_move=1, with no direction set; the test expects a rise of one
        // cell.
        var host = Play(It("1304", 5, 2, "toggle_speed=1;slider_move=1"));
        var platform = Item<PlatformItem>(5, 2);
        // Character 0 lands on the platform from 3.5 and becomes its child.
        Drop(host, 0, 5, 3.5f, 0.3f);
        Assert.Same(platform.transform, Role(0).transform.parent);
        float top = 0, low = 9;
        // 150 frames (3 s) cover the trip up to 3 and back to 2. The rider stays 0.7 above the
        // platform on every frame.
        for (int i = 0; i < 150; i++)
        {
            host.Frames(1);
            top = Mathf.Max(top, platform.transform.position.y);
            low = Mathf.Min(low, platform.transform.position.y);
            Assert.Equal(platform.transform.position.y + 0.7f, Role(0).transform.position.y, 1);
        }
        Assert.InRange(top, 3f, 3.05f);
        Assert.InRange(low, 1.95f, 2.1f);
    }

    [Fact]
    public void MovingPlatformTurnsBackWhereItMeetsABrick()
    {
        // The side platform (toggle_direction=3) meets a brick at (8,2). The rising one at (12,2)
        // meets a brick at (12,4). Both have range 4.
        var host = Play(It("1304", 5, 2, "toggle_direction=3;toggle_speed=1;slider_move=4"), It("1003", 8, 2), It("1304", 12, 2, "toggle_speed=1;slider_move=4"), It("1003", 12, 4));
        var side = Item<PlatformItem>(5, 2).transform;
        var up = Item<PlatformItem>(12, 2).transform;
        float right = 0, top = 0;
        for (int i = 0; i < 200; i++)
        {
            host.Frames(1);
            right = Mathf.Max(right, side.position.x);
            top = Mathf.Max(top, up.position.y);
        }
        // The side platform turns near x 7, one cell before the brick, and the rising one near
        // 3.35 instead of travelling its full range. After 4 s both are back below those points,
        // each still with one child.
        Assert.InRange(right, 6.9f, 7f);
        Assert.InRange(top, 3.3f, 3.4f);
        Assert.True(side.position.x < 6.5f && up.position.y < 3);
        Assert.Equal((1, 1), (side.childCount, up.childCount));
    }

    [Fact]
    public void TheLastCheckpointTouchedRevivesTheDead()
    {
        // Checkpoints at x 4 and 7, and a kill item at x 10 in the characters' path.
        var host = Play(It("1305", 4, 1), It("1305", 7, 1), It("1316", 10, 1));
        var first = Item<ReBirthItem>(4, 1);
        var second = Item<ReBirthItem>(7, 1);
        Tap(host, "E");
        host.Execute("key D down");
        // Touching the first checkpoint activates it and plays the resurgence sound.
        Until(host, () => first.IsAcitve);
        Assert.Contains("Audio-resurgence-sound", AudioSource.Played);
        Until(host, () => second.IsAcitve);
        // Activating the second turns the first off.
        Assert.False(first.IsAcitve);
        Until(host, () => Role(1).transform.position.x > 9);
        // The character passes x 9, dies at the kill item and reappears before x 8.
        Until(host, () => Role(1).transform.position.x < 8);
        host.Execute("key D up");
        Assert.False(Dead(1));
        // It is alive near x 7, the last checkpoint touched, and is still the current player.
        Assert.InRange(Role(1).transform.position.x, 6.9f, 7.2f);
        Assert.Same(Role(1), Manager.currentPlayer);
    }

    [Fact]
    public void KillZoneKillsACharacterEnteringIt()
    {
        var host = Play(It("1316", 4, 1));
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => Dead(1));
        // After the death, control is with character 0.
        Assert.Same(Role(0), Manager.currentPlayer);
    }

    [Fact]
    public void ThornsKillACharacterTouchingThem()
    {
        var host = Play(It("1315", 4, 1));
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => Dead(1));
    }

    [Fact]
    public void RotatingLogTurnsAtThirtyDegreesASecondTimesItsSpeed()
    {
        // toggle_speed=2 with toggle_direction=-1: after 1 s the angle has grown by 30 × 2 = 60
        // degrees.
        var host = Play(It("1306", 10, 4, "toggle_speed=2;toggle_direction=-1"));
        var log = Item<RotateWoodItem>(10, 4);
        float angle = log.rotateObj.transform.eulerAngles.z;
        host.Wait(1f);
        Assert.Equal(Mathf.Repeat(angle + 60, 360), log.rotateObj.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void WindmillTurnsItsRotorsOppositeWaysTheSmallOneAtHalfSpeed()
    {
        // toggle_speed=60 with toggle_direction=1: in 1 s rotor 0 turns by -30 and rotor 1 by +60.
        var host = Play(It("1307", 10, 4, "toggle_speed=60;toggle_direction=1"));
        var rotors = Item<WhellItem>(10, 4).rotateItems;
        float a = rotors[0].transform.eulerAngles.z, b = rotors[1].transform.eulerAngles.z;
        host.Wait(1f);
        Assert.Equal(Mathf.Repeat(a - 30, 360), rotors[0].transform.eulerAngles.z, 1);
        Assert.Equal(Mathf.Repeat(b + 60, 360), rotors[1].transform.eulerAngles.z, 1);
    }

    [Fact]
    public void FerrisWheelOrbitsItsPlanksWhileOffAndAPlankCarriesWhoLandsOnIt()
    {
        // Two planks at 30 degrees a second; select_receiveid=5 is the id the cast trigger below
        // uses.
        var host = Play(It("1310", 10, 4, "select_number=2;select_speed=30;select_receiveid=5"));
        var wheel = Item<WhirligigProp>(10, 4);
        var planks = wheel.root.GetComponentsInChildren<LuaUIItem>().Select(p => p.GetItem("1").transform).ToArray();
        Assert.Equal(2, planks.Length);
        Vector2 centre = wheel.transform.position;
        // Each plank hangs at distance 2 from the wheel's centre.
        Assert.All(planks, p => Assert.Equal(2f, Vector2.Distance(p.position, centre), 2));
        float before = Angle((Vector2)planks[0].position - centre);
        host.Wait(1f);
        // With no choice_direction, the angle drops 30 degrees in one second, compared to whole
        // degrees.
        Assert.Equal(before - 30, Angle((Vector2)planks[0].position - centre), 0);
        // The plank's line starts at the wheel's centre.
        Assert.Equal((Vector3)centre, planks[0].GetComponent<LineRenderer>().points[0]);
        // Picks the level plank: Repeat(z + 180, 360) - 180 maps 359.5 to -0.5, which is within 1
        // of 0.
        var low = planks.First(p => Mathf.Abs(Mathf.Repeat(p.eulerAngles.z + 180, 360) - 180) < 1);
        Drop(host, 0, low.position.x, low.position.y + 1.5f, 0.3f);
        // The rider lands on the plank, is parented to the plank's parent, and the plank's
        // collider is solid.
        Assert.Same(low.parent, Role(0).transform.parent);
        Assert.False(low.GetComponent<Collider2D>().isTrigger);
        // A cast trigger on id 5, matching select_receiveid, stops the wheel. The plank keeps its
        // position for 0.5 s while the rider stays 0.65 above it.
        EditMesh.Instance.SendCastTrigger(5, true);
        Vector3 at = low.position;
        host.Wait(0.5f);
        Assert.Equal(at, low.position);
        Assert.Equal(low.position.y + 0.65f, Role(0).transform.position.y, 1);
    }

    [Fact]
    public void FerrisWheelOfThreeOrFourLevelsItsPlanksAndTurnsTheSetWay()
    {
        // Each count boots its own host and level.
        foreach (int count in new[] { 3, 4 })
        {
            var host = Play(It("1310", 10, 4, "select_number=" + count + ";select_speed=30;choice_direction=1"));
            var planks = Item<WhirligigProp>(10, 4).root.GetComponentsInChildren<LuaUIItem>().Select(p => p.GetItem("1").transform).ToArray();
            Assert.Equal(count, planks.Length);
            // Every plank stands level, within one degree of 0.
            Assert.All(planks, p => Assert.Equal(0f, Mathf.Repeat(p.eulerAngles.z + 180, 360) - 180, 1));
            float before = Angle((Vector2)planks[0].position - new Vector2(10, 4));
            host.Wait(1f);
            // choice_direction=1 turns the wheel the other way: +30 degrees in one second.
            Assert.Equal(before + 30, Angle((Vector2)planks[0].position - new Vector2(10, 4)), 0);
        }
    }

    [Fact]
    public void StretchBlocksCloseOnTheirCellAndOpenAgain()
    {
        var host = Play(It("1311", 10, 1));
        var blocks = Item<SretchBlockItem>(10, 1);
        // Two blocks on each side; index 1 is the one checked.
        Assert.Equal(2, blocks.leftBlocks.Count);
        // Character 1 is put into the item's cell with no wait.
        Drop(host, 1, 10, 1.5f, 0f);
        Until(host, () => Dead(1), 4f);
        // When the character dies, left block 1 is within one cell of the centre, so the blocks
        // have closed. Later right block 1 moves back past local x 1.99, so they open again.
        Assert.True(Mathf.Abs(blocks.leftBlocks[1].transform.localPosition.x) < 1);
        Until(host, () => blocks.rightBlocks[1].transform.localPosition.x > 1.99f, 4f);
    }

    [Fact]
    public void OneWayBrickHoldsWhoFallsOnItAndLetsThroughOnlyFromItsOpenSide()
    {
        // A brick at (5,1) with toggle_bricktype=2 in the walkway, and a default brick at (12,2).
        var host = Play(It("1312", 5, 1, "toggle_bricktype=2"), It("1312", 12, 2));
        Drop(host, 0, 12, 4f);
        // Falling from 4 onto the brick at (12,2), character 0 stands at height 3.
        Assert.Equal(3f, Role(0).transform.position.y, 1);
        Tap(host, "E");
        Hold(host, "D", 2f);
        // Walking right, character 1 is stopped between x 4 and 4.2, just before the brick at 5.
        Assert.InRange(Role(1).transform.position.x, 4f, 4.2f);
        Drop(host, 1, 7, 1f, 0.3f);
        Hold(host, "A", 1.5f);
        // Put right of the brick at 7 and walking left, it passes through to below x 4.
        Assert.True(Role(1).transform.position.x < 4);
    }

    [Fact]
    public void LayeredOneWayBrickMovesWhoPassesToLayerThirteenUntilItLeaves()
    {
        var host = Play(It("1313", 5, 1, "choice_bricktype=2"));
        Tap(host, "E");
        Hold(host, "D", 2f);
        Assert.InRange(Role(1).transform.position.x, 4f, 4.2f);
        // Blocked from the left, the character keeps layer 11.
        Assert.Equal(11, Role(1).gameObject.layer);
        // Two passes from the right show the layer switch happens each time.
        for (int pass = 0; pass < 2; pass++)
        {
            Drop(host, 1, 7, 1f, 0.3f);
            host.Execute("key A down");
            // While passing, the character is on layer 13. Once it is left of 3.6 it is back on
            // 11.
            Until(host, () => Role(1).gameObject.layer == 13);
            Until(host, () => Role(1).transform.position.x < 3.6f);
            host.Execute("key A up");
            Assert.Equal(11, Role(1).gameObject.layer);
        }
        Hold(host, "D", 1f);
        // From the left the brick still blocks after the passes.
        Assert.InRange(Role(1).transform.position.x, 4f, 4.2f);
    }

    [Fact]
    public void SolidSidedOneWayBrickTurnsSolidUnderAFallingBodyAndOpensWhenItLeaves()
    {
        var host = Play(It("1314", 6, 2));
        // The box collider named diamondsBoxCollider2D is a trigger before anyone lands.
        var box = Item<ThroughSquareProp>(6, 2).GetComponentsInChildren<BoxCollider2D>().Single(b => b.name == "diamondsBoxCollider2D");
        Assert.True(box.isTrigger);
        Drop(host, 0, 6, 4f);
        // A character falling from 4 stands at 3 on the brick at (6,2), and the box turns solid
        // under it.
        Assert.Equal(3f, Role(0).transform.position.y, 1);
        Assert.False(box.isTrigger);
        Hold(host, "D", 0.6f);
        // Walking off for 0.6 s turns the box back into a trigger within a second.
        Until(host, () => box.isTrigger, 1f);
    }

    [Fact]
    public void SkillPotionGivesOneMoreUseAndGoes()
    {
        var host = Play(It("1317", 4, 1));
        Tap(host, "E");
        host.Execute("key D down");
        // Touching the potion sets the use count to 1000. The potion is hidden and the Award sound
        // played.
        Until(host, () => Role(1).mSkillUseCount == 1000);
        Assert.False(Item<SkillPotionItem>(4, 1).gameObject.activeSelf);
        Assert.Contains("Audio-Award", AudioSource.Played);
        host.Execute("key D up");
        host.Execute("click UIControlWindow/button_skill");
        // Pressing the skill button spends one use: 1000 becomes 999.
        Assert.Equal(999, Role(1).mSkillUseCount);
    }

    [Fact]
    public void TimeBonusTakesTenSecondsOffTheClockButNotBelowZero()
    {
        var host = Play(It("1318", 4, 1), It("1318", 8, 1));
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => !Item<TimeItem>(4, 1).gameObject.activeSelf);
        host.Execute("key D up");
        // The bonus is taken only a second or so into play, so taking 10 s off leaves the clock at
        // 0 and not below. The effect object is shown.
        Assert.Equal(0f, InitGame.Instance.gameTime, 1);
        Assert.True(World.Find("UIControlWindow/effect").activeSelf);
        host.Wait(12f);
        // After 12 s the clock text reads "00:12".
        Assert.Equal("00:12", World.Text("UIControlWindow/text_time"));
        host.Execute("key D down");
        Until(host, () => !Item<TimeItem>(8, 1).gameObject.activeSelf, 3f);
        host.Frames(1);
        // The second bonus is taken at about 12 s plus the walk to x 8, minus 10: about 3 to 4.5.
        Assert.InRange(InitGame.Instance.gameTime, 3f, 4.5f);
    }

    [Fact]
    public void WaterJetLiftsToItsTopWhereGravityEasesUntilItLeavesAndIsCutByGroundAbove()
    {
        var host = Play(It("1319", 4, 1), It("1319", 12, 1), It("1003", 12, 3));
        // The brick at (12,3) cuts the jet at (12,1) to 1.5 cells, scaled by 0.49. The jet at 4
        // has its full 3 cells: 3 × 0.49.
        Assert.Equal(1.5f * 0.49f, Item<WaterItem>(12, 1).water.transform.localScale.y, 2);
        Assert.Equal(3 * 0.49f, Item<WaterItem>(4, 1).water.transform.localScale.y, 2);
        Tap(host, "E");
        // 3.69 is character 1's gravity scale outside a jet.
        Assert.Equal(3.69f, Role(1).GetComponent<Rigidbody2D>().gravityScale);
        host.Execute("key D down");
        Until(host, () => Role(1).transform.position.y > 2.5f);
        host.Execute("key D up");
        // Lifted above 2.5 in the jet at x 4, the character reaches gravity 1 while still near x
        // 4. Gravity later returns to 3.69 within five seconds.
        Until(host, () => Role(1).GetComponent<Rigidbody2D>().gravityScale == 1);
        Assert.Equal(4f, Role(1).transform.position.x, 0);
        Until(host, () => Role(1).GetComponent<Rigidbody2D>().gravityScale == 3.69f);
    }

    [Fact]
    public void SwingSeatTurnsDynamicInPlayAndBearsARider()
    {
        var host = Play(It("1320", 8, 3));
        var seat = Item<SwingItem>(8, 3).physicss[0];
        // In play the seat's body is Dynamic.
        Assert.Equal(RigidbodyType2D.Dynamic, seat.bodyType);
        Drop(host, 0, 8, 4.5f);
        // A rider dropped from 4.5 rests 0.6 above the seat.
        Assert.Equal(seat.transform.position.y + 0.6f, Role(0).transform.position.y, 1);
    }

    [Fact]
    public void SignpostPointsAtTheSetAngle()
    {
        var host = Play(It("1321", 8, 1, "scrollbar_starttime=45"));
        // scrollbar_starttime=45 turns the post to z 315, which is -45 wrapped into 0..360.
        Assert.Equal(315f, World.Find("EditRoot/EditMesh/1321/suidepostTransform").transform.eulerAngles.z, 1);
    }

    [Fact]
    public void FishIsHitByALandingShowsAgainWhenLeftAndIdlesAfterOtherTouches()
    {
        var host = Play(It("1322", 6, 1));
        // The fish is found by its scene path under EditMesh.
        var fish = World.Find("EditRoot/EditMesh/1322").GetComponent<FishBomb>();
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => Role(1).transform.position.x > 5);
        host.Execute("key D up");
        host.Wait(0.6f);
        // Walking into the fish from the side leaves it on "fish_idle".
        Assert.Equal("fish_idle", Clip(fish));
        Drop(host, 0, 6, 2.55f);
        // Landing on it from 2.55 plays "fish_hit". Stepping off plays "fish_appear", then
        // "fish_idle" again after 0.5 s.
        Assert.Equal("fish_hit", Clip(fish));
        Hold(host, "A", 0.2f);
        Assert.Equal("fish_appear", Clip(fish));
        host.Wait(0.5f);
        Assert.Equal("fish_idle", Clip(fish));
    }

    const string Palette = "Canvas_EditMain/UIEditBar/";

    /// <summary>Signs in with a saved level (the floor and the start) and opens it in the editor from My levels.</summary>
    static Host Editor()
    {
        var host = World.SignIn();
        // The level has only the floor and the start, saved under "items".
        ChartManager.Instance.SaveScene("items", Level());
        host.Execute("click Canvas_newMain/UIPanelBaseBar/buttonMyLevels");
        host.Wait(0.1f);
        // Clicks the edit button of the first entry in the My levels list, so the saved level is
        // expected to be that entry.
        host.Execute("click " + PathOf(World.Find("Canvas_newMain/UIPanelEdit/Center1/unLoadList/scrollRect/content").GetComponentInChildren<XUIUnloadItem>().transform.Find("buttonEdit").gameObject));
        host.Wait(0.2f);
        return host;
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        // Walks up the parents to build "root/child/…/name", the form the click command takes.
        for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>Places an item from the palette (its type button and subtype tab) and drags it to the cell.</summary>
    static SceneItemBase Place(Host host, int type, int sub, string id, int x, int y)
    {
        host.Execute("click Canvas_EditMain/buttonType" + type);
        host.Execute("click " + Palette + "toggleRoot/sub" + sub);
        // One frame after switching tabs, before the list entry is clicked.
        host.Frames(1);
        host.Execute("click " + Palette + "list/scrollRect/content/" + id);
        var item = SceneEditController.Instance.selectItem;
        // Drags by the offset from where the new item sits to the target cell. For example, from
        // (3,5) to (8,1) the drag is 5 and -4.
        host.Execute("drag EditRoot/EditMesh/" + id + " " + (x - item.mScenePos.x) + " " + (y - item.mScenePos.y));
        Assert.Same(item, EditMesh.Instance.GetSceneItemOne(new Vector2(x, y)));
        return item;
    }

    static void Test(Host host)
    {
        host.Execute("click Canvas_EditMain/buttonTest");
        // 1.5 s for the test scene to start, then the status is checked.
        host.Wait(1.5f);
        Assert.Equal(GameStatus.Test, GameCenter.Instance.GameStatus);
    }

    [Fact]
    public void EditorPlacesACorpseFlowerTurnedRightAndItBitesInTheTest()
    {
        var host = Editor();
        // Palette type 4, tab 0.
        Place(host, 4, 0, "1308", 8, 1);
        host.Execute("click Canvas_EditMain/buttonProperty");
        host.Frames(1);
        var toggle = World.Find("UIDynamicWindow/root").GetComponentInChildren<UIDynamicToggle>();
        // Both choices are clones named alike, so a path names only the first: the second is switched on as a click does.
        toggle.m_Toggles[1].isOn = true;
        // Clicks the first button in the property window to apply the choice.
        host.Execute("click " + PathOf(World.Find("UIDynamicWindow/root").GetComponentInChildren<UnityEngine.UI.Button>().gameObject));
        Test(host);
        var flower = Item<SceneItemCorpseFlower>(8, 1);
        // The chosen side shows as a 180 degree turn about y. A character walking at the flower
        // from the left still dies.
        Assert.Equal(180f, flower.transform.eulerAngles.y, 1);
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => Dead(1));
    }

    [Fact]
    public void EditorPlacesASkillPotionThatTheTestRunHandsOut()
    {
        var host = Editor();
        // Palette type 3, tab 0.
        Place(host, 3, 0, "1317", 4, 1);
        Test(host);
        Tap(host, "E");
        host.Execute("key D down");
        Until(host, () => Role(1).mSkillUseCount == 1000);
        Assert.False(Item<SkillPotionItem>(4, 1).gameObject.activeSelf);
    }

    [Fact]
    public void EditorShowsTheRingAndSwingAtRestAndTheTestRunMovesThem()
    {
        var host = Editor();
        var swing = (SwingItem)Place(host, 2, 0, "1320", 5, 4);
        // The ring comes from palette type 4, tab 1.
        var ring = (MaoQiuItem)Place(host, 4, 1, "1303", 10, 4);
        var balls = ring.root.GetComponentsInChildren<SceneItemCollider>();
        // Placed in the editor, the ring has two balls at distance 2 from its centre.
        Assert.Equal(2, balls.Length);
        Assert.All(balls, b => Assert.Equal(2f, Vector2.Distance(b.transform.position, ring.transform.position), 2));
        host.Wait(0.5f);
        Assert.Equal(2, ring.root.GetComponentsInChildren<SceneItemCollider>().Length);
        // Half a second later the ring has the same two balls and has not turned. Its Center
        // shows, and the swing seat is Static.
        Assert.Equal(0f, ring.root.eulerAngles.z);
        Assert.True(ring.Center.activeSelf);
        Assert.Equal(RigidbodyType2D.Static, swing.physicss[0].bodyType);
        Test(host);
        Assert.Equal(RigidbodyType2D.Dynamic, Item<SwingItem>(5, 4).physicss[0].bodyType);
        // After the test button, the ring is looked up again by its cell instead of reusing the
        // placed instance. Its Center is hidden and its root has turned.
        ring = Item<MaoQiuItem>(10, 4);
        Assert.False(ring.Center.activeSelf);
        Assert.NotEqual(0f, ring.root.eulerAngles.z);
    }
}
