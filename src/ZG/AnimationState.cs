/*
 * Keeps one clip's playback on an Animation: time in seconds, speed, layer, blend and wrap modes,
 * with internal weight and fade values.
 */
namespace ZG;

/// <summary>The playback state of one clip on an Animation.</summary>
public class AnimationState
{
    internal readonly AnimationClip clip;
    internal bool enabled;
    internal float weight;
    internal float fadeTarget;
    internal float fadeSpeed;

    internal AnimationState(AnimationClip clip, WrapMode wrap)
    {
        this.clip = clip;
        wrapMode = wrap;
    }

    public string name => clip.name;
    public float time { get; set; }
    public float speed { get; set; } = 1f;
    public int layer { get; set; }
    public AnimationBlendMode blendMode { get; set; }
    public WrapMode wrapMode { get; set; }
    public float length => clip.length;

    public float normalizedTime
    {
        // A clip of length 0 gives 0 instead of dividing by zero; time 1.5 on a 3 second clip
        // gives 0.5.
        get => clip.length > 0f ? time / clip.length : 0f;
        set => time = value * clip.length;
    }
}
