// Stand-in for the engine: GodotSharp's Variant, a value of one of the engine's types, with the
// conversions the engine applies between them. Not the engine's code.
using System;
using System.Globalization;
using System.Linq;

namespace Godot;

public partial struct Variant
{
    public enum Type : long
    {
        Nil = 0, Bool = 1, Int = 2, Float = 3, String = 4, Vector2 = 5, StringName = 21, NodePath = 22, Object = 24,
        Callable = 25, PackedInt32Array = 30, PackedStringArray = 34, PackedVector2Array = 35, PackedVector3Array = 36,
    }

    private readonly object? _obj;

    public Type VariantType { get; }

    private Variant(Type type, object? obj)
    {
        VariantType = obj is null && type != Type.Object ? Type.Nil : type;
        _obj = obj;
    }

    public static implicit operator Variant(bool from) => new(Type.Bool, from);
    public static implicit operator Variant(int from) => new(Type.Int, (long)from);
    public static implicit operator Variant(long from) => new(Type.Int, from);
    public static implicit operator Variant(uint from) => new(Type.Int, (long)from);
    public static implicit operator Variant(float from) => new(Type.Float, (double)from);
    public static implicit operator Variant(double from) => new(Type.Float, from);
    public static implicit operator Variant(string from) => new(Type.String, from);
    public static implicit operator Variant(StringName from) => new(Type.StringName, from);
    public static implicit operator Variant(NodePath from) => new(Type.NodePath, from);
    public static implicit operator Variant(GodotObject from) => new(Type.Object, from);
    public static implicit operator Variant(Vector2 from) => new(Type.Vector2, from);
    public static implicit operator Variant(Callable from) => new(Type.Callable, from);
    public static implicit operator Variant(string[] from) => new(Type.PackedStringArray, from);
    public static implicit operator Variant(int[] from) => new(Type.PackedInt32Array, from);
    public static implicit operator Variant(Vector2[] from) => new(Type.PackedVector2Array, from);
    public static implicit operator Variant(Vector3[] from) => new(Type.PackedVector3Array, from);

    public static explicit operator int(Variant from) => from.AsInt32();
    public static explicit operator float(Variant from) => from.AsSingle();
    public static explicit operator string(Variant from) => from.AsString();

    public bool AsBool() => _obj switch
    {
        bool b => b,
        long l => l != 0,
        double d => d != 0,
        string s => s.Length > 0,
        null => false,
        _ => true,
    };

    public long AsInt64() => _obj switch
    {
        long l => l,
        double d => (long)d,
        bool b => b ? 1 : 0,
        string s => ParseLeadingInt(s),
        _ => 0,
    };

    public int AsInt32() => (int)AsInt64();

    public double AsDouble() => _obj switch
    {
        double d => d,
        long l => l,
        bool b => b ? 1 : 0,
        string s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0,
        _ => 0,
    };

    public float AsSingle() => (float)AsDouble();

    public string AsString() => ToString();

    public StringName AsStringName() => _obj as StringName ?? new StringName(ToString());

    public Vector2 AsVector2() => _obj is Vector2 v ? v : default;

    public string[] AsStringArray() => _obj as string[] ?? System.Array.Empty<string>();

    public int[] AsInt32Array() => _obj as int[] ?? System.Array.Empty<int>();

    public T As<T>() => (T)ToManaged(typeof(T))!;

    /// <summary>
    /// Vector2[] and Vector3[] fall to the Object case of FromObject here, while GodotSharp's
    /// Variant.From makes packed arrays of them, as the implicit conversions above do.
    /// </summary>
    public static Variant From<T>(in T from) => FromObject(from);

    /// <summary>Wraps a managed value as the engine type it maps to.</summary>
    internal static Variant FromObject(object? value) => value switch
    {
        null => default,
        Variant v => v,
        bool b => b,
        int i => i,
        long l => l,
        uint u => u,
        float f => f,
        double d => d,
        string s => s,
        StringName s => s,
        NodePath p => p,
        GodotObject o => o,
        Vector2 v => v,
        Callable c => c,
        string[] a => a,
        int[] a => a,
        Enum e => Convert.ToInt64(e, CultureInfo.InvariantCulture),
        _ => new Variant(Type.Object, value),
    };

    /// <summary>Converts to a managed type, as the engine converts between its types.</summary>
    internal object? ToManaged(System.Type type)
    {
        if (type == typeof(Variant)) return this;
        if (type == typeof(bool)) return AsBool();
        if (type == typeof(int)) return AsInt32();
        if (type == typeof(long)) return AsInt64();
        if (type == typeof(uint)) return (uint)AsInt64();
        if (type == typeof(float)) return AsSingle();
        if (type == typeof(double)) return AsDouble();
        if (type == typeof(string)) return AsString();
        if (type == typeof(StringName)) return AsStringName();
        if (type == typeof(Vector2)) return AsVector2();
        if (type == typeof(string[])) return AsStringArray();
        if (type == typeof(int[])) return AsInt32Array();
        if (type.IsEnum) return Enum.ToObject(type, AsInt64());
        if (_obj is null || type.IsInstanceOfType(_obj)) return _obj;
        throw new InvalidCastException($"Cannot convert a Variant of type {VariantType} to {type.Name}.");
    }

    private static long ParseLeadingInt(string s)
    {
        int i = 0;
        var t = s.Trim();
        if (i < t.Length && (t[i] == '-' || t[i] == '+')) i++;
        while (i < t.Length && char.IsDigit(t[i])) i++;
        return long.TryParse(t[..i], NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
    }

    public override string ToString() => _obj switch
    {
        null => VariantType == Type.Object ? "<Object#null>" : "<null>",
        bool b => b ? "true" : "false",
        double d => FormatFloat(d),
        long l => l.ToString(CultureInfo.InvariantCulture),
        string[] a => "[" + string.Join(", ", a.Select(s => $"\"{s}\"")) + "]",
        int[] a => "[" + string.Join(", ", a) + "]",
        _ => _obj.ToString() ?? string.Empty,
    };

    /// <summary>The engine's float formatting: whole numbers keep no fraction when printed.</summary>
    internal static string FormatFloat(double d) => d.ToString("0.##############", CultureInfo.InvariantCulture);
}
