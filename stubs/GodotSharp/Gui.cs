// Stand-in for the engine: CanvasItem, Control and the controls the game builds, with anchors and
// offsets laid out against the parent's rectangle, scale about the pivot, focus, and pointer events
// delivered to the control under the pointer (a button emits Pressed on release). Not drawn. Not the
// engine's code.
using System;
using System.Linq;

namespace Godot;

public struct Transform2D
{
    public Vector2 X;
    public Vector2 Y;
    public Vector2 Origin;

    public Transform2D(Vector2 xAxis, Vector2 yAxis, Vector2 originPos)
    {
        X = xAxis;
        Y = yAxis;
        Origin = originPos;
    }

    public static Transform2D Identity => new(new Vector2(1, 0), new Vector2(0, 1), Vector2.Zero);

    public Transform2D AffineInverse()
    {
        // A zero determinant, as from a zero scale, gives infinite or NaN components here;
        // GodotSharp's AffineInverse throws InvalidOperationException instead.
        float det = X.X * Y.Y - X.Y * Y.X;
        var ix = new Vector2(Y.Y / det, -X.Y / det);
        var iy = new Vector2(-Y.X / det, X.X / det);
        var inv = new Transform2D(ix, iy, Vector2.Zero);
        inv.Origin = -(inv.X * Origin.X + inv.Y * Origin.Y);
        return inv;
    }

    public static Vector2 operator *(Transform2D t, Vector2 v) => t.X * v.X + t.Y * v.Y + t.Origin;
    public static Transform2D operator *(Transform2D a, Transform2D b) => new(a.X * b.X.X + a.Y * b.X.Y, a.X * b.Y.X + a.Y * b.Y.Y, a * b.Origin);
}

public partial class CanvasLayer : Node
{
    public int Layer { get; set; } = 1;
}

public partial class CanvasItem : Node
{
    public bool Visible { get; set; } = true;

    public bool IsVisibleInTree()
    {
        for (Node? n = this; n is not null; n = n.GetParent())
            if (n is CanvasItem { Visible: false }) return false;
        return true;
    }

    /// <summary>
    /// Returns the identity for every CanvasItem that is not a Control, ignoring its position and
    /// any canvas transform, unlike the engine.
    /// </summary>
    public virtual Transform2D GetGlobalTransformWithCanvas() => Transform2D.Identity;
}

public partial class Control : CanvasItem
{
    public enum LayoutPreset : long
    {
        TopLeft = 0,
        FullRect = 15,
    }

    public enum LayoutPresetMode : long
    {
        Minsize = 0,
    }

    public enum MouseFilterEnum : long
    {
        Stop = 0,
        Ignore = 2,
    }

    public enum FocusModeEnum : long
    {
        None = 0,
        All = 2,
    }

    public float AnchorLeft { get; set; }
    public float AnchorTop { get; set; }
    public float AnchorRight { get; set; }
    public float AnchorBottom { get; set; }
    public float OffsetLeft { get; set; }
    public float OffsetTop { get; set; }
    public float OffsetRight { get; set; }
    public float OffsetBottom { get; set; }
    public Vector2 Scale { get; set; } = Vector2.One;
    public Vector2 PivotOffset { get; set; }
    public MouseFilterEnum MouseFilter { get; set; } = MouseFilterEnum.Stop;
    public FocusModeEnum FocusMode { get; set; } = FocusModeEnum.None;

    public virtual void _GuiInput(InputEvent @event)
    {
    }

    /// <summary>Outside the tree there is no rectangle to anchor to.</summary>
    private Vector2 ParentSize() =>
        GetParent() is Control c ? c.Size : IsInsideTree() ? GetViewport().GetVisibleRect().Size : Vector2.Zero;

    public Vector2 Position
    {
        get
        {
            var p = ParentSize();
            return new Vector2(AnchorLeft * p.X + OffsetLeft, AnchorTop * p.Y + OffsetTop);
        }
        set
        {
            var size = Size;
            var p = ParentSize();
            OffsetLeft = value.X - AnchorLeft * p.X;
            OffsetTop = value.Y - AnchorTop * p.Y;
            OffsetRight = value.X + size.X - AnchorRight * p.X;
            OffsetBottom = value.Y + size.Y - AnchorBottom * p.Y;
        }
    }

    public Vector2 Size
    {
        get
        {
            var p = ParentSize();
            return new Vector2(Math.Max(0, AnchorRight * p.X + OffsetRight - AnchorLeft * p.X - OffsetLeft),
                Math.Max(0, AnchorBottom * p.Y + OffsetBottom - AnchorTop * p.Y - OffsetTop));
        }
        set
        {
            var pos = Position;
            var p = ParentSize();
            OffsetRight = pos.X + value.X - AnchorRight * p.X;
            OffsetBottom = pos.Y + value.Y - AnchorBottom * p.Y;
        }
    }

    public void SetAnchorsPreset(LayoutPreset preset, bool keepOffsets = false)
    {
        // keepOffsets is ignored and offsets are never touched, so new anchors move the rectangle;
        // the engine, with keepOffsets false, recomputes the offsets to keep the rectangle where
        // it was.
        var (l, t, r, b) = Anchors(preset);
        AnchorLeft = l;
        AnchorTop = t;
        AnchorRight = r;
        AnchorBottom = b;
    }

    public void SetAnchorsAndOffsetsPreset(LayoutPreset preset, LayoutPresetMode resizeMode = LayoutPresetMode.Minsize, int margin = 0)
    {
        var size = Size;
        SetAnchorsPreset(preset);
        OffsetLeft = OffsetTop = margin;
        OffsetRight = OffsetBottom = preset == LayoutPreset.FullRect ? -margin : margin;
        if (preset == LayoutPreset.TopLeft)
        {
            OffsetRight = margin + size.X;
            OffsetBottom = margin + size.Y;
        }
    }

    /// <summary>
    /// Any preset other than FullRect gets the TopLeft anchors here, unlike the engine, which gives
    /// each preset its own anchors.
    /// </summary>
    private static (float, float, float, float) Anchors(LayoutPreset preset) =>
        preset == LayoutPreset.FullRect ? (0, 0, 1, 1) : (0, 0, 0, 0);

    /// <summary>The parent's transform, then the position, then the scale about the pivot.</summary>
    public override Transform2D GetGlobalTransformWithCanvas()
    {
        var parent = GetParent() is CanvasItem c ? c.GetGlobalTransformWithCanvas() : Transform2D.Identity;
        var origin = Position + PivotOffset - PivotOffset * Scale;
        return parent * new Transform2D(new Vector2(Scale.X, 0), new Vector2(0, Scale.Y), origin);
    }

    internal bool HasPoint(Vector2 screenPoint)
    {
        var local = GetGlobalTransformWithCanvas().AffineInverse() * screenPoint;
        var size = Size;
        return local.X >= 0 && local.Y >= 0 && local.X < size.X && local.Y < size.Y;
    }

    public void GrabFocus()
    {
        // FocusMode is not checked here, so a control with FocusModeEnum.None takes focus, whereas
        // the engine warns and leaves focus unchanged.
        if (IsInsideTree()) GetViewport().FocusOwner = this;
    }
}

public partial class ColorRect : Control
{
    public Color Color { get; set; } = new(1, 1, 1);
}

public partial class BaseButton : Control
{
    public new class SignalName : Control.SignalName
    {
        public static readonly StringName Pressed = "pressed";
    }

    public event Action? Pressed
    {
        add => Connect(SignalName.Pressed, Callable.From(value!));
        remove => Disconnect(SignalName.Pressed, Callable.From(value!));
    }

    public BaseButton() => FocusMode = FocusModeEnum.All;

    public bool Disabled { get; set; }

    public virtual void _Pressed()
    {
    }

    internal void Press()
    {
        _Pressed();
        EmitSignal(SignalName.Pressed);
    }
}

public partial class TextureButton : BaseButton
{
}

public partial class Viewport
{
    internal Control? FocusOwner;
    private BaseButton? _pressedButton;

    public Control? GuiGetFocusOwner() => FocusOwner is { } f && IsInstanceValid(f) && f.IsInsideTree() ? f : null;

    /// <summary>
    /// A pointer event goes to the topmost visible control under it that does not ignore the mouse;
    /// a button pressed there emits Pressed when released over it. Returns whether a control took it.
    /// </summary>
    internal bool GuiInput(InputEvent @event)
    {
        if (@event is not InputEventMouse mouse) return false;
        var target = SelfAndDescendants().OfType<Control>().Reverse()
            .FirstOrDefault(c => c.IsInsideTree() && c.IsVisibleInTree() && c.MouseFilter != Control.MouseFilterEnum.Ignore && c.HasPoint(mouse.Position));
        if (mouse is InputEventMouseButton { ButtonIndex: MouseButton.Left } b)
        {
            if (b.Pressed && target is BaseButton { Disabled: false } button)
            {
                _pressedButton = button;
                if (button.FocusMode != Control.FocusModeEnum.None) button.GrabFocus();
            }
            else if (!b.Pressed && _pressedButton is { } pressed)
            {
                _pressedButton = null;
                if (pressed == target) SceneTree.Guard(pressed.Press);
            }
        }
        if (target is null) return false;
        SceneTree.Guard(() => target._GuiInput(@event));
        return target.MouseFilter == Control.MouseFilterEnum.Stop;
    }
}
