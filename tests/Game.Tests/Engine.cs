using System;
using System.IO;
using GodotHost;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Boots the project in this process through the executable stand-in, with user data in a folder of
/// the test run's own. The engine's state is global, so every test runs in this one collection.
/// </summary>
public static class Engine
{
    public static readonly string ProjectDir = FindProjectDir();
    public static readonly string DataHome = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    static Engine() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);

    public static Host Boot(string scene, params string[] userArgs) =>
        Host.Start(ProjectDir, scene, userArgs) ?? throw new InvalidOperationException("boot failed");

    /// <summary>A tree with the Unity runtime in it, as the game's entry nodes make it.</summary>
    public static Host BootUnity()
    {
        var host = Boot("res://src/SceneShot.cs", "--shots=100000");
        ZG.UnityRuntime.Ensure(host.Tree);
        return host;
    }

    public static void Frames(this Host host, int n)
    {
        for (int i = 0; i < n; i++) host.Frame();
    }

    public static string UserFile(string name) => Path.Combine(DataHome, "godot", "app_userdata", "Game", name);

    private static string FindProjectDir()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir is not null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "project.godot"))) return dir.FullName;
        throw new InvalidOperationException("project.godot not found");
    }
}

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}
