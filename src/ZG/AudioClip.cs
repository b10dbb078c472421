using Godot;

namespace ZG;

/// <summary>A sound asset; gd is null when the sound file is absent, and then it plays nothing.</summary>
public class AudioClip : Object
{
    internal AudioStream? gd;

    public float length => (float)(gd?.GetLength() ?? 0.0);
}
