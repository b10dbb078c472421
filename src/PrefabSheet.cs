/*
 * Lays out several prefab scenes on a grey-blue background inside a UIScaleRoot. It saves the
 * tenth processed frame as a PNG named by --out and --name, then quits. Each --items entry is a
 * scene path plus an offset from the root's centre.
 */
using System.Linq;
using Godot;
using ZG;
using Color = Godot.Color;
using Vector2 = Godot.Vector2;

public partial class PrefabSheet : Node
{
    private int _frame;

    private static string Arg(string k, string d) =>
        OS.GetCmdlineUserArgs().FirstOrDefault(a => a.StartsWith($"--{k}="))?[(k.Length + 3)..] ?? d;

    public override void _Ready()
    {
        UnityRuntime.Ensure(GetTree());
        var canvas = new CanvasLayer { Layer = 10 }; AddChild(canvas);
        var root = new UIScaleRoot();
        canvas.AddChild(root);

        var bg = new ColorRect { Color = new Color(0.35f, 0.35f, 0.4f) };  // in design coords
        bg.SetAnchorsAndOffsetsPreset(Control.LayoutPreset.FullRect);
        root.AddChild(bg);

        // --items=path@x,y;...
        foreach (var item in Arg("items", "").Split(';', System.StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = item.Split('@');
            var at = parts[1].Split(',').Select(float.Parse).ToArray();
            var c = GD.Load<PackedScene>(parts[0]).Instantiate<Control>();
            root.AddChild(c);
            // Offsets use y pointing up. With a root size of 1000×600, "@50,20" puts the control's
            // top-left at (550, 280).
            c.Position = new Vector2(root.Size.X / 2 + at[0], root.Size.Y / 2 - at[1]);
        }
    }

    public override void _Process(double delta)
    {
        if (++_frame == 10)
        {
            GetViewport().GetTexture().GetImage().SavePng((Arg("out", "/tmp")) + "/" + Arg("name", "sheet") + ".png");
            GetTree().Quit();
        }
    }
}
