using System;

namespace ZG
{
    /// <summary>
    /// The state of every weapon (WeaponGeneralLogicData's LOCKED .. EQUIPED_AT_3, indexed by weapon
    /// id, index 0 unused) and whether the third equip slot is unlocked, kept in LanraRaGameData.
    /// </summary>
    [Serializable]
    public class WeaponGeneralLogic
    {
        public static void Init()
        {
            // A new player owns the three default weapons, each at its own slot; every other
            // weapon starts LOCKED. The third one stays out of use until its slot is unlocked.
            if (!LanraRaGameData.GetInstance().HasKey("WeaponState"))
            {
                int[] stateList = new int[WeaponGeneralLogicData.WEAPON_NUM + 1];
                for (int i = 1; i <= WeaponGeneralLogicData.WEAPON_NUM; i++)
                {
                    stateList[i] = WeaponGeneralLogicData.LOCKED;
                }
                stateList[WeaponGeneralLogicData.WEAPON_ID_EQUIP_AT_1] = WeaponGeneralLogicData.EQUIPED_AT_1;
                stateList[WeaponGeneralLogicData.WEAPON_ID_EQUIP_AT_2] = WeaponGeneralLogicData.EQUIPED_AT_2;
                stateList[WeaponGeneralLogicData.WEAPON_ID_EQUIP_AT_3] = WeaponGeneralLogicData.EQUIPED_AT_3;
                PlayerPrefsX.SetIntArray("WeaponState", stateList);
                PlayerPrefsX.SetBool("Weapon3rdSlotUnlock", false);
            }
            LanraRaGameData.GetInstance().Serialize();
        }

        /// <summary>
        /// The weapon id at slot 1, 2 or 3, or NULL_STATUS for an empty slot and for the third slot
        /// while it is locked.
        /// </summary>
        public static int GetWeaponEquipAtSlot(int slotID)
        {
            if (slotID == 3 && !Is3rdSlotUnlock())
            {
                return WeaponGeneralLogicData.NULL_STATUS;
            }
            int[] stateList = PlayerPrefsX.GetIntArray("WeaponState");
            for (int i = 1; i < stateList.Length; i++)
            {
                // EQUIPED_AT_n is NOTEQUIP + n.
                if (stateList[i] == WeaponGeneralLogicData.NOTEQUIP + slotID)
                {
                    return i;
                }
            }
            return WeaponGeneralLogicData.NULL_STATUS;
        }

        public static bool Is3rdSlotUnlock()
        {
            return PlayerPrefsX.GetBool("Weapon3rdSlotUnlock");
        }

        /// <summary>
        /// The weapon states joined by DATA_SER_SPLIT, then META_SER_SPLIT and 1 or 0 for the third
        /// slot.
        /// </summary>
        public static string Serialize()
        {
            int[] stateList = PlayerPrefsX.GetIntArray("WeaponState");
            return string.Join(GeneralLogicManager.DATA_SER_SPLIT, stateList[1..]) + GeneralLogicManager.META_SER_SPLIT +
                (Is3rdSlotUnlock() ? 1 : 0);
        }
    }
}
