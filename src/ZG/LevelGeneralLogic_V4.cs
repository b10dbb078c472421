using System;

namespace ZG
{
    /// <summary>
    /// Level results kept across runs in LanraRaGameData: the best score of the infinite challenge.
    /// </summary>
    [Serializable]
    public class LevelGeneralLogic_V4
    {
        public static int GetInfiniteChallengeLevelHighScore()
        {
            return LanraRaGameData.GetInstance().GetInt("InfiniteChallengeHighScore");
        }

        public static void SetInfiniteChallengeLevelHighScore(int score)
        {
            LanraRaGameData.GetInstance().SetInt("InfiniteChallengeHighScore", score);
            LanraRaGameData.GetInstance().Serialize();
        }
    }
}
