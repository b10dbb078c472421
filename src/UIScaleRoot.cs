using Godot;
using ZG;
using Vector2 = Godot.Vector2;

/// <summary>
/// Scales its control subtree uniformly so that the reference screen height
/// fills the viewport height; the width follows the viewport aspect.
/// </summary>
[GlobalClass]
public partial class UIScaleRoot : Control
{
    public override void _Ready()
    {
        MouseFilter = MouseFilterEnum.Ignore;
        SetAnchorsPreset(LayoutPreset.TopLeft);
        Refresh();
    }

    public override void _EnterTree()
    {
        // Unsubscribed in _ExitTree; subscribed again on every entry.
        GetViewport().SizeChanged += Refresh;
    }

    public override void _ExitTree()
    {
        var viewport = GetViewport();
        if (viewport != null)
            viewport.SizeChanged -= Refresh;
    }

    /// <summary>The design height the subtree is laid out in.</summary>
    public static float ReferenceHeight() => GlobalVars.GetScreenHeight();

    /// <summary>True when the current screen mode is the iPad one.</summary>
    public static bool IsIPadLayout() =>
        GlobalVars.GetScreenMode() == GlobalVars.IPAD_SCREEN_MODE;

    public float UIScale { get; private set; } = 1f;

    public void Refresh()
    {
        var view = GetViewport().GetVisibleRect().Size;
        // A zero height would make the scale 0 and the size division below divide by zero, so the
        // last layout is kept.
        if (view.Y <= 0) return;
        // Example: a 1440-pixel-high view with a reference height of 720 gives UIScale 2.
        UIScale = view.Y / ReferenceHeight();
        Position = Vector2.Zero;
        Scale = new Vector2(UIScale, UIScale);
        // Size is in design units: a 2560x1440 view at scale 2 gives 1280x720, so full-rect
        // children cover the whole window.
        Size = view / UIScale;
    }
}
