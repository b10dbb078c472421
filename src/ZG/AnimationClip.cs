using System.Collections.Generic;

namespace ZG;

/// <summary>A legacy animation clip: its curves, length and wrap mode.</summary>
public class AnimationClip : Object
{
    internal float _length;
    internal readonly List<ClipCurve> curves = new();

    public WrapMode wrapMode { get; set; }
    public float length => _length;
}
