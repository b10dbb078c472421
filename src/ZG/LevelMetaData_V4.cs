using System;

namespace ZG
{
    /// <summary>
    /// One level of the map, read through MapGeneralLogic_V4's stored progress.
    /// </summary>
    public class LevelMetaData_V4
    {
        private readonly int _levelID;

        public LevelMetaData_V4(int levelID)
        {
            _levelID = levelID;
        }

        /// <summary>
        /// 0 while the level is closed, 1 once it is open, and one more for every challenge stage
        /// cleared.
        /// </summary>
        public int GetChallengeProgress()
        {
            return PlayerPrefsX.GetIntArray("LevelProgress")[_levelID];
        }
    }
}
