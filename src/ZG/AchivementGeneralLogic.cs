/*
 * Keeps achievement progress as integers in a shared game-data store, each under a key made of a
 * fixed prefix plus the achievement id, and compares them against goals from FLAG_LIST. Init loads
 * the definitions, seeds some counters from the player's current state on a first run, creates any
 * missing keys and saves. TriggerAchivement and SetValueTriggerAchivement raise counters, clamping
 * at the goal; reaching a goal shows a popup, records an event and raises an in-memory flag until
 * ClearNewAchiveUnlocked resets it. Point totals from finished achievements feed three
 * meta-achievements.
 */
using System;
using System.Linq;
using Godot;

namespace ZG
{
    [Serializable]
    public class AchivementGeneralLogic
    {
        [NonSerialized]
        private static string _keyPrefix = "AchieveState_";
        /// <summary>
        /// Static and not persisted, so it starts false each session and is set only when
        /// TriggerAchivement clamps a counter to its goal.
        /// </summary>
        [NonSerialized]
        private static bool _hasUncheckAchievement = false;
        public static void Init()
        {
            AchivementGeneralLogicData.LoadFromFile();
            // A first run is detected only by the CHAR_LEVEL_A key being absent; when it exists,
            // none of the seeding below is repeated.
            if (!LanraRaGameData.GetInstance().HasKey(_keyPrefix + AchivementGeneralLogicData.CHAR_LEVEL_A.ToString()))
            {
                InitSetAchivementValue(AchivementGeneralLogicData.CHAR_LEVEL_A, PlayerGeneralLogic.GetEXPLevel());
                InitSetAchivementValue(AchivementGeneralLogicData.CHAR_LEVEL_B, PlayerGeneralLogic.GetEXPLevel());
                InitSetAchivementValue(AchivementGeneralLogicData.CHAR_LEVEL_C, PlayerGeneralLogic.GetEXPLevel());
                InitSetAchivementValue(AchivementGeneralLogicData.SOFT_COIN_GET_A, PlayerGeneralLogic.GetSoftCoinNum());
                InitSetAchivementValue(AchivementGeneralLogicData.SOFT_COIN_GET_B, PlayerGeneralLogic.GetSoftCoinNum());
                InitSetAchivementValue(AchivementGeneralLogicData.SOFT_COIN_GET_C, PlayerGeneralLogic.GetSoftCoinNum());
                int boughtCostumeCount = CostumeGeneralLogic.GetBoughtCostumeCount();
                InitSetAchivementValue(AchivementGeneralLogicData.BOUGHT_COSTUME_A, boughtCostumeCount);
                InitSetAchivementValue(AchivementGeneralLogicData.BOUGHT_COSTUME_B, boughtCostumeCount);
                InitSetAchivementValue(AchivementGeneralLogicData.BOUGHT_COSTUME_C, boughtCostumeCount);
                LevelMetaData_V4[] challengeLevelList = MapGeneralLogic_V4.GetChallengeLevelList();
                // Challenge groups are seeded only when at least three challenge levels exist;
                // progress is reduced by one and floored at zero, so progress 1 gives 0 and
                // progress 4 gives 3.
                if (challengeLevelList != null && challengeLevelList.Length >= 3)
                {
                    InitSetAchivementValue(AchivementGeneralLogicData.CHALLENGE_GROUP_A, Math.Max(0 ,challengeLevelList[0].GetChallengeProgress() - 1));
                    InitSetAchivementValue(AchivementGeneralLogicData.CHALLENGE_GROUP_B, Math.Max(0 ,challengeLevelList[1].GetChallengeProgress() - 1));
                    InitSetAchivementValue(AchivementGeneralLogicData.CHALLENGE_GROUP_C, Math.Max(0 ,challengeLevelList[2].GetChallengeProgress() - 1));
                }
            }
            // The loop includes 0, so a key for id 0 is created too; keys already written by the
            // seeding above are left as they are.
            for (int i = 0; i <= AchivementGeneralLogicData.ACHIEVE_NUM; i++)
            {
                if (!LanraRaGameData.GetInstance().HasKey(_keyPrefix + i.ToString()))
                {
                    LanraRaGameData.GetInstance().SetInt(_keyPrefix + i.ToString(), 0);
                }
            }
            Save();
        }
        /// <summary>
        /// Seeds a counter without the popup or event, capped at the goal: with goal 10 and a
        /// current level of 14, 10 is stored.
        /// </summary>
        private static void InitSetAchivementValue(int id, int value)
        {
            int goal = AchivementGeneralLogicData.FLAG_LIST[id];
            LanraRaGameData.GetInstance().SetInt(_keyPrefix + id.ToString(), (value > goal) ? goal : value);
        }
        public static void Save()
        {
            LanraRaGameData.GetInstance().Serialize();
        }
        public static void DeleteAll()
        {    
            // Removes ids 1 through ACHIEVE_NUM only, so the key for id 0 is kept.
            for (int i = 1; i <= AchivementGeneralLogicData.ACHIEVE_NUM; i++)
            {
                LanraRaGameData.GetInstance().RemoveKey(_keyPrefix + i.ToString());
            }
            Save();
        }
        public static bool IsAchivementFinished(int id)
        {
            // Valid ids run from 1 to ACHIEVE_NUM; an achievement counts as finished once its
            // stored value reaches or exceeds its goal.
            if (id <= 0 || id > AchivementGeneralLogicData.ACHIEVE_NUM)
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
            return LanraRaGameData.GetInstance().GetInt(_keyPrefix + id.ToString()) >= AchivementGeneralLogicData.FLAG_LIST[id];
        }
        /// <summary>
        /// Treats value as an absolute total and only ever raises the counter: stored 3 and value 7
        /// adds 4, while value 2 changes nothing.
        /// </summary>
        public static void SetValueTriggerAchivement(int value, int id, bool saveImmediate)
        {
            int achivementCompleted = GetAchivementCompleted(id);
            int increase = value - achivementCompleted;
            if (increase > 0)
            {
                TriggerAchivement(increase, id, saveImmediate);
            }
        }
        public static void TriggerAchivement(int addCount, int id, bool saveImmediate)
        {
            // Negative counts are rejected along with out-of-range ids, so a counter never
            // decreases through this path.
            if (id <= 0 || id > AchivementGeneralLogicData.ACHIEVE_NUM || addCount < 0)
            {
                GD.PrintErr(new object[]
                {
                    "Achievement ID ",
                    id,
                    " is invalid."
                });
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
            EnsureLoaded();
            int current = LanraRaGameData.GetInstance().GetInt(_keyPrefix + id.ToString());
            int goal = AchivementGeneralLogicData.FLAG_LIST[id];
            // A counter already at its goal is skipped entirely, so the popup and event are not
            // repeated for it.
            if (current != goal)
            {
                // Overshoot is clamped: current 8, adding 5 with goal 10 stores 10, and this
                // branch saves at once regardless of saveImmediate.
                if (current + addCount >= goal)
                {
                    LanraRaGameData.GetInstance().SetInt(_keyPrefix + id.ToString(), goal);
                    Save();
                    _hasUncheckAchievement = true;
                }
                else
                {
                    LanraRaGameData.GetInstance().SetInt(_keyPrefix + id.ToString(), current + addCount);
                }
                // In the else branch current plus addCount stays below the goal, so the popup and
                // event only follow the clamping branch.
                if (IsAchivementFinished(id) == true)
                {
                    AchievementPopup.Show(id);
                    DataCollectManager.AddEvent(DCEvent.GenerateAcheivementEvent(id));
                }
                if (saveImmediate)
                {
                    Save();
                }
            }
        }
        public static int GetAchivementCompleted(int id)
        {
            return LanraRaGameData.GetInstance().GetInt(_keyPrefix + id.ToString());
        }
        public static float GetAchivementProgress(int id)
        {
            // Stored 3 of goal 4 gives 0.75; values above the goal are reported as 1.
            float progress = (float)LanraRaGameData.GetInstance().GetInt(_keyPrefix + id.ToString()) / (float)AchivementGeneralLogicData.FLAG_LIST[id];
            if (!(progress <= 1f))
            {
                return 1f;
            }
            return progress;
        }
        public static float GetAchivementTotalProgress()
        {
            // Calling this also runs the side effects of GetAchivementTotalCompletedPoints,
            // including a save.
            return (float)GetAchivementTotalCompletedPoints() / (float)GetAchivementTotalPoints();
        }
        public static int GetAchivementTotalCompletedPoints()
        {
            int points = 0;
            for (int i = 1; i <= AchivementGeneralLogicData.ACHIEVE_NUM; i++)
            {
                if (IsAchivementFinished(i))
                {
                    points += AchivementGeneralLogicData.POINT_LIST[i];
                }
            }
            // Computing the total also pushes it into the three meta-achievements and saves, so
            // this getter can unlock achievements and write storage.
            SetValueTriggerAchivement(points, AchivementGeneralLogicData.ACHIEVEMENT_A, false);
            SetValueTriggerAchivement(points, AchivementGeneralLogicData.ACHIEVEMENT_B, false);
            SetValueTriggerAchivement(points, AchivementGeneralLogicData.ACHIEVEMENT_C, false);
            Save();
            return points;
        }
        public static int GetAchivementTotalPoints()
        {
            return AchivementGeneralLogicData.TOTAL_POINTS;
        }
        public static void ClearNewAchiveUnlocked()
        {
            _hasUncheckAchievement = false;
        }
        public static bool HasNewAchiveUnlocked()
        {
            return _hasUncheckAchievement;
        }
        /// <summary>
        /// Outside PvP each dying npc adds one to the given achievement for whoever triggered it.
        /// </summary>
        public static void CheckWeaponKillAchievement(BasicPlayer player, BaseNPC npc, int id)
        {
            if (MonoBasicLevel.levelManager.IsPvPLevel() == false)
            {
                if (npc.IsDying())
                {
                    TriggerAchivement(1, id, false);
                }
            }
            else
            {
                // In PvP only the host records kills: its own player's count here, and a kill by a
                // remote player is cached instead so it can be passed to that client.
                if (Network.isServer == true && npc.IsDying())
                {
                    if (player.IsLocal() == false)
                    {
                        MonoBasicLevel.levelManager.GetLocalNetworkGameManager().CacheClientAchievement(id);
                    }
                    else
                    {
                        TriggerAchivement(1, id, false);
                    }
                }
            }
        }
        /// <summary>
        /// Reloads the definitions when FLAG_LIST is null, so TriggerAchivement can read goals even
        /// if Init has not run.
        /// </summary>
        private static void EnsureLoaded()
        {
            if (AchivementGeneralLogicData.FLAG_LIST == null)
            {
                AchivementGeneralLogicData.LoadFromFile();
            }
        }
    }
}
