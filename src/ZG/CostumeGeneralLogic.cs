using System;
using System.Linq;

namespace ZG
{
    /// <summary>
    /// Which costumes the player has bought: an int per costume id in LanraRaGameData (index 0
    /// unused), BOUGHT or 0. The costume count is not known; COSTUME_NUM is a plain 6.
    /// </summary>
    [Serializable]
    public class CostumeGeneralLogic
    {
        [NonSerialized]
        private static int COSTUME_NUM = 6;

        [NonSerialized]
        private static int BOUGHT = 1;

        public static void Init()
        {
            if (!LanraRaGameData.GetInstance().HasKey("CostumeState"))
            {
                PlayerPrefsX.SetIntArray("CostumeState", new int[COSTUME_NUM + 1]);
            }
            LanraRaGameData.GetInstance().Serialize();
        }

        public static int GetBoughtCostumeCount()
        {
            return PlayerPrefsX.GetIntArray("CostumeState").Skip(1).Count(state => state == BOUGHT);
        }

        /// <summary>
        /// The costume states joined by DATA_SER_SPLIT; for example "1,0,0,0,0,0".
        /// </summary>
        public static string Serialize()
        {
            return string.Join(GeneralLogicManager.DATA_SER_SPLIT, PlayerPrefsX.GetIntArray("CostumeState").Skip(1));
        }
    }
}
