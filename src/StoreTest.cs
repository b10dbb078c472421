using Godot;
using System.Collections.Generic;
using System.Linq;
using ZG;
using Input = Godot.Input;
using Vector2 = Godot.Vector2;

/*
 * Screen capture + action replay for the store, driven by command-line user arguments.
 *
 * Usage:
 *   -- --out=/tmp/store --steps="0:shot:root;300:click:0,0"
 *
 * steps is a ';'-separated list of  frame:action:arg
 *   shot:<name>   save the viewport as <out>/<name>.png
 *   click:x,y     move then click at a design point
 *   clicknode:<path> move then click the centre of the Control at that path
 *   key:<action>  press and release an input action
 *   hold:<action>,<frames> keep an input action down for the given number of frames
 *   wheel:x,y,up|down scroll one notch at a point
 *   drag:x1,y1,x2,y2 press and slide between two points
 *   log:<msg>     print to stdout
 *   quit:         exit the tree
 *
 * --bank=1 opens the bank on entering the store; --start=map goes to the map instead of the store.
 */
public partial class StoreTest : Node
{
    // The first _Process call is frame 0.
    int _frame = -1;
    readonly System.Collections.Generic.List<(int frame, string act, string arg)> _steps = new();
    string _out;
    readonly System.Collections.Generic.List<(int frame, InputEvent ev)> _queued = new();

    static string Arg(string k, string d)
    {
        // The key is matched with its "--" and "=", so "--out=x" yields "x" and "--outdir=x" never
        // matches "out"; the value starts after k.Length + 3 characters.
        return OS.GetCmdlineUserArgs().FirstOrDefault(a => a.StartsWith("--" + k + "="))?.Substring(k.Length + 3) ?? d;
    }

    public override void _Ready()
    {
        UnityRuntime.Ensure(GetTree());
        GeneralLogicManager.InitAll();
        _out = Arg("out", "/tmp");
        var data = LanraRaGameData.GetInstance();
        int level = int.Parse(Arg("explevel", "0"));
        if (level > 0)
        {
            data.SetInt("EXP_Level", level);
            data.SetInt("EXP_For_Next_Level", 0);
            PlayerGeneralLogic.Save();
        }

        int hard = int.Parse(Arg("hard", "-1"));
        // Currency is moved to the requested total by a difference; a negative request, the -1
        // default, leaves it unchanged.
        if (hard > PlayerGeneralLogic.GetHardCoinNum())
            PlayerGeneralLogic.IncreaseHardCoinNum(hard - PlayerGeneralLogic.GetHardCoinNum());
        else if (hard >= 0 && hard < PlayerGeneralLogic.GetHardCoinNum())
            PlayerGeneralLogic.DecreaseHardCoinNum(PlayerGeneralLogic.GetHardCoinNum() - hard);
        int soft = int.Parse(Arg("soft", "-1"));
        if (soft > PlayerGeneralLogic.GetSoftCoinNum())
            PlayerGeneralLogic.IncreaseSoftCoinNum(soft - PlayerGeneralLogic.GetSoftCoinNum());
        else if (soft >= 0 && soft < PlayerGeneralLogic.GetSoftCoinNum())
            PlayerGeneralLogic.DecreaseSoftCoinNum(PlayerGeneralLogic.GetSoftCoinNum() - soft);
        if (Arg("bank", "0") == "1")
            StoreScreen.OpenBankOnEnter = true;
        // Unlock prompt: type and object to unlock.
        int unlockType = int.Parse(Arg("unlocktype", "0"));
        if (unlockType != 0)
        {
            PlayerGeneralLogic.SetUnlockTypeID(unlockType);
            PlayerGeneralLogic.SetUnlockObjectID(int.Parse(Arg("unlockobj", "0")));
        }
        foreach (string step in Arg("steps", "").Split(';', System.StringSplitOptions.RemoveEmptyEntries))
        {
            var p = step.Split(':', 3);
            // An entry without a ':' throws on p[1]; the third part keeps any further ':'
            // characters intact.
            _steps.Add((int.Parse(p[0]), p[1], p.Length > 2 ? p[2] : ""));
        }
        if (Arg("start", "store") == "map")
        {
            // The map is loaded deferred so the scene tree change happens after _Ready returns.
            CallDeferred(MethodName.GoMap);
            return;
        }
        var store = GD.Load<PackedScene>("res://Assets/Scenes/Store/Store.tscn").Instantiate<StoreScreen>();
        store.DebugAllItemsFree = Arg("free", "0") == "1";
        store.DebugUnlockPassives = Arg("unlockpassives", "0") == "1";
        AddChild(store);
        GD.Print($"StoreTest: level {PlayerGeneralLogic.GetEXPLevel()} hard {PlayerGeneralLogic.GetHardCoinNum()} soft {PlayerGeneralLogic.GetSoftCoinNum()}");
    }

    void GoMap()
    {
        // An empty node becomes the current scene first, so the level loader has a current scene
        // to replace.
        var host = new Godot.Node { Name = "Dummy" };
        GetTree().Root.AddChild(host);
        GetTree().CurrentScene = host;
        Application.LoadLevel(CoopSession.MapScene());
    }

    // Design coords are y-up around the centre of the screen.
    Vector2 ToViewport(float x, float y)
    {
        Vector2 vp = GetViewport().GetVisibleRect().Size;
        // Scale maps design height to viewport height; with a 720 px viewport and a 360-unit
        // design height, s is 2, so design (10, 10) lands 20 px right of and 20 px above the
        // centre.
        float s = vp.Y / GlobalVars.GetScreenHeight();
        return new Vector2(vp.X / 2f + x * s, vp.Y / 2f - y * s);
    }

    // Parse "a,b,c,d".
    static float[] Nums(string s)
    {
        return s.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
    }

    void Mouse(int frame, Vector2 pos, bool? pressed, MouseButton button = MouseButton.Left)
    {
        InputEventMouse ev;
        if (pressed == null)
        {
            ev = new InputEventMouseMotion { Position = pos, GlobalPosition = pos, ButtonMask = MouseButtonMask.Left };
        }
        else
        {
            ev = new InputEventMouseButton
            {
                ButtonIndex = button,
                Pressed = (bool)pressed,
                Position = pos,
                GlobalPosition = pos,
                ButtonMask = (bool)pressed ? MouseButtonMask.Left : (MouseButtonMask)0
            };
        }
        _queued.Add((frame, ev));
    }

    public override void _Process(double delta)
    {
        _frame++;
        // Inputs sent frame-by-frame: parsing them back-to-back in one deferred frame coalesces them,
        // so a press and release in the same tick never register as a click.
        foreach (var q in _queued.Where(q => q.frame == _frame).ToList())
        {
            var ev = q.ev;
            // Parsing a motion event does not move the real cursor; sync it to the event's position.
            if (ev is InputEventMouse m) Input.WarpMouse(m.Position);
            Input.ParseInputEvent(ev);
            _queued.Remove(q);
        }
        // Steps are matched on the exact frame, counted from 0, so a step scheduled below the
        // current frame count never runs.
        foreach (var (_, act, arg) in _steps.Where(s => s.frame == _frame))
        {
            switch (act)
            {
                case "shot":
                    GetViewport().GetTexture().GetImage().SavePng($"{_out}/{arg}.png");
                    GD.Print($"StoreTest: shot {arg} (hard {PlayerGeneralLogic.GetHardCoinNum()}, soft {PlayerGeneralLogic.GetSoftCoinNum()})");
                    break;
                case "click":
                    // Move on the next frame, whose queue pass is still to come, click a frame later.
                    float[] c = Nums(arg);
                    Vector2 at = ToViewport(c[0], c[1]);
                    Mouse(_frame + 1, at, null);
                    Mouse(_frame + 2, at, true);
                    // The release lands two frames after the press, so press and release are never
                    // parsed in the same tick.
                    Mouse(_frame + 4, at, false);
                    break;
                case "clicknode":
                    var node = GetTree().CurrentScene?.GetNodeOrNull<Control>(arg);
                    GD.Print($"StoreTest: clicknode {arg} -> {(node == null ? "missing" : "ok")} (scene {GetTree().CurrentScene?.Name})");
                    if (node != null)
                    {
                        // Move to the centre, press a frame later, release two frames after that.
                        Vector2 center = node.GetGlobalTransformWithCanvas() * (node.Size / 2);
                        Mouse(_frame + 1, center, null);
                        Mouse(_frame + 2, center, true);
                        Mouse(_frame + 4, center, false);
                    }
                    break;
                case "setopt":
                {
                    var kv = arg.Split('=');
                    // The value becomes a bool for "true" or "false", an int if it parses, and a
                    // string otherwise; a value containing '=' is cut at the second '=' because
                    // only kv[1] is read.
                    Variant val = kv[1] == "true" ? true : kv[1] == "false" ? false : int.TryParse(kv[1], out var iv) ? iv : kv[1];
                    GameOptions.Set(kv[0], val, true);
                    GD.Print($"StoreTest: option {kv[0]} = {GameOptions.Get(kv[0])}");
                    break;
                }
                case "buses":
                {
                    for (int i = 0; i < AudioServer.BusCount; i++)
                        GD.Print($"StoreTest: bus {AudioServer.GetBusName(i)} {AudioServer.GetBusVolumeDb(i):0.0} dB mute={AudioServer.IsBusMute(i)}");
                    break;
                }
                case "players":
                {
                    // Count audio players by bus and stream.
                    var counts = new AudioPlayerTally { counts = new System.Collections.Generic.Dictionary<string, int>() };
                    Walk(GetTree().Root, ref counts);
                    foreach (var e in counts.counts.OrderBy(k => k.Key))
                        GD.Print($"StoreTest: player {e.Key} x{e.Value}");
                    break;
                }
                case "loadvia":
                    // Walk a scene the intended way: SceneGeneralLogic picks the flow, the loader runs it.
                    SceneGeneralLogic.SetNextScene(arg);
                    Application.LoadLevel("LoadingMenu");
                    break;
                case "scene":
                    GD.Print($"StoreTest: scene {GetTree().CurrentScene?.Name} ({GetTree().CurrentScene?.SceneFilePath})");
                    break;
                case "drag":
                {
                    float[] d = Nums(arg);
                    // The press comes a frame after the step and the release at frame +14, after
                    // twelve motion events that split the path evenly; from x 0 to 120, each frame
                    // moves 10 design units.
                    Mouse(_frame + 1, ToViewport(d[0], d[1]), true);
                    for (int k = 1; k <= 12; k++)
                        Mouse(_frame + 1 + k, ToViewport(d[0] + (d[2] - d[0]) * k / 12, d[1] + (d[3] - d[1]) * k / 12), null);
                    // The final motion at k = 12 already sits at the end point, so the release is
                    // sent where the drag stopped.
                    Mouse(_frame + 14, ToViewport(d[2], d[3]), false);
                    break;
                }
                case "wheel":
                {
                    // One notch at a design point.
                    string[] w = arg.Split(',');
                    Vector2 pos = ToViewport(float.Parse(w[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
                    // Only a press is sent for the wheel; no matching release is queued.
                    Mouse(_frame + 1, pos, true, w[2] == "down" ? MouseButton.WheelDown : MouseButton.WheelUp);
                    break;
                }
                case "hold":
                {
                    string[] h = arg.Split(',');
                    Input.ParseInputEvent(new InputEventAction { Action = h[0], Pressed = true, Strength = 1 });
                    // The release is queued for the given number of frames later, so "hold:jump,0"
                    // queues it for the current frame, whose queue pass has already run, and it is
                    // never sent.
                    _queued.Add((_frame + int.Parse(h[1]), new InputEventAction { Action = h[0], Pressed = false }));
                    break;
                }
                case "key":
                    Input.ParseInputEvent(new InputEventAction { Action = arg, Pressed = true });
                    // The release follows two frames after the press so the action is seen as held
                    // for at least one frame.
                    _queued.Add((_frame + 2, new InputEventAction { Action = arg, Pressed = false }));
                    break;
                case "log":
                    // Focus, currency and equipped weapons give an action trace its context.
                    GD.Print($"StoreTest: {arg} | focus={GetViewport().GuiGetFocusOwner()?.GetPath()} hard={PlayerGeneralLogic.GetHardCoinNum()} soft={PlayerGeneralLogic.GetSoftCoinNum()} " +
                        $"slot1={WeaponGeneralLogic.GetWeaponEquipAtSlot(1)} slot2={WeaponGeneralLogic.GetWeaponEquipAtSlot(2)} slot3={WeaponGeneralLogic.GetWeaponEquipAtSlot(3)} " +
                        $"3rd={WeaponGeneralLogic.Is3rdSlotUnlock()}");
                    break;
                case "ach":
                {
                    // Unlock an achievement through the regular entry point.
                    string[] a = arg.Split(',');
                    // Without a second value the progress argument is 1,000,000.
                    AchivementGeneralLogic.TriggerAchivement(a.Length > 1 ? int.Parse(a[1]) : 1_000_000, int.Parse(a[0]), true);
                    GD.Print($"StoreTest: achievement {a[0]} = {AchivementGeneralLogic.GetAchivementCompleted(int.Parse(a[0]))} new={AchivementGeneralLogic.HasNewAchiveUnlocked()}");
                    break;
                }
                case "mapsel":
                {
                    // Which level the map has selected.
                    var map = GetTree().CurrentScene as MonoTheMapV4;
                    GD.Print($"StoreTest: map selection {map?.DebugSelectedLevel()}");
                    break;
                }
                case "quit":
                    GetTree().Quit();
                    break;
            }
        }
    }

    struct AudioPlayerTally { public System.Collections.Generic.Dictionary<string, int> counts; }
    /// <summary>
    /// AudioPlayerTally is a struct passed by ref; its dictionary is shared, so the counts gather across the
    /// whole tree.
    /// </summary>
    static void Walk(Node n, ref AudioPlayerTally tally)
    {
        if (n is AudioStreamPlayer p)
        {
            // Players without a stream are counted under "-" for their bus.
            string key = p.Bus + ":" + (p.Stream?.ResourcePath.GetFile() ?? "-");
            tally.counts[key] = tally.counts.GetValueOrDefault(key) + 1;
        }
        foreach (Node c in n.GetChildren()) Walk(c, ref tally);
    }
}
