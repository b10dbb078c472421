/*
 * Screen size comes from the runtime viewport, falling back to 960 by 640 before the UnityRuntime
 * instance exists. The autorotate and sleepTimeout properties only store the values set on them.
 */
using Godot;

namespace ZG
{
    public static class Screen
    {
        public static int width => UnityRuntime.Instance == null ? 960 : (int)UnityRuntime.Instance.ViewportSize.X;
        public static int height => UnityRuntime.Instance == null ? 640 : (int)UnityRuntime.Instance.ViewportSize.Y;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }
    }
}
