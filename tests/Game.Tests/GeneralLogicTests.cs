/*
 * Tests the save-backed game logic: coins and EXP level, achievements, passive skills and revives.
 * Each test starts through StartGame, which boots, wipes the save, lets the test write an old
 * save, and reruns the first-start path of GeneralLogicManager.InitAll. Saved() parses the
 * PlayerPrefs string into a separate data object. Assertions on it therefore check what storage
 * holds, while the logic getters show the in-memory state. The aliases A and P name the
 * achievement and passive data tables.
 */
using System;
using System.Reflection;
using Xunit;
using ZG;
using A = ZG.AchivementGeneralLogicData;
using P = ZG.PossiveGeneralLogicData;

namespace Game.Tests;

[Collection("engine")]
public class GeneralLogicTests
{
    /// <summary>
    /// The singleton the game logic reads and writes. Old-save callbacks shape the save through it.
    /// </summary>
    private static LanraRaGameData Data => LanraRaGameData.GetInstance();

    /// <summary>
    /// Forgets the save, lets the caller shape the old save, then starts the game as it does on
    /// launch.
    /// </summary>
    private static void StartGame(Action oldSave = null)
    {
        Engine.BootUnity();
        // Runs before the callback, so the old save is built on an empty one.
        GeneralLogicManager.DeleteAll();
        oldSave?.Invoke();
        // InitAll only seeds and saves once per process, as the first test shows. Clearing this
        // private static flag makes each test a first start. If the field is renamed, GetField
        // returns null and SetValue throws.
        typeof(GeneralLogicManager).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, false);
        GeneralLogicManager.InitAll();
        // The popup's shown IDs and the new-achievement flag are static and would otherwise carry
        // over from earlier tests.
        AchievementPopup._shownIDs.Clear();
        AchivementGeneralLogic.ClearNewAchiveUnlocked();
    }

    /// <summary>The game data as the save file holds it.</summary>
    private static LanraRaGameData Saved()
    {
        var saved = LanraRaGameData.CreateIndepedentOne();
        // Reads the stored string, not the singleton, so unsaved in-memory changes do not show
        // here.
        saved.DeserializeFromString(PlayerPrefs.GetString(LanraRaGameData.PLAYERPREFS_KEY));
        return saved;
    }

    [Fact]
    public void InitAllSeedsAndSavesOnceSerializeAllJoinsThePartsAndDeleteAllForgetsTheSave()
    {
        StartGame();
        // The first start seeds EXP level 1 and saves it at once.
        Assert.Equal(1, Saved().GetInt("EXP_Level"));

        PlayerGeneralLogic.IncreaseSoftCoinNum(5);
        GeneralLogicManager.InitAll();
        // The 5 coins live only in memory. The second InitAll does not save, so storage still
        // reads 0.
        Assert.Equal(0, Saved().GetInt("Soft_Coin_Num"));   // the repeat call did not save

        // SerializeAll joins four parts with '#' in a fixed order: player, passives, costumes,
        // weapons.
        string[] parts = GeneralLogicManager.SerializeAll().Split('#');
        Assert.Equal(4, parts.Length);
        Assert.Equal("1,0,0,5", parts[0]);                        // player
        Assert.Equal("1,1,1,1,1,1|0,0,0,0,0,0", parts[1]);        // passive states | grades
        Assert.Equal("0,0,0,0,0,0", parts[2]);                    // costumes
        Assert.StartsWith("4,1,1,5,", parts[3]);                  // weapons | third slot
        Assert.EndsWith("|0", parts[3]);

        GeneralLogicManager.DeleteAll();
        // DeleteAll clears both the PlayerPrefs key and the in-memory data.
        Assert.False(PlayerPrefs.HasKey(LanraRaGameData.PLAYERPREFS_KEY));
        Assert.False(Data.HasKey("EXP_Level"));
    }

    [Fact]
    public void TheFirstStartSeedsAchievementsFromThePlayersStateCappedAtTheGoals()
    {
        StartGame(() =>
        {
            // These writes form the old save that the first-start seeding reads from.
            Data.SetInt("EXP_Level", 7);
            PlayerGeneralLogic.IncreaseSoftCoinNum(1500);
            PlayerPrefsX.SetIntArray("CostumeState", new[] { 0, 1, 0, 1, 0, 0, 0 });
            PlayerPrefsX.SetIntArray("LevelProgress", new[] { 0, 1, 1, 1, 3, 0, 9 });
        });

        // Level 7 fills the level achievements up to their goals. A is capped at 5, while B and C
        // hold the full 7.
        Assert.Equal(new[] { 5, 7, 7 }, Progress(A.CHAR_LEVEL_A, A.CHAR_LEVEL_B, A.CHAR_LEVEL_C));
        // 1500 coins: A is capped at its goal of 1000, while B and C show 1500.
        Assert.Equal(new[] { 1000, 1500, 1500 }, Progress(A.SOFT_COIN_GET_A, A.SOFT_COIN_GET_B, A.SOFT_COIN_GET_C));
        // Two costumes are marked bought in CostumeState, giving 2. A is capped at 1.
        Assert.Equal(new[] { 1, 2, 2 }, Progress(A.BOUGHT_COSTUME_A, A.BOUGHT_COSTUME_B, A.BOUGHT_COSTUME_C));
        Assert.Equal(new[] { 2, 0, 3 }, Progress(A.CHALLENGE_GROUP_A, A.CHALLENGE_GROUP_B, A.CHALLENGE_GROUP_C));
        // Max combo has no source in the old save, so nothing is seeded or saved for it.
        Assert.Equal(0, Saved().GetInt("AchieveState_" + A.MAX_COMBO_A));
    }

    /// <summary>
    /// Maps each id, in order, to its completed count.
    /// </summary>
    private static int[] Progress(params int[] ids) => Array.ConvertAll(ids, AchivementGeneralLogic.GetAchivementCompleted);

    [Fact]
    public void TriggeringAddsProgressUpToTheGoalAndAnnouncesTheFinishOnce()
    {
        StartGame();
        int id = A.MAX_COMBO_A;   // goal 20

        // 15 is below the goal of 20, so nothing is finished and no popup is shown.
        AchivementGeneralLogic.TriggerAchivement(15, id, false);
        Assert.Equal(15, AchivementGeneralLogic.GetAchivementCompleted(id));
        Assert.Empty(AchievementPopup._shownIDs);

        AchivementGeneralLogic.TriggerAchivement(10, id, true);
        // 15 + 10 = 25 is capped at the goal of 20, and that value reaches the save.
        Assert.Equal(20, Saved().GetInt("AchieveState_" + id));
        Assert.True(AchivementGeneralLogic.HasNewAchiveUnlocked());

        AchivementGeneralLogic.ClearNewAchiveUnlocked();
        AchivementGeneralLogic.TriggerAchivement(10, id, true);
        Assert.Equal(20, AchivementGeneralLogic.GetAchivementCompleted(id));
        // By the end, the popup list holds the id exactly once. The trigger after completion does
        // not set the new-unlock flag again.
        Assert.Equal(new[] { id }, AchievementPopup._shownIDs);
        Assert.False(AchivementGeneralLogic.HasNewAchiveUnlocked());
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(1, 23)]   // past ACHIEVE_NUM
    [InlineData(-1, 1)]
    public void AnInvalidIdOrANegativeCountThrows(int addCount, int id)
    {
        StartGame();
        Assert.Throws<Exception>(() => AchivementGeneralLogic.TriggerAchivement(addCount, id, false));
    }

    [Fact]
    public void TheTotalPointsFeedThePointAchievements()
    {
        StartGame();
        // 1,000,000 is far past every goal, so each of these five achievements ends capped and
        // finished.
        foreach (int id in new[] { A.CHAR_LEVEL_A, A.CHAR_LEVEL_B, A.SOFT_COIN_GET_A, A.BOUGHT_COSTUME_A, A.MAX_COMBO_A })
            AchivementGeneralLogic.TriggerAchivement(1_000_000, id, false);

        // The five finished achievements add up to 50 points.
        Assert.Equal(50, AchivementGeneralLogic.GetAchivementTotalCompletedPoints());

        // The point achievements take the total as their progress, and B's value is saved as well.
        Assert.Equal(new[] { 50, 50, 50 }, Progress(A.ACHIEVEMENT_A, A.ACHIEVEMENT_B, A.ACHIEVEMENT_C));
        Assert.True(AchivementGeneralLogic.IsAchivementFinished(A.ACHIEVEMENT_A));
        Assert.Equal(50, Saved().GetInt("AchieveState_" + A.ACHIEVEMENT_B));
    }

    [Fact]
    public void PassiveSkillsAreBoughtWithSoftOrHardCoinWhenTheFundsSuffice()
    {
        StartGame();
        PossiveGeneralLogic.Refresh();
        PlayerGeneralLogic.IncreaseSoftCoinNum(499);

        // 499 is one short of skill 1's soft price of 500. The purchase fails, spends nothing, and
        // leaves the skill NOTBUY.
        Assert.False(PossiveGeneralLogic.TryToBuyPossive(1, GlobalVars.SOFT_COIN));
        Assert.Equal(499, PlayerGeneralLogic.GetSoftCoinNum());
        Assert.Equal(P.NOTBUY, PossiveGeneralLogic.GetPossiveStateList()[1]);

        PlayerGeneralLogic.IncreaseSoftCoinNum(1);
        PlayerGeneralLogic.IncreaseHardCoinNum(7);
        Assert.True(PossiveGeneralLogic.TryToBuyPossive(1, GlobalVars.SOFT_COIN));
        // Skill 2 costs 5 hard coin, so 7 leaves 2, and the purchase is saved.
        Assert.True(PossiveGeneralLogic.TryToBuyPossive(2, GlobalVars.HARD_COIN));

        Assert.Equal(0, PlayerGeneralLogic.GetSoftCoinNum());
        Assert.Equal(2, Saved().GetInt("Hard_Coin_Num"));
        // Both bought skills are in state 3, NOTEQUIP. The other four are still locked and all
        // grades are 0.
        Assert.Equal("3,3,1,1,1,1|0,0,0,0,0,0", PossiveGeneralLogic.Serialize());
    }

    [Fact]
    public void PassiveSkillsUpgradeOneGradeAtATime()
    {
        StartGame();
        // 500 buys skill 1, and 100 and 200 pay for grades 1 and 2. The 3 hard coin pay for grade
        // 3.
        PlayerGeneralLogic.IncreaseSoftCoinNum(500 + 100 + 200);
        PlayerGeneralLogic.IncreaseHardCoinNum(3);
        PossiveGeneralLogic.TryToBuyPossive(1, GlobalVars.SOFT_COIN);

        Assert.True(PossiveGeneralLogic.TryToUpgradePossive(1, GlobalVars.SOFT_COIN));
        Assert.True(PossiveGeneralLogic.TryToUpgradePossive(1, GlobalVars.SOFT_COIN));
        Assert.False(PossiveGeneralLogic.TryToUpgradePossive(1, GlobalVars.SOFT_COIN));   // grade 3 costs 300
        // The soft upgrade failed but the hard one succeeds at 3, which leaves both purses at 0.
        Assert.True(PossiveGeneralLogic.TryToUpgradePossive(1, GlobalVars.HARD_COIN));

        Assert.Equal(3, PossiveGeneralLogic.GetPossiveGradeList()[1]);
        Assert.Equal((0, 0), (PlayerGeneralLogic.GetSoftCoinNum(), PlayerGeneralLogic.GetHardCoinNum()));
    }

    [Fact]
    public void EquippingFillsASlotAndMovingAnEquippedSkillSwapsTheSlots()
    {
        StartGame();
        PlayerGeneralLogic.IncreaseHardCoinNum(20);
        // Skills 1 to 3 at 5 hard coin each cost 15 of the 20.
        for (int id = 1; id <= 3; id++)
            PossiveGeneralLogic.TryToBuyPossive(id, GlobalVars.HARD_COIN);

        PossiveGeneralLogic.EquipPossiveAtSlot(1, 1);
        PossiveGeneralLogic.EquipPossiveAtSlot(2, 2);
        PossiveGeneralLogic.EquipPossiveAtSlot(3, 1);   // skill 1 goes back to the bag
        PossiveGeneralLogic.EquipPossiveAtSlot(2, 1);   // skills 2 and 3 swap

        // Slot 1 holds skill 2, slot 2 holds skill 3, and slot 3 is empty, shown as 0.
        Assert.Equal((2, 3, 0), (PossiveGeneralLogic.GetPossiveEquipAtSlot(1), PossiveGeneralLogic.GetPossiveEquipAtSlot(2),
            PossiveGeneralLogic.GetPossiveEquipAtSlot(3)));
        Assert.Equal(P.NOTEQUIP, PossiveGeneralLogic.GetPossiveStateList()[1]);
    }

    [Fact]
    public void RefreshUnlocksSkillsUpToTheEXPLevelAndMarksTheLaterOnes()
    {
        // Level 5 is written to the old save, before InitAll runs.
        StartGame(() => Data.SetInt("EXP_Level", 5));
        Assert.False(PossiveGeneralLogic.HasJustUnlocked());

        PossiveGeneralLogic.Refresh();

        // The [1..] skips index 0 of the state list. Skills 1 to 4 become NOTBUY (2), and skills 5
        // and 6 stay LOCKED (1).
        Assert.Equal("2,2,2,2,1,1", string.Join(",", PossiveGeneralLogic.GetPossiveStateList()[1..]));
        Assert.Equal(P.HAS_CHECKED, PossiveGeneralLogic.GetPossiveFrameMarkStatus(3));
        // Skill 4, the one that unlocks at level 5, is marked just unlocked. Skill 3 counts as
        // already checked.
        Assert.Equal(P.JUST_UNLOCKED, PossiveGeneralLogic.GetPossiveFrameMarkStatus(4));
        Assert.True(PossiveGeneralLogic.HasJustUnlocked());
    }

    [Fact]
    public void TheFirstReviveIsFreeAndLaterOnesCostHardCoin()
    {
        StartGame();
        PlayerGeneralLogic.IncreaseHardCoinNum(5);
        Assert.Equal(1, PossiveGeneralLogic.GetReviveFreeTimeLeft());
        PossiveGeneralLogic.DecreaseReviveFreeTimeLeft();
        // The second decrease leaves the stored count at 0, not -1.
        PossiveGeneralLogic.DecreaseReviveFreeTimeLeft();
        Assert.Equal(0, Saved().GetInt("ReviveFreeTimeLeft"));

        // With 5 hard coin, the first paid revive succeeds and leaves 3, so cost(0) is 2. cost(1)
        // is above 3, so the second purchase fails.
        Assert.True(PossiveGeneralLogic.TryToBuyRevive(P.GET_REVIVE_COST_HARDCOIN(0)));
        Assert.False(PossiveGeneralLogic.TryToBuyRevive(P.GET_REVIVE_COST_HARDCOIN(1)));
        Assert.Equal(3, PlayerGeneralLogic.GetHardCoinNum());
    }

    // ---- The rules these rest on ------------------------------------------------------------

    [Theory]
    [InlineData(10, 5, 10)]    // a lower value changes nothing
    [InlineData(10, 15, 15)]
    [InlineData(10, 30, 20)]   // capped at the goal
    public void SettingAValueOnlyRaisesProgressUpToTheGoal(int current, int value, int expected)
    {
        StartGame();
        int id = A.MAX_COMBO_A;   // goal 20
        // Trigger adds to the progress, and SetValue then applies only if the new value is higher,
        // capped at 20.
        AchivementGeneralLogic.TriggerAchivement(current, id, false);
        AchivementGeneralLogic.SetValueTriggerAchivement(value, id, false);
        Assert.Equal(expected, AchivementGeneralLogic.GetAchivementCompleted(id));
    }

    // States: 1 LOCKED, 2 NOTBUY, 3 NOTEQUIP, 4 EQUIPED_AT_1. Skill 4 unlocks at level 5.
    [Theory]
    [InlineData(2, 4, 1)]   // relocked below its level
    [InlineData(3, 1, 3)]   // bought skills stay as they are
    [InlineData(4, 1, 4)]
    public void RefreshMovesOnlyUnboughtSkillsWithTheEXPLevel(int state, int level, int expected)
    {
        StartGame(() => Data.SetInt("EXP_Level", level));
        // Written after InitAll, straight into storage. Refresh reads it, and index 4 is skill 4.
        PlayerPrefsX.SetIntArray("PossiveState", new[] { 0, 1, 1, 1, state, 1, 1 });
        PossiveGeneralLogic.Refresh();
        Assert.Equal(expected, PossiveGeneralLogic.GetPossiveStateList()[4]);
    }

    [Theory]
    [InlineData("buy a bought skill")]
    [InlineData("buy with another coin")]
    [InlineData("equip an unbought skill")]
    [InlineData("equip at slot 4")]
    [InlineData("upgrade past the last grade")]
    public void InvalidPassiveActionsThrowAndSpendNothing(string action)
    {
        StartGame();
        // Setup: skill 1 is bought with the 500 soft coin, its grade is forced to 9 past the last
        // grade, and 100 hard coin are available.
        PlayerGeneralLogic.IncreaseSoftCoinNum(500);
        PossiveGeneralLogic.TryToBuyPossive(1, GlobalVars.SOFT_COIN);
        PlayerPrefsX.SetIntArray("PossiveGrade", new[] { 0, 9, 0, 0, 0, 0, 0 });
        PlayerGeneralLogic.IncreaseHardCoinNum(100);

        Action act = action switch
        {
            "buy a bought skill" => () => PossiveGeneralLogic.TryToBuyPossive(1, GlobalVars.HARD_COIN),
            "buy with another coin" => () => PossiveGeneralLogic.TryToBuyPossive(2, 7),
            "equip an unbought skill" => () => PossiveGeneralLogic.EquipPossiveAtSlot(2, 1),
            "equip at slot 4" => () => PossiveGeneralLogic.EquipPossiveAtSlot(1, 4),
            _ => () => PossiveGeneralLogic.TryToUpgradePossive(1, GlobalVars.HARD_COIN),
        };
        Assert.Throws<Exception>(act);
        // Every invalid action must throw before any hard coin is taken.
        Assert.Equal(100, PlayerGeneralLogic.GetHardCoinNum());
    }

    [Fact]
    public void OwnedSkillsAreWorthTheirHardPriceAndUpgradesAndAnUnboughtOneRefundsTwoSoftCoins()
    {
        StartGame();
        // 5 buys skill 1, and 1 + 2 + 3 pay for its three hard upgrades, 11 in all.
        PlayerGeneralLogic.IncreaseHardCoinNum(5 + 1 + 2 + 3);
        PossiveGeneralLogic.TryToBuyPossive(1, GlobalVars.HARD_COIN);
        for (int g = 1; g <= 3; g++)
            PossiveGeneralLogic.TryToUpgradePossive(1, GlobalVars.HARD_COIN);

        Assert.Equal(5 + 1 + 2 + 3, PossiveGeneralLogic.EvaluateTotalHardCoinValue());

        PossiveGeneralLogic.UnSetBuyedPossive(1);
        Assert.Equal(0, PossiveGeneralLogic.EvaluateTotalHardCoinValue());
        // Unsetting skill 1 drops its hard value to 0. The fresh save had no soft coin, so the 2
        // soft coins are the refund.
        Assert.Equal(2, PlayerGeneralLogic.GetSoftCoinNum());
    }
}
