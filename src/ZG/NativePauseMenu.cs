namespace ZG
{
    /// <summary>
    /// The pause menu of the Godot side: the pause button asks for it, and its signals resume or quit
    /// the level. The menu itself (Current) is the level's boot node; without its engine scene it
    /// shows nothing.
    /// </summary>
    public static class NativePauseMenu
    {
        public static INativePauseMenu Current;

        public static void RequestPause()
        {
            LevelManager level = MonoBasicLevel.levelManager;
            if (level == null || !level.IsRun())
            {
                return;
            }
            level.Pause();
            Current?.Show();
        }

        public static void Resume()
        {
            MonoBasicLevel.levelManager?.Resume();
            Current?.Hide();
        }

        public static void Quit()
        {
            Current?.Hide();
            MonoBasicLevel.levelManager?.QuitLevel();
        }

        /// <summary>A two-player level cannot be left from the pause menu: it goes on for the other player.</summary>
        public static bool CanQuit()
        {
            return MonoBasicLevel.levelManager != null && !MonoBasicLevel.levelManager.IsPvPLevel();
        }
    }
}
