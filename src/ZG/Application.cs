/*
 * Static facade mirroring Unity's Application API over Godot. Level state, loading and quitting go
 * through the UnityRuntime singleton, and before that instance exists they return empty or false
 * or do nothing.
 */
using Godot;

namespace ZG
{
    public static class Application
    {
        public static int targetFrameRate { get => Engine.MaxFps; set => Engine.MaxFps = value; }
        public static bool isLoadingLevel => UnityRuntime.Instance != null && UnityRuntime.Instance.IsLoadingLevel;
        /// <summary>
        /// The platform is fixed to IPhonePlayer and isEditor to false, whatever the host.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;
        public static string loadedLevelName => UnityRuntime.Instance?.LoadedLevelName ?? string.Empty;
        public static bool isEditor => false;
        public static string persistentDataPath => ProjectSettings.GlobalizePath("user://");
        public static void LoadLevel(string name) => UnityRuntime.Instance?.LoadLevel(name);
        public static void Quit() => UnityRuntime.Instance?.GetTree().Quit();
        public static void OpenURL(string url) => OS.ShellOpen(url);
    }
}
