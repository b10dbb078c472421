using System.Collections.Generic;
using Godot;

namespace ZG;

/// <summary>
/// A shader with its named colours, main texture and render queue. A colour the material does not
/// set reads as white, the shaders' default tint.
/// </summary>
public class Material : Object
{
    private readonly Dictionary<string, Color> _colors = new();
    private Texture2D? _mainTexture;
    private int? _renderQueue;
    private Vector2 _textureScale = new(1f, 1f);
    private Vector2 _textureOffset = Vector2.zero;
    internal readonly StandardMaterial3D gd = new();

    public Material(Shader shader)
    {
        this.shader = shader;
        name = shader?.name ?? string.Empty;
    }

    public Material(Material source)
    {
        name = source.name;
        shader = source.shader;
        _colors = new Dictionary<string, Color>(source._colors);
        _mainTexture = source._mainTexture;
        _renderQueue = source._renderQueue;
        _textureScale = source._textureScale;
        _textureOffset = source._textureOffset;
        repeat = source.repeat;
        nearest = source.nearest;
        Apply();
    }

    public Shader? shader { get; set; }
    public bool repeat { get; set; }
    public bool nearest { get; set; }

    public Texture2D? mainTexture
    {
        get => _mainTexture;
        set { _mainTexture = value; Apply(); }
    }

    /// <summary>Transparent shaders draw from queue 3000, the others from 2000, unless set.</summary>
    public int renderQueue
    {
        get => _renderQueue ?? (shader != null && shader.transparent ? 3000 : 2000);
        set => _renderQueue = value;
    }

    public Color GetColor(string propertyName) => _colors.TryGetValue(propertyName, out var c) ? c : Color.white;

    public void SetColor(string propertyName, Color color)
    {
        _colors[propertyName] = color;
        Apply();
    }

    public void SetTextureScaleOffset(Vector2 scale, Vector2 offset)
    {
        _textureScale = scale;
        _textureOffset = offset;
        Apply();
    }

    /// <summary>The Godot material mirrors the tint (_Color, else _TintColor), texture and UV transform.</summary>
    private void Apply()
    {
        var c = _colors.TryGetValue("_Color", out var col) ? col : GetColor("_TintColor");
        gd.AlbedoColor = new Godot.Color(c.r, c.g, c.b, c.a);
        gd.AlbedoTexture = _mainTexture?.gd;
        gd.Uv1Scale = new Godot.Vector3(_textureScale.x, _textureScale.y, 1f);
        // Godot's v runs down the texture and Unity's up, so the offset is measured from the other edge.
        gd.Uv1Offset = new Godot.Vector3(_textureOffset.x, 1f - _textureScale.y - _textureOffset.y, 0f);
    }
}
