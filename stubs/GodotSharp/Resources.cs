// Stand-in for the engine: paths (res://, user://), the project settings, OS, GD, resources and their
// loader, and the image a viewport captures. There is no renderer: a captured frame is a blank image
// of the viewport's size, and SavePng really writes it. Not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Godot.Bridge;

namespace Godot;

public static class ProjectSettings
{
    /// <summary>The project folder that res:// names; the host sets it.</summary>
    internal static string ResourcePath = Directory.GetCurrentDirectory();

    /// <summary>The project's config/name, which names the user:// folder.</summary>
    internal static string ProjectName = "Game";

    internal static string UserDataDir
    {
        get
        {
            var xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            var baseDir = string.IsNullOrEmpty(xdg)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share")
                : xdg;
            return Path.Combine(baseDir, "godot", "app_userdata", ProjectName);
        }
    }

    public static string GlobalizePath(string path)
    {
        if (path.StartsWith("res://")) return Path.Combine(ResourcePath, path["res://".Length..]);
        if (path.StartsWith("user://")) return Path.Combine(UserDataDir, path["user://".Length..]);
        return path;
    }

    public static string LocalizePath(string path)
    {
        var full = Path.GetFullPath(path);
        var root = Path.GetFullPath(ResourcePath).TrimEnd('/') + "/";
        return full.StartsWith(root) ? "res://" + full[root.Length..] : path;
    }
}

public static class OS
{
    internal static string[] UserArgs = Array.Empty<string>();

    public static string[] GetCmdlineUserArgs() => UserArgs;

    /// <summary>The engine's name of the OS the runtime reports; the runtime's description for another.</summary>
    public static string GetName() => Array.Find(new[] { "Windows", "macOS", "Linux", "FreeBSD", "NetBSD", "OpenBSD", "Android", "iOS" },
        OperatingSystem.IsOSPlatform) ?? System.Runtime.InteropServices.RuntimeInformation.OSDescription;

    /// <summary>On Linux the machine id, or an empty string when the machine has none.</summary>
    public static string GetUniqueId() =>
        File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;

    /// <summary>There is no desktop to hand the URI to.</summary>
    public static Error ShellOpen(string uri)
    {
        GD.PushError($"Failed to open URI: {uri}");
        return Error.Unavailable;
    }
}

public static class Time
{
    /// <summary>
    /// Counted from this class's first use, so ticks start near zero when the host first asks; the
    /// engine counts from its own start-up.
    /// </summary>
    private static readonly long Start = Environment.TickCount64;

    public static ulong GetTicksMsec() => (ulong)(Environment.TickCount64 - Start);

    public static string GetTimeStringFromSystem(bool utc = false) =>
        (utc ? DateTime.UtcNow : DateTime.Now).ToString("HH:mm:ss");
}

public static class Engine
{
    /// <summary>
    /// Only stored: nothing here paces frames by it, whereas the engine caps the frame rate at a
    /// nonzero value.
    /// </summary>
    public static int MaxFps { get; set; }

    public static ulong GetFramesDrawn() => SceneTree.Current?.FramesDrawn ?? 0;
}

public static class GD
{
    public static void Print(string what) => Console.WriteLine(what);

    public static void PrintErr(params object[] what) => Console.Error.WriteLine(string.Concat(what));

    public static void PushError(string message) => Console.Error.WriteLine($"ERROR: {message}");

    public static void PushWarning(string message) => Console.Error.WriteLine($"WARNING: {message}");

    public static T? Load<T>(string path) where T : class => ResourceLoader.Load(path, typeof(T).Name) as T;
}

public partial class RefCounted : GodotObject
{
}

public partial class Resource : RefCounted
{
    public string ResourcePath { get; set; } = string.Empty;
}

public static class ResourceLoader
{
    public static bool Exists(string path, string typeHint = "") => File.Exists(ProjectSettings.GlobalizePath(path));

    public static Resource? Load(string path, string typeHint = "")
    {
        if (!Exists(path))
        {
            GD.PushError($"Resource file not found: {path} (expected type: {typeHint})");
            return null;
        }
        // A script becomes a scene whose root is its node class; the engine's own scene files
        // (.tscn) are loaded as scenes of their root's script.
        if (path.EndsWith(".cs") || path.EndsWith(".tscn"))
            return new PackedScene { ResourcePath = path };
        GD.PushError($"No loader found for resource: {path} (expected type: {typeHint})");
        return null;
    }
}

public partial class PackedScene : Resource
{
    public enum GenEditState : long
    {
        Disabled = 0,
    }

    public Node Instantiate(GenEditState editState = GenEditState.Disabled)
    {
        var scriptPath = ResourcePath.EndsWith(".cs") ? ResourcePath : RootScriptOf(ResourcePath);
        var type = scriptPath is null ? null : ScriptManagerBridge.GetScriptType(scriptPath);
        // Only the root node is made, and it is a plain Node when no script type is found; the
        // scene file's child nodes and saved properties are not read, while the engine
        // instantiates the whole saved tree.
        var node = type is null ? new Node() : (Node)Activator.CreateInstance(type)!;
        node.Name = Path.GetFileNameWithoutExtension(ResourcePath);
        node.SceneFilePath = ResourcePath;
        return node;
    }

    public T Instantiate<T>(GenEditState editState = GenEditState.Disabled) where T : class => (T)(object)Instantiate(editState);

    /// <summary>The script of a text scene's root node: the first [node] that has no parent.</summary>
    private static string? RootScriptOf(string path)
    {
        var scripts = new Dictionary<string, string>();
        foreach (var line in File.ReadLines(ProjectSettings.GlobalizePath(path)))
        {
            if (line.StartsWith("[ext_resource") && line.Contains("type=\"Script\""))
                scripts[Attr(line, "id")] = Attr(line, "path");
            else if (line.StartsWith("script = ExtResource(\""))
                return scripts.GetValueOrDefault(line["script = ExtResource(\"".Length..].TrimEnd(')', '"'));
            else if (line.StartsWith("[node") && line.Contains("parent=")) return null;
        }
        return null;
    }

    private static string Attr(string line, string name)
    {
        var i = line.IndexOf($" {name}=\"", StringComparison.Ordinal);
        if (i < 0) return string.Empty;
        i += name.Length + 3;
        return line[i..line.IndexOf('"', i)];
    }
}

public partial class Texture : Resource
{
}

public partial class Texture2D : Texture
{
    public virtual Image GetImage() => Image.CreateEmpty(1, 1, false, Image.Format.Rgba8);
}

public partial class ImageTexture : Texture2D
{
    private Image? _image;

    public static ImageTexture CreateFromImage(Image image) => new() { _image = image };

    public override Image GetImage() => _image ?? base.GetImage();
}

public partial class ViewportTexture : Texture2D
{
    private readonly Viewport? _viewport;

    internal ViewportTexture(Viewport viewport) => _viewport = viewport;

    /// <summary>No renderer: the frame is a blank image of the viewport's size.</summary>
    public override Image GetImage()
    {
        var size = _viewport?.Size ?? new Vector2I(1, 1);
        return Image.CreateEmpty(size.X, size.Y, false, Image.Format.Rgba8);
    }
}

public partial class Image : Resource
{
    public enum Format : long
    {
        Rgba8 = 5,
    }

    private int _width;
    private int _height;
    private byte[] _data = Array.Empty<byte>();

    /// <summary>The image file's size is read from its header (PNG); no pixels are decoded.</summary>
    public static Image? LoadFromFile(string path)
    {
        var file = ProjectSettings.GlobalizePath(path);
        if (!File.Exists(file))
        {
            GD.PushError($"Error opening file '{path}'.");
            return null;
        }
        var head = new byte[24];
        using (var fs = File.OpenRead(file)) fs.ReadExactly(head, 0, Math.Min(24, (int)fs.Length));
        if (head[0] != 137 || head[1] != 80)
        {
            GD.PushError($"Error loading image: '{path}'.");
            return null;
        }
        int w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
        int h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
        return CreateEmpty(w, h, false, Format.Rgba8);
    }

    public static Image CreateEmpty(int width, int height, bool useMipmaps, Format format) =>
        new() { _width = width, _height = height, _data = new byte[width * height * 4] };

    /// <summary>Writes the image as an RGBA PNG.</summary>
    public Error SavePng(string path)
    {
        var file = ProjectSettings.GlobalizePath(path);
        try
        {
            var dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            using var fs = File.Create(file);
            fs.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBE(header, 0, (uint)_width);
            WriteBE(header, 4, (uint)_height);
            header[8] = 8;   // bit depth
            header[9] = 6;   // colour type RGBA
            WriteChunk(fs, "IHDR", header);
            using (var raw = new MemoryStream())
            {
                using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                {
                    for (int y = 0; y < _height; y++)
                    {
                        z.WriteByte(0);   // filter: none
                        z.Write(_data, y * _width * 4, _width * 4);
                    }
                }
                WriteChunk(fs, "IDAT", raw.ToArray());
            }
            WriteChunk(fs, "IEND", Array.Empty<byte>());
            return Error.Ok;
        }
        catch (IOException)
        {
            GD.PushError($"Can't save PNG at path: '{path}'.");
            return Error.CantOpen;
        }
        catch (UnauthorizedAccessException)
        {
            GD.PushError($"Can't save PNG at path: '{path}'.");
            return Error.CantOpen;
        }
    }

    private static void WriteBE(byte[] b, int at, uint v)
    {
        b[at] = (byte)(v >> 24);
        b[at + 1] = (byte)(v >> 16);
        b[at + 2] = (byte)(v >> 8);
        b[at + 3] = (byte)v;
    }

    private static void WriteChunk(Stream s, string type, byte[] data)
    {
        var head = new byte[8];
        WriteBE(head, 0, (uint)data.Length);
        for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
        s.Write(head);
        s.Write(data);
        var crc = Crc(head.AsSpan(4), data);
        var c = new byte[4];
        WriteBE(c, 0, crc);
        s.Write(c);
    }

    private static uint Crc(ReadOnlySpan<byte> type, byte[] data)
    {
        uint c = 0xFFFFFFFF;
        void Add(byte b)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        foreach (var b in type) Add(b);
        foreach (var b in data) Add(b);
        return c ^ 0xFFFFFFFF;
    }
}

public static class DisplayServer
{
    public enum WindowMode : long
    {
        Windowed = 0,
        Fullscreen = 3,
        ExclusiveFullscreen = 4,
    }

    public enum VSyncMode : long
    {
        Disabled = 0,
        Enabled = 1,
    }

    /// <summary>"headless" when the host runs with --headless; it has no other display to offer.</summary>
    internal static string Name = "headless";
    private static WindowMode _mode = WindowMode.Windowed;
    private static VSyncMode _vsync = VSyncMode.Enabled;

    public static string GetName() => Name;
    public static WindowMode WindowGetMode(int windowId = 0) => _mode;
    /// <summary>
    /// The mode setters only store the value and no window changes, unlike the engine's
    /// DisplayServer.
    /// </summary>
    public static void WindowSetMode(WindowMode mode, int windowId = 0) => _mode = mode;
    public static VSyncMode WindowGetVsyncMode(int windowId = 0) => _vsync;
    public static void WindowSetVsyncMode(VSyncMode vsyncMode, int windowId = 0) => _vsync = vsyncMode;
}
