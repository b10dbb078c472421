using System;

namespace ZG
{
    /// <summary>
    /// The scene suites a level can be built in, each described by its Scene_XX_Data class. The
    /// values are plain (the suite's number); they are constants because SceneManager uses them as
    /// case labels.
    /// </summary>
    [Serializable]
    public class SceneData
    {
        public const int SCENE_SUITE_6 = 6;
        public const int SCENE_SUITE_7 = 7;
        public const int SCENE_SUITE_8 = 8;
        public const int SCENE_SUITE_9 = 9;
        public const int SCENE_SUITE_10 = 10;
        public const int SCENE_SUITE_11 = 11;

        /// <summary>
        /// Maps a suite ID to the matching argument, in the fixed order 6..11; any other ID throws.
        /// </summary>
        public static T SelectBySuite<T>(int sceneSuiteID, T suite6, T suite7, T suite8, T suite9, T suite10, T suite11)
        {
            switch (sceneSuiteID)
            {
                case SCENE_SUITE_6: return suite6;
                case SCENE_SUITE_7: return suite7;
                case SCENE_SUITE_8: return suite8;
                case SCENE_SUITE_9: return suite9;
                case SCENE_SUITE_10: return suite10;
                case SCENE_SUITE_11: return suite11;
                default: throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
        }
    }
}
