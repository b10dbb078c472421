/*
 * A Godot node that sets up the level once it is ready. It ensures the runtime, then wires the
 * native UI, then defers the actual Boot to idle time. Every frame it re-applies the layout, but
 * only when the screen mode has changed, and it shows the pause button only while the level
 * manager is running. It also serves the pause-menu interface by calling script methods on the
 * "Paused" canvas layer.
 */
using Godot;

namespace ZG;

// Boots the level scene: the general game logic, the HUD camera and the level itself. Also wires up the native
// pause button, the joystick and the pause menu, and acts as the `INativePauseMenu` for the level.
public partial class GameLevelBoot : Node, INativePauseMenu
{
    /// <summary>
    /// This is the distance of the button's centre from its anchor corner. ApplyLayout applies it
    /// as a negative X offset and a positive Y offset.
    /// </summary>
    private static readonly Godot.Vector2 PauseIconFromCornerPhone = new Godot.Vector2(34f, 35f);
    private static readonly Godot.Vector2 PauseIconFromCornerIPad = new Godot.Vector2(32f, 31f);

    // UI nodes wired up in SetupNativeUI.
    private TextureButton _pauseButton;
    private Control _joystick;
    private CanvasLayer _pauseMenu;
    /// <summary>
    /// -1 matches no screen mode, so the first ApplyLayout always runs.
    /// </summary>
    private int _layoutMode = -1;

    public override void _Ready()
    {
        UnityRuntime.Ensure(GetTree());
        SetupNativeUI();
        // Deferring runs Boot at idle time, after the _Ready calls of this frame have finished.
        CallDeferred(MethodName.Boot);
    }

    private void Boot()
    {
        GeneralLogicManager.InitAll();
        Object.Instantiate(Resources.Load("Common/HUDCamera"));
        var basicLevel = new GameObject("BasicLevel");
        basicLevel.AddComponent(typeof(MonoBasicLevel));
    }

    private void SetupNativeUI()
    {
        _pauseButton = GetNodeOrNull<TextureButton>("%PauseButton");
        _joystick = GetNodeOrNull<Control>("%Joystick");
        _pauseMenu = GetNodeOrNull<CanvasLayer>("Paused");
        if (_pauseButton != null)
        {
            // The button stays hidden until _Process sees a running level. With no focus mode,
            // keyboard or gamepad focus never lands on it.
            _pauseButton.Visible = false;
            _pauseButton.FocusMode = Control.FocusModeEnum.None;
            _pauseButton.Pressed += NativePauseMenu.RequestPause;
        }
        if (_pauseMenu != null)
        {
            _pauseMenu.Connect("unpaused", Callable.From(NativePauseMenu.Resume));
            _pauseMenu.Connect("quit_pressed", Callable.From(NativePauseMenu.Quit));
            // The node registers as the pause menu only when a menu exists. _ExitTree clears it
            // only if it is still the current one, so a newer registration is never wiped.
            NativePauseMenu.Current = this;
        }
        if (_joystick != null)
        {
            _joystick.Visible = false;
        }
    }

    public override void _ExitTree()
    {
        if (NativePauseMenu.Current == this)
        {
            NativePauseMenu.Current = null;
        }
    }

    public override void _Process(double delta)
    {
        ApplyLayout();
        if (_pauseButton != null)
        {
            _pauseButton.Visible = MonoBasicLevel.levelManager != null && MonoBasicLevel.levelManager.IsRun();
        }
    }

    private void ApplyLayout()
    {
        // Layout is applied once per mode change, not every frame.
        var mode = GlobalVars.GetScreenMode();
        if (mode == _layoutMode)
        {
            return;
        }
        _layoutMode = mode;
        var isIPad = mode == GlobalVars.IPAD_SCREEN_MODE;
        if (_pauseButton != null)
        {
            var fromCorner = isIPad ? PauseIconFromCornerIPad : PauseIconFromCornerPhone;
            // The 32x32 fallback covers a button not yet laid out (size 0). On a phone with a
            // 64x64 button the half-size is 32, giving offsets Left -66, Right -2, Top 3 and
            // Bottom 67.
            var half = _pauseButton.Size.X > 0f ? _pauseButton.Size / 2f : new Godot.Vector2(32f, 32f);
            _pauseButton.OffsetLeft = -fromCorner.X - half.X;
            _pauseButton.OffsetRight = -fromCorner.X + half.X;
            _pauseButton.OffsetTop = fromCorner.Y - half.Y;
            _pauseButton.OffsetBottom = fromCorner.Y + half.Y;
        }
        if (_joystick != null)
        {
            var scale = isIPad ? InLevelUIData.IPAD_UI_SCALE : 1f;
            // A bottom-left pivot keeps the joystick's bottom-left corner in place while it
            // scales.
            _joystick.PivotOffset = new Godot.Vector2(0f, _joystick.Size.Y);
            _joystick.Scale = new Godot.Vector2(scale, scale);
        }
    }

    bool INativePauseMenu.IsShow()
    {
        // Without a pause menu the menu is never reported as showing.
        return _pauseMenu != null && _pauseMenu.Call("is_showing").AsBool();
    }

    void INativePauseMenu.Show()
    {
        if (_pauseMenu == null)
        {
            return;
        }
        // Quit availability is refreshed on every show, because it may change between pauses.
        _pauseMenu.Call("set_quit_available", NativePauseMenu.CanQuit());
        var isNetworkLevel = MonoBasicLevel.levelManager != null && MonoBasicLevel.levelManager.IsPvPLevel();
        // Only PvP levels get a notice. The alert text has its surrounding quotes stripped and
        // "#n" turned into newlines. Other levels pass an empty string, which clears any earlier
        // notice.
        var notice = isNetworkLevel
            ? LocalizationGeneralLogicData.GetTextByID(CommonMenuUIData.IN_NETWORK_LEVEL_PAUSE_TEXT_ID)
                + "\n"
                + LocalizationGeneralLogicData
                    .GetTextByID(CommonMenuUIData.IN_NETWORK_LEVEL_PAUSE_ALERT_TEXT_ID)
                    .Trim('"')
                    .Replace("#n", "\n")
            : "";
        _pauseMenu.Call("set_coop_notice", notice);
        _pauseMenu.Call("show_pause_menu");
    }

    void INativePauseMenu.Hide()
    {
        _pauseMenu?.Call("hide_pause_menu", false);
    }
}
