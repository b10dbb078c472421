namespace ZG;

/// <summary>
/// One animated property of a clip: kind 0 position, 1 rotation, 2 scale, 3 other; comps values per
/// key with Hermite in and out tangents.
/// </summary>
public class ClipCurve
{
    public string path = string.Empty;
    public int kind;
    public int comps;
    public float[] times = System.Array.Empty<float>();
    public float[] values = System.Array.Empty<float>();
    public float[] ins = System.Array.Empty<float>();
    public float[] outs = System.Array.Empty<float>();

    /// <summary>Component k at time t; before the first key and after the last the end values hold.</summary>
    internal float Evaluate(float t, int k)
    {
        int n = times.Length;
        if (n == 0) return 0f;
        if (t <= times[0]) return values[k];
        if (t >= times[n - 1]) return values[(n - 1) * comps + k];
        int i = 1;
        while (times[i] < t) i++;
        float t0 = times[i - 1], dt = times[i] - t0, s = (t - t0) / dt;
        float v0 = values[(i - 1) * comps + k], v1 = values[i * comps + k];
        float m0 = outs[(i - 1) * comps + k], m1 = ins[i * comps + k];
        // A stepped key has an infinite tangent: the value holds until the next key.
        if (float.IsInfinity(m0) || float.IsInfinity(m1)) return v0;
        float s2 = s * s, s3 = s2 * s;
        return (2 * s3 - 3 * s2 + 1) * v0 + (s3 - 2 * s2 + s) * dt * m0 + (-2 * s3 + 3 * s2) * v1 + (s3 - s2) * dt * m1;
    }
}
