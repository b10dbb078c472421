/*
 * Boots the screenshot scene through the test host with command-line user arguments and checks
 * what it leaves behind: how many frames ran, which PNG files were written and at what size, and
 * that Main returns an error code when the main scene fails to load.
 */
using System.IO;
using Xunit;

namespace Game.Tests;

[Collection("engine")]
public class BootTests
{
    [Fact]
    public void SceneShotSavesTheRequestedFramesAndQuitsAfterTheLast()
    {
        var outDir = Path.Combine(Engine.DataHome, "shots");
        var host = Engine.Boot("res://src/SceneShot.cs", "--shots=2,4", "--click=1:100:100", $"--out={outDir}");
        Assert.Equal(0, host.Run(100));
        // Five frames, well under the cap of 100: the run quits after the shot at frame 4, so no
        // scene_5.png follows.
        Assert.Equal(5, host.Frames);
        var png = File.ReadAllBytes(Path.Combine(outDir, "scene_2.png"));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
        // IHDR: the viewport's 960x640 from project.godot.
        Assert.Equal(960, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        Assert.Equal(640, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
        Assert.True(File.Exists(Path.Combine(outDir, "scene_4.png")));
        Assert.False(File.Exists(Path.Combine(outDir, "scene_5.png")));
    }

    [Fact]
    public void AnEmptyShotListFailsInReadyAndTheDefaultShotStays()
    {
        var outDir = Path.Combine(Engine.DataHome, "empty");
        var host = Engine.Boot("res://src/SceneShot.cs", "--shots=", $"--out={outDir}");
        host.Run(100);
        // int.Parse("") throws in _Ready; the engine prints it and runs on with the default of 60.
        Assert.Equal(61, host.Frames);
        Assert.True(File.Exists(Path.Combine(outDir, "scene_60.png")));
    }

    [Fact]
    public void TheStartFailsWithAnErrorCodeWhenTheMainSceneFailsToLoad()
    {
        Assert.Equal(1, GodotHost.Program.Main(new[] { "--path", Engine.ProjectDir, "--headless" }));
    }
}
