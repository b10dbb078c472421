using System;

namespace ZG
{
    /// <summary>
    /// The achievement table. The ids below are its rows; the goal (FLAG_LIST) and points
    /// (POINT_LIST) of each id come from the text asset Data/AchivementGeneralLogicData, a
    /// tab-separated table with the header row "ID Name Goal Points" (Name is only for the reader).
    /// Every list is indexed by id from 1 to ACHIEVE_NUM; index 0 is unused.
    /// The real values are not known; the table holds plain ones that every seed and trigger can
    /// reach: 22 achievements of 10 points each, character levels 5/10/20 (the EXP cap is 20), soft
    /// coins 1000/5000/20000, costumes 1/3/6 (of 6), 3 stages for each challenge group, combos
    /// 20/50/100, 100 melee kills, all 3 equipped skills at each star tier, and 50/100/200 points.
    /// </summary>
    [Serializable]
    public class AchivementGeneralLogicData
    {
        [NonSerialized] public static string TEXT_RESOURCE_PATH = "Data/AchivementGeneralLogicData";

        [NonSerialized] public static int CHAR_LEVEL_A = 1;
        [NonSerialized] public static int CHAR_LEVEL_B = 2;
        [NonSerialized] public static int CHAR_LEVEL_C = 3;
        [NonSerialized] public static int SOFT_COIN_GET_A = 4;
        [NonSerialized] public static int SOFT_COIN_GET_B = 5;
        [NonSerialized] public static int SOFT_COIN_GET_C = 6;
        [NonSerialized] public static int BOUGHT_COSTUME_A = 7;
        [NonSerialized] public static int BOUGHT_COSTUME_B = 8;
        [NonSerialized] public static int BOUGHT_COSTUME_C = 9;
        [NonSerialized] public static int CHALLENGE_GROUP_A = 10;
        [NonSerialized] public static int CHALLENGE_GROUP_B = 11;
        [NonSerialized] public static int CHALLENGE_GROUP_C = 12;
        [NonSerialized] public static int MAX_COMBO_A = 13;
        [NonSerialized] public static int MAX_COMBO_B = 14;
        [NonSerialized] public static int MAX_COMBO_C = 15;
        [NonSerialized] public static int MELEE_KILL_A = 16;
        /// <summary>
        /// Star tiers 1 to 3 of the equipped skills use ids 17, 18 and 19 (PossiveGeneralLogic counts
        /// on them being consecutive).
        /// </summary>
        [NonSerialized] public static int SKILL_COUNT_STAR_A = 17;
        [NonSerialized] public static int ACHIEVEMENT_A = 20;
        [NonSerialized] public static int ACHIEVEMENT_B = 21;
        [NonSerialized] public static int ACHIEVEMENT_C = 22;

        [NonSerialized] public static int ACHIEVE_NUM;
        /// <summary>
        /// The goal of each id. Null until LoadFromFile runs.
        /// </summary>
        [NonSerialized] public static int[] FLAG_LIST;
        [NonSerialized] public static int[] POINT_LIST;
        /// <summary>
        /// The sum of POINT_LIST.
        /// </summary>
        [NonSerialized] public static int TOTAL_POINTS;

        public static void LoadFromFile()
        {
            var asset = Resources.Load(TEXT_RESOURCE_PATH, typeof(TextAsset)) as TextAsset;
            var lines = asset.text.Replace("\r", string.Empty).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            ACHIEVE_NUM = lines.Length - 1;
            FLAG_LIST = new int[ACHIEVE_NUM + 1];
            POINT_LIST = new int[ACHIEVE_NUM + 1];
            TOTAL_POINTS = 0;
            for (int i = 1; i < lines.Length; i++)
            {
                var cells = lines[i].Split('\t');
                int id = int.Parse(cells[0]);
                FLAG_LIST[id] = int.Parse(cells[2]);
                POINT_LIST[id] = int.Parse(cells[3]);
                TOTAL_POINTS += POINT_LIST[id];
            }
        }
    }
}
