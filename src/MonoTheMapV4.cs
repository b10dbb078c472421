using System;
using Godot;
using ZG;
using Mathf = Godot.Mathf;
using Vector2 = Godot.Vector2;

/// <summary>
/// The map scene's root node (res://Assets/Scenes/Menus/MapMenuV4.tscn). The pointer is touch 0
/// of a MoveScrollerBase_V4 that pans the map and is stepped every frame. The map keeps the
/// selected level of MapGeneralLogic_V4's levels: the furthest one open when the map is entered.
/// The map's art is not known, so its dimensions are plain values: a 2880x1280 picture (three
/// 960x640 screens wide, two high) seen from straight above (a 90 degree tilt), shown whole at one
/// map unit per screen pixel, with the whole screen as the touch window.
/// </summary>
public partial class MonoTheMapV4 : Node
{
    private const float MAP_WIDTH = 2880;
    private const float MAP_HEIGHT = 1280;

    internal MoveScrollerBase_V4 Scroller { get; private set; }

    private bool _touching;
    private float _screenHeight;

    public override void _Ready()
    {
        GeneralLogicManager.InitAll();
        Vector2 screen = GetViewport().GetVisibleRect().Size;
        _screenHeight = screen.Y;
        Scroller = new MoveScrollerBase_V4(MAP_WIDTH, MAP_HEIGHT, Mathf.Pi / 2,
            0, screen.X, screen.Y, 0,
            -MAP_WIDTH / 2, MAP_WIDTH / 2, MAP_HEIGHT / 2, -MAP_HEIGHT / 2,
            1, (int)screen.X, (int)screen.Y);
        // MapGeneralLogic_V4 keeps a progress per level, 0 while the level is closed; index 0 is
        // unused, so 0 means no level.
        MapGeneralLogic_V4.SelectedLevelID = Math.Max(0, Array.FindLastIndex(PlayerPrefsX.GetIntArray("LevelProgress"), p => p > 0));
    }

    public override void _Input(InputEvent @event)
    {
        switch (@event)
        {
            case InputEventMouseButton { ButtonIndex: MouseButton.Left } b when b.Pressed != _touching:
                _touching = b.Pressed;
                Touch(b.Position, b.Pressed ? MapTouchPhase.Began : MapTouchPhase.Ended);
                break;
            // Only a motion with the button held drags: the pointer's own moves (a warp) carry no button.
            case InputEventMouseMotion m when _touching && (m.ButtonMask & MouseButtonMask.Left) != 0:
                Touch(m.Position, MapTouchPhase.Moved);
                break;
        }
    }

    public override void _Process(double delta)
    {
        Scroller.Step((float)delta);
    }

    public string DebugSelectedLevel()
    {
        return MapGeneralLogic_V4.SelectedLevelID == 0 ? "none" : $"level {MapGeneralLogic_V4.SelectedLevelID}";
    }

    private void Touch(Vector2 at, MapTouchPhase phase)
    {
        // The scroller works in Unity's screen space, whose y runs up from the bottom edge.
        Scroller.HandleTouch(new MapTouch { FingerId = 0, Position = new Vector2(at.X, _screenHeight - at.Y), Phase = phase });
    }
}
