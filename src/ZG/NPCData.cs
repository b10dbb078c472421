using System;

namespace ZG
{
    /// <summary>
    /// NPC tables. The real values are unknown: the type ids are plain distinct values, one for each
    /// NPC_XX_Data class, so every branch of the faces' SelectByType is reachable.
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
    }
}
