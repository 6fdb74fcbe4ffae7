/*
 * Plays a plain level through the edit scene in Test status and checks movement, animation,
 * skills, switching, death and the HUD as a user would see them. Every test starts from Play,
 * which boots the world, hands over the level and waits until the characters stand. Role then
 * finds a character by its player index. The small helpers read that character's body, animator
 * flags, Spine track or DragonBones armature. Input goes through host commands such as "key J
 * down" and "click" plus a HUD path. Time only passes through host.Wait and host.Frames, so every
 * asserted position and speed depends on those waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Characters and playing a level: a plain level (floor, start at (1,1), goal at (10,1)) played in Test
/// status with the two characters (0: the pole vaulter on Spine, 1: a plain one on DragonBones), driven by the
/// keys and the HUD as a user does.</summary>
public class PlayTests
{
    /// <summary>
    /// Path prefix of the HUD window, used in clicks, Find and Text lookups.
    /// </summary>
    const string Hud = "UIControlWindow/";
    /// <summary>
    /// Vertical speed the tests expect right after a jump press, about 12.45, since 3.69 × 2 × 2 ×
    /// 10.5 = 154.98. Asserts compare against it to three decimals.
    /// </summary>
    static readonly float JumpSpeed = Mathf.Sqrt(3.69f * 2f * 2f * 10.5f);

    static CharacterManager Manager { get { return CharacterManager.Instance; } }

    /// <summary>Hands a plain level to the edit scene in Test status, as the editor's test button does; waits until
    /// the characters stand at the start.</summary>
    static Host Play(bool wait = true)
    {
        var host = World.Boot();
        host.Wait(0.1f);
        // The level width argument and the Test status are set before the scene load, because the
        // loaded scene reads them.
        GameCenter.Instance.PutSceneInfo(GameServer.Store.PlainLevel("test", 12));
        GameCenter.Instance.GameStatus = GameStatus.Test;
        GameCenter.Instance.LoadSceneAsync("EditScene");
        host.Frames(1);
        if (wait)
        {
            // In the curtain test, the characters appear between 0.1 s and 0.7 s and the curtain
            // is gone by 1.3 s. This 1.3 s wait therefore leaves both characters standing with the
            // curtain down.
            host.Wait(1.3f);
        }
        return host;
    }

    static CharacterBase Role(int i)
    {
        // Matches by the manager's player index, not by scene order. First throws if no live
        // object has that index.
        return Engine.SceneObjects().Select(o => o.GetComponent<CharacterBase>()).First(c => c != null && Manager.GetPlayerIndex(c) == i);
    }

    static Rigidbody2D Body(CharacterBase c) { return c.GetComponent<Rigidbody2D>(); }
    static bool Flag(CharacterBase c, string name) { return c.GetComponent<Animator>().GetBool(name); }
    static Spine.TrackEntry Track(CharacterBase c) { return c.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0); }
    static DragonBones.UnityArmatureComponent Armature(CharacterBase c) { return c.GetComponentInChildren<DragonBones.UnityArmatureComponent>(); }

    /// <summary>
    /// Key down and key up with the given amount of game time between them.
    /// </summary>
    static void Hold(Host host, string key, float seconds)
    {
        host.Execute("key " + key + " down");
        host.Wait(seconds);
        host.Execute("key " + key + " up");
    }

    /// <summary>
    /// No time passes between down and up. The assert after a Tap sees what the press did in that
    /// same instant, as the jump tests read the velocity straight after key down.
    /// </summary>
    static void Tap(Host host, string key)
    {
        host.Execute("key " + key + " down");
        host.Execute("key " + key + " up");
    }

    /// <summary>A solid box named like an item's collider (1104, 1008), as a scene item would carry.</summary>
    static void Block(string name, Vector2 at)
    {
        var go = new GameObject(name);
        // The box sits on layer 8 with the default 1 × 1 collider, so placed at (6,3) its top is
        // at y = 3.5.
        go.layer = 8;
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>();
    }

    /// <summary>A checkpoint as ReBirthItem is one: revives the dying character where it stands.</summary>
    class Checkpoint : IPlayerLifeCycleListener
    {
        /// <summary>
        /// Counts the revive requests, so a test can tell the listener was asked.
        /// </summary>
        public int revived;
        public void OnPlayerDead() { }
        public bool OnCheckPlayerRebirth(CharacterBase character)
        {
            revived++;
            character.PlayerReset();
            // Returning true after PlayerReset keeps the character in play, as the checkpoint test
            // shows.
            return true;
        }
    }

    [Fact]
    public void LandingRefillsTheJumpButA1104BodyIsNoGround()
    {
        var host = Play();
        var c = Role(0);
        Assert.True(c.mHContoller.isGround);
        Assert.Equal(1, c.mHContoller.jumpCount);
        Block("1104", new Vector2(6, 3));
        // Dropped from 4.6 onto the 1104 box; it comes to rest at y = 4. Even so, isGround stays
        // false, the "down" flag stays set, and J gives no upward speed.
        c.transform.position = new Vector3(6, 4.6f);
        host.Wait(0.5f);
        Assert.Equal(4f, c.transform.position.y, 2);
        Assert.False(c.mHContoller.isGround);
        Assert.True(Flag(c, "down"));
        Tap(host, "J");
        Assert.True(Body(c).velocity.y <= 0);
    }

    [Fact]
    public void WalkingEasesToTheMoveSpeedAndBackAndLeftWins()
    {
        var host = Play();
        host.Execute("click " + Hud + "toggles_Content/role1");
        var c = Role(1);
        host.Execute("key D down");
        host.Frames(1);
        float first = Body(c).velocity.x;
        // One frame after the press the speed is only part of the way up, between 0.5 and 2. By
        // 0.5 s it sits at moveSpeed + 0.01.
        Assert.InRange(first, 0.5f, 2f);
        host.Wait(0.5f);
        Assert.Equal(c.moveSpeed + 0.01f, Body(c).velocity.x, 3);
        host.Execute("key D up");
        host.Wait(0.3f);
        Assert.Equal(0f, Body(c).velocity.x);
        float x = c.transform.position.x;
        host.Execute("key D down");
        // D stays held while A is held too, so the drift to the left shows A wins when both
        // directions are down.
        Hold(host, "A", 0.3f);
        host.Execute("key D up");
        Assert.True(c.transform.position.x < x);
    }

    [Fact]
    public void TheSkeletonFacesTheWayOfTheWalk()
    {
        var host = Play();
        host.Execute("click " + Hud + "toggles_Content/role1");
        var c = Role(1);
        Hold(host, "D", 0.2f);
        // For the DragonBones character, flipX true means facing right and false means facing
        // left.
        Assert.True(Armature(c).armature.flipX);
        Hold(host, "A", 0.2f);
        Assert.False(Armature(c).armature.flipX);
    }

    [Fact]
    public void JumpReachesTheJumpHeightWithItsSoundAndClip()
    {
        var host = Play();
        var c = Role(0);
        AudioSource.Played.Clear();
        host.Execute("key J down");
        // The jump speed is set on the press itself, before any frame runs, together with the jump
        // state and its sound.
        Assert.Equal(JumpSpeed, Body(c).velocity.y, 3);
        Assert.Equal("jump", c.GetComponent<Animator>().CurrentState);
        Assert.Contains("Audio-jump", AudioSource.Played);
        host.Execute("key J up");
        float top = 0;
        for (int i = 0; i < 60; i++)
        {
            host.Frames(1);
            top = Mathf.Max(top, c.transform.position.y);
        }
        // Characters start at y = 1, so the peak minus 1 is the height gained. It must fall within
        // jumpHeight −0.15 to +0.05 over 60 frames, after which the character is back on the
        // ground.
        Assert.InRange(top - 1f, c.jumpHeight - 0.15f, c.jumpHeight + 0.05f);
        Assert.True(c.mHContoller.isGround);
    }

    [Fact]
    public void AirJumpOnlyAfterAGroundJumpOrA1008Landing()
    {
        var host = Play();
        // From x = 0, walking left for 0.5 s takes the first character off the floor's edge. J
        // pressed in the air without a ground jump gives no lift.
        Hold(host, "A", 0.5f);
        Assert.False(Role(0).mHContoller.isGround);
        Tap(host, "J");
        Assert.True(Body(Role(0)).velocity.y < 0);

        host.Execute("click " + Hud + "toggles_Content/role1");
        var c = Role(1);
        Tap(host, "J");
        host.Wait(0.3f);
        // After a ground jump, one press in the air gives the full jump speed again. The second
        // air press at 218 only lowers the speed.
        host.Execute("key J down");
        Assert.Equal(JumpSpeed, Body(c).velocity.y, 3);
        host.Execute("key J up");
        host.Wait(0.3f);
        float vy = Body(c).velocity.y;
        Tap(host, "J");
        Assert.True(Body(c).velocity.y < vy);
        host.Wait(1.5f);

        // Unlike 1104, a 1008 box counts as ground. Walking off it still allows one air jump at
        // full speed.
        Block("1008", new Vector2(6, 3));
        c.transform.position = new Vector3(6, 4.6f);
        host.Wait(0.5f);
        Assert.True(c.mHContoller.isGround);
        Hold(host, "D", 0.4f);
        host.Execute("key J down");
        Assert.Equal(JumpSpeed, Body(c).velocity.y, 3);
    }

    [Fact]
    public void FallingIsCappedAtMinusFive()
    {
        var host = Play();
        var c = Role(0);
        Hold(host, "A", 0.5f);
        host.Wait(1.5f);
        // After 1.5 s of falling, the vertical speed is exactly −5, not beyond it.
        Assert.Equal(-5f, Body(c).velocity.y);
        Assert.True(c.transform.position.y < -3);
    }

    [Fact]
    public void TheSkillKeyWorksTheCurrentCharactersSkillOnly()
    {
        var host = Play();
        Tap(host, "I");
        Assert.Equal(SkillStatus.SwitchON, Role(0).skillStatus);
        // Switching the skill on uses one charge: 998 against the untouched second character's
        // 999. Switching it off at 251 does not use another.
        Assert.Equal(998, Role(0).mSkillUseCount);
        Assert.Equal(SkillStatus.SwitchOFF, Role(1).skillStatus);
        Assert.Equal(999, Role(1).mSkillUseCount);
        Tap(host, "I");
        Assert.Equal(SkillStatus.SwitchOFF, Role(0).skillStatus);
        Assert.Equal(998, Role(0).mSkillUseCount);
    }

    [Fact]
    public void AnimatorFlagsFollowWalkingStandingAndTheEdge()
    {
        var host = Play();
        host.Execute("click " + Hud + "toggles_Content/role1");
        var c = Role(1);
        host.Execute("key D down");
        host.Wait(0.3f);
        Assert.True(Flag(c, "idle_move"));
        Assert.Equal("move", c.GetComponent<Animator>().CurrentState);
        host.Execute("key D up");
        host.Wait(0.3f);
        Assert.False(Flag(c, "idle_move"));
        Assert.True(Flag(c, "idle"));
        Assert.False(Flag(c, "idle_edge"));
        Assert.Equal("idle", c.GetComponent<Animator>().CurrentState);
        var edge = Role(0);
        // Placed at x = −0.4 at floor height, the first character counts as standing at the edge.
        // It takes the "edge" state and flags instead of "idle".
        edge.transform.position = new Vector3(-0.4f, 1f);
        host.Wait(0.1f);
        Assert.True(Flag(edge, "idle_edge"));
        Assert.False(Flag(edge, "idle"));
        Assert.Equal("edge", edge.GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void EachStatePlaysItsClip()
    {
        var host = Play();
        var c = Role(0);
        Assert.Equal("daiji", Track(c).ToString());
        Assert.True(Track(c).Loop);
        host.Execute("key A down");
        host.Wait(0.1f);
        Assert.Equal("zoulu", Track(c).ToString());
        Assert.True(Track(c).Loop);
        host.Execute("key A up");
        host.Wait(0.3f);
        Tap(host, "J");
        Assert.Equal("tiaoyue", Track(c).ToString());
        Assert.False(Track(c).Loop);
        // The jump clip starts at frame 10 of a 30 fps timeline and does not loop. Half a second
        // later, in the "down" state, the same clip stands at frame 23.
        Assert.Equal(10 / 30f, Track(c).TrackTime, 4);
        host.Wait(0.5f);
        Assert.Equal("down", c.GetComponent<Animator>().CurrentState);
        Assert.Equal("tiaoyue", Track(c).ToString());
        Assert.Equal(23 / 30f, Track(c).TrackTime, 4);
    }

    [Fact]
    public void TheDragonBonesAdapterPlaysFromAFrameAndFlips()
    {
        var host = Play();
        host.Execute("click " + Hud + "toggles_Content/role1");
        var armature = Armature(Role(1));
        Assert.Equal("daiji", armature.animation.lastAnimationState.name);
        // playTimes 0 is the looping idle clip; the jump plays once from frame 10.
        Assert.Equal(0, armature.animation.lastAnimationState.playTimes);
        Tap(host, "J");
        Assert.Equal("tiaoyue", armature.animation.lastAnimationState.name);
        Assert.Equal(10u, armature.animation.lastAnimationState.frame);
        Assert.Equal(1, armature.animation.lastAnimationState.playTimes);
        // The time scale is set through the controller's skeleton adapter and must reach the
        // armature itself.
        Role(1).mHContoller.skeletonAnimation.TimeScale = 0.5f;
        Assert.Equal(0.5f, armature.timeScale);
        // flipX is already true with no walking: the armature's facing before the first walk to
        // the left.
        Assert.True(armature.armature.flipX);
        Hold(host, "A", 0.1f);
        Assert.False(armature.armature.flipX);
    }

    [Fact]
    public void APushFieldChangesTheSpeedsWhileItActsAndPushesAStillCharacter()
    {
        var host = Play();
        host.Execute("click " + Hud + "toggles_Content/role1");
        var c = Role(1);
        float x = c.transform.position.x;
        for (int i = 0; i < 10; i++)
        {
            // A push field must be applied every frame to act. Here it is applied for 10 frames
            // with a left direction, an origin one unit left of the character, 4 and 0.5. This
            // gives a left speed of 1.5 and a right speed of 4.5, and moves the still character
            // more than 0.1 to the right.
            c.mHContoller.SpeedDown(Vector3.left, c.transform.position - Vector3.right, 4f, 0.5f);
            host.Frames(1);
        }
        Assert.Equal(1.5f, c.moveLeftSpeed, 3);
        Assert.Equal(4.5f, c.moveRightSpeed, 3);
        Assert.True(c.transform.position.x > x + 0.1f);
        // One frame without SpeedDown puts both directional speeds back to moveSpeed.
        host.Frames(1);
        Assert.Equal(c.moveSpeed, c.moveLeftSpeed);
        Assert.Equal(c.moveSpeed, c.moveRightSpeed);
    }

    [Fact]
    public void HoldFreezesTheCharacterAndControlTogglesItsInput()
    {
        var host = Play();
        host.Execute("click " + Hud + "toggles_Content/role1");
        var c = Role(1);
        float x = c.transform.position.x;
        // HoldON keeps the character in place while D is held. After HoldOff, ControllOFF still
        // ignores the keys and zeroes the horizontal speed. Only ControllON lets D move it again.
        c.mHContoller.HoldON();
        Hold(host, "D", 0.3f);
        Assert.Equal(x, c.transform.position.x, 3);
        c.mHContoller.HoldOff();
        c.mHContoller.ControllOFF();
        Hold(host, "D", 0.3f);
        Assert.Equal(x, c.transform.position.x, 3);
        Assert.Equal(0f, Body(c).velocity.x);
        c.mHContoller.ControllON();
        Hold(host, "D", 0.3f);
        Assert.True(c.transform.position.x > x + 0.3f);
    }

    [Fact]
    public void ESwitchesTheCharacterAndTheCameraFollows()
    {
        var host = Play();
        Assert.Same(Role(0), Manager.currentPlayer);
        Assert.True(Role(1).mHContoller.isHold);
        // The pole vaulter's skill count shows as "-".
        Assert.Equal("-", World.Text(Hud + "text_skillCount"));
        Tap(host, "E");
        Assert.Same(Role(1), Manager.currentPlayer);
        Assert.True(Role(0).mHContoller.isHold);
        Assert.False(Role(1).mHContoller.isHold);
        Assert.True(World.Find(Hud + "toggles_Content/role1").GetComponent<Toggle>().isOn);
        Hold(host, "D", 0.5f);
        // While the second character walks, the held first one stays at x = 0 and the camera's x
        // tracks the walker.
        Assert.Equal(0f, Role(0).transform.position.x, 3);
        Assert.Equal(Role(1).transform.position.x, World.Find("Main Camera").transform.position.x, 3);
        host.Execute("click " + Hud + "toggles_Content/role0");
        // After clicking the role0 toggle, E still moves on to the second character.
        Tap(host, "E");
        Assert.Same(Role(1), Manager.currentPlayer);
        Assert.True(Role(0).mHContoller.isHold);
        // A character added after a switch back holds the one that was current.
        host.Execute("click " + Hud + "toggles_Content/role0");
        // CreatePlayerByIndex(1) builds another instance of the second character's prefab.
        Manager.AddPlayer(Manager.CreatePlayerByIndex(1));
        Assert.True(Role(0).mHContoller.isHold);
    }

    [Fact]
    public void ACharacterSwitchedAwayWhileWalkingStopsOnTheFloor()
    {
        var host = Play();
        Tap(host, "E");
        Hold(host, "D", 0.3f);
        Tap(host, "E");
        float x = Role(1).transform.position.x;
        host.Wait(1.5f);
        // After the switch, the walker keeps drifting for less than 1 unit, stays on the floor at
        // y = 1 and ends with no horizontal speed.
        Assert.InRange(Role(1).transform.position.x, x, x + 1);
        Assert.Equal(1f, Role(1).transform.position.y, 1);
        Assert.Equal(0f, Body(Role(1)).velocity.x);
    }

    [Fact]
    public void TheCharactersAppearAroundTheStartPoint()
    {
        var host = Play();
        Assert.Equal(2, Manager.GetPlayerCount());
        // The start point is (1,1). With two characters, the first stands one unit left of it at
        // (0,1) and the second on it. With one character, it stands on the start itself, as at
        // 413.
        Assert.Equal(new Vector3(0, 1), Role(0).transform.position);
        Assert.Equal(new Vector3(1, 1), Role(1).transform.position);
        Assert.Equal("2", Manager.CreatePlayerByID("2").UID);
        // Dropping the second prefab before a restart leaves one character, and its toggle is
        // hidden.
        Manager.palyerPres.RemoveAt(1);
        host.Execute("click " + Hud + "button_restart");
        host.Wait(1.5f);
        Assert.Equal(1, Manager.GetPlayerCount());
        Assert.Equal(new Vector3(1, 1), Role(0).transform.position);
        Assert.False(World.Find(Hud + "toggles_Content/role1").activeSelf);
    }

    [Fact]
    public void ACheckpointRevivesAndAHeldCharactersDeathKeepsTheRun()
    {
        var host = Play();
        var checkpoint = new Checkpoint();
        // With a listener that revives, death keeps the character active, current and selectable.
        Manager.SetPlayerLifeCycleListner(checkpoint);
        Role(0).PlayerDead();
        host.Frames(1);
        Assert.Equal(1, checkpoint.revived);
        Assert.True(Role(0).gameObject.activeSelf);
        Assert.Same(Role(0), Manager.currentPlayer);
        Assert.True(World.Find(Hud + "toggles_Content/role0").GetComponent<Toggle>().interactable);
        Manager.SetPlayerLifeCycleListner(null);
        // The held second character's death only disables it. The current character stays in
        // charge and the level goes on.
        Role(1).PlayerDead();
        host.Frames(1);
        Assert.False(Role(1).gameObject.activeSelf);
        Assert.Same(Role(0), Manager.currentPlayer);
        Assert.False(World.Find("Canvas_LevelFinish").activeSelf);
    }

    [Fact]
    public void DeathSwitchesToAFreeCharacterAndWithNoneLeftFailsTheLevel()
    {
        var host = Play();
        AudioSource.Played.Clear();
        Role(0).PlayerDead();
        host.Frames(1);
        Assert.False(Role(0).gameObject.activeSelf);
        // Death of the current character hands control to the living one, releases its hold, locks
        // the dead one's toggle and plays the death sound.
        Assert.Same(Role(1), Manager.currentPlayer);
        Assert.False(Role(1).mHContoller.isHold);
        Assert.False(World.Find(Hud + "toggles_Content/role0").GetComponent<Toggle>().interactable);
        Assert.True(World.Find(Hud + "toggles_Content/role1").GetComponent<Toggle>().isOn);
        Assert.Contains("Audio-death", AudioSource.Played);
        Assert.False(World.Find("Canvas_LevelFinish").activeSelf);
        // E passes over the dead one.
        Tap(host, "E");
        Tap(host, "E");
        Assert.Same(Role(1), Manager.currentPlayer);
        Assert.False(Role(1).mHContoller.isHold);
        Role(1).PlayerDead();
        host.Wait(0.1f);
        // When both are dead, the failed panel shows and the all-dead sound plays. The clock text
        // stays the same over the next 1.1 s.
        Assert.Equal(2, Manager.GetDeadPlayerCount());
        Assert.True(World.Find("Canvas_LevelFinish/UIPanelLevelFailed").activeInHierarchy);
        Assert.Contains("Audio-all-dead", AudioSource.Played);
        string time = World.Text(Hud + "text_time");
        host.Wait(1.1f);
        Assert.Equal(time, World.Text(Hud + "text_time"));
    }

    [Fact]
    public void DeathIsAnnouncedOnTheEventBus()
    {
        Play();
        // A later run's manager gets the event the bus already keeps under its name.
        var host = Play();
        var ev = BerryEventSystem.GetBerryEvent("playerDeadEvent");
        int heard = 0;
        UnityEngine.Events.UnityAction listener = () => heard++;
        ev.AddListener(listener);
        // The same listener is added twice, yet one death is heard once.
        ev.AddListener(listener);
        Role(0).PlayerDead();
        Assert.Equal(1, heard);
    }

    [Fact]
    public void ThePoleLaunchesTheOtherCharacter()
    {
        var host = Play();
        var pole = (CharacterTriangle)Role(0);
        AudioSource.Played.Clear();
        Tap(host, "I");
        // The pole skill makes the vaulter static, shows its board, turns off its own collider and
        // takes away its control.
        Assert.Equal(RigidbodyType2D.Static, Body(pole).bodyType);
        Assert.True(pole.board.activeSelf);
        Assert.False(pole.selfCollider.enabled);
        Assert.False(pole.mHContoller.isCrtl);
        Assert.Contains("Audio-pole", AudioSource.Played);
        Tap(host, "E");
        var other = Role(1);
        // The other character starts one unit right of the pole at x = 0. Walking left into it
        // must carry it above y = 4 within 40 frames, while the pole stays at x = 0.
        host.Execute("key A down");
        float top = 0;
        for (int i = 0; i < 40; i++)
        {
            host.Frames(1);
            top = Mathf.Max(top, other.transform.position.y);
        }
        host.Execute("key A up");
        Assert.True(top > 4f);
        Assert.Contains("Audio-pole-launch", AudioSource.Played);
        Assert.Equal(0f, pole.transform.position.x, 3);
        host.Wait(1f);
        Tap(host, "E");
        Tap(host, "I");
        // Switching the skill off restores the body, collider and control, and plays the "fan"
        // clip.
        Assert.Equal(RigidbodyType2D.Dynamic, Body(pole).bodyType);
        Assert.False(pole.board.activeSelf);
        Assert.True(pole.selfCollider.enabled);
        Assert.True(pole.mHContoller.isCrtl);
        Assert.Equal("fan", Track(pole).ToString());
    }

    [Fact]
    public void TheHudButtonsDriveTheInput()
    {
        var host = Play();
        var right = World.Find(Hud + "button_right").GetComponent<HUIButton>();
        var c = Role(0);
        right.OnPointerDown(new PointerEventData());
        host.Wait(0.3f);
        // While the right button is held, KeyMoveRight reads 0. It reads −1 one frame after
        // release.
        Assert.Equal(0, InputController.Instance.KeyMoveRight);
        right.OnPointerUp(new PointerEventData());
        host.Frames(1);
        Assert.Equal(-1, InputController.Instance.KeyMoveRight);
        host.Execute("click " + Hud + "toggles_Content/role1");
        c = Role(1);
        host.Execute("click " + Hud + "button_jump");
        // A jump click reads 1 and launches in the same step, then reads −1 on the next frame.
        Assert.Equal(1, InputController.Instance.KeyJump);
        Assert.Equal(JumpSpeed, Body(c).velocity.y, 3);
        host.Frames(1);
        Assert.Equal(-1, InputController.Instance.KeyJump);
        host.Wait(1.5f);
        host.Execute("click " + Hud + "toggles_Content/role0");
        host.Execute("click " + Hud + "button_skill");
        Assert.Equal(SkillStatus.SwitchON, Role(0).skillStatus);
        // The skill button shows the "skill_on" sprite once the skill is on.
        Assert.Equal("skill_on", World.Find(Hud + "button_skill").GetComponent<Image>().sprite.name);
        Assert.Equal("-", World.Text(Hud + "text_skillCount"));
    }

    [Fact]
    public void TheCurtainCoversTheStartAndARestart()
    {
        // Play(false) skips the 1.3 s wait, so the curtain and the empty character list can be
        // seen.
        var host = Play(false);
        host.Wait(0.1f);
        Assert.True(World.Find(Hud + "Curtain").activeSelf);
        Assert.Equal(0, Manager.GetPlayerCount());
        host.Wait(0.6f);
        Assert.Equal(2, Manager.GetPlayerCount());
        host.Wait(0.6f);
        Assert.False(World.Find(Hud + "Curtain").activeSelf);
        Assert.True(World.Find(Hud + "Curtain/Mask").transform.localScale.x > 0);
        Role(0).PlayerDead();
        host.Execute("click " + Hud + "button_restart");
        // A restart brings the curtain back and empties the characters at once. After 1.5 s, both
        // are back alive at their start places.
        Assert.True(World.Find(Hud + "Curtain").activeSelf);
        Assert.Equal(0, Manager.GetPlayerCount());
        host.Wait(1.5f);
        Assert.Equal(2, Manager.GetPlayerCount());
        Assert.True(Role(0).gameObject.activeSelf);
        Assert.True(World.Find(Hud + "toggles_Content/role0").GetComponent<Toggle>().interactable);
        Assert.Equal(new Vector3(0, 1), Role(0).transform.position);
    }

    [Fact]
    public void TipsClearAfterThreeSecondsAndTheClockRuns()
    {
        var host = Play();
        var window = HWindowManager.Instance.GetWindow<UIControlWindow>();
        window.SetTextTips("tip");
        host.Frames(1);
        Assert.Equal("tip", World.Text(Hud + "txt_tips"));
        host.Wait(3.1f);
        // A tip clears after 3 s. At the same time the clock shows the elapsed seconds as mm:ss.
        Assert.Equal("", World.Text(Hud + "txt_tips"));
        Assert.Equal("00:03", World.Text(Hud + "text_time"));
    }

    [Fact]
    public void CharacterTogglesChooseTheCharacter()
    {
        var host = Play();
        var window = HWindowManager.Instance.GetWindow<UIControlWindow>();
        window.AddToggleItem(new RoleInfo { id = 2 });
        // The added item is a clone whose image uses the sprite named "role" plus the id.
        Assert.Equal("role2", World.Find(Hud + "toggles_Content/toggleItem(Clone)/image").GetComponent<Image>().sprite.name);
        host.Execute("click " + Hud + "toggles_Content/role1");
        Assert.Same(Role(1), Manager.currentPlayer);
        Assert.True(Role(0).mHContoller.isHold);
        host.Execute("click " + Hud + "toggles_Content/role0");
        Assert.Same(Role(0), Manager.currentPlayer);
    }

    [Fact]
    public void ReachingTheGoalFinishesTheLevel()
    {
        var host = Play();
        Tap(host, "E");
        // From x = 1 the second character walks right for 3.5 s to reach the goal at (10,1). This
        // finishes the level as a win and stops the clock.
        Hold(host, "D", 3.5f);
        Assert.True(World.Find("Canvas_LevelFinish").activeSelf);
        Assert.True(GameCenter.Instance.lastIsVectory);
        string time = World.Text(Hud + "text_time");
        host.Wait(1.1f);
        Assert.Equal(time, World.Text(Hud + "text_time"));
    }
}
