/*
 * Routes Unity-style logging to Godot's output: Log prints only while Verbose is set, but warnings
 * and errors are always pushed.
 */
using Godot;

namespace ZG
{
    public static class Debug
    {
        public static bool Verbose;
        public static void Log(object message) { if (Verbose) GD.Print(message?.ToString()); }
        public static void LogWarning(object message) => GD.PushWarning(message?.ToString());
        public static void LogError(object message) => GD.PushError(message?.ToString());
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }
}
