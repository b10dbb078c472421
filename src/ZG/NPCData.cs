using System;

namespace ZG
{
    /// <summary>
    /// NPC tables. The real values are unknown: the type ids are plain distinct values, one for each
    /// NPC_XX_Data class, so every branch of the faces' SelectByType is reachable; the stats grow with
    /// the type, in the order of TYPE_LIST.
    /// </summary>
    [Serializable]
    public class NPCData
    {
        [NonSerialized] public static int NPC_01_TYPE = 1;
        [NonSerialized] public static int NPC_10_TYPE = 10;
        [NonSerialized] public static int NPC_20_TYPE = 20;
        [NonSerialized] public static int NPC_30_TYPE = 30;
        [NonSerialized] public static int NPC_40_TYPE = 40;
        [NonSerialized] public static int NPC_50_TYPE = 50;
        [NonSerialized] public static int NPC_60_TYPE = 60;
        [NonSerialized] public static int NPC_70_TYPE = 70;

        [NonSerialized] public static int[] TYPE_LIST = new int[] { NPC_01_TYPE, NPC_10_TYPE, NPC_20_TYPE, NPC_30_TYPE, NPC_40_TYPE, NPC_50_TYPE, NPC_60_TYPE, NPC_70_TYPE };
        [NonSerialized] public static string RESOURCE_PATH = "NPC/NPC";
        [NonSerialized] public static float[] HP = new float[] { 30, 40, 50, 60, 80, 100, 130, 160 };
        [NonSerialized] public static float[] SPEED = new float[] { 90, 100, 110, 100, 120, 110, 130, 120 };
        [NonSerialized] public static float[] ATTACK = new float[] { 4, 5, 6, 7, 8, 9, 10, 12 };
        [NonSerialized] public static float ATTACK_CD = 1.0f;
        /// <summary>How near an NPC comes to the edge of its target before it attacks.</summary>
        [NonSerialized] public static int ATTACK_RANGE = 10;
        [NonSerialized] public static int COLLISION_RADIUS = 30;
        /// <summary>Seconds a dying NPC shows its die face before it is gone.</summary>
        [NonSerialized] public static float DIE_TIME = 1.0f;
        /// <summary>Seconds between an NPC's blinks.</summary>
        [NonSerialized] public static float FLAP_CYCLE = 3.0f;
        /// <summary>The money ratio of each hard level, read by StaticObjectData.</summary>
        [NonSerialized] public static float[] HARD_LEVEL_MONEY_RATIO_LIST = new float[] { 1.0f, 1.5f, 2.0f };

        // The elites: type ids, the halt elite's cooldown, range and freeze, the hard skin's and the
        // power up's ratios, and the icon over an elite's head.
        [NonSerialized] public static int HALT_ELITE = 1;
        [NonSerialized] public static int HARD_SKIN_ELITE = 2;
        [NonSerialized] public static int POWER_UP_ELITE = 3;
        [NonSerialized] public static float HALT_CD = 5.0f;
        [NonSerialized] public static float HALT_RANGE = 250;
        [NonSerialized] public static float HALT_FREEZE_TIME = 1.5f;
        [NonSerialized] public static float HARD_SKIN_DECREASE_RATIO = 0.5f;
        [NonSerialized] public static float HARD_SKIN_RETREAT_RATIO = 0.2f;
        [NonSerialized] public static float POWER_UP_INCREASE_RATIO = 0.5f;
        [NonSerialized] public static string ELITE_ICON_RESOURCE_PATH = "Effect/Elite/EliteIcon";
        [NonSerialized] public static float ELITE_ICON_HEIGHT = 120;
        [NonSerialized] public static Color ELITE_ICON_FLASH_COLOR = new Color(1f, 0.2f, 0.2f, 1f);
        [NonSerialized] public static int ELITE_ICON_FLASH_TIMES = 3;

        public static int TypeIndex(int typeID)
        {
            int i = Array.IndexOf(TYPE_LIST, typeID);
            if (i < 0)
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
            return i;
        }
    }
}
