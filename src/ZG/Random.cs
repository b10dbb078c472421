/*
 * Unity-style random helpers over one shared System.Random; setting seed replaces it, so the
 * sequence that follows is repeatable.
 */
using Godot;

namespace ZG
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();
        public static int seed { set { _rng = new System.Random(value); } }
        public static float value => (float)_rng.NextDouble();
        public static float Range(float min, float max) => min + ((float)_rng.NextDouble() * (max - min));
        /// <summary>
        /// max is exclusive, and when max is not above min the result is min, so Range(5, 5) gives
        /// 5.
        /// </summary>
        public static int Range(int min, int max) => max > min ? _rng.Next(min, max) : min;
        public static Vector2 insideUnitCircle
        {
            get
            {
                var a = value * Mathf.PI * 2f;
                // Taking the square root of the radius spreads points evenly over the disc's area
                // instead of clustering them at the centre.
                var r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                // Points in the cube that fall outside the unit ball are retried, which keeps the
                // result uniform inside the ball.
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector3 onUnitSphere => insideUnitSphere.normalized;
    }
}
