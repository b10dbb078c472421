// Named apart from animation.cs (the animation enums): the two names differ only in case.
using System.Collections.Generic;
using System.Linq;

namespace ZG;

/// <summary>
/// Legacy animation: plays, cross-fades and stops clips by name and moves the transforms their
/// curves name. UnityRuntime advances it once a frame after the scripts' Update.
/// </summary>
public class Animation : Behaviour
{
    /// <summary>
    /// Holds one state per clip name, since Setup skips any clip whose name is already present; the
    /// indexer returns that state or null.
    /// </summary>
    private readonly List<AnimationState> _states = new();
    private AnimationClip? _clip;
    private bool _playAutomatically;
    private WrapMode _wrapMode;

    public AnimationState? this[string name] => _states.Find(s => s.name == name);

    public bool isPlaying => _states.Exists(s => s.enabled);

    public bool IsPlaying(string name) => this[name]?.enabled ?? false;

    /// <summary>
    /// Adds the listed clips first and then the default clip if no state has its name yet; a wrap
    /// other than Default overrides every clip's own wrap mode.
    /// </summary>
    internal void Setup(AnimationClip? clip, List<AnimationClip?> clips, bool playAutomatically, WrapMode wrap)
    {
        _clip = clip;
        _playAutomatically = playAutomatically;
        _wrapMode = wrap;
        foreach (var c in clips)
            if (c != null && this[c.name] == null)
                _states.Add(new AnimationState(c, wrap != WrapMode.Default ? wrap : c.wrapMode));
        if (clip != null && this[clip.name] == null)
            _states.Add(new AnimationState(clip, wrap != WrapMode.Default ? wrap : clip.wrapMode));
    }

    /// <summary>
    /// Rebuilds the states from their clips, so the copy starts with every state stopped and keeps
    /// only the component's enabled flag.
    /// </summary>
    internal override Component CloneComponent()
    {
        var copy = new Animation { enabled = enabled };
        copy.Setup(_clip, _states.ConvertAll(s => (AnimationClip?)s.clip), _playAutomatically, _wrapMode);
        return copy;
    }

    internal override void OnEnterScene()
    {
        // Auto-play starts the default clip only if the object is active in the hierarchy when it
        // enters the scene.
        if (_playAutomatically && _clip != null && gameObject.activeInHierarchy) Play(_clip.name);
    }

    /// <summary>Plays the clip at once and stops the others on its layer; a playing clip goes on.</summary>
    public void Play(string name)
    {
        var state = this[name];
        if (state == null) return;
        // Stops every other state on the same layer; states on other layers keep playing.
        foreach (var s in _states)
            if (s != state && s.layer == state.layer) StopState(s);
        // Resets time only for a stopped state, so playing an already running clip keeps its
        // place.
        if (!state.enabled) state.time = 0f;
        state.enabled = true;
        state.weight = 1f;
        state.fadeSpeed = 0f;
    }

    /// <summary>Fades the clip in over fadeLength seconds while the others on its layer fade out.</summary>
    public void CrossFade(string name, float fadeLength = 0.3f)
    {
        var state = this[name];
        if (state == null) return;
        // A fade length of zero or less becomes an immediate Play.
        if (fadeLength <= 0f)
        {
            Play(name);
            return;
        }
        // A stopped clip fades in from time 0 and weight 0; a playing one fades from its current
        // weight.
        if (!state.enabled)
        {
            state.time = 0f;
            state.weight = 0f;
        }
        state.enabled = true;
        FadeTo(state, 1f, fadeLength);
        foreach (var s in _states)
            if (s != state && s.layer == state.layer && s.enabled) FadeTo(s, 0f, fadeLength);
    }

    public void Stop()
    {
        foreach (var s in _states) StopState(s);
    }

    public void Stop(string name)
    {
        if (this[name] is { } s) StopState(s);
    }

    private static void StopState(AnimationState s)
    {
        s.enabled = false;
        s.time = 0f;
        s.weight = 0f;
        s.fadeSpeed = 0f;
    }

    /// <summary>
    /// Sets the rate, not the end time: with a length of 0.3 the speed is about 3.33, so weight
    /// goes from 1 to 0 in 0.3 s, or from 0.5 to 0 in 0.15 s.
    /// </summary>
    private static void FadeTo(AnimationState s, float target, float length)
    {
        s.fadeTarget = target;
        // A full weight's change over length: a fade asked for again each frame still ends in time.
        s.fadeSpeed = 1f / length;
    }

    /// <summary>Moves time and fades on, ends finished clips, then samples the playing ones.</summary>
    internal void Advance(float dt)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        // Runs over a snapshot sorted by layer, so higher layers are sampled after lower ones and
        // blend over the pose those left.
        foreach (var s in _states.Where(s => s.enabled).OrderBy(s => s.layer).ToList())
        {
            s.time += dt * s.speed;
            if (s.fadeSpeed > 0f)
            {
                // Steps weight toward the target without passing it: weight 1, target 0, speed
                // 3.33 and dt 0.1 give about 0.67.
                s.weight = s.weight < s.fadeTarget
                    ? System.Math.Min(s.fadeTarget, s.weight + s.fadeSpeed * dt)
                    : System.Math.Max(s.fadeTarget, s.weight - s.fadeSpeed * dt);
                if (s.weight == s.fadeTarget) s.fadeSpeed = 0f;
                // A state faded out to 0 is stopped and not sampled this frame.
                if (s.weight <= 0f && s.fadeTarget <= 0f)
                {
                    StopState(s);
                    continue;
                }
            }
            var wrap = s.wrapMode;
            // Only Once and Default clips end, at their length when playing forward or at 0 when
            // playing backward; Loop and other modes keep going.
            bool ended = (wrap == WrapMode.Once || wrap == WrapMode.Default) && s.length > 0f &&
                         (s.speed >= 0f ? s.time >= s.length : s.time <= 0f);
            // An ending state is still sampled at its clamped time before it stops, so its last
            // pose stays on the transform.
            Sample(s, SampleTime(s));
            if (ended) StopState(s);
        }
    }

    private static float SampleTime(AnimationState s)
    {
        float len = s.length;
        if (len <= 0f) return 0f;
        switch (s.wrapMode)
        {
            case WrapMode.Loop:
                // The double modulo also wraps negative times: length 2 and time -0.5 give 1.5.
                return ((s.time % len) + len) % len;
            default:
                return System.Math.Clamp(s.time, 0f, len);
        }
    }

    /// <summary>Blend states move the target toward the clip's pose by their weight; additive ones add their change from the first key.</summary>
    private void Sample(AnimationState s, float t)
    {
        foreach (var c in s.clip.curves)
        {
            // Kind 0 is position, 1 is rotation and 2 is scale; other kinds are skipped, and an
            // empty path targets this object's own transform.
            if (c.kind > 2) continue;
            var target = c.path.Length == 0 ? transform : transform.Find(c.path);
            if (target == null) continue;
            float w = s.weight;
            bool add = s.blendMode == AnimationBlendMode.Additive;
            // In additive mode each component becomes its change from the value at the first key's
            // time.
            float V(int k) => add ? c.Evaluate(t, k) - c.Evaluate(c.times.Length > 0 ? c.times[0] : 0f, k) : c.Evaluate(t, k);
            switch (c.kind)
            {
                case 0:
                    target.localPosition = Mix(target.localPosition, new Vector3(V(0), V(1), V(2)), w, add);
                    break;
                case 2:
                    target.localScale = Mix(target.localScale, new Vector3(V(0), V(1), V(2)), w, add);
                    break;
                case 1:
                    var q = new Quaternion(c.Evaluate(t, 0), c.Evaluate(t, 1), c.Evaluate(t, 2), c.Evaluate(t, 3)).Normalized();
                    // Additive rotation applies the change from the first key's rotation on top of
                    // the current one, then replaces it at full weight regardless of the state's
                    // weight.
                    if (add)
                    {
                        var q0 = new Quaternion(c.values[0], c.values[1], c.values[2], c.values[3]).Normalized();
                        q = target.localRotation * (Quaternion.Inverse(q0) * q);
                    }
                    target.localRotation = Slerp(target.localRotation, q, add ? 1f : w);
                    break;
            }
        }
    }

    /// <summary>
    /// Blend moves toward v by w (current 2, v 4, w 0.25 gives 2.5); additive adds v scaled by w.
    /// </summary>
    private static Vector3 Mix(Vector3 current, Vector3 v, float w, bool add) =>
        add ? current + v * w : current + (v - current) * w;

    private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        if (t >= 1f) return b;
        float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        // Flips b when the dot product is negative so the interpolation takes the shorter way; it
        // then blends component-wise and normalizes.
        if (dot < 0f)
        {
            b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            dot = -dot;
        }
        return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).Normalized();
    }
}
