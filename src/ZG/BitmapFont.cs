using System.Collections.Generic;
using System.Text.RegularExpressions;
using Godot;

namespace ZG;

/// <summary>
/// A bitmap font exported as BMFont text (res://Unity/Fonts/&lt;name&gt;.fnt): its import size, and a
/// Godot font for each texture it is drawn with.
/// </summary>
public class BitmapFont
{
    private readonly Dictionary<Godot.Texture2D, FontFile> _fonts = new();
    private readonly FontFile _untextured = new();

    public int Size { get; private set; }

    /// <summary>Null when the font has no bitmap data.</summary>
    public static BitmapFont? Load(string? name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        var path = "res://Unity/Fonts/" + name + ".fnt";
        if (!Godot.FileAccess.FileExists(path)) return null;
        using var f = Godot.FileAccess.Open(path, Godot.FileAccess.ModeFlags.Read);
        var size = Regex.Match(f?.GetAsText() ?? string.Empty, @"^info\b.*\bsize=(-?\d+)", RegexOptions.Multiline);
        return size.Success ? new BitmapFont { Size = System.Math.Abs(int.Parse(size.Groups[1].Value)) } : null;
    }

    public Godot.Font For(Godot.Texture2D? texture)
    {
        if (texture == null) return _untextured;
        if (!_fonts.TryGetValue(texture, out var font))
        {
            font = new FontFile { FixedSize = Size };
            _fonts[texture] = font;
        }
        return font;
    }
}
