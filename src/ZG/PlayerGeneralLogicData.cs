using System;

namespace ZG
{
    /// <summary>
    /// The player's EXP table. The real values are not known; these are plain ones: levels run from
    /// 1 to EXP_LEVEL_MAX (20), and level n takes 100 * n EXP to finish. Index 0 is unused, and the
    /// last level has an entry too, because the level-end dialog reads it at the cap.
    /// </summary>
    [Serializable]
    public class PlayerGeneralLogicData
    {
        [NonSerialized] public static int EXP_LEVEL_MAX = 20;

        [NonSerialized] public static int[] EXP_FOR_EACH_LEVEL = new int[]
        {
            0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000,
            1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000
        };
    }
}
