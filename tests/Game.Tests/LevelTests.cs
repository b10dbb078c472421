/*
 * Boots the game's level scene in an engine host and drives it frame by frame with virtual
 * touches, raw Godot input events and direct damage calls, then checks level phase, player, NPC,
 * UI and saved data. BootLevel sets static weapon rates before the boot, then resets free revives,
 * puts near weapon A in slot 1 and selects the level. Every later step needs this order: the other
 * helpers read the level through MonoBasicLevel.levelManager, which is only there after a boot.
 * Tests in the "engine" collection share engine and prefs state, so xUnit runs them one at a time.
 */
using System.Linq;
using GodotHost;
using Xunit;
using ZG;

namespace Game.Tests;

[Collection("engine")]
public class LevelTests
{
    /// <summary>
    /// The level as GameLevelBoot starts it, with the near weapon A in slot 1, level n selected and
    /// freeRevives free revives left.
    /// </summary>
    internal static Host BootLevel(int level = 1, float missRate = 0f, float criticalRate = 0f, int freeRevives = 0)
    {
        // These static rates persist between tests, so each boot sets them again; the defaults of
        // 0 make every blow land and none crit, keeping damage checks exact.
        Near_A_Data.MAX_MISS_RATE = Fist_C_Data.MAX_MISS_RATE = missRate;
        Near_A_Data.CRITICAL_RATE = criticalRate;
        var host = Engine.Boot("res://src/ZG/GameLevelBoot.cs");
        GeneralLogicManager.InitAll();
        // The call adds a delta, so subtracting the current count sets the count exactly: with 3
        // left and freeRevives 1 it adds -2.
        PossiveGeneralLogic.IncreaseReviveFreeTimeLeft(freeRevives - PossiveGeneralLogic.GetReviveFreeTimeLeft());
        var weapons = PlayerPrefsX.GetIntArray("WeaponState");
        // The entry at index WEAPON_ID_EQUIP_AT_1 is marked NOTEQUIP before NEAR_A is marked
        // EQUIPED_AT_1, and the array is then written back under the same key.
        weapons[WeaponGeneralLogicData.WEAPON_ID_EQUIP_AT_1] = WeaponGeneralLogicData.NOTEQUIP;
        weapons[WeaponGeneralLogicData.NEAR_A] = WeaponGeneralLogicData.EQUIPED_AT_1;
        PlayerPrefsX.SetIntArray("WeaponState", weapons);
        MapGeneralLogic_V4.SelectedLevelID = level;
        // Two frames let the level start with these settings; callers then see the level in its
        // start phase.
        host.Frames(2);
        return host;
    }

    /// <summary>
    /// Only valid after BootLevel.
    /// </summary>
    internal static LevelManager Level => MonoBasicLevel.levelManager;

    /// <summary>
    /// START_TIME seconds at 60 frames a second, plus one frame to cross the boundary; if
    /// START_TIME were 2 this runs 121 frames.
    /// </summary>
    internal static void RunPhase(Host host) => host.Frames((int)(LevelManager.START_TIME * 60) + 1);

    /// <summary>Presses weapon button 1 for a frame and lets the attack land.</summary>
    private static void Attack(Host host)
    {
        // Button 0's corner offset is taken from the right edge for x and used as it is for y;
        // touch id 9 keeps it apart from the stick's touch id 1.
        Input.SetVirtualTouch(9, new Vector2(Screen.width - TouchController.BUTTON_FROM_CORNER[0].x, TouchController.BUTTON_FROM_CORNER[0].y));
        host.Frames(2);
        Input.SetVirtualTouch(9, null);
        // After the 2-frame press, 12 more frames let the swing reach its hit and the damage
        // resolve.
        host.Frames(12);
    }

    /// <summary>An NPC of type 70 with hpLeft of its HP left: a blow of at least hpLeft kills it.</summary>
    internal static BaseNPC Wounded(Vector3 at, float hpLeft)
    {
        var npc = Level.SpawnNPC(NPCData.NPC_70_TYPE, at);
        // Deals HP[7] minus hpLeft damage with no attacker: with HP 100 and hpLeft 30 it deals 70,
        // leaving 30.
        npc.BeHit(false, NPCData.HP[7] - hpLeft, 0, 0, null);
        return npc;
    }

    /// <summary>
    /// Throws unless the end dialog has been spawned, so call it only after the level ends.
    /// </summary>
    internal static Transform EndDialog(string part) => GameObject.Find("LevelEndDialog(Clone)").transform.Find(part);

    internal static void KillAll(params BaseNPC[] npcs)
    {
        // A blow of 1e6 credited to the player is far above any NPC's HP, so each NPC starts
        // dying.
        foreach (var npc in npcs) npc.BeHit(false, 1e6f, 0, 0, Level.GetPlayer());
    }

    [Fact]
    public void TheLevelBootsRunsAndPausesThroughTheNativeMenu()
    {
        var host = BootLevel();
        Assert.NotNull(Level);
        Assert.NotNull(GameObject.Find("HUDCamera(Clone)"));
        Assert.NotNull(GameObject.Find("BasicLevel"));
        Assert.NotNull(GameObject.Find("Scene6_Step_01(Clone)"));
        Assert.True(Level.IsStart());
        RunPhase(host);
        Assert.True(Level.IsRun());
        // Single throws unless exactly one source plays on the Music bus.
        var music = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(s => s.bus == "Music");
        NativePauseMenu.RequestPause();
        host.Frame();
        Assert.True(Level.IsPause());
        // Pausing lowers the music to the pause volume and resuming restores full volume.
        Assert.Equal(AudioData.BGM_PAUSE_VOLUME, music.volume);
        NativePauseMenu.Resume();
        host.Frame();
        Assert.True(Level.IsRun());
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void TheStickMovesThePlayerAndItsNearWeaponStrikesTheFan()
    {
        var host = BootLevel();
        RunPhase(host);
        var player = Level.GetPlayer();
        float x0 = player.GetPosition().x;
        // The stick is pressed at (100, 100) and dragged 100 px right, then held 30 frames.
        Input.SetVirtualTouch(1, new Vector2(100, 100));
        host.Frame();
        Input.SetVirtualTouch(1, new Vector2(200, 100));
        host.Frames(30);
        Input.SetVirtualTouch(1, null);
        host.Frame();
        // 30 frames at 60 a second is half a second of MOVE_SPEED, checked to 0 decimals: a
        // MOVE_SPEED of 200 would give 100 units.
        Assert.Equal(x0 + PlayerData.MOVE_SPEED * 30 / 60f, player.GetPosition().x, 0);
        Assert.False(player.IsFaceLeft());
        var animation = GameObject.Find("Player(Clone)").animation;
        Assert.True(animation.IsPlaying("Near_Run"));
        host.Frames(18);   // the standing clip fades in over 0.3 s, asked for again each frame
        Assert.False(animation.IsPlaying("Near_Run"));

        var p = player.GetPosition();
        // The front NPC dies only to a full base blow; the one behind has 1 HP left, so only
        // facing decides whether it is hit.
        var front = Wounded(new Vector3(p.x + 100, 0, p.z), Near_A_Data.ATTACK[0]);
        var behind = Wounded(new Vector3(p.x - 100, 0, p.z), 1);
        Input.SetVirtualTouch(9, new Vector2(Screen.width - TouchController.BUTTON_FROM_CORNER[0].x, TouchController.BUTTON_FROM_CORNER[0].y));
        host.Frames(2);
        Input.SetVirtualTouch(9, null);
        host.Frames(6);   // the blow lands after ATTACK_TRIGGER_TIME and shakes the camera
        // While shaking, the level camera's position differs from the BasicCamera transform's x.
        Assert.NotEqual(Level.GetMainCamera().GetPosition().x, GameObject.Find("BasicCamera(Clone)").transform.position.x);
        Assert.True(front.IsDying());
        Assert.False(behind.IsDying());
        Assert.True(front.GetPosition().x > p.x + 100);   // pushed back
    }

    /// <summary>
    /// A null pressed sends a drag; true or false sends a press or a release.
    /// </summary>
    private static void Finger(int index, float x, float y, bool? pressed) =>
        Godot.Input.ParseInputEvent(pressed == null
            ? new Godot.InputEventScreenDrag { Index = index, Position = new Godot.Vector2(x, y) }
            : new Godot.InputEventScreenTouch { Index = index, Position = new Godot.Vector2(x, y), Pressed = pressed.Value });

    [Fact]
    public void TwoFingersOnATouchScreenMoveThePlayerAndStrikeAtOnce()
    {
        var host = BootLevel();
        RunPhase(host);
        var player = Level.GetPlayer();
        var p = player.GetPosition();
        var npc = Wounded(new Vector3(p.x + 100, 0, p.z), Near_A_Data.ATTACK[0]);
        // The engine sends the first finger also as the mouse it emulates.
        Finger(0, 100, 540, true);
        // touchCount is later expected to be 2, so this emulated click must not add a third touch.
        Godot.Input.ParseInputEvent(new Godot.InputEventMouseButton { Device = Godot.InputEvent.DeviceIdEmulation, ButtonIndex = Godot.MouseButton.Left, Pressed = true, Position = new Godot.Vector2(100, 540) });
        host.Frame();
        Finger(0, 200, 540, null);
        host.Frames(2);
        // Here y is Screen.height minus the offset, whereas the virtual touches in this class use
        // the offset as it is.
        Finger(1, Screen.width - TouchController.BUTTON_FROM_CORNER[0].x, Screen.height - TouchController.BUTTON_FROM_CORNER[0].y, true);
        host.Frame();
        Assert.Equal(2, Input.touchCount);
        host.Frames(12);
        Finger(0, 200, 540, false);
        Finger(1, 0, 0, false);
        host.Frames(2);
        Assert.Equal(0, Input.touchCount);
        Assert.True(player.GetPosition().x > p.x);
        Assert.True(npc.IsDying());
    }

    [Fact]
    public void NPCsWalkToThePlayerAndHurtItUntilItFallsAndIsRevived()
    {
        var host = BootLevel();
        RunPhase(host);
        var player = Level.GetPlayer();
        // An array copy is walked, so destroying NPCs does not change the collection being
        // iterated.
        foreach (var w in Level.GetNPCList().ToArray()) w.Destroy();
        var p = player.GetPosition();
        // A slanted walk whose last step ends a rounding error short of the NPC's reach.
        var npc = Level.SpawnNPC(NPCData.NPC_70_TYPE, new Vector3(p.x + 167.81f, 0, p.z - 60));
        // The slow buff halves the speed; speed is back to SPEED[7] once the loop ends, so the
        // buff runs out within it.
        npc.AddSlowBuff(0.5f, 0.5f);
        Assert.Equal(NPCData.SPEED[7] / 2, npc.GetSpeed());
        // Joypad 0 is registered so the rumble can be read; the finally clears it for later tests.
        Godot.Input.Joypads.Add(0);
        try
        {
            // Runs at most 150 frames, stopping at the first damage taken.
            for (int i = 0; i < 150 && player.GetHP() == PlayerData.HP_MAX; i++) host.Frame();
            Assert.Equal(NPCData.SPEED[7], npc.GetSpeed());
            Assert.True(npc.GetPosition().x < p.x + 167.81f);
            Assert.True(player.GetHP() < PlayerData.HP_MAX);
            Assert.True(player.IsUnderAttacking());
            Assert.True(Godot.Input.GetJoyVibrationStrength(0).Y > 0);   // the hit rumbles
        }
        finally
        {
            Godot.Input.Joypads.Clear();
        }
        // Allows up to 30 seconds of frames for the NPC to kill the player.
        for (int i = 0; i < 60 * 30 && !player.IsDied(); i++) host.Frame();
        Assert.True(player.IsDied());
        // A dead player does not end the level by itself, which leaves room for Revive.
        Assert.False(Level.IsEnd());
        player.Revive();
        Assert.Equal(PlayerData.HP_MAX, player.GetHP());
        KillAll(npc);
        Assert.True(npc.IsDying());
    }

    [Fact]
    public void KillsCountFeedTheComboAndClearingTheWavesWinsAndItsEXPUnlocksTheNewLevelsSkills()
    {
        var host = BootLevel();
        var data = LanraRaGameData.GetInstance();
        data.SetInt("EXP_Level", 2);
        // One EXP short of the next level; skill 3 is locked so its unlock at level 3 can be seen
        // in the saved state.
        data.SetInt("EXP_For_Next_Level", PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[2] - 1);
        var skills = PossiveGeneralLogic.GetPossiveStateList();
        skills[3] = PossiveGeneralLogicData.LOCKED;
        PlayerPrefsX.SetIntArray("PossiveState", skills);
        RunPhase(host);
        int waves = 0;
        // Each round kills all NPCs that are not already dying, then waits 2 frames for the next
        // wave; the post-increment caps it at 10 rounds.
        while (!Level.IsEnd() && waves++ < 10)
        {
            KillAll(Level.GetNPCList().Where(n => !n.IsDying()).ToArray());
            host.Frames(2);
        }
        Assert.True(Level.GetLevelScorer().GetLocalNPCKilled() >= 5);
        Assert.True(Level.IsEnd());
        // A zero x scale means the lose figure is hidden, so the level was won.
        Assert.Equal(0f, EndDialog("LoseFigure").localScale.x);
        Assert.Equal(3, PlayerGeneralLogic.GetEXPLevel());
        var stored = SaveDataTests.Stored();
        // Read back from disk: skill 3 is now NOTBUY and its icon HAS_CHECKED.
        Assert.Equal(PossiveGeneralLogicData.NOTBUY + "", stored.GetString("PossiveState").Split(',')[3]);
        Assert.Equal(PossiveGeneralLogicData.HAS_CHECKED + "", stored.GetString("PossiveIcon").Split(',')[3]);
    }

    [Fact]
    public void ANearWeaponKillCountsOnceForTheMeleeKillAchievement()
    {
        var host = BootLevel();
        RunPhase(host);
        var p = Level.GetPlayer().GetPosition();
        var npc = Wounded(new Vector3(p.x + 100, 0, p.z), 1);
        // The count is taken before the kill so the test checks it rose by exactly one.
        int kills = AchivementGeneralLogic.GetAchivementCompleted(AchivementGeneralLogicData.MELEE_KILL_A);
        Attack(host);
        Assert.True(npc.IsDying());
        Assert.Equal(kills + 1, AchivementGeneralLogic.GetAchivementCompleted(AchivementGeneralLogicData.MELEE_KILL_A));
    }

    [Fact]
    public void ADeadPlayerIsRevivedFreeOnceThenDeclinesTheChargeAndLosesTheLevelAfterAWhile()
    {
        var host = BootLevel(freeRevives: 1);
        RunPhase(host);
        // The first fatal hit uses the single free revive, so the player is not dead and the saved
        // count falls to 0.
        Level.GetPlayer().BeAttack(1e6f);
        host.Frames(5);
        Assert.False(Level.GetPlayer().IsDied());
        Assert.Equal(0, SaveDataTests.Stored().GetInt("ReviveFreeTimeLeft"));
        Assert.True(Level.IsRun());
        Level.GetPlayer().BeAttack(1e6f);
        host.Frames(5);
        Assert.False(Level.IsRun());
        // A z of 0 means the charge dialog is in view.
        Assert.Equal(0f, GameObject.Find("LevelChargeDialog(Clone)").transform.position.z);   // shown
        InLevelUITests.Tap(host, 480 + 130, 320 - 100);   // cancel
        Assert.True(Level.IsRun());
        // PLAYER_DIE_END_TIME seconds at 60 frames a second plus 2 frames lets the death timer run
        // out, and the level ends as a loss with the win figure hidden.
        host.Frames((int)(LevelManager.PLAYER_DIE_END_TIME * 60) + 2);
        Assert.True(Level.IsEnd());
        Assert.Equal(0f, EndDialog("WinFigure").localScale.x);
    }

    [Fact]
    public void ABrokenCrateDropsItsGoodsAndThePlayerPicksUpMoney()
    {
        var host = BootLevel();
        RunPhase(host);
        var crate = Level.GetContainerList()[0];
        int soft = PlayerGeneralLogic.GetSoftCoinNum();
        // A broken crate leaves the container list at once, before any frame runs.
        crate.BeHit(false, 1e6f);
        Assert.DoesNotContain(crate, Level.GetContainerList());
        host.Frame();
        var player = Level.GetPlayer();
        // Zero damage with the x distance to the crate as the int argument shifts the player over
        // to the dropped goods.
        player.BeAttackWithRetreat(0, (int)(crate.GetPosition().x - player.GetPosition().x), 0);
        host.Frames(2);
        Assert.True(PlayerGeneralLogic.GetSoftCoinNum() > soft);
    }

    [Fact]
    public void ACriticalHitDoublesTheBlowAndTheFistStrikesWithItsRatio()
    {
        // A critical rate of 1 makes every blow critical; the NPC has twice the base blow left, so
        // only a doubled blow kills it.
        var host = BootLevel(criticalRate: 1f);
        RunPhase(host);
        var p = Level.GetPlayer().GetPosition();
        var npc = Wounded(new Vector3(p.x + 100, 0, p.z), 2 * Near_A_Data.ATTACK[0]);
        Attack(host);
        Assert.True(npc.IsDying());

        // The locked third slot holds the fist: its button readies it and it strikes.
        var animation = GameObject.Find("Player(Clone)").animation;
        // The fist's blow on NPCs is ATTACK[0] times ATTACK_NPC_RATIO, so the NPC is left with
        // exactly that.
        npc = Wounded(new Vector3(p.x + 100, 0, p.z), Fist_C_Data.ATTACK[0] * Fist_C_Data.ATTACK_NPC_RATIO);
        bool swung = false;
        Input.SetVirtualTouch(9, new Vector2(Screen.width - TouchController.BUTTON_FROM_CORNER[2].x, TouchController.BUTTON_FROM_CORNER[2].y));
        // The button is held 40 frames, and swung is set if the ready clip plays in any of them.
        for (int i = 0; i < 40; i++, host.Frame()) swung |= animation.IsPlaying("Fist_StandByShoot");
        Input.SetVirtualTouch(9, null);
        Assert.IsType<PlayerWithFist_C>(Level.GetPlayer().GetCurrentWeaponState());
        Assert.True(swung);
        Assert.True(npc.IsDying());
    }

    [Fact]
    public void TheComboCountsKillsWithinItsTimeAndThenStartsOver()
    {
        var host = BootLevel();
        RunPhase(host);
        var npcs = Level.GetNPCList().ToArray();
        KillAll(npcs[0]);
        host.Frame();
        KillAll(npcs[1]);
        // Two kills a frame apart both fall within the combo time; 60 frames later the counter
        // shows them.
        host.Frames(60);
        var kills = GameObject.Find("KillUI(Clone)").transform;
        Assert.Equal("2KILLS", ((TextMesh)kills.Find("KillText").GetComponent(typeof(TextMesh))).text);
        Assert.Equal(0f, kills.position.z);
        host.Frames(60 * 3);
        // After 3 more seconds the combo is over and its UI is moved to the hidden depth.
        Assert.Equal(GlobalVars.CAMERA_INVISIBLE_Z, kills.position.z, 3);   // over, hidden
        Level.EndLevel(LevelManager.LEVEL_END_WIN);
        // The end dialog awards EXP_PER_COMBO for each of the 2 combo kills.
        Assert.Equal("+" + 2 * LevelManager.EXP_PER_COMBO, ((TextMesh)EndDialog("ComboText").GetComponent(typeof(TextMesh))).text);
    }
}
