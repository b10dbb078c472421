/*
 * A 2D float vector with length, distance, componentwise add and subtract, and implicit
 * conversions with Vector3 that drop z going down and set it to 0 going up.
 */
using System;

namespace ZG
{
    /// <summary>Unity's 2D vector: lower-case components, Unity's static helpers.</summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new(0f, 0f);
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => MathF.Sqrt(sqrMagnitude);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        /// <summary>
        /// True when the squared distance is below 9.99999944E-11, a distance under about 1e-5: (1,
        /// 0) and (1.000001, 0) count as equal here, while Equals and GetHashCode compare exact
        /// components.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

        public bool Equals(Vector2 other) => x == other.x && y == other.y;
        public override bool Equals(object? obj) => obj is Vector2 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y);
        /// <summary>
        /// One decimal in the current culture, so (0.04, 1.26) prints as (0.0, 1.3).
        /// </summary>
        public override string ToString() => $"({x:F1}, {y:F1})";
    }
}
