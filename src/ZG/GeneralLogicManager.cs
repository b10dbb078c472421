/*
 * Handles game-wide setup, persistence and wipe of saved state. InitAll runs at most once per
 * process: it prepares global values and localization, calls Init on each logic module in a fixed
 * order, then calls SaveAll. SerializeAll joins four module strings with LOGIC_SER_SPLIT. SaveAll
 * has the player module save and the LanraRaGameData singleton serialize. DeleteAll removes the
 * stored PlayerPrefs entry and resets that singleton.
 */
using System.Linq;

namespace ZG
{
    public static class GeneralLogicManager
    {
        /// <summary>
        /// The separators are mutable public statics, so changing one at runtime changes the format
        /// of every string built with it afterwards.
        /// </summary>
        public static string PLAYER_SER_SPLIT = "$";
        public static string LOGIC_SER_SPLIT = "#";
        public static string META_SER_SPLIT  = "|";
        public static string DATA_SER_SPLIT  = ",";

        private static bool _initialized;

        public static void InitAll()
        {
            if (_initialized)
                return;
            // The flag is set before any Init runs, so if one throws, later InitAll calls return
            // at once and nothing is retried.
            _initialized = true;

            GlobalVars.InitUV();
            LocalizationGeneralLogicData.LoadFromFile();
            PossiveGeneralLogic.Init();
            PlayerGeneralLogic.Init();
            MapGeneralLogic_V4.Init();
            WeaponGeneralLogic.Init();
            CostumeGeneralLogic.Init();
            AudioGeneralLogic.Init();
            RoleUVGeneralLogic.Init();
            PvPGeneralLogic.Init();
            AchivementGeneralLogic.Init();
            // Saves straight after every module has initialized.
            SaveAll();
        }

        public static string SerializeAll()
        {
            // Anything splitting this output on LOGIC_SER_SPLIT must expect player, possive,
            // costume, weapon, in that order.
            var parts = new[]
            {
                PlayerGeneralLogic.Serialize(),
                PossiveGeneralLogic.Serialize(),
                CostumeGeneralLogic.Serialize(),
                WeaponGeneralLogic.Serialize(),
            };
            // If the four modules return "a", "b", "c" and "d", the result is "a#b#c#d".
            return string.Join(LOGIC_SER_SPLIT, parts);
        }

        public static void SaveAll()
        {
            PlayerGeneralLogic.Save();
            LanraRaGameData.GetInstance().Serialize();
        }

        public static void DeleteAll()
        {
            // The stored key is removed first, and then the in-memory singleton is reset.
            PlayerPrefs.DeleteKey(LanraRaGameData.PLAYERPREFS_KEY);
            LanraRaGameData.GetInstance().ResetData();
        }
    }
}
