/*
 * Loads a scene, given by --scene, directly under this node. Each frame it may inject left mouse
 * clicks and save PNG snapshots to --out, and it quits once the frame count passes the largest
 * --shots value.
 */
using System.Linq;
using Godot;

/// <summary>Ad-hoc: instantiate a scene, save [--shots=] frames, optionally
/// click at [--click=frame:x:y,...].</summary>
public partial class SceneShot : Node
{
    private int _frame;
    private string _out = "/tmp";
    private int[] _shots = { 60 };
    private (int frame, Vector2 at)[] _clicks = System.Array.Empty<(int, Vector2)>();

    private static string Arg(string k, string d) =>
        OS.GetCmdlineUserArgs().FirstOrDefault(a => a.StartsWith($"--{k}="))?[(k.Length + 3)..] ?? d;

    public override void _Ready()
    {
        _out = Arg("out", "/tmp");
        // By default a single capture is taken at frame 60. With "--shots=5,20", frames 5 and 20
        // are saved and the tree quits on frame 21.
        _shots = Arg("shots", "60").Split(',').Select(int.Parse).ToArray();
        // Each --click entry is frame:x:y. For example, "30:100:200" presses at (100, 200) on
        // frame 30.
        _clicks = Arg("click", "").Split(',', System.StringSplitOptions.RemoveEmptyEntries)
            .Select(c => c.Split(':')).Select(c => (int.Parse(c[0]), new Vector2(float.Parse(c[1]), float.Parse(c[2])))).ToArray();
        AddChild(GD.Load<PackedScene>(Arg("scene", "res://Assets/Scenes/Menus/MapMenuV4.tscn")).Instantiate());
    }

    public override void _Process(double delta)
    {
        _frame++;
        foreach (var (f, at) in _clicks)
        {   // Press on the given frame, release three frames later.
            if (_frame == f || _frame == f + 3)
                Input.ParseInputEvent(new InputEventMouseButton { ButtonIndex = MouseButton.Left, Pressed = _frame == f, Position = at, GlobalPosition = at });
        }
        if (_shots.Contains(_frame))
            GetViewport().GetTexture().GetImage().SavePng($"{_out}/scene_{_frame}.png");
        if (_frame > _shots.Max()) GetTree().Quit();
    }
}
