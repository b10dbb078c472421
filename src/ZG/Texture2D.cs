namespace ZG;

/// <summary>A texture asset wrapping the Godot texture (null when the image is absent).</summary>
public class Texture2D : Texture
{
    internal readonly Godot.Texture2D? gd;

    public Texture2D(Godot.Texture2D? texture, string name)
    {
        gd = texture;
        this.name = name;
    }

    public Texture2D Clone() => new(gd, name);
}
