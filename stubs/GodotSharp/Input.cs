// Stand-in for the engine: Input and the input events. Events given to ParseInputEvent are buffered
// and reach the tree at the start of the next frame, as the engine flushes them. Not the engine's code.
namespace Godot;

public static class Input
{
    public static void ParseInputEvent(InputEvent @event) => SceneTree.QueueInput(@event);
}

public enum MouseButton : long
{
    None = 0,
    Left = 1,
    Right = 2,
    Middle = 3,
    WheelUp = 4,
    WheelDown = 5,
}

[System.Flags]
public enum MouseButtonMask : long
{
    Left = 1,
    Right = 2,
    Middle = 4,
}

public partial class InputEvent : Resource
{
    public virtual bool IsPressed() => false;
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
    public override bool IsPressed() => Pressed;
}

public partial class InputEventMouseMotion : InputEventMouse
{
    public Vector2 Relative { get; set; }
}
