/*
 * Plays levels frame by frame using the LevelTests helpers BootLevel, RunPhase, KillAll and
 * Wounded. Input comes from virtual touches, and results are read from scene objects found by
 * name. The tests cover elite NPC effects, a crate explosion, the infinite-mode buff dialog, the
 * end dialog with its EXP bar, and the revive charge dialog with a store purchase. Static game
 * values changed here are put back in finally blocks, because every test shares one engine.
 */
using System.Linq;
using GodotHost;
using Xunit;
using ZG;
using static Game.Tests.LevelTests;

namespace Game.Tests;

[Collection("engine")]
public class InLevelUITests
{
    /// <summary>A tap at a HUD point (the HUD is the 960x640 screen here).</summary>
    internal static void Tap(Host host, float x, float y)
    {
        // Touch 8 is held for one frame and released on the next, giving the HUD a press and a
        // release. Touch 9 is kept for the attack input below.
        Input.SetVirtualTouch(8, new Vector2(x, y));
        host.Frame();
        Input.SetVirtualTouch(8, null);
        host.Frame();
    }

    [Fact]
    public void AHaltEliteFreezesThePlayerInRangeOnItsCooldownAndTheOthersChangeTheirNPCOnce()
    {
        var host = BootLevel();
        RunPhase(host);
        var player = Level.GetPlayer();
        var p = player.GetPosition();
        var halt = Level.SpawnNPC(NPCData.NPC_01_TYPE, new Vector3(p.x + 100, 0, p.z));
        halt.SetElite(new HaltElite(halt));
        // HALT_CD seconds at 60 frames per second, plus two frames of margin, reaches the first
        // freeze.
        host.Frames((int)(NPCData.HALT_CD * 60) + 2);
        var effect = GameObject.Find("HaltEffect(Clone)").transform;
        // Compared to three decimal places, because the scale is a float.
        Assert.Equal(0.8f, effect.localScale.x, 3);
        host.Frames((int)(NPCData.HALT_FREEZE_TIME * 60) + 2);
        Assert.Equal(0f, effect.localScale.x);

        // Spawned 600 units away, so these two elites act on their own NPC rather than on the
        // player.
        var skin = Level.SpawnNPC(NPCData.NPC_01_TYPE, new Vector3(p.x + 600, 0, p.z));
        skin.SetElite(new HardSkinElite(skin));
        var power = Level.SpawnNPC(NPCData.NPC_01_TYPE, new Vector3(p.x + 600, 0, p.z));
        power.SetElite(new PowerUpElite(power));
        host.Frames(10);
        Assert.Equal((0.5f, 0.2f, 1.5f), (skin.NAGTIVE_EFFECT_RATIO, skin.HARD_SKIN_RETREAT_RATIO, power.ATTACK_RATIO));
    }

    [Fact]
    public void ACratesExplosionPlaysItsFlashAndGoesInactive()
    {
        var host = BootLevel();
        RunPhase(host);
        // 1e6 damage destroys the first crate in a single hit.
        Level.GetContainerList()[0].BeHit(false, 1e6f);
        var explosion = GameObject.Find("ContainerExplode(Clone)").animation;
        host.Frames(30);
        // The explosion is still playing 30 frames in and has stopped 60 frames later.
        Assert.True(explosion.isPlaying);
        host.Frames(60);
        Assert.False(explosion.isPlaying);
    }

    [Fact]
    public void TheInfiniteSupplyOpensTheBuffDialogWhoseButtonAppliesItsBuffAndResumes()
    {
        var host = BootLevel(level: 4);
        RunPhase(host);
        var buffs = new System.Collections.Generic.List<InfiniteBuffMeta> { new(InfiniteBuffMeta.HP_BUFF_TYPE, 0.25f), new(InfiniteBuffMeta.LIFE_BUFF_TYPE, 2f), new(InfiniteBuffMeta.ATK_BUFF_TYPE, 0.5f) };
        // Switching to infinite mode pauses the level and opens a dialog with one button per buff.
        Level.LevelToInfinite(buffs);
        host.Frame();
        Assert.False(Level.IsRun());
        var dialog = GameObject.Find("InfiniteDialog").transform;
        // 0.25 becomes "HP +25%" and 2 becomes "Life +2". Percentage buffs and count buffs are
        // labelled differently.
        Assert.Equal("HP +25%", ((TextMesh)dialog.Find("Button1/ButtonText").GetComponent(typeof(TextMesh))).text);
        Assert.Equal("Life +2", ((TextMesh)dialog.Find("Button2/ButtonText").GetComponent(typeof(TextMesh))).text);
        // The HUD centre is (480, 320), so x 680 hits the third button, the attack +50% buff.
        Tap(host, 480 + 200, 320);   // attack +50%
        Assert.True(Level.IsRun());
        Assert.Null(GameObject.Find("InfiniteDialog"));
        var p = Level.GetPlayer().GetPosition();
        // The NPC's HP is the first near attack scaled by 1.5. The kill below shows the attack
        // buff took effect.
        var npc = Wounded(new Vector3(p.x + 100, 0, p.z), (int)(Near_A_Data.ATTACK[0] * 1.5f));
        // Holds the attack touch 90 px in from the right edge for two frames.
        Input.SetVirtualTouch(9, new Vector2(Screen.width - 90, 90));
        host.Frames(2);
        Input.SetVirtualTouch(9, null);
        host.Frames(12);
        Assert.True(npc.IsDying());
        Level.LevelToInfinite(new System.Collections.Generic.List<InfiniteBuffMeta> { new(9, 1f) });
        // Buff type 9 is unknown: a button can be built for it, but activating it throws.
        var unknown = new InfiniteButton(GameObject.Find("InfiniteDialog").transform.Find("Button1"), new InfiniteBuffMeta(9, 1f));
        Assert.Throws<System.Exception>(() => unknown.OnActiveHandler());
    }

    [Fact]
    public void TheEndDialogShowsTheRowsAnimatesTheEXPBarAndRecordsTheChallengeScore()
    {
        var host = BootLevel(level: 4);
        RunPhase(host);
        LevelGeneralLogic_V4.SetInfiniteChallengeLevelHighScore(0);
        // The high score is reset so this run counts as a new record. LevelProgress gives the
        // challenge a known starting progress.
        PlayerPrefsX.SetIntArray("LevelProgress", new[] { 0, 1, 1, 1, 1, 1, 1 });
        for (int wave = 0; wave < 4; wave++)   // level 4 has 4 waves: one round, and the next begins
        {
            KillAll(Level.GetNPCList().Where(n => !n.IsDying()).ToArray());
            host.Frames(2);
        }
        // Read before EndLevel, which shows this score and saves it as the high score.
        int score = Level.GetLevelDesign().GetChallengeScore();
        Level.EndLevel(LevelManager.LEVEL_END_WIN);
        var view = GameObject.Find("LevelEndDialog(Clone)").transform;
        string Text(string n) => ((TextMesh)view.Find(n).GetComponent(typeof(TextMesh))).text;
        Assert.Equal("Challenge over", Text("TitleText"));
        Assert.Equal("Score: " + score, Text("ScoreText"));
        Assert.Equal("New record", Text("RecordText"));
        Assert.Equal(score, LevelGeneralLogic_V4.GetInfiniteChallengeLevelHighScore());
        Assert.Equal(2, MapGeneralLogic_V4.GetChallengeLevelList()[0].GetChallengeProgress());   // one round cleared
        // On a win the lose figure is hidden at scale 0.
        Assert.Equal(0f, view.Find("LoseFigure").localScale.x);
        string exp0 = Text("EXPText");
        host.Frames(10);
        // The EXP text changes over 10 frames, which shows the bar is animating.
        Assert.NotEqual(exp0, Text("EXPText"));
        // Taps the continue button 230 px below the HUD centre.
        Tap(host, 480, 320 - 230);   // continue
        Assert.True(Application.isLoadingLevel);
    }

    [Fact]
    public void TheEXPBarRisesAtMostOneLevel()
    {
        var host = BootLevel();
        int level = PlayerGeneralLogic.GetEXPLevel(), perKill = LevelManager.EXP_PER_KILL;
        // A huge reward per kill would push the player up many levels if nothing capped it.
        LevelManager.EXP_PER_KILL = 1000000;
        try
        {
            KillAll(Level.GetNPCList()[0]);
            Level.EndLevel(LevelManager.LEVEL_END_LOSE);
        }
        finally
        {
            LevelManager.EXP_PER_KILL = perKill;
            // EXP_Level is restored because later tests expect the player at the old level.
            LanraRaGameData.GetInstance().SetInt("EXP_Level", level);   // the other tests' player
        }
        host.Frames(200);
        var view = GameObject.Find("LevelEndDialog(Clone)").transform;
        Assert.Equal("LV." + (level + 1), ((TextMesh)view.Find("LVText").GetComponent(typeof(TextMesh))).text);
        int full = PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[level + 1];
        // The bar stops full at exactly one level above, showing that level's full EXP over
        // itself.
        Assert.Equal(full + "/" + full + "xp", ((TextMesh)view.Find("EXPText").GetComponent(typeof(TextMesh))).text);
    }

    [Fact]
    public void TheChargeDialogsBuyAsksTheBankAndRevivesWhenTheHardCoinPaysForIt()
    {
        var host = BootLevel();
        RunPhase(host);
        var player = Level.GetPlayer();
        // Empties the hard coin so the revive cannot be paid without a purchase.
        PlayerGeneralLogic.DecreaseHardCoinNum(PlayerGeneralLogic.GetHardCoinNum());
        player.BeAttack(1e6f);
        // One frame lets the death open the charge dialog.
        host.Frame();
        // Taps the buy button at (350, 220), 130 px left of and 100 px below the HUD centre.
        Tap(host, 480 - 130, 320 - 100);   // buy: the bank answers unpaid and 2 hard coin are missing
        Assert.Equal(0, PlayerGeneralLogic.GetHardCoinNum());
        Assert.True(player.IsDied() && Level.IsRun());

        // The store answers paid only when a test says so: the hard coin bought pays the revive.
        var revived = BootLevel();
        RunPhase(revived);
        Level.GetPlayer().BeAttack(1e6f);
        revived.Frame();
        AppStore.Purchases.AnswerPaid = true;
        try
        {
            Tap(revived, 480 - 130, 320 - 100);
        }
        finally
        {
            AppStore.Purchases.AnswerPaid = false;
        }
        int bought = BankGeneralLogic.HARD_COIN_NUM[InLevelUIManager.CHARGE_BANK_ID];
        Assert.Equal(bought, SaveDataTests.Stored().GetInt("Hard_Coin_Num"));   // the bank saves; the revive's charge is not saved yet
        // In memory, the bought coins minus the first revive cost of cost(0) remain, and the
        // player is alive with one revive used.
        Assert.Equal(bought - PossiveGeneralLogicData.GET_REVIVE_COST_HARDCOIN(0), PlayerGeneralLogic.GetHardCoinNum());
        Assert.False(Level.GetPlayer().IsDied());
        Assert.Equal(1, Level.GetPlayer().GetReviveTime());
    }
}
