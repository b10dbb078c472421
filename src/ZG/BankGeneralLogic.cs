using System;

namespace ZG
{
    /// <summary>
    /// The bank: hard coin bought with real money through the app store (stubs/AppStore, which answers
    /// unpaid here). The real offers are not known: plain ones, by bank id (index 0 unused).
    /// </summary>
    [Serializable]
    public class BankGeneralLogic
    {
        [NonSerialized] public static int[] HARD_COIN_NUM = new int[] { 0, 10, 30, 70 };
        [NonSerialized] public static string PRODUCT_ID_PREFIX = "hardcoin_";

        public static bool TryToBuyHardCoin(int bankID)
        {
            if (!AppStore.Purchases.Buy(PRODUCT_ID_PREFIX + bankID))
            {
                return false;
            }
            PlayerGeneralLogic.IncreaseHardCoinNum(HARD_COIN_NUM[bankID]);
            PlayerGeneralLogic.Save();
            return true;
        }
    }
}
