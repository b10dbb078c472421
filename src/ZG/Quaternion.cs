/*
 * A rotation quaternion with Unity's conventions. AngleAxis builds half-angle quaternions, Euler
 * composes three of them in Unity's order, eulerAngles recovers the angles through the rotation
 * matrix, and the product chains rotations. Normalized and Inverse assume or restore unit length,
 * which the other methods rely on.
 */
using System;

namespace ZG
{
    /// <summary>Unity's rotation quaternion (x, y, z, w) in Unity's left-handed space.</summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new(0f, 0f, 0f, 1f);

        /// <summary>The unit quaternion of the same rotation, as UnityResources reads rotations.</summary>
        public Quaternion Normalized()
        {
            var m = MathF.Sqrt(x * x + y * y + z * z + w * w);
            // Dividing by a magnitude below 1E-05 would blow up, so a zero or near-zero quaternion
            // becomes identity instead.
            return m < 1E-05f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
        }

        /// <summary>
        /// This is the conjugate, which equals the inverse only for unit quaternions.
        /// </summary>
        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var n = axis.normalized;
            // The quaternion uses half the angle in radians, so AngleAxis(90, up) gives (0, 0.707,
            // 0, 0.707).
            var h = angle * Mathf.Deg2Rad * 0.5f;
            var s = MathF.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(h));
        }

        /// <summary>Unity's order: around z, then x, then y (each about the fixed axes).</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public Vector3 eulerAngles
        {
            get
            {
                // Inverse of Euler: the rotation matrix R = Ry * Rx * Rz.
                var m = Matrix4x4.Rotate(this);
                // Rounding can push the matrix entry past ±1, outside Asin's domain, so it is
                // clamped first.
                float sx = Math.Clamp(-m.m12, -1f, 1f);
                float ex = MathF.Asin(sx), ey, ez;
                // Near ±90° of x, the y and z axes line up and cannot be told apart, so z is set
                // to 0 and y takes the whole turn.
                if (MathF.Abs(sx) < 0.9999f)
                {
                    ey = MathF.Atan2(m.m02, m.m22);
                    ez = MathF.Atan2(m.m10, m.m11);
                }
                else
                {
                    ey = MathF.Atan2(-m.m20, m.m00);
                    ez = 0f;
                }
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        /// <summary>
        /// Maps the Asin and Atan2 results into 0..360, so -90 becomes 270.
        /// </summary>
        private static float Wrap(float deg) => deg < 0f ? deg + 360f : deg;

        /// <summary>
        /// This is the Hamilton product: a * b applies b first, then a.
        /// </summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>
        /// The comparison is exact and componentwise, so q and -q are unequal even though they give
        /// the same rotation.
        /// </summary>
        public bool Equals(Quaternion o) => x == o.x && y == o.y && z == o.z && w == o.w;
        public override bool Equals(object? obj) => obj is Quaternion q && Equals(q);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1}, {w:F1})";
    }
}
