// Stand-in for the Godot executable: the command line of `godot`, reduced to what this project uses.
// dotnet run --project stubs/Godot -- [--path DIR] [--headless] [--quit-after N] [SCENE] [-- USER ARGS]
using System;
using System.IO;

namespace GodotHost;

public static class Program
{
    public static int Main(string[] args)
    {
        string projectDir = Directory.GetCurrentDirectory();
        string? scene = null;
        int quitAfter = 0;
        bool headless = false;
        int split = Array.IndexOf(args, "--");
        var userArgs = split >= 0 ? args[(split + 1)..] : Array.Empty<string>();
        var engineArgs = split >= 0 ? args[..split] : args;
        for (int i = 0; i < engineArgs.Length; i++)
        {
            switch (engineArgs[i])
            {
                case "--path":
                    projectDir = Path.GetFullPath(engineArgs[++i]);
                    break;
                case "--headless":
                    headless = true;
                    break;
                case "--quit-after":
                    quitAfter = int.Parse(engineArgs[++i]);
                    break;
                default:
                    if (engineArgs[i].StartsWith("--"))
                    {
                        Console.Error.WriteLine($"ERROR: Unknown argument: {engineArgs[i]}");
                        return 1;
                    }
                    scene = engineArgs[i];
                    break;
            }
        }
        // Any run without --headless reports the X11 display server, where the engine picks the
        // one for the platform it runs on.
        Godot.DisplayServer.Name = headless ? "headless" : "X11";
        var host = Host.Start(projectDir, scene, userArgs);
        if (host is null) return 1;
        return host.Run(quitAfter);
    }
}
