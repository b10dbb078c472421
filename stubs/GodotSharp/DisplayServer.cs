// Stand-in for the engine: the display server. There is no display, so it is the headless one; the
// window mode and vsync mode are only remembered. Not the engine's code.
namespace Godot;

public static class DisplayServer
{
    public enum WindowMode : long
    {
        Windowed = 0,
        Fullscreen = 3,
        ExclusiveFullscreen = 4,
    }

    public enum VSyncMode : long
    {
        Disabled = 0,
        Enabled = 1,
    }

    private static WindowMode _windowMode;
    private static VSyncMode _vsyncMode = VSyncMode.Enabled;

    public static string GetName() => "headless";

    public static WindowMode WindowGetMode(int windowId = 0) => _windowMode;

    public static void WindowSetMode(WindowMode mode, int windowId = 0) => _windowMode = mode;

    public static void WindowSetVsyncMode(VSyncMode vsyncMode, int windowId = 0) => _vsyncMode = vsyncMode;
}
