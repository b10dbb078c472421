using System.Collections.Generic;

namespace ZG;

/// <summary>A shader known by its Unity name; one instance per name.</summary>
public class Shader : Object
{
    private static readonly Dictionary<string, Shader> Shaders = new();

    /// <summary>Text, particle and transparent shaders draw in the transparent queue.</summary>
    internal bool transparent =>
        name.Contains("Transparent") || name.StartsWith("Particles/") || name.StartsWith("GUI/");

    public static Shader? Find(string? name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        if (!Shaders.TryGetValue(name, out var s)) Shaders[name] = s = new Shader { name = name };
        return s;
    }
}
