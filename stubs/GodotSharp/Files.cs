// Stand-in for the engine: FileAccess and ConfigFile on disk, ConfigFile in the engine's text format
// ([section] lines, then key=value with values written as the engine writes variants). Not the
// engine's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Godot;

public partial class FileAccess : RefCounted
{
    /// <summary>
    /// Only Read is defined, where the engine also has Write, ReadWrite and WriteRead; Open does
    /// not look at the value it is given.
    /// </summary>
    public enum ModeFlags : long
    {
        Read = 1,
    }

    private readonly string _file;

    private FileAccess(string file) => _file = file;

    public static bool FileExists(string path) => File.Exists(ProjectSettings.GlobalizePath(path));

    public static FileAccess? Open(string path, ModeFlags flags)
    {
        var file = ProjectSettings.GlobalizePath(path);
        // The game only reads: a file that is not there opens as null.
        return File.Exists(file) ? new FileAccess(file) : null;
    }

    public string GetAsText(bool skipCr = false)
    {
        var text = File.ReadAllText(_file);
        return skipCr ? text.Replace("\r", string.Empty) : text;
    }
}

public partial class ConfigFile : RefCounted
{
    private readonly Dictionary<string, Dictionary<string, Variant>> _sections = new();

    public void SetValue(string section, string key, Variant value)
    {
        if (value.VariantType == Variant.Type.Nil)
        {
            EraseSectionKey(section, key);
            return;
        }
        if (!_sections.TryGetValue(section, out var keys)) _sections[section] = keys = new Dictionary<string, Variant>();
        keys[key] = value;
    }

    public Variant GetValue(string section, string key, Variant @default = default)
    {
        if (_sections.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var v)) return v;
        if (@default.VariantType == Variant.Type.Nil)
            GD.PushError($"Couldn't find the given section \"{section}\" and key \"{key}\", and no default was given.");
        return @default;
    }

    public bool HasSectionKey(string section, string key) => _sections.TryGetValue(section, out var k) && k.ContainsKey(key);

    public void EraseSectionKey(string section, string key)
    {
        if (!_sections.TryGetValue(section, out var keys) || !keys.Remove(key))
        {
            GD.PushError($"Cannot erase nonexistent key \"{key}\" from section \"{section}\".");
            return;
        }
        if (keys.Count == 0) _sections.Remove(section);
    }

    public Error Save(string path)
    {
        var sb = new StringBuilder();
        bool first = true;
        foreach (var (section, keys) in _sections)
        {
            if (!first) sb.Append('\n');
            first = false;
            sb.Append('[').Append(section).Append("]\n\n");
            foreach (var (key, value) in keys) sb.Append(key).Append('=').Append(Write(value)).Append('\n');
        }
        try
        {
            var file = ProjectSettings.GlobalizePath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            File.WriteAllText(file, sb.ToString());
            return Error.Ok;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return Error.FileCantWrite;
        }
    }

    public Error Load(string path)
    {
        var file = ProjectSettings.GlobalizePath(path);
        if (!File.Exists(file)) return Error.FileNotFound;
        _sections.Clear();
        var text = File.ReadAllText(file);
        string section = string.Empty;
        int i = 0;
        while (i < text.Length)
        {
            int end = text.IndexOf('\n', i);
            if (end < 0) end = text.Length;
            var line = text[i..end].Trim();
            if (line.Length == 0 || line.StartsWith(';') || line.StartsWith('#'))
            {
                i = end + 1;
                continue;
            }
            if (line.StartsWith('[') && line.EndsWith(']'))
            {
                section = line[1..^1];
                i = end + 1;
                continue;
            }
            int eq = text.IndexOf('=', i);
            if (eq < 0 || eq > end) return Error.ParseError;
            var key = text[i..eq].Trim();
            int pos = eq + 1;
            var value = Read(text, ref pos);
            if (value is null) return Error.ParseError;
            SetValue(section, key, value.Value);
            end = text.IndexOf('\n', pos);
            i = end < 0 ? text.Length : end + 1;
        }
        return Error.Ok;
    }

    /// <summary>A value in the engine's text form: null, true/false, numbers, "strings", PackedStringArray(...).</summary>
    internal static string Write(Variant v) => v.VariantType switch
    {
        Variant.Type.Nil => "null",
        Variant.Type.Bool => v.AsBool() ? "true" : "false",
        Variant.Type.Int => v.AsInt64().ToString(CultureInfo.InvariantCulture),
        Variant.Type.Float => FloatText(v.AsDouble()),
        Variant.Type.PackedStringArray => "PackedStringArray(" + string.Join(", ", v.AsStringArray().Select(Quote)) + ")",
        Variant.Type.PackedInt32Array => "PackedInt32Array(" + string.Join(", ", v.AsInt32Array()) + ")",
        Variant.Type.Vector2 => $"Vector2({FloatArg(v.AsVector2().X)}, {FloatArg(v.AsVector2().Y)})",
        _ => Quote(v.AsString()),
    };

    private static string FloatText(double d)
    {
        var s = d.ToString("R", CultureInfo.InvariantCulture);
        return s.Contains('.') || s.Contains('E') || s.Contains("inf") || s.Contains("NaN") ? s : s + ".0";
    }

    private static string FloatArg(float f) => Variant.FormatFloat(f);

    private static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

    /// <summary>
    /// Read knows only null, booleans, numbers, quoted strings, PackedStringArray, PackedInt32Array
    /// and Vector2, and answers null for anything else, so Load returns ParseError; Write likewise
    /// quotes any other type as a string. The engine reads and writes every variant type in its own
    /// form.
    /// </summary>
    internal static Variant? Read(string text, ref int pos)
    {
        while (pos < text.Length && (text[pos] == ' ' || text[pos] == '\t')) pos++;
        if (pos >= text.Length) return null;
        if (text[pos] == '"')
        {
            var sb = new StringBuilder();
            pos++;
            while (pos < text.Length && text[pos] != '"')
            {
                if (text[pos] == '\\' && pos + 1 < text.Length)
                {
                    pos++;
                    sb.Append(text[pos] switch { 'n' => '\n', 't' => '\t', 'r' => '\r', var c => c });
                }
                else sb.Append(text[pos]);
                pos++;
            }
            pos++;
            return sb.ToString();
        }
        int start = pos;
        int depth = 0;
        while (pos < text.Length && text[pos] != '\n' && !(depth == 0 && text[pos] == ','))
        {
            if (text[pos] == '(') depth++;
            if (text[pos] == ')') { if (depth == 0) break; depth--; }
            pos++;
        }
        var token = text[start..pos].Trim();
        if (token == "null") return default(Variant);
        if (token == "true") return true;
        if (token == "false") return false;
        if (long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
        if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
        var open = token.IndexOf('(');
        if (open > 0 && token.EndsWith(')'))
        {
            var inner = token[(open + 1)..^1];
            var items = new List<Variant>();
            int p = 0;
            while (p < inner.Length)
            {
                var item = Read(inner, ref p);
                if (item is null) break;
                items.Add(item.Value);
                while (p < inner.Length && (inner[p] == ',' || inner[p] == ' ')) p++;
            }
            switch (token[..open])
            {
                case "PackedStringArray": return items.Select(x => x.AsString()).ToArray();
                case "PackedInt32Array": return items.Select(x => x.AsInt32()).ToArray();
                case "Vector2" when items.Count == 2: return new Vector2(items[0].AsSingle(), items[1].AsSingle());
            }
        }
        return null;
    }
}
