using System;

namespace ZG
{
    /// <summary>
    /// PvP records. The game keeps no PvP state of its own yet, so Init has nothing to set up.
    /// </summary>
    [Serializable]
    public class PvPGeneralLogic
    {
        public static void Init()
        {
        }
    }
}
