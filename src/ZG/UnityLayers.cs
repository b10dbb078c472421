namespace ZG;

/// <summary>
/// Unity's 32 layers on Godot's 20 render layers: layer n is render layer bit n, and layers 19 to 31
/// share the last one.
/// </summary>
public static class UnityLayers
{
    public static uint ToGodotMask(int layer) => 1u << System.Math.Clamp(layer, 0, 19);

    public static uint CullingMaskToGodot(int mask)
    {
        uint m = (uint)mask;
        return (m & 0x7FFFFu) | ((m >> 19) != 0 ? 1u << 19 : 0u);
    }
}
