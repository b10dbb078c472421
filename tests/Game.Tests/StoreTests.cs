/*
 * Drives a harness scene through a "--steps" list of semicolon-separated "frame:command:args"
 * entries, then checks what it printed, what it wrote to saved game state, and how synthetic input
 * reached controls. Replay opens an Output capture before Host.Start, so text from boot through
 * the run is caught. Other tests boot with Engine.Boot and capture only around Run, which lets
 * them add nodes first. Options, coin totals, LevelProgress and StoreScreen.OpenBankOnEnter are
 * shared static state, so tests that change them put them back. The "engine" collection keeps
 * these xUnit classes from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Godot;
using GodotHost;
using Xunit;
using ZG;
using Input = Godot.Input;
using Vector2 = Godot.Vector2;

namespace Game.Tests;

[Collection("engine")]
public class StoreTests
{
    /// <summary>Everything printed, errors included, while it is open.</summary>
    private sealed class Output : IDisposable
    {
        /// <summary>
        /// The previous writers are kept so Dispose can put them back; until it runs, all console
        /// and error text goes into _text only.
        /// </summary>
        private readonly TextWriter _out = Console.Out, _err = Console.Error;
        private readonly StringWriter _text = new();
        public Output() { Console.SetOut(_text); Console.SetError(_text); }
        public override string ToString() => _text.ToString();
        public void Dispose() { Console.SetOut(_out); Console.SetError(_err); }
    }

    /// <summary>Boots the harness and runs it until it quits, or 200 frames; returns what it printed.</summary>
    private static string Replay(out Host host, string project, params string[] args)
    {
        // The using declaration disposes after the return expression is evaluated, so ToString
        // sees everything from Start and Run.
        using var output = new Output();
        host = Host.Start(project, "res://src/StoreTest.cs", args);
        // The cap of 200 frames is only reached when no quit step runs, as in the bad-entry test.
        host.Run(200);
        return output.ToString();
    }

    private static string Replay(params string[] args) => Replay(out _, Engine.ProjectDir, args);

    /// <summary>A button at the centre of the screen that notes the events it gets, by frame.</summary>
    private sealed class Probe : BaseButton
    {
        public readonly List<string> Seen = new();
        /// <summary>
        /// One is added so a recorded frame matches the test's count, where step N runs on probe
        /// frame N + 1.
        /// </summary>
        private static int Frame => (int)Godot.Engine.GetFramesDrawn() + 1;
        public override void _GuiInput(InputEvent e)
        {
            // _GuiInput only gets mouse buttons that hit this control, while _Input below gets
            // every action wherever the pointer is.
            if (e is InputEventMouseButton b) Seen.Add($"{Frame}:{b.ButtonIndex}:{b.Pressed}");
        }
        public override void _Input(InputEvent e)
        {
            if (e is InputEventAction a) Seen.Add($"{Frame}:{a.Action}:{a.Pressed}");
        }
    }

    [Fact]
    public void TheExampleReplayRunsEveryStepOnItsFrameThoughTheStoreSceneIsMissing()
    {
        var outDir = Path.Combine(Engine.DataHome, "store");
        // The setopt step stores MusicVolume=40 as a lasting option, so the old value is kept and
        // written back on the next line.
        int music = GameOptions.MusicVolume;
        var text = Replay(out var host, Engine.ProjectDir, $"--out={outDir}", "--explevel=5", "--hard=300", "--soft=2000",
            "--steps=2:log:start;3:setopt:MusicVolume=40;4:buses;5:ach:3,2;6:players;8:shot:one;9:loadvia:AchieveMenu;12:scene;14:quit");
        GameOptions.Set(GameOptions.MusicVolumeKey, music);
        // The quit step on frame 14 ends the run early, so 15 frames are counted instead of 200.
        Assert.Equal(15, host.Frames);   // frames 0 to 14
        Assert.Contains("Resource file not found: res://Assets/Scenes/Store/Store.tscn", text);
        Assert.DoesNotContain("StoreTest: level", text);   // _Ready stopped at the missing store
        Assert.Contains("StoreTest: start | focus= hard=300 soft=2000 slot1=1 slot2=4 slot3=0 3rd=False", text);
        Assert.Contains("StoreTest: option MusicVolume = 40", text);
        Assert.Contains("StoreTest: bus Music -18.0 dB mute=False", text);
        // The expected flag is read from the same logic the step reports on, so the test does not
        // depend on saved achievement state.
        Assert.Contains($"StoreTest: achievement 3 = {AchivementGeneralLogic.GetAchivementCompleted(3)} new=", text);
        Assert.Contains("StoreTest: shot one (hard 300, soft 2000)", text);
        Assert.True(File.Exists(Path.Combine(outDir, "one.png")));
        Assert.Contains("Resource file not found: res://Assets/Scenes/Menus/LoadingMenu.tscn", text);
        Assert.Contains("StoreTest: scene StoreTest (res://src/StoreTest.cs)", text);
        Assert.Equal(5, PlayerGeneralLogic.GetEXPLevel());
    }

    [Fact]
    public void EnteringTheStoreTakesTheBankRequest()
    {
        StoreScreen.OpenBankOnEnter = true;
        Engine.Boot("res://src/StoreScreen.cs");
        Assert.False(StoreScreen.OpenBankOnEnter);
    }

    [Fact]
    public void PlayersAreCountedByBusAndStream()
    {
        var host = Engine.Boot("res://src/StoreTest.cs", "--steps=1:players;2:quit");
        // The two Music players use files with the same name in different folders and are reported
        // as one "bgm.wav x2" entry; the SFX player has no stream and shows "-".
        host.Tree.Root.AddChild(new AudioStreamPlayer { Bus = "Music", Stream = new AudioStream { ResourcePath = "res://a/bgm.wav" } });
        host.Tree.Root.AddChild(new AudioStreamPlayer { Bus = "Music", Stream = new AudioStream { ResourcePath = "res://b/bgm.wav" } });
        host.Tree.Root.AddChild(new AudioStreamPlayer { Bus = "SFX" });
        // The capture opens after Boot, so only the run's text is checked; carriage returns are
        // removed so the "\n" in the expectation also matches Windows line ends.
        using var output = new Output();
        host.Run(10);
        Assert.Contains("StoreTest: player Music:bgm.wav x2\nStoreTest: player SFX:- x1", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void PointerStepsReachTheControlUnderThemAndActionsArePressedThenReleased()
    {
        // In the expected list below, the key step's press and release come two frames apart (34,
        // 36), and the hold step with fire,3 comes three apart (38, 41).
        var host = Engine.Boot("res://src/StoreTest.cs",
            "--steps=2:clicknode:Probe;8:click:0,0;14:wheel:0,0,down;16:drag:0,0,10,10;32:key:jump;36:hold:fire,3;42:quit");
        // 100x100 around the centre of the 960x640 screen, where design (0, 0) lands.
        var probe = new Probe { Name = "Probe", Position = new Vector2(430, 270), Size = new Vector2(100, 100) };
        var pressed = 0;
        probe.Pressed += () => pressed++;
        // The probe joins the current scene before Run, so the clicknode step on frame 2 can find
        // it by the name "Probe".
        host.Tree.CurrentScene.AddChild(probe);
        using (new Output()) host.Run(100);
        Assert.Equal(43, host.Frames);
        // The wheel, key and hold steps do not fire Pressed; only the three left-button releases
        // over the probe do.
        Assert.Equal(3, pressed);   // clicknode, click and drag each released over it
        // Step N runs on frame N + 1 as the probe counts; a click's motion is parsed on the next
        // frame, its press a frame after that, and each event reaches the tree on the next one.
        Assert.Equal(new[]
        {
            "6:Left:True", "8:Left:False", "12:Left:True", "14:Left:False", "17:WheelDown:True",
            "19:Left:True", "32:Left:False", "34:jump:True", "36:jump:False", "38:fire:True", "41:fire:False",
        }, probe.Seen);
    }

    [Fact]
    public void TheMapStartAsksForTheMapScene()
    {
        // MapMenuV4.tscn is missing, so the current scene stays "Dummy" with an empty path and the
        // map selection prints nothing.
        var text = Replay("--start=map", "--steps=3:scene;4:mapsel;5:quit");
        Assert.Contains("Resource file not found: res://Assets/Scenes/Menus/MapMenuV4.tscn", text);
        Assert.Contains("StoreTest: scene Dummy ()", text);
        Assert.Contains("StoreTest: map selection \n", text.Replace("\r", ""));
    }

    [Fact]
    public void TheMapSelectsTheFurthestOpenLevelAndTheDragPansIt()
    {
        Engine.BootUnity();
        // Progress is set only for this boot and reset to seven zeros right after; indexes 1 to 3
        // are non-zero and the highest is 3, giving "level 3".
        PlayerPrefsX.SetIntArray("LevelProgress", new[] { 0, 2, 1, 1, 0, 0, 0 });
        var host = Engine.Boot("res://src/MonoTheMapV4.cs");
        PlayerPrefsX.SetIntArray("LevelProgress", new int[7]);
        var map = (MonoTheMapV4)host.Tree.CurrentScene;
        Assert.Equal("level 3", map.DebugSelectedLevel());

        // Each event is parsed and then one frame runs, so the map handles it before the next one
        // is sent.
        void Send(InputEvent e) { Input.ParseInputEvent(e); host.Frame(); }
        Send(new InputEventMouseButton { ButtonIndex = MouseButton.Left, Pressed = true, Position = new Vector2(0, 320) });
        for (int x = 100; x <= 900; x += 100)
            Send(new InputEventMouseMotion { Position = new Vector2(x, 320), ButtonMask = MouseButtonMask.Left });
        Assert.Equal(800, map.Scroller.GetPosition().X);
    }

    [Fact]
    public void CurrencyMovesToTheRequestedTotalsAndTheRequestsAreSet()
    {
        // The flag starts false, so the later true can only come from the --bank=1 argument.
        StoreScreen.OpenBankOnEnter = false;
        Replay("--hard=50", "--soft=20", "--unlocktype=2", "--unlockobj=7", "--bank=1");
        Assert.Equal((50, 20), (PlayerGeneralLogic.GetHardCoinNum(), PlayerGeneralLogic.GetSoftCoinNum()));
        Assert.Equal(2, LanraRaGameData.GetInstance().GetInt("Unlock_Type_ID"));
        Assert.Equal(7, LanraRaGameData.GetInstance().GetInt("Unlock_Object_ID"));
        Assert.True(StoreScreen.OpenBankOnEnter);   // no store scene took it
        // A soft total of -1 leaves soft coins at the 20 from the previous replay, while hard
        // coins move to 10.
        Replay("--hard=10", "--soft=-1");
        Assert.Equal((10, 20), (PlayerGeneralLogic.GetHardCoinNum(), PlayerGeneralLogic.GetSoftCoinNum()));
        // Cleared so later tests start without a pending bank request.
        StoreScreen.OpenBankOnEnter = false;
    }

    [Fact]
    public void StepsRunOnTheirExactFrameInOrderAndABadEntryEndsTheList()
    {
        // Two entries on frame 2 run in list order, text after the command keeps its colons
        // ("a:b"), and "5" has no command, so it throws and ends the list; "3:quit" comes after it
        // and never runs, even though its frame is earlier.
        var text = Replay(out var host, Engine.ProjectDir, "--steps=0:log:zero;2:log:a:b;2:log:c;5;3:quit").Replace("\r", "");
        Assert.Equal(200, host.Frames);   // the quit after the bad entry was never read
        Assert.Contains("System.IndexOutOfRangeException", text);
        Assert.Matches("StoreTest: zero \\|[^\n]*\nStoreTest: a:b \\|[^\n]*\nStoreTest: c \\|", text);
    }
}
