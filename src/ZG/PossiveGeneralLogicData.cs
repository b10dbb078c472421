using System;
using System.Linq;

namespace ZG
{
    /// <summary>
    /// The passive skill table. The state codes are constants here; the per-skill columns come from
    /// the text asset Data/PossiveGeneralLogicData, a tab-separated table with the header row
    /// "ID UnlockLevel PriceSoft PriceHard Grades UpgradePriceSoft UpgradePriceHard", where each
    /// upgrade price cell lists the price of grades 0 to Grades, comma-separated. Every per-skill
    /// list is indexed by skill id from 1 to POSSIVE_NUM; index 0 is unused.
    /// The real values are not known; the table holds plain ones that reach every branch: six
    /// skills unlocking at EXP levels 1, 1, 3 (no new-unlock mark) and 5, 8, 12 (marked when they
    /// unlock), priced 500-3000 soft or 5-30 hard coins, nine grades each (so every star tier can
    /// be reached), grade g costing 100 * g soft or g hard coins.
    /// </summary>
    [Serializable]
    public class PossiveGeneralLogicData
    {
        [NonSerialized] public static string TEXT_RESOURCE_PATH = "Data/PossiveGeneralLogicData";

        #region POSSIVE_STATUS
        /// <summary>
        /// Ordered as the logic needs: every bought state is at or above NOTEQUIP, and everything
        /// above NOTBUY is owned.
        /// </summary>
        [NonSerialized] public static int LOCKED = 1;
        [NonSerialized] public static int NOTBUY = 2;
        [NonSerialized] public static int NOTEQUIP = 3;
        [NonSerialized] public static int EQUIPED_AT_1 = 4;
        [NonSerialized] public static int EQUIPED_AT_2 = 5;
        [NonSerialized] public static int EQUIPED_AT_3 = 6;
        #endregion

        #region POSSIVE_ICON_STATUS
        /// <summary>
        /// JUST_UNLOCKED must not be 0, the value of the unused index 0.
        /// </summary>
        [NonSerialized] public static int NOTHING = 0;
        [NonSerialized] public static int JUST_UNLOCKED = 1;
        [NonSerialized] public static int HAS_CHECKED = 2;
        #endregion

        [NonSerialized] public static int POSSIVE_NUM;
        [NonSerialized] public static int[] UNLOCK_LEVEL;
        [NonSerialized] public static int[] PRICE_SOFT;
        [NonSerialized] public static int[] PRICE_HARD;
        [NonSerialized] public static int[] TOTAL_GRADE_NUM;
        [NonSerialized] public static int[][] UPGRADE_PRICE_SOFT;
        [NonSerialized] public static int[][] UPGRADE_PRICE_HARD;

        /// <summary>
        /// The hard coin price of a revive after reviveTime earlier ones in the level: 2, 4, 6, ...
        /// </summary>
        public static int GET_REVIVE_COST_HARDCOIN(int reviveTime)
        {
            return 2 * (reviveTime + 1);
        }

        public static void LoadFromFile()
        {
            var asset = Resources.Load(TEXT_RESOURCE_PATH, typeof(TextAsset)) as TextAsset;
            var lines = asset.text.Replace("\r", string.Empty).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            POSSIVE_NUM = lines.Length - 1;
            UNLOCK_LEVEL = new int[POSSIVE_NUM + 1];
            PRICE_SOFT = new int[POSSIVE_NUM + 1];
            PRICE_HARD = new int[POSSIVE_NUM + 1];
            TOTAL_GRADE_NUM = new int[POSSIVE_NUM + 1];
            UPGRADE_PRICE_SOFT = new int[POSSIVE_NUM + 1][];
            UPGRADE_PRICE_HARD = new int[POSSIVE_NUM + 1][];
            for (int i = 1; i < lines.Length; i++)
            {
                var cells = lines[i].Split('\t');
                int id = int.Parse(cells[0]);
                UNLOCK_LEVEL[id] = int.Parse(cells[1]);
                PRICE_SOFT[id] = int.Parse(cells[2]);
                PRICE_HARD[id] = int.Parse(cells[3]);
                TOTAL_GRADE_NUM[id] = int.Parse(cells[4]);
                UPGRADE_PRICE_SOFT[id] = cells[5].Split(',').Select(int.Parse).ToArray();
                UPGRADE_PRICE_HARD[id] = cells[6].Split(',').Select(int.Parse).ToArray();
            }
        }
    }
}
