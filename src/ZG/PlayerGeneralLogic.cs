using System;

namespace ZG
{
    /// <summary>
    /// The player's EXP level, the EXP earned towards the next level, the hard and soft coins and
    /// the store's unlock prompt, all kept in LanraRaGameData. Coin changes stay in memory until a
    /// Save, as the buying code expects, and a decrease takes the amount as it is: callers check
    /// the funds first.
    /// </summary>
    [Serializable]
    public class PlayerGeneralLogic
    {
        [NonSerialized]
        private static int INIT_EXP_LEVEL = 1;

        public static void Init()
        {
            // Only missing keys are seeded, so later starts keep the player's progress.
            if (!LanraRaGameData.GetInstance().HasKey("EXP_Level"))
            {
                LanraRaGameData.GetInstance().SetInt("EXP_Level", INIT_EXP_LEVEL);
                LanraRaGameData.GetInstance().SetInt("EXP_For_Next_Level", 0);
                LanraRaGameData.GetInstance().SetInt("Hard_Coin_Num", 0);
                LanraRaGameData.GetInstance().SetInt("Soft_Coin_Num", 0);
            }
            Save();
        }

        public static void Save()
        {
            LanraRaGameData.GetInstance().Serialize();
        }

        public static int GetEXPLevel()
        {
            return LanraRaGameData.GetInstance().GetInt("EXP_Level");
        }

        /// <summary>
        /// The EXP earned inside the current level, from 0 up to EXP_FOR_EACH_LEVEL[level].
        /// </summary>
        public static int GetEXPForNextLevel()
        {
            return LanraRaGameData.GetInstance().GetInt("EXP_For_Next_Level");
        }

        /// <summary>Adds EXP, moving up a level each time the level's EXP is full; at the top level EXP stops.</summary>
        public static void IncreaseEXP(int exp)
        {
            int level = GetEXPLevel(), current = GetEXPForNextLevel() + exp;
            // As the end dialog counts: a level is passed once its EXP is exceeded.
            while (level < PlayerGeneralLogicData.EXP_LEVEL_MAX && current > PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[level])
            {
                current -= PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[level];
                level++;
            }
            bool levelChanged = level != GetEXPLevel();
            LanraRaGameData.GetInstance().SetInt("EXP_Level", level);
            LanraRaGameData.GetInstance().SetInt("EXP_For_Next_Level", level == PlayerGeneralLogicData.EXP_LEVEL_MAX ? 0 : current);
            if (levelChanged)
            {
                // Skills whose unlock level is reached become buyable.
                PossiveGeneralLogic.Refresh();
            }
            AchivementGeneralLogic.SetValueTriggerAchivement(level, AchivementGeneralLogicData.CHAR_LEVEL_A, false);
            AchivementGeneralLogic.SetValueTriggerAchivement(level, AchivementGeneralLogicData.CHAR_LEVEL_B, false);
            AchivementGeneralLogic.SetValueTriggerAchivement(level, AchivementGeneralLogicData.CHAR_LEVEL_C, false);
        }

        public static int GetHardCoinNum()
        {
            return LanraRaGameData.GetInstance().GetInt("Hard_Coin_Num");
        }

        public static void IncreaseHardCoinNum(int num)
        {
            LanraRaGameData.GetInstance().SetInt("Hard_Coin_Num", GetHardCoinNum() + num);
        }

        public static void DecreaseHardCoinNum(int num)
        {
            LanraRaGameData.GetInstance().SetInt("Hard_Coin_Num", GetHardCoinNum() - num);
        }

        public static int GetSoftCoinNum()
        {
            return LanraRaGameData.GetInstance().GetInt("Soft_Coin_Num");
        }

        /// <summary>Coins earned also count toward the soft coin achievements.</summary>
        public static void IncreaseSoftCoinNum(int num)
        {
            LanraRaGameData.GetInstance().SetInt("Soft_Coin_Num", GetSoftCoinNum() + num);
            AchivementGeneralLogic.TriggerAchivement(num, AchivementGeneralLogicData.SOFT_COIN_GET_A, false);
            AchivementGeneralLogic.TriggerAchivement(num, AchivementGeneralLogicData.SOFT_COIN_GET_B, false);
            AchivementGeneralLogic.TriggerAchivement(num, AchivementGeneralLogicData.SOFT_COIN_GET_C, false);
        }

        public static void DecreaseSoftCoinNum(int num)
        {
            LanraRaGameData.GetInstance().SetInt("Soft_Coin_Num", GetSoftCoinNum() - num);
        }

        /// <summary>
        /// The kind of thing (weapon, skill, ...) the store prompts the player to unlock next.
        /// </summary>
        public static void SetUnlockTypeID(int typeID)
        {
            LanraRaGameData.GetInstance().SetInt("Unlock_Type_ID", typeID);
        }

        /// <summary>
        /// The id, within its kind, of the thing the store prompts the player to unlock next.
        /// </summary>
        public static void SetUnlockObjectID(int objectID)
        {
            LanraRaGameData.GetInstance().SetInt("Unlock_Object_ID", objectID);
        }

        /// <summary>
        /// EXP level, EXP towards the next level, hard coins and soft coins, joined by
        /// DATA_SER_SPLIT; for example "3,120,5,800".
        /// </summary>
        public static string Serialize()
        {
            return string.Join(GeneralLogicManager.DATA_SER_SPLIT,
                GetEXPLevel(), GetEXPForNextLevel(), GetHardCoinNum(), GetSoftCoinNum());
        }
    }
}
