/*
 * Static store for per-possive state, grade and icon-mark arrays plus a free-revive counter, held
 * under four keys in the shared game data. Init must run first: it loads PossiveGeneralLogicData,
 * then creates or pads each array so entries 1 to POSSIVE_NUM exist, with index 0 unused, and
 * saves. Refresh moves entries between LOCKED and NOTBUY as the player's EXP level changes.
 * Buying, upgrading and equipping each read an array through PlayerPrefsX, change one entry, write
 * the array back and save. Purchases spend coins through PlayerGeneralLogic and log a consume
 * event; upgrades and equips re-evaluate the slot-grade achievements.
 */
using System;
using Godot;

namespace ZG
{
    [Serializable]
    public class PossiveGeneralLogic
    {
        [NonSerialized]
        private static int ZERO_GRADE = 65535;

        [NonSerialized]
        private static int REVIVE_FREE_INIT_TIME = 1;

        [NonSerialized]
        private static int _keyNum = 4;

        [NonSerialized]
        private static string[] _keyList = new string[]
        {
            "PossiveState", "PossiveGrade", "ReviveFreeTimeLeft", "PossiveIcon"
        };

        public static void Init()
        {
            // The data tables are loaded before anything else, since every array built below is
            // sized by POSSIVE_NUM and filled using UNLOCK_LEVEL.
            PossiveGeneralLogicData.LoadFromFile();
            if (!LanraRaGameData.GetInstance().HasKey("PossiveState"))
            {
                // Arrays are 1-based: length POSSIVE_NUM + 1, with slot 0 left at its default of 0
                // and never read by the per-possive loops.
                int[] stateList = new int[PossiveGeneralLogicData.POSSIVE_NUM + 1];
                for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
                {
                    stateList[i] = PossiveGeneralLogicData.LOCKED;
                }

                PlayerPrefsX.SetIntArray("PossiveState", stateList);
            }
            else
            {
                int[] possiveStateList = GetPossiveStateList();
                // A stored array shorter than the current table is padded rather than replaced, so
                // existing entries survive. Example: stored length 5 and POSSIVE_NUM 6 copy
                // entries 1 to 4 and set entries 5 and 6 to LOCKED.
                if (possiveStateList.Length < PossiveGeneralLogicData.POSSIVE_NUM + 1)
                {
                    int[] paddedStateList = new int[PossiveGeneralLogicData.POSSIVE_NUM + 1];
                    for (int j = 1; j <= PossiveGeneralLogicData.POSSIVE_NUM; j++)
                    {
                        if (j < possiveStateList.Length)
                        {
                            paddedStateList[j] = possiveStateList[j];
                        }
                        else
                        {
                            paddedStateList[j] = PossiveGeneralLogicData.LOCKED;
                        }
                    }

                    PlayerPrefsX.SetIntArray("PossiveState", paddedStateList);
                }
            }

            if (!LanraRaGameData.GetInstance().HasKey("PossiveGrade"))
            {
                int[] gradeList = new int[PossiveGeneralLogicData.POSSIVE_NUM + 1];
                for (int k = 1; k <= PossiveGeneralLogicData.POSSIVE_NUM; k++)
                {
                    gradeList[k] = 0;
                }

                PlayerPrefsX.SetIntArray("PossiveGrade", gradeList);
            }
            else
            {
                int[] possiveGradeList = GetPossiveGradeList();
                if (possiveGradeList.Length < PossiveGeneralLogicData.POSSIVE_NUM + 1)
                {
                    int[] paddedGradeList = new int[PossiveGeneralLogicData.POSSIVE_NUM + 1];
                    for (int l = 1; l <= PossiveGeneralLogicData.POSSIVE_NUM; l++)
                    {
                        if (l < possiveGradeList.Length)
                        {
                            paddedGradeList[l] = possiveGradeList[l];
                        }
                        else
                        {
                            paddedGradeList[l] = 0;
                        }
                    }

                    PlayerPrefsX.SetIntArray("PossiveGrade", paddedGradeList);
                }
            }

            if (!LanraRaGameData.GetInstance().HasKey("PossiveIcon"))
            {
                int[] iconList = new int[PossiveGeneralLogicData.POSSIVE_NUM + 1];
                for (int m = 1; m <= PossiveGeneralLogicData.POSSIVE_NUM; m++)
                {
                    // Possives that unlock at level 3 or below start as HAS_CHECKED, so they are
                    // never flagged JUST_UNLOCKED by Refresh; later ones start as NOTHING.
                    if (PossiveGeneralLogicData.UNLOCK_LEVEL[m] <= 3)
                    {
                        iconList[m] = PossiveGeneralLogicData.HAS_CHECKED;
                    }
                    else
                    {
                        iconList[m] = PossiveGeneralLogicData.NOTHING;
                    }
                }

                PlayerPrefsX.SetIntArray("PossiveIcon", iconList);
            }
            else
            {
                int[] possiveIconList = GetPossiveIconList();
                if (possiveIconList.Length < PossiveGeneralLogicData.POSSIVE_NUM + 1)
                {
                    int[] paddedIconList = new int[PossiveGeneralLogicData.POSSIVE_NUM + 1];
                    for (int n = 1; n <= PossiveGeneralLogicData.POSSIVE_NUM; n++)
                    {
                        if (n < possiveIconList.Length)
                        {
                            paddedIconList[n] = possiveIconList[n];
                        }
                        else if (PossiveGeneralLogicData.UNLOCK_LEVEL[n] <= 3)
                        {
                            paddedIconList[n] = PossiveGeneralLogicData.HAS_CHECKED;
                        }
                        else
                        {
                            paddedIconList[n] = PossiveGeneralLogicData.NOTHING;
                        }
                    }

                    PlayerPrefsX.SetIntArray("PossiveIcon", paddedIconList);
                }
            }

            if (!LanraRaGameData.GetInstance().HasKey("ReviveFreeTimeLeft"))
            {
                LanraRaGameData.GetInstance().SetInt("ReviveFreeTimeLeft", REVIVE_FREE_INIT_TIME);
            }

            // Persists all defaults and padding in one write after the four keys are settled.
            Save();
        }

        /// <summary>
        /// Re-syncs unlock state with the player's current EXP level; it throws if Init has not
        /// created the state key.
        /// </summary>
        public static void Refresh()
        {
            if (!LanraRaGameData.GetInstance().HasKey("PossiveState"))
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            int[] stateList = PlayerPrefsX.GetIntArray("PossiveState");
            int[] iconList = PlayerPrefsX.GetIntArray("PossiveIcon");
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                // Only LOCKED and NOTBUY entries change; bought or equipped entries are left as
                // they are whatever the level.
                if (stateList[i] == PossiveGeneralLogicData.LOCKED)
                {
                    if (PlayerGeneralLogic.GetEXPLevel() >= PossiveGeneralLogicData.UNLOCK_LEVEL[i])
                    {
                        stateList[i] = PossiveGeneralLogicData.NOTBUY;
                        // An entry is marked JUST_UNLOCKED only if its icon is still NOTHING, so
                        // an already checked possive is not flagged again.
                        if (iconList[i] == PossiveGeneralLogicData.NOTHING)
                        {
                            iconList[i] = PossiveGeneralLogicData.JUST_UNLOCKED;
                        }
                    }
                }
                else if (stateList[i] == PossiveGeneralLogicData.NOTBUY &&
                         PlayerGeneralLogic.GetEXPLevel() < PossiveGeneralLogicData.UNLOCK_LEVEL[i])
                {
                    // Relocks a not-yet-bought possive when the player's level falls below its
                    // unlock level.
                    stateList[i] = PossiveGeneralLogicData.LOCKED;
                }
            }

            PlayerPrefsX.SetIntArray("PossiveState", stateList);
            PlayerPrefsX.SetIntArray("PossiveIcon", iconList);
            Save();
        }


        public static void Save()
        {
            // Every public mutator ends here or in GeneralLogicManager.SaveAll, which writes the
            // whole game data, not just these keys.
            LanraRaGameData.GetInstance().Serialize();
        }

        public static void DeleteAll()
        {
            for (int i = 0; i < _keyNum; i++)
            {
                LanraRaGameData.GetInstance().RemoveKey(_keyList[i]);
            }

            Save();
        }

        /// <summary>
        /// Plain read; no HasKey check, so it depends on Init having set the key.
        /// </summary>
        public static int GetReviveFreeTimeLeft()
        {
            return LanraRaGameData.GetInstance().GetInt("ReviveFreeTimeLeft");
        }

        public static void IncreaseReviveFreeTimeLeft(int times)
        {
            // Adds times with no upper bound; a negative times lowers the count with no floor.
            LanraRaGameData.GetInstance().SetInt("ReviveFreeTimeLeft",
                LanraRaGameData.GetInstance().GetInt("ReviveFreeTimeLeft") + times);
            Save();
        }

        public static void DecreaseReviveFreeTimeLeft()
        {
            // The count floors at 0: a call at 0 changes nothing but still saves.
            if (LanraRaGameData.GetInstance().GetInt("ReviveFreeTimeLeft") > 0)
            {
                LanraRaGameData.GetInstance().SetInt("ReviveFreeTimeLeft",
                    LanraRaGameData.GetInstance().GetInt("ReviveFreeTimeLeft") - 1);
            }

            Save();
        }

        /// <summary>
        /// Spends costHardCoin hard coins when the player has enough and logs a revive consume
        /// event with zero possive ID and zero soft cost. It does not change the free-revive count;
        /// returns false with no change when coins are short.
        /// </summary>
        public static bool TryToBuyRevive(int costHardCoin)
        {
            if (PlayerGeneralLogic.GetHardCoinNum() >= costHardCoin)
            {
                PlayerGeneralLogic.DecreaseHardCoinNum(costHardCoin);
                var evt = DCEvent.GenerateConsumeEvent(ConsumeGeneralLogicData.REVIVE_CONSUME_TYPE, 0, 0, costHardCoin);
                DataCollectManager.AddEvent(evt);
                return true;
            }

            return false;
        }

        public static bool TryToBuyPossive(int possiveID, int coinType)
        {
            int[] intArray = PlayerPrefsX.GetIntArray("PossiveState");
            // Only NOTBUY or LOCKED entries may be bought; an owned or equipped possive throws. A
            // LOCKED possive is accepted here, so callers gate on unlock level.
            if (intArray[possiveID] != PossiveGeneralLogicData.NOTBUY &&
                intArray[possiveID] != PossiveGeneralLogicData.LOCKED)
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            // Soft and hard branches mirror each other: check the balance against the price table,
            // deduct, set NOTEQUIP, then log the amount in the soft or hard field of the event.
            if (coinType == GlobalVars.SOFT_COIN)
            {
                if (PlayerGeneralLogic.GetSoftCoinNum() < PossiveGeneralLogicData.PRICE_SOFT[possiveID])
                {
                    return false;
                }

                PlayerGeneralLogic.DecreaseSoftCoinNum(PossiveGeneralLogicData.PRICE_SOFT[possiveID]);
                intArray[possiveID] = PossiveGeneralLogicData.NOTEQUIP;
                var evt = DCEvent.GenerateConsumeEvent(ConsumeGeneralLogicData.POSSIVE_BUY_CONSUME_TYPE, possiveID, PossiveGeneralLogicData.PRICE_SOFT[possiveID], 0);
                DataCollectManager.AddEvent(evt);
            }
            else
            {
                // Any coinType other than SOFT_COIN or HARD_COIN throws before coins are touched.
                if (coinType != GlobalVars.HARD_COIN)
                {
                    throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
                }

                if (PlayerGeneralLogic.GetHardCoinNum() < PossiveGeneralLogicData.PRICE_HARD[possiveID])
                {
                    return false;
                }

                PlayerGeneralLogic.DecreaseHardCoinNum(PossiveGeneralLogicData.PRICE_HARD[possiveID]);
                intArray[possiveID] = PossiveGeneralLogicData.NOTEQUIP;
                var evt = DCEvent.GenerateConsumeEvent(ConsumeGeneralLogicData.POSSIVE_BUY_CONSUME_TYPE, possiveID, 0, PossiveGeneralLogicData.PRICE_HARD[possiveID]);
                DataCollectManager.AddEvent(evt);
            }

            PlayerPrefsX.SetIntArray("PossiveState", intArray);
            // The state array is written only on success; a false return leaves it and the coins
            // unchanged.
            GeneralLogicManager.SaveAll();
            return true;
        }

        public static bool TryToUpgradePossive(int possiveID, int coinType)
        {
            int[] intArray = PlayerPrefsX.GetIntArray("PossiveGrade");
            // A possive already at TOTAL_GRADE_NUM throws. The next price is indexed by current
            // grade + 1: at grade 2 the cost is UPGRADE_PRICE_SOFT[id][3] and the grade becomes 3.
            if (intArray[possiveID] == PossiveGeneralLogicData.TOTAL_GRADE_NUM[possiveID])
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            if (coinType == GlobalVars.SOFT_COIN)
            {
                if (PlayerGeneralLogic.GetSoftCoinNum() <
                    PossiveGeneralLogicData.UPGRADE_PRICE_SOFT[possiveID][intArray[possiveID] + 1])
                {
                    return false;
                }

                PlayerGeneralLogic.DecreaseSoftCoinNum(
                    PossiveGeneralLogicData.UPGRADE_PRICE_SOFT[possiveID][intArray[possiveID] + 1]);
                intArray[possiveID]++;
                // The grade is incremented first, so indexing by the new grade logs the same price
                // just charged.
                var evt = DCEvent.GenerateConsumeEvent(ConsumeGeneralLogicData.POSSIVE_UPGRADE_CONSUME_TYPE, possiveID,
                    PossiveGeneralLogicData.UPGRADE_PRICE_SOFT[possiveID][intArray[possiveID]], 0);
                DataCollectManager.AddEvent(evt);
            }
            else
            {
                if (coinType != GlobalVars.HARD_COIN)
                {
                    throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
                }

                if (PlayerGeneralLogic.GetHardCoinNum() <
                    PossiveGeneralLogicData.UPGRADE_PRICE_HARD[possiveID][intArray[possiveID] + 1])
                {
                    return false;
                }

                PlayerGeneralLogic.DecreaseHardCoinNum(
                    PossiveGeneralLogicData.UPGRADE_PRICE_HARD[possiveID][intArray[possiveID] + 1]);
                intArray[possiveID]++;
                var evt = DCEvent.GenerateConsumeEvent(ConsumeGeneralLogicData.POSSIVE_UPGRADE_CONSUME_TYPE, possiveID, 0,
                    PossiveGeneralLogicData.UPGRADE_PRICE_HARD[possiveID][intArray[possiveID]]);
                DataCollectManager.AddEvent(evt);
            }

            PlayerPrefsX.SetIntArray("PossiveGrade", intArray);
            GeneralLogicManager.SaveAll();
            // Upgrading can raise the grade of an equipped possive, so the slot-grade achievements
            // are re-checked.
            CheckPossiveAchievements();
            return true;
        }

        /// <summary>
        /// Puts a possive into slot 1, 2 or 3; any other slotID throws before the state array is
        /// read.
        /// </summary>
        public static void EquipPossiveAtSlot(int possiveID, int slotID)
        {
            int slotState = 0;
            if (slotID == 1)
            {
                slotState = PossiveGeneralLogicData.EQUIPED_AT_1;
            }
            else if (slotID == 2)
            {
                slotState = PossiveGeneralLogicData.EQUIPED_AT_2;
            }
            else
            {
                if (slotID != 3)
                {
                    throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
                }

                slotState = PossiveGeneralLogicData.EQUIPED_AT_3;
            }

            int[] intArray = PlayerPrefsX.GetIntArray("PossiveState");
            // The possive must be owned: entries below NOTEQUIP, the unbought states, throw.
            if (intArray[possiveID] < PossiveGeneralLogicData.NOTEQUIP)
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            if (intArray[possiveID] == PossiveGeneralLogicData.EQUIPED_AT_1 ||
                intArray[possiveID] == PossiveGeneralLogicData.EQUIPED_AT_2 ||
                intArray[possiveID] == PossiveGeneralLogicData.EQUIPED_AT_3)
            {
                // Re-equipping into the slot it already holds changes nothing. Moving it swaps:
                // the current holder of the target slot takes the possive's old slot. Example: A
                // at slot 1 and B at slot 2, equipping A at 2 leaves B at 1 and A at 2.
                if (!(intArray[possiveID] == PossiveGeneralLogicData.EQUIPED_AT_1 && slotID == 1 ||
                      intArray[possiveID] == PossiveGeneralLogicData.EQUIPED_AT_2 && slotID == 2 ||
                      intArray[possiveID] == PossiveGeneralLogicData.EQUIPED_AT_3 && slotID == 3))
                {
                    for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
                    {
                        // Only the first holder found is moved, which keeps at most one possive
                        // per slot.
                        if (intArray[i] == slotState)
                        {
                            intArray[i] = intArray[possiveID];
                            break;
                        }
                    }

                    intArray[possiveID] = slotState;
                }
            }
            else
            {
                for (int j = 1; j <= PossiveGeneralLogicData.POSSIVE_NUM; j++)
                {
                    if (intArray[j] == slotState)
                    {
                        // An unequipped possive bumps the target slot's holder back to NOTEQUIP
                        // rather than swapping it.
                        intArray[j] = PossiveGeneralLogicData.NOTEQUIP;
                        break;
                    }
                }

                intArray[possiveID] = slotState;
            }

            PlayerPrefsX.SetIntArray("PossiveState", intArray);
            Save();
            CheckPossiveAchievements();
        }

        /// <summary>
        /// The three getters throw if Init has not run and return whatever PlayerPrefsX stores,
        /// including slot 0.
        /// </summary>
        public static int[] GetPossiveStateList()
        {
            if (!LanraRaGameData.GetInstance().HasKey("PossiveState"))
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            return PlayerPrefsX.GetIntArray("PossiveState");
        }

        public static int[] GetPossiveGradeList()
        {
            if (!LanraRaGameData.GetInstance().HasKey("PossiveGrade"))
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            return PlayerPrefsX.GetIntArray("PossiveGrade");
        }

        public static int[] GetPossiveIconList()
        {
            if (!LanraRaGameData.GetInstance().HasKey("PossiveIcon"))
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            return PlayerPrefsX.GetIntArray("PossiveIcon");
        }

        /// <summary>
        /// Returns the 1-based ID of the possive equipped at slotID, or 0 when the slot is empty.
        /// An invalid slotID throws on the first loop pass.
        /// </summary>
        public static int GetPossiveEquipAtSlot(int slotID)
        {
            int[] intArray = PlayerPrefsX.GetIntArray("PossiveState");
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                switch (slotID)
                {
                    case 1:
                    {
                        if (intArray[i] == PossiveGeneralLogicData.EQUIPED_AT_1)
                        {
                            return i;
                        }

                        break;
                    }
                    case 2:
                    {
                        if (intArray[i] == PossiveGeneralLogicData.EQUIPED_AT_2)
                        {
                            return i;
                        }

                        break;
                    }
                    default:
                    {
                        if (slotID != 3)
                        {
                            throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
                        }

                        if (intArray[i] == PossiveGeneralLogicData.EQUIPED_AT_3)
                        {
                            return i;
                        }

                        break;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds the text form: the state values joined by DATA_SER_SPLIT, then META_SER_SPLIT,
        /// then the grade values joined the same way. Each Substring drops the final character,
        /// where the last split was appended. Example with two possives: s1, DATA, s2, META, g1,
        /// DATA, g2, with the trailing META removed.
        /// </summary>
        public static string Serialize()
        {
            string text = string.Empty;
            int[] possiveStateList = GetPossiveStateList();
            int[] possiveGradeList;
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                text = text + possiveStateList[i] + GeneralLogicManager.DATA_SER_SPLIT;
            }

            text = text.Substring(0, text.Length - 1) + GeneralLogicManager.META_SER_SPLIT;
            possiveGradeList = GetPossiveGradeList();
            for (int j = 1; j <= PossiveGeneralLogicData.POSSIVE_NUM; j++)
            {
                text = text + possiveGradeList[j] + GeneralLogicManager.DATA_SER_SPLIT;
            }

            text = text.Substring(0, text.Length - 1) + GeneralLogicManager.META_SER_SPLIT;
            return text.Substring(0, text.Length - 1);
        }

        /// <summary>
        /// Packs states into a 0-based array, with byte 0 holding possive 1; each value is cast to
        /// byte.
        /// </summary>
        public static byte[] SerializeStateToByteArray()
        {
            byte[] array = new byte[PossiveGeneralLogicData.POSSIVE_NUM];
            int[] possiveStateList = GetPossiveStateList();
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                array[i - 1] = (byte)possiveStateList[i];
            }

            return array;
        }

        public static byte[] SerializeGradeToByteArray()
        {
            byte[] array = new byte[PossiveGeneralLogicData.POSSIVE_NUM];
            int[] possiveGradeList = GetPossiveGradeList();
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                array[i - 1] = (byte)possiveGradeList[i];
                // Zero grades are swapped for the ZERO_GRADE byte after the cast, so the check
                // applies to the truncated value.
                if (array[i - 1] == 0)
                {
                    array[i - 1] = (byte)ZERO_GRADE;
                }
            }

            return array;
        }

        /// <summary>
        /// Returns the icon-mark value for one possive, such as NOTHING, JUST_UNLOCKED or
        /// HAS_CHECKED.
        /// </summary>
        public static int GetPossiveFrameMarkStatus(int possiveID)
        {
            return GetPossiveIconList()[possiveID];
        }

        public static bool HasJustUnlocked()
        {
            int[] possiveIconList = GetPossiveIconList();
            // Scans from index 0, so the unused slot 0 is included as well.
            for (int i = 0; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                if (possiveIconList[i] == PossiveGeneralLogicData.JUST_UNLOCKED)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resets one possive to NOTBUY at grade 0 and credits the player 2 soft coins, whatever
        /// was paid.
        /// </summary>
        public static void UnSetBuyedPossive(int possiveID)
        {
            int[] stateList = PlayerPrefsX.GetIntArray("PossiveState");
            stateList[possiveID] = PossiveGeneralLogicData.NOTBUY;
            PlayerPrefsX.SetIntArray("PossiveState", stateList);
            int[] gradeList = GetPossiveGradeList();
            gradeList[possiveID] = 0;
            PlayerPrefsX.SetIntArray("PossiveGrade", gradeList);
            PlayerGeneralLogic.IncreaseSoftCoinNum(2);
            Save();
        }

        /// <summary>
        /// Sums hard-coin prices over every possive whose state compares above NOTBUY, plus upgrade
        /// prices for every possive with a grade above 0.
        /// </summary>
        public static int EvaluateTotalHardCoinValue()
        {
            int total = 0;
            int[] stateList = PlayerPrefsX.GetIntArray("PossiveState");
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                if (stateList[i] > PossiveGeneralLogicData.NOTBUY)
                {
                    total += PossiveGeneralLogicData.PRICE_HARD[i];
                }
            }

            int[] gradeList = PlayerPrefsX.GetIntArray("PossiveGrade");
            for (int j = 1; j <= PossiveGeneralLogicData.POSSIVE_NUM; j++)
            {
                int grade = gradeList[j];
                if (grade > 0)
                {
                    // The inner loop runs from 0 to grade inclusive: grade 2 adds
                    // UPGRADE_PRICE_HARD[j][0], [1] and [2].
                    for (int k = 0; k <= grade; k++)
                    {
                        total += PossiveGeneralLogicData.UPGRADE_PRICE_HARD[j][k];
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Looks at the grades of the three equipped possives; an empty slot counts as grade 0. For
        /// tier j from 1 to 3 it counts the slots at grade 3*j or higher. Example: grades 4, 7 and
        /// 9 give counts 3, 2 and 1.
        /// </summary>
        public static void CheckPossiveAchievements()
        {
            int[] slotGrades = new int[4];
            for (int i = 1; i <= 3; i++)
            {
                int possiveEquipAtSlot = GetPossiveEquipAtSlot(i);
                if (possiveEquipAtSlot != 0)
                {
                    slotGrades[i] = GetPossiveGradeList()[possiveEquipAtSlot];
                }
            }

            for (int j = 1; j <= 3; j++)
            {
                int count = 0;
                for (int k = 1; k <= 3; k++)
                {
                    if (slotGrades[k] >= j * 3)
                    {
                        count++;
                    }
                }

                // Tiers map to consecutive achievement IDs starting at SKILL_COUNT_STAR_A, and the
                // count is passed as that achievement's value.
                AchivementGeneralLogic.SetValueTriggerAchivement(count,
                    AchivementGeneralLogicData.SKILL_COUNT_STAR_A - 1 + j, false);
            }

            AchivementGeneralLogic.Save();
        }
    }
}
