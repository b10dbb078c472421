// Stand-in for the engine: the members the store replay harness calls beyond the other files. Not
// the engine's code.
namespace Godot;

public static partial class StringExtensions
{
    /// <summary>The part of a path after its last '/' or '\'; the whole string when it has none.</summary>
    public static string GetFile(this string instance)
    {
        int sep = System.Math.Max(instance.LastIndexOf('/'), instance.LastIndexOf('\\'));
        return sep < 0 ? instance : instance[(sep + 1)..];
    }
}
