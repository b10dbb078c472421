/*
 * Holds an RGBA colour as four floats and gives it componentwise arithmetic, a clamped linear
 * blend and exact value equality.
 */
using System;

namespace ZG
{
    /// <summary>Unity's RGBA colour with components from 0 to 1.</summary>
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new(1f, 1f, 1f, 1f);
        public static Color black => new(0f, 0f, 0f, 1f);

        public static Color operator *(Color x, Color y) => new(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
        public static Color operator *(Color x, float f) => new(x.r * f, x.g * f, x.b * f, x.a * f);
        public static Color operator +(Color x, Color y) => new(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);

        /// <summary>
        /// Clamps t to 0..1 first, so the blend never overshoots either end; for example, x black,
        /// y white and t 0.25 give r, g and b of 0.25, while a stays 1.
        /// </summary>
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return x + (y - x) * t;
        }

        /// <summary>
        /// Compares the floats exactly, so colours that differ only by rounding are unequal;
        /// GetHashCode combines the same four fields, so equal colours hash alike.
        /// </summary>
        public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object? obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }
}
