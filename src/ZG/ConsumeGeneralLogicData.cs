/*
 * Holds integer codes, 1 through 7, that tag each kind of player spending, such as costumes,
 * weapon purchase and upgrade, stamina and revive.
 */
using System;

namespace ZG
{
    //玩家各种消耗的类型
    [Serializable]
    public class ConsumeGeneralLogicData
    {
        /// <summary>
        /// Every code is distinct, so a single int identifies which kind of spending is meant.
        /// </summary>
        [NonSerialized]
        public static int COSTUME_CONSUME_TYPE = 1;

        [NonSerialized]
        public static int WEAPON_BUY_CONSUME_TYPE = 2;

        [NonSerialized]
        public static int WEAPON_UPGRADE_CONSUME_TYPE = 3;

        [NonSerialized]
        public static int POSSIVE_BUY_CONSUME_TYPE = 4;

        [NonSerialized]
        public static int POSSIVE_UPGRADE_CONSUME_TYPE = 5;

        [NonSerialized]
        public static int STAMINA_CONSUME_TYPE = 6;

        [NonSerialized]
        public static int REVIVE_CONSUME_TYPE = 7;
    }
}
