/*
 * Renders one scene, given by --layout, inside a UIScaleRoot on a CanvasLayer at layer 10. On the
 * tenth processed frame it saves the viewport as a PNG named by --out and --name, then quits.
 */
using System.Linq;
using Godot;
using ZG;

/// <summary>Ad-hoc harness: instantiates a layout scene under UnityRuntime and saves
/// one frame. `--layout= [--out=] [--name=]`.</summary>
public partial class LayoutView : Node
{
    private int _frame;

    /// <summary>
    /// Returns the text after "--k=", which is k.Length + 3 characters long, or d when no argument
    /// matches.
    /// </summary>
    private static string Arg(string k, string d) =>
        OS.GetCmdlineUserArgs().FirstOrDefault(a => a.StartsWith($"--{k}="))?[(k.Length + 3)..] ?? d;

    public override void _Ready()
    {
        UnityRuntime.Ensure(GetTree());
        var canvas = new CanvasLayer { Layer = 10 }; AddChild(canvas);
        var root = new UIScaleRoot();
        canvas.AddChild(root);
        root.AddChild(GD.Load<PackedScene>(Arg("layout", "res://Assets/Scenes/Coop/CoopLobbyLayout.tscn")).Instantiate());
    }

    public override void _Process(double delta)
    {
        if (++_frame == 10)
        {
            GetViewport().GetTexture().GetImage().SavePng((Arg("out", "/tmp")) + "/" + Arg("name", "layout") + ".png");
            GetTree().Quit();
        }
    }
}
