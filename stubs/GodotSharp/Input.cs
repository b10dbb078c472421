// Stand-in for the engine: Input and the input events. Events given to ParseInputEvent are buffered
// and reach the tree at the start of the next frame, as the engine flushes them. Not the engine's code.
namespace Godot;

public static class Input
{
    /// <summary>The joypads the host reports; tests connect them, there are none otherwise.</summary>
    internal static readonly System.Collections.Generic.List<int> Joypads = new();

    private static readonly System.Collections.Generic.Dictionary<int, (Vector2 strength, float duration)> Vibrations = new();

    public static void ParseInputEvent(InputEvent @event) => SceneTree.QueueInput(@event);

    public static Godot.Collections.Array<int> GetConnectedJoypads() => new(Joypads);

    public static void StartJoyVibration(int device, float weakMagnitude, float strongMagnitude, float duration = 0f)
    {
        if (Joypads.Contains(device)) Vibrations[device] = (new Vector2(weakMagnitude, strongMagnitude), duration);
    }

    public static Vector2 GetJoyVibrationStrength(int device) => Vibrations.TryGetValue(device, out var v) ? v.strength : Vector2.Zero;

    public static float GetJoyVibrationDuration(int device) => Vibrations.TryGetValue(device, out var v) ? v.duration : 0f;

    /// <summary>Moves the pointer: a motion event at the new position, as the window system sends.</summary>
    public static void WarpMouse(Vector2 position) =>
        ParseInputEvent(new InputEventMouseMotion { Position = position, GlobalPosition = position });
}

public enum MouseButton : long
{
    Left = 1,
    WheelUp = 4,
    WheelDown = 5,
}

[System.Flags]
public enum MouseButtonMask : long
{
    Left = 1,
}

public partial class InputEvent : Resource
{
    /// <summary>The device of a mouse event that the engine emulates from a touch.</summary>
    public const int DeviceIdEmulation = -1;

    public int Device { get; set; }
}

public partial class InputEventFromWindow : InputEvent
{
}

public partial class InputEventWithModifiers : InputEventFromWindow
{
}

public partial class InputEventMouse : InputEventWithModifiers
{
    public MouseButtonMask ButtonMask { get; set; }
    public Vector2 Position { get; set; }
    public Vector2 GlobalPosition { get; set; }
}

public partial class InputEventMouseButton : InputEventMouse
{
    public MouseButton ButtonIndex { get; set; }
    public bool Pressed { get; set; }
}

public partial class InputEventMouseMotion : InputEventMouse
{
}

public partial class InputEventScreenTouch : InputEventFromWindow
{
    public int Index { get; set; }
    public Vector2 Position { get; set; }
    public bool Pressed { get; set; }
}

public partial class InputEventScreenDrag : InputEventFromWindow
{
    public int Index { get; set; }
    public Vector2 Position { get; set; }
}

public partial class InputEventAction : InputEvent
{
    public StringName Action { get; set; } = new();
    public bool Pressed { get; set; }
    public float Strength { get; set; } = 1f;
}
