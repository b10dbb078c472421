using System;
using System.Linq;

namespace ZG
{
    /// <summary>
    /// The map's levels and their progress, an int per level id in LanraRaGameData (index 0
    /// unused). The real level list is not known; these are plain values: six levels, of which
    /// the last three are the challenge levels.
    /// </summary>
    [Serializable]
    public class MapGeneralLogic_V4
    {
        [NonSerialized]
        private static int LEVEL_NUM = 6;

        [NonSerialized]
        internal static int[] CHALLENGE_LEVEL_ID = new int[] { 4, 5, 6 };

        /// <summary>The level the map selected, which the next level plays; 0 is none.</summary>
        [NonSerialized]
        public static int SelectedLevelID = 1;

        public static void Init()
        {
            if (!LanraRaGameData.GetInstance().HasKey("LevelProgress"))
            {
                // A new player finds the first level open.
                int[] progress = new int[LEVEL_NUM + 1];
                progress[1] = 1;
                PlayerPrefsX.SetIntArray("LevelProgress", progress);
            }
            LanraRaGameData.GetInstance().Serialize();
        }

        /// <summary>A level won opens the next one, if there is one.</summary>
        public static void OpenLevel(int levelID)
        {
            int[] progress = PlayerPrefsX.GetIntArray("LevelProgress");
            if (levelID < progress.Length && progress[levelID] == 0)
            {
                progress[levelID] = 1;
                PlayerPrefsX.SetIntArray("LevelProgress", progress);
            }
        }

        /// <summary>
        /// A challenge level ended after clearing stages rounds of its waves: its progress is one
        /// more than its best, and the challenge group achievement of the level follows it.
        /// </summary>
        public static void ClearChallengeStages(int levelID, int stages)
        {
            int[] progress = PlayerPrefsX.GetIntArray("LevelProgress");
            int group = Array.IndexOf(CHALLENGE_LEVEL_ID, levelID);
            if (group < 0 || 1 + stages <= progress[levelID])
            {
                return;
            }
            progress[levelID] = 1 + stages;
            PlayerPrefsX.SetIntArray("LevelProgress", progress);
            int[] achievements = { AchivementGeneralLogicData.CHALLENGE_GROUP_A, AchivementGeneralLogicData.CHALLENGE_GROUP_B, AchivementGeneralLogicData.CHALLENGE_GROUP_C };
            AchivementGeneralLogic.SetValueTriggerAchivement(stages, achievements[group], false);
        }

        public static LevelMetaData_V4[] GetChallengeLevelList()
        {
            return CHALLENGE_LEVEL_ID.Select(id => new LevelMetaData_V4(id)).ToArray();
        }
    }
}
