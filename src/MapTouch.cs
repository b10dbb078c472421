using Godot;

/// <summary>One touch point handed to MoveScrollerBase_V4.HandleTouch, in screen pixels.</summary>
public class MapTouch
{
    public int FingerId;
    public Vector2 Position;
    public MapTouchPhase Phase;
}
