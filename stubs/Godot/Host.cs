// Stand-in for the Godot executable: it does the engine's part of a run and no more. It reads
// project.godot, loads the game assembly and initialises it through GodotPlugins.Game.Main by a
// function pointer, as the engine does, adds the autoloads and the main scene to the tree and runs
// frames with a fixed step until the tree quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Godot;
using Godot.Bridge;
using Godot.NativeInterop;

namespace GodotHost;

public sealed class Host
{
    public const double FrameStep = 1.0 / 60.0;

    private static bool _gameInitialized;

    public SceneTree Tree { get; }
    public int Frames { get; private set; }

    private Host(SceneTree tree) => Tree = tree;

    /// <summary>Boots a project: settings, the game assembly, the autoloads, then the main scene.</summary>
    public static Host? Start(string projectDir, string? scene, string[] userArgs)
    {
        var settings = ReadProjectFile(Path.Combine(projectDir, "project.godot"));
        if (settings is null)
        {
            Console.Error.WriteLine($"ERROR: Couldn't load project data at path \"{projectDir}\". Is the .pck file missing?");
            return null;
        }
        ProjectSettings.ResourcePath = projectDir;
        ProjectSettings.ProjectName = Get(settings, "application", "config/name", "Unnamed Project");
        OS.UserArgs = userArgs;
        Directory.CreateDirectory(ProjectSettings.UserDataDir);
        AudioServer.LoadLayout(Get(settings, "audio", "buses/default_bus_layout", "res://default_bus_layout.tres"));

        if (!_gameInitialized)
        {
            var assemblyName = Get(settings, "dotnet", "project/assembly_name", ProjectSettings.ProjectName);
            if (!InitializeGame(assemblyName)) return null;
            _gameInitialized = true;
        }

        var size = new Vector2I(int.Parse(Get(settings, "display", "window/size/viewport_width", "1152")),
            int.Parse(Get(settings, "display", "window/size/viewport_height", "648")));
        var tree = new SceneTree(size);
        if (settings.TryGetValue("autoload", out var autoloads))
        {
            foreach (var (name, value) in autoloads)
            {
                // The engine reads a leading '*' as marking the autoload as a global singleton;
                // here the mark is only stripped, and every autoload is added to the root the same
                // way.
                var path = value.TrimStart('*');
                var node = Instantiate(path);
                if (node is null)
                {
                    Console.Error.WriteLine($"ERROR: Failed to instantiate an autoload, can't load from path: {path}.");
                    continue;
                }
                node.Name = name;
                tree.Root.AddChild(node);
            }
        }
        var main = scene ?? Get(settings, "application", "run/main_scene", string.Empty);
        if (main.Length > 0)
        {
            if (!main.StartsWith("res://")) main = ProjectSettings.LocalizePath(main);
            var node = Instantiate(main);
            if (node is null)
            {
                // The engine's start fails here.
                Console.Error.WriteLine($"ERROR: Failed loading scene: {main}.");
                return null;
            }
            tree.Root.AddChild(node);
            tree.CurrentScene = node;
        }
        return new Host(tree);
    }

    /// <summary>Runs frames until the tree quits, or until quitAfter frames when it is positive.</summary>
    public int Run(int quitAfter = 0)
    {
        while (!Tree.QuitRequested && (quitAfter <= 0 || Frames < quitAfter)) Frame();
        Shutdown();
        return Tree.ExitCode;
    }

    public void Frame()
    {
        // Every frame gets the same 1/60 s delta, where the engine passes the time actually
        // measured since the last frame.
        Tree.Iteration(FrameStep);
        Frames++;
    }

    /// <summary>The tree is emptied on exit, so nodes get their exit callbacks.</summary>
    public void Shutdown()
    {
        var children = Tree.Root.GetChildren();
        for (int i = children.Count - 1; i >= 0; i--) children[i].Free();
    }

    private static Node? Instantiate(string path)
    {
        if (!ResourceLoader.Exists(path))
        {
            GD.PushError($"Resource file not found: {path} (expected type: PackedScene)");
            return null;
        }
        if (path.EndsWith(".cs") && ScriptManagerBridge.GetScriptType(path) is null)
        {
            GD.PushError($"Cannot instance script because the associated class could not be found. Script: '{path}'.");
            return null;
        }
        return GD.Load<PackedScene>(path)?.Instantiate();
    }

    /// <summary>Loads the game assembly and calls its entry point through a function pointer.</summary>
    private static unsafe bool InitializeGame(string assemblyName)
    {
        var file = Path.Combine(AppContext.BaseDirectory, assemblyName + ".dll");
        if (!File.Exists(file))
        {
            Console.Error.WriteLine($"ERROR: .NET: Failed to load project assembly '{assemblyName}'.");
            return false;
        }
        var assembly = Assembly.LoadFrom(file);
        var main = assembly.GetType("GodotPlugins.Game.Main")?
            .GetMethod("InitializeFromGameProject", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        if (main is null)
        {
            Console.Error.WriteLine("ERROR: .NET: Failed to find the game's entry point 'godotsharp_game_main_init'.");
            return false;
        }
        var init = (delegate* unmanaged<IntPtr, IntPtr, IntPtr, int, godot_bool>)main.MethodHandle.GetFunctionPointer();
        // The engine hands its own callback tables to this call; here the host puts nothing in
        // these two 256-byte blocks and frees them as soon as init returns.
        var managedCallbacks = Marshal.AllocHGlobal(256);
        var unmanagedCallbacks = Marshal.AllocHGlobal(256);
        try
        {
            var ok = init(NativeLibrary.GetMainProgramHandle(), managedCallbacks, unmanagedCallbacks, 256);
            if (ok != godot_bool.True) Console.Error.WriteLine("ERROR: .NET: GodotPlugins initialization failed.");
            return ok == godot_bool.True;
        }
        finally
        {
            Marshal.FreeHGlobal(managedCallbacks);
            Marshal.FreeHGlobal(unmanagedCallbacks);
        }
    }

    /// <summary>project.godot: [section] headers and key=value lines; string values lose their quotes.</summary>
    private static Dictionary<string, Dictionary<string, string>>? ReadProjectFile(string file)
    {
        if (!File.Exists(file)) return null;
        var result = new Dictionary<string, Dictionary<string, string>>();
        var section = result[string.Empty] = new Dictionary<string, string>();
        foreach (var raw in File.ReadAllLines(file))
        {
            var line = raw.Trim();
            if (line.Length == 0 || line.StartsWith(';')) continue;
            if (line.StartsWith('[') && line.EndsWith(']'))
            {
                section = result[line[1..^1]] = new Dictionary<string, string>();
                continue;
            }
            var eq = line.IndexOf('=');
            if (eq < 0) continue;
            var value = line[(eq + 1)..].Trim();
            // Values stay raw text apart from outer quotes, where the engine parses each as a
            // variant, so a PackedStringArray(...) value comes back as its literal text.
            if (value.Length >= 2 && value[0] == '"' && value[^1] == '"') value = value[1..^1];
            section[line[..eq].Trim()] = value;
        }
        return result;
    }

    private static string Get(Dictionary<string, Dictionary<string, string>> s, string section, string key, string def) =>
        s.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var v) ? v : def;
}
