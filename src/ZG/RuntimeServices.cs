using Godot;
using System;

namespace ZG
{
    // Runtime support for shapes static typing cannot resolve: equality that
    // honours Object's null/destroyed comparison, a pass-through Coerce, and
    // boolean unboxing where anything but a boxed true is false.
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object a, object b)
        {
            if (a is Object ao)
            {
                // Two Godot objects use Object's equality operator.
                if (b is Object bo) return ao == bo;
                // Object against null uses the == on Object; otherwise a mixed pair compares by
                // reference.
                return b == null ? ao == null : a == b;
            }
            if (b is Object bObject) return a == null ? bObject == null : a == b;
            if (a == null) return b == null;
            return a.Equals(b);
        }
        public static object Coerce(object v, System.Type t) => v;
        /// <summary>
        /// Null, non-bool values and boxed false all give false.
        /// </summary>
        public static bool UnboxBoolean(object o) => o is bool b && b;
    }

    // JavaScript-style number parsing.
    public static class UnityBuiltins
    {
        // JavaScript parseInt: leading whitespace, optional sign, then digits;
        // NaN (0 here) on no digits.
        public static int parseInt(string s)
        {
            if (string.IsNullOrEmpty(s)) return 0;
            s = s.Trim();
            int i = 0;
            // Only one sign is allowed; "+-5" stops at the second character and gives 0.
            if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
            while (i < s.Length && char.IsDigit(s[i])) i++;
            // A lone sign or a number that overflows int gives 0; "12ab" gives 12.
            return int.TryParse(s.Substring(0, i), out var v) ? v : 0;
        }
        /// <summary>
        /// The cast truncates toward zero, so -3.7 gives -3.
        /// </summary>
        public static int parseInt(float f) => (int)f;

        // Parsed with InvariantCulture so decimal strings resolve regardless
        // of the current culture.
        public static float parseFloat(string s)
        {
            // NumberStyles.Float rejects thousands separators and trailing text, so "1.5x" gives
            // 0, and so does null.
            return float.TryParse(s?.Trim(), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0f;
        }
    }

    public static class UnityRuntimeServices
    {
        public static System.Collections.IEnumerator GetEnumerator(object o)
        {
            // A value that is not IEnumerable throws InvalidCastException.
            return ((System.Collections.IEnumerable)o).GetEnumerator();
        }
        public static void Update(System.Collections.IEnumerator e, object o) { }
    }
}
