/*
 * Holds weapon constants as public static fields: weapon ids 1 to 28, status codes, store and
 * daily-bonus settings, and lookup tables indexed by weapon id. Each per-weapon table has 29
 * entries with a blank slot 0, so table[id] lines up with the id constants. The class has no
 * instance state. The arrays are shared and mutable, so writing into one changes it for every
 * reader.
 */
using System;

namespace ZG
{
    [Serializable]
    public class WeaponGeneralLogicData
    {
        /// <summary>
        /// NULL_STATUS, FIST_C and JUST_UNLOCKED have no initializer, so they are 0.
        /// </summary>
        [NonSerialized] public static int NULL_STATUS; // 不存在武器
        [NonSerialized] public static int FIST_C;

        #region WEAPON_STATUS
        /// <summary>
        /// These share the values 1 and 2 with LOCKED and NOTBUY below, so each status must be
        /// compared only against its own group.
        /// </summary>
        [NonSerialized] public static int REC_STATUS = 1; // recommend status
        [NonSerialized] public static int SALE_STATUS = 2; // discount status            
        #endregion

        [NonSerialized] public static int WEAPON_SLOT_INDEX = 6; // used for unlock weapon slot        
        [NonSerialized] public static string WEAPON_SLOT_RESOURCES_PATH = "Menus/Store/UnlockSlot/WeaponSlotICon";
        [NonSerialized] public static int WEAPON_SLOT_PRICE = 60;
        [NonSerialized] public static int WEAPON_SLOT_TEXT_ID = 751;
        [NonSerialized] public static float DAILY_BONUS_DISCOUNT_RATIO = 0.5F; // 每日一枪的打折率
        /// <summary>
        /// This matches the highest weapon id and the 28 entries of WEAPON_ORDER_IN_STORE; the
        /// per-id tables hold WEAPON_NUM + 1 entries.
        /// </summary>
        [NonSerialized] public static int WEAPON_NUM = 28;

        #region WEAPON_INDEX
        [NonSerialized] public static int PISTOL_C = 1;
        [NonSerialized] public static int PISTOL_B = 2;
        [NonSerialized] public static int PISTOL_A = 3;

        [NonSerialized] public static int SHOTGUN_C = 4;
        [NonSerialized] public static int SHOTGUN_B = 5;
        [NonSerialized] public static int SHOTGUN_A = 6;

        [NonSerialized] public static int AUTOGUN_C = 7;
        [NonSerialized] public static int AUTOGUN_B = 8;
        [NonSerialized] public static int AUTOGUN_A = 9;

        [NonSerialized] public static int SNIPER_C = 10;
        [NonSerialized] public static int SNIPER_B = 11;
        [NonSerialized] public static int SNIPER_A = 12;

        [NonSerialized] public static int PISTOL_D = 13;
        [NonSerialized] public static int AUTOGUN_D = 14;
        [NonSerialized] public static int RPG_B = 15;
        [NonSerialized] public static int RPG_A = 16;

        [NonSerialized] public static int ZIGZAW_A = 17;

        [NonSerialized] public static int NEAR_C = 18;
        [NonSerialized] public static int NEAR_B = 19;
        [NonSerialized] public static int NEAR_A = 20;

        [NonSerialized] public static int SHOTGUN_D = 21;
        [NonSerialized] public static int SHOTGUN_E = 22;

        [NonSerialized] public static int SPRAY_A = 23;

        [NonSerialized] public static int THROW_A = 24;
        [NonSerialized] public static int THROW_B = 25;
        [NonSerialized] public static int THROW_C = 26;
        [NonSerialized] public static int THROW_D = 27;
        [NonSerialized] public static int THROW_E = 28;

        /// <summary>
        /// This is one past the last weapon id, so it differs from every weapon id.
        /// </summary>
        [NonSerialized] public static int WEAPON_SLOT = 29;

        /// <summary>
        /// Static initializers run in textual order. These copies, and the id arrays below, get the
        /// right values only because the id fields are declared before them; moving them above the
        /// ids would store 0.
        /// </summary>
        [NonSerialized] public static int WEAPON_ID_EQUIP_AT_1 = PISTOL_C;
        [NonSerialized] public static int WEAPON_ID_EQUIP_AT_2 = SHOTGUN_C;
        [NonSerialized] public static int WEAPON_ID_EQUIP_AT_3 = NEAR_C;

        // DO NOT change its order
        [NonSerialized] public static int[] WEAPON_ORDER_IN_STORE = new int[]
        {
            PISTOL_C,  SHOTGUN_C,  SNIPER_C, THROW_C,
            PISTOL_B, NEAR_C, AUTOGUN_C, SPRAY_A, NEAR_B, THROW_A, THROW_E,
            SHOTGUN_B, AUTOGUN_B, RPG_B, SNIPER_B, PISTOL_A, SHOTGUN_A, SHOTGUN_D, NEAR_A, SNIPER_A,
            AUTOGUN_A, PISTOL_D, THROW_B, ZIGZAW_A, THROW_D, AUTOGUN_D, SHOTGUN_E, RPG_A
        };

        // for display description
        [NonSerialized] public static int[] WEAPON_DESCRIPTION_TEXT_ID = new int[]
        {
            0, 701, 702, 703, 704, 705, 706, 707, 708, 709,
            710, 711, 712, 713, 714, 715, 716, 717, 718, 719, 
            720, 721, 722, 723, 724, 725, 726, 727, 728 
        };

        [NonSerialized] public static int WEAPON_HARDCOIN_UNLOCK_TEXT_ID = 750;

        /// <summary>
        /// Entry n is the icon for weapon id n, so index 17 (ZIGZAW_A) is P017. Index 0 is empty
        /// because no weapon has id 0.
        /// </summary>
        [NonSerialized]
        public static string[] WEAPON_ICON_RESOURCES_PATH = new string[]
        {
            string.Empty,

            "Menus/Icons/Weapon/P001", "Menus/Icons/Weapon/P002", "Menus/Icons/Weapon/P003",
            "Menus/Icons/Weapon/P004", "Menus/Icons/Weapon/P005", "Menus/Icons/Weapon/P006",
            "Menus/Icons/Weapon/P007", "Menus/Icons/Weapon/P008", "Menus/Icons/Weapon/P009",
            "Menus/Icons/Weapon/P010", "Menus/Icons/Weapon/P011", "Menus/Icons/Weapon/P012",
            "Menus/Icons/Weapon/P013", "Menus/Icons/Weapon/P014", "Menus/Icons/Weapon/P015",
            "Menus/Icons/Weapon/P016", "Menus/Icons/Weapon/P017", "Menus/Icons/Weapon/P018",
            "Menus/Icons/Weapon/P019", "Menus/Icons/Weapon/P020", "Menus/Icons/Weapon/P021",
            "Menus/Icons/Weapon/P022", "Menus/Icons/Weapon/P023", "Menus/Icons/Weapon/P024",
            "Menus/Icons/Weapon/P025", "Menus/Icons/Weapon/P026", "Menus/Icons/Weapon/P027", "Menus/Icons/Weapon/P028"
        };

        // 可拥有武器的数量
        [NonSerialized] private static int WEAPON_CATCH_NUM = 3;
        /// <summary>
        /// WEAPON_CATCH_NUM is private, so this getter is its only read access. Its value of 3
        /// matches the three EQUIPED_AT statuses and the three WEAPON_ID_EQUIP_AT fields.
        /// </summary>
        public static int GetWeaponCatchNum()
        {
            return WEAPON_CATCH_NUM;
        }
        #endregion

        #region WEAPON_STATUS
        /// <summary>
        /// Each equipped status is its slot number plus 3, so slot 2 is EQUIPED_AT_2 = 5.
        /// </summary>
        [NonSerialized] public static int LOCKED = 1;
        [NonSerialized] public static int NOTBUY = 2;
        [NonSerialized] public static int NOTEQUIP = 3;
        [NonSerialized] public static int EQUIPED_AT_1 = 4;
        [NonSerialized] public static int EQUIPED_AT_2 = 5;
        [NonSerialized] public static int EQUIPED_AT_3 = 6;

        [NonSerialized] public static int JUST_UNLOCKED;
        #endregion

        /// <summary>
        /// This table is indexed by weapon id like the icon table. Weapons of one family share a
        /// clip name, so ids 1 to 3 all use Pistol_StandByReady.
        /// </summary>
        [NonSerialized]
        public static string[] STANDBY_READY_ANI = new string[]
        {
            string.Empty, "Pistol_StandByReady", "Pistol_StandByReady", "Pistol_StandByReady",
            "Shotgun_StandByReady", "Shotgun_StandByReady", "Shotgun_StandByReady",
            "Autogun_StandByReady", "Autogun_StandByReady", "Autogun_StandByReady", 
            "Sniper_StandByReady", "Sniper_StandByReady", "Sniper_StandByReady",
            "BigPistol_StandByReady", "BigAutogun_StandByReady", "RPG_StandByReady", "RPG_StandByReady", "ZigZaw_StandByReady",
            "Near_StandByReady", "Near_StandByReady", "Near_StandByReady", "Shotgun_StandByReady", "Shotgun_StandByReady",
            "Spray_StandByReady",
            "Throw_StandByReady", "Throw_StandByReady", "Throw_StandByReady", "Throw_StandByReady", "Throw_StandByReady"
        };

        /// <summary>
        /// This table runs parallel to STANDBY_READY_ANI, entry for entry, with the same 29 slots.
        /// </summary>
        [NonSerialized]
        public static string[] STANDBY_ANI = new string[]
        {
            string.Empty, "Pistol_StandBy", "Pistol_StandBy", "Pistol_StandBy",
            "Shotgun_StandBy", "Shotgun_StandBy", "Shotgun_StandBy",
            "Autogun_StandBy", "Autogun_StandBy", "Autogun_StandBy", 
            "Sniper_StandBy", "Sniper_StandBy", "Sniper_StandBy",
            "BigPistol_StandBy", "BigAutogun_StandBy", "RPG_StandBy", "RPG_StandBy", "ZigZaw_StandBy",
            "Near_StandBy", "Near_StandBy", "Near_StandBy", "Shotgun_StandBy", "Shotgun_StandBy",
            "Spray_StandBy",
            "Throw_StandBy", "Throw_StandBy", "Throw_StandBy", "Throw_StandBy", "Throw_StandBy"
        };

        /// <summary>
        /// This table is also indexed by weapon id, and several ids share a texture number:
        /// PISTOL_C, PISTOL_B, PISTOL_A and PISTOL_D all map to 10.
        /// </summary>
        [NonSerialized]
        public static int[] WEAPON_TEXTURE_ID = new int[]
        {
            0, 10, 10, 10, 41, 41, 41, 40, 40, 40, 
            39, 39, 39, 10, 37, 8, 8, 38, 7, 7, 7, 41, 41,  
            11, 12, 12, 12, 12, 12
        };

        /// <summary>
        /// The product evaluates to 28800.
        /// </summary>
        [NonSerialized] public static int DAILY_BONUS_TIME_INTERVAL = 60 * 60 * 8;

        /// <summary>
        /// The list holds fourteen weapon ids, each at most once, with no C-grade or thrown weapon.
        /// It reads the id fields, so it must stay below them.
        /// </summary>
        [NonSerialized]
        public static int[] DAILY_BONUS_LIST = new int[]
        {
            ZIGZAW_A, AUTOGUN_B, SHOTGUN_A, SNIPER_B, AUTOGUN_D, SHOTGUN_B,
            NEAR_B, SNIPER_A, NEAR_A, PISTOL_D, RPG_B, PISTOL_A, RPG_A, AUTOGUN_A
        };
    }
}
