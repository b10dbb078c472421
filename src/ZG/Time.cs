/*
 * Unity-style frame clock whose time, frame and delta values are set inside the assembly;
 * realtimeSinceStartup converts Godot's millisecond tick count to seconds.
 */
using Godot;

namespace ZG
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => Godot.Time.GetTicksMsec() / 1000f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
    }
}
