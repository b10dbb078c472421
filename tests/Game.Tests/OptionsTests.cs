/*
 * Checks that game options reach the engine: saved values are loaded at boot and applied to audio
 * buses, Set coerces, clamps, saves, applies and signals, and options drive window mode, voice
 * paths, scene routing and rumble. It also checks UI scaling and the capture harnesses that save a
 * frame. The options file, the display name, joypads and the running project are shared by the
 * "engine" collection, so tests that change them put them back in a finally.
 */
using System.IO;
using Godot;
using GodotHost;
using Xunit;
using ZG;
using Vector2 = Godot.Vector2;

namespace Game.Tests;

[Collection("engine")]
public class OptionsTests
{
    /// <summary>
    /// The bus index is looked up by name on each call.
    /// </summary>
    private static float BusDb(string bus) => AudioServer.GetBusVolumeDb(AudioServer.GetBusIndex(bus));
    private static bool BusMute(string bus) => AudioServer.IsBusMute(AudioServer.GetBusIndex(bus));

    [Fact]
    public void TheAutoloadAppliesTheSavedOptionsAndSetSavesAppliesAndSignals()
    {
        // The user directory may not exist yet on a fresh data home.
        Directory.CreateDirectory(Path.GetDirectoryName(Engine.UserFile("options.cfg")));
        File.WriteAllText(Engine.UserFile("options.cfg"), "[options]\n\nMusicVolume=50\nSFXVolume=0\n");
        var host = Engine.Boot("res://src/SceneShot.cs", "--shots=100000");
        // A saved music volume of 50 gives -15 dB, and an SFX volume of 0 mutes all three SFX
        // buses.
        Assert.Equal(-15f, BusDb("Music"), 3);
        Assert.True(BusMute("SFX") && BusMute("SFXPanLeft") && BusMute("SFXPanRight"));

        var autoload = host.Tree.Root.GetNode("OptionsAutoload");
        var changes = 0;
        // Counts every OptionChanged emission from here on.
        autoload.Connect("OptionChanged", Callable.From<string>(_ => changes++));
        // 140 is clamped to 100, which gives 0 dB and is written to the file.
        GameOptions.Set(GameOptions.MusicVolumeKey, 140);
        Assert.Equal(100, GameOptions.MusicVolume);
        Assert.Equal(0f, BusDb("Music"), 3);
        Assert.Contains("MusicVolume=100", File.ReadAllText(Engine.UserFile("options.cfg")));
        // Setting the value it already has emits nothing, so exactly one change is counted.
        GameOptions.Set(GameOptions.MusicVolumeKey, 100);
        Assert.Equal(1, changes);

        File.Delete(Engine.UserFile("options.cfg"));
        // A close request writes the options file again after it was deleted.
        host.Tree.Root.PropagateNotification((int)Node.NotificationWMCloseRequest);
        Assert.True(File.Exists(Engine.UserFile("options.cfg")));
        host.Shutdown();
    }

    [Fact]
    public void ValuesAreCoercedByTheirDefaultsType()
    {
        Engine.BootUnity();
        // Each value is converted to the type of its default: "yes" becomes true, 72.6 rounds to
        // 73.
        GameOptions.Set(GameOptions.VibrationKey, "yes");
        Assert.True(GameOptions.Vibration);
        GameOptions.Set(GameOptions.SFXVolumeKey, 72.6);
        Assert.Equal(73, GameOptions.SFXVolume);
        // An unknown voice falls back to Japanese; "cn" is upper-cased to "CN", and an unknown
        // language falls back to "EN".
        GameOptions.Set(GameOptions.VoiceLanguageKey, "Klingon");
        Assert.Equal(GameOptions.VoiceJapanese, GameOptions.VoiceLanguage);
        GameOptions.Set(GameOptions.LanguageKey, "cn");
        Assert.Equal("CN", GameOptions.Language);
        GameOptions.Set(GameOptions.LanguageKey, "XX");
        Assert.Equal("EN", GameOptions.Language);
    }

    [Fact]
    public void WindowModeFollowsTheOptionOnlyOnADesktopDisplay()
    {
        Engine.BootUnity();
        GameOptions.Set(GameOptions.FullscreenKey, false);
        GameOptions.Set(GameOptions.FullscreenKey, true);
        // With the headless display, turning fullscreen on leaves the window windowed.
        Assert.Equal(DisplayServer.WindowMode.Windowed, DisplayServer.WindowGetMode());
        // "X11" counts as a desktop display, so mode and vsync follow the options.
        DisplayServer.Name = "X11";
        try
        {
            GameOptions.Set(GameOptions.FullscreenKey, false);
            GameOptions.Set(GameOptions.FullscreenKey, true);
            Assert.Equal(DisplayServer.WindowMode.ExclusiveFullscreen, DisplayServer.WindowGetMode());
            GameOptions.Set(GameOptions.VsyncKey, false);
            Assert.Equal(DisplayServer.VSyncMode.Disabled, DisplayServer.WindowGetVsyncMode());
        }
        finally
        {
            GameOptions.Set(GameOptions.FullscreenKey, false);
            GameOptions.Set(GameOptions.VsyncKey, true);
            DisplayServer.Name = "headless";
        }
    }

    [Fact]
    public void TheVoiceStateIsStoredAndBuildsTheVoicePaths()
    {
        Engine.BootUnity();
        // Setting the voice state also stores the voice option and changes the combo sound paths
        // to the matching prefix.
        AudioGeneralLogic.SetCVState(AudioGeneralLogic.CV_CHINESE);
        Assert.Equal(GameOptions.VoiceChinese, GameOptions.VoiceLanguage);
        Assert.StartsWith(AudioData.CV_CN_PREFIX, AudioData.COMBO_SOUND_RESOURCE_PATH[0]);
        // CV_MUTE leaves the stored voice state at Chinese, and 0 throws.
        AudioGeneralLogic.SetCVState(AudioGeneralLogic.CV_MUTE);
        Assert.Equal(AudioGeneralLogic.CV_CHINESE, AudioGeneralLogic.GetCVState());
        Assert.Throws<System.Exception>(() => AudioGeneralLogic.SetCVState(0));
        AudioGeneralLogic.SetCVState(AudioGeneralLogic.CV_JAPANESE);
        Assert.StartsWith(AudioData.CV_JP_PREFIX, AudioData.COMBO_SOUND_RESOURCE_PATH[0]);
    }

    [Fact]
    public void ScenesRouteToGodotScenesAndALevelLoadOpensItsScene()
    {
        // A project of its own with the map scene present and the game's sources and Unity data.
        var dir = Path.Combine(Engine.DataHome, "project");
        // A separate project with a copy of project.godot, a minimal MapMenuV4 scene and links to
        // the Unity and src folders; links already there are reused.
        Directory.CreateDirectory(Path.Combine(dir, "Assets/Scenes/Menus"));
        File.Copy(Path.Combine(Engine.ProjectDir, "project.godot"), Path.Combine(dir, "project.godot"), true);
        File.WriteAllText(Path.Combine(dir, "Assets/Scenes/Menus/MapMenuV4.tscn"), "[gd_scene format=3]\n\n[node name=\"MapMenuV4\" type=\"Node\"]\n");
        foreach (var part in new[] { "Unity", "src" })
            if (!Directory.Exists(Path.Combine(dir, part))) Directory.CreateSymbolicLink(Path.Combine(dir, part), Path.Combine(Engine.ProjectDir, part));
        try
        {
            var host = Host.Start(dir, "res://src/SceneShot.cs", new[] { "--shots=100000" });
            Assert.Equal("res://Assets/Scenes/Store/Store.tscn", SceneGeneralLogic.GetScenePathForName("StoreMenu"));
            // An unknown name falls back to the index menu.
            Assert.Equal("res://Assets/Scenes/Menus/IndexMenu.tscn", SceneGeneralLogic.GetScenePathForName("Nowhere"));
            SceneGeneralLogic.SetNextScene("MapMenuV4");
            GameOptions.Set(GameOptions.ShowLoadingScreenKey, true);
            Assert.Equal("res://Assets/Scenes/Menus/LoadingMenu.tscn", SceneGeneralLogic.GetScenePathForName("LoadingMenu"));
            GameOptions.Set(GameOptions.ShowLoadingScreenKey, false);
            // With the loading screen off, LoadingMenu routes straight to the next scene.
            Assert.Equal("res://Assets/Scenes/Menus/MapMenuV4.tscn", SceneGeneralLogic.GetScenePathForName("LoadingMenu"));

            UnityRuntime.Ensure(host.Tree);
            Application.LoadLevel("LoadingMenu");
            host.Frames(2);
            // The scene tree runs MapMenuV4, yet loadedLevelName reports the name that was asked
            // for.
            Assert.Equal("MapMenuV4", (string)host.Tree.CurrentScene.Name);
            Assert.Equal("LoadingMenu", Application.loadedLevelName);
            GameOptions.Set(GameOptions.ShowLoadingScreenKey, true);
        }
        finally
        {
            // The host returns to the main project even when an assertion fails.
            Host.Start(Engine.ProjectDir, null, new string[0]);
        }
    }

    [Fact]
    public void TheUIRootScalesToTheReferenceHeightAndFollowsAResize()
    {
        var host = Engine.BootUnity();
        var canvas = new CanvasLayer();
        host.Tree.Root.AddChild(canvas);
        var root = new UIScaleRoot();
        canvas.AddChild(root);
        float reference = UIScaleRoot.ReferenceHeight();
        // The window starts 640 px high, so the scale is 640 over the reference height and the
        // root's height is the reference height.
        Assert.Equal(640f / reference, root.Scale.Y, 4);
        Assert.Equal(reference, root.Size.Y, 3);
        host.Tree.Root.Size = new Vector2I(1920, 1280);
        Assert.Equal(1280f / reference, root.UIScale, 4);
        // The window size is put back for later tests.
        host.Tree.Root.Size = new Vector2I(960, 640);
    }

    [Theory]
    [InlineData("res://src/LayoutView.cs", "layout")]
    [InlineData("res://src/PrefabSheet.cs", "sheet")]
    public void TheCaptureHarnessesSaveTheirFrameAndQuit(string scene, string name)
    {
        var outDir = Path.Combine(Engine.DataHome, "harness");
        var host = Engine.Boot(scene, $"--out={outDir}");
        host.Run(100);
        // Up to 100 frames are allowed, but the harness quits after 10, having written its PNG.
        Assert.Equal(10, host.Frames);
        Assert.True(File.Exists(Path.Combine(outDir, name + ".png")));
    }

    [Fact]
    public void RumbleReachesConnectedJoypadsOnlyWithVibrationOn()
    {
        Engine.BootUnity();
        Godot.Input.Joypads.Add(0);
        try
        {
            GameOptions.Set(GameOptions.VibrationKey, false);
            ControllerRumble.OnPlayerDamaged(0.125f, false);
            // With vibration off, damage does not rumble.
            Assert.Equal(Vector2.Zero, Godot.Input.GetJoyVibrationStrength(0));
            GameOptions.Set(GameOptions.VibrationKey, true);
            ControllerRumble.OnPlayerDamaged(0.125f, false);
            // A hit of 0.125 gives a weak motor of 0.405, a strong motor of 0.675 and 0.24 s of
            // rumble.
            Assert.Equal(0.405f, Godot.Input.GetJoyVibrationStrength(0).X, 3);
            Assert.Equal(0.675f, Godot.Input.GetJoyVibrationStrength(0).Y, 3);
            Assert.Equal(0.24f, Godot.Input.GetJoyVibrationDuration(0), 3);
        }
        finally
        {
            Godot.Input.Joypads.Clear();
        }
    }
}
