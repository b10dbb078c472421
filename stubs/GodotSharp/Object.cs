// Stand-in for the engine: GodotSharp's object model (GodotObject, StringName, NodePath, Callable,
// signals and the attributes the game and the source generators use). Not the engine's code.
using System;
using System.Collections.Generic;
using Godot.Bridge;
using Godot.NativeInterop;

namespace Godot;

public partial class GodotObject : IDisposable
{
    public class MethodName
    {
        public static readonly StringName Free = "free";
    }

    public class PropertyName
    {
    }

    public class SignalName
    {    }

    private readonly Dictionary<string, List<Callable>> _connections = new();
    internal bool _freed;

    public static bool IsInstanceValid(GodotObject? instance) => instance is not null && !instance._freed;

    public virtual void _Notification(int what)
    {
    }

    public void Free()
    {
        if (_freed) return;
        OnFree();
        _freed = true;
    }

    internal virtual void OnFree()
    {
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    public Variant Call(StringName method, params Variant[] args)
    {
        if (InvokeGodotClassMethod(new godot_string_name(method), new NativeVariantPtrArgs(args), out var ret))
            return ret.Value;
        GD.PushError($"Invalid call. Nonexistent function '{method}' in base '{GetType().Name}'.");
        return default;
    }

    /// <summary>Runs the call at the end of the current frame.</summary>
    public Variant CallDeferred(StringName method, params Variant[] args)
    {
        MessageQueue.Push(this, () => Call(method, args));
        return default;
    }

    public Error Connect(StringName signal, Callable callable, uint flags = 0)
    {
        if (!_connections.TryGetValue(signal, out var list)) _connections[signal] = list = new List<Callable>();
        list.Add(callable);
        return Error.Ok;
    }

    public void Disconnect(StringName signal, Callable callable)
    {
        if (_connections.TryGetValue(signal, out var list)) list.Remove(callable);
    }

    public Error EmitSignal(StringName signal, params Variant[] args)
    {
        RaiseGodotClassSignalCallbacks(new godot_string_name(signal), new NativeVariantPtrArgs(args));
        if (_connections.TryGetValue(signal, out var list))
            foreach (var c in list.ToArray())
                c.Call(args);
        return Error.Ok;
    }

    // Hooks that the source generators override for script classes.
    protected internal virtual bool InvokeGodotClassMethod(in godot_string_name method, NativeVariantPtrArgs args, out godot_variant ret)
    {
        ret = default;
        return false;
    }

    protected internal virtual bool HasGodotClassMethod(in godot_string_name method) => false;

    protected internal virtual bool HasGodotClassSignal(in godot_string_name signal) => false;

    protected internal virtual void RaiseGodotClassSignalCallbacks(in godot_string_name signal, NativeVariantPtrArgs args)
    {
    }

    protected internal virtual bool SetGodotClassPropertyValue(in godot_string_name name, in godot_variant value) => false;

    protected internal virtual bool GetGodotClassPropertyValue(in godot_string_name name, out godot_variant value)
    {
        value = default;
        return false;
    }

    protected internal virtual void SaveGodotObjectData(GodotSerializationInfo info)
    {
    }

    protected internal virtual void RestoreGodotObjectData(GodotSerializationInfo info)
    {
    }
}

/// <summary>The calls deferred to the end of the frame.</summary>
internal static class MessageQueue
{
    private static readonly List<(GodotObject target, Action call)> Pending = new();

    public static void Push(GodotObject target, Action call) => Pending.Add((target, call));

    public static void Flush()
    {
        // Calls deferred while flushing run in the same flush, as the engine's queue does.
        for (int i = 0; i < Pending.Count; i++)
        {
            var (target, call) = Pending[i];
            if (GodotObject.IsInstanceValid(target)) SceneTree.Guard(call);
        }
        Pending.Clear();
    }
}

public sealed class StringName : IEquatable<StringName>
{
    private readonly string _value;

    public StringName() : this(string.Empty)
    {
    }

    public StringName(string name) => _value = name ?? string.Empty;

    public bool IsEmpty => _value.Length == 0;

    public static implicit operator StringName(string from) => new(from);
    public static implicit operator string(StringName? from) => from?._value!;

    public static bool operator ==(StringName? left, StringName? right) => left?._value == right?._value;
    public static bool operator !=(StringName? left, StringName? right) => !(left == right);
    public static bool operator ==(in godot_string_name left, StringName? right) => left.Name == right?._value;
    public static bool operator !=(in godot_string_name left, StringName? right) => !(left == right);
    public static bool operator ==(StringName? left, in godot_string_name right) => right == left;
    public static bool operator !=(StringName? left, in godot_string_name right) => !(right == left);

    public bool Equals(StringName? other) => other is not null && other._value == _value;
    public override bool Equals(object? obj) => obj is StringName s && Equals(s);
    public override int GetHashCode() => _value.GetHashCode();
    public override string ToString() => _value;
}

public sealed class NodePath
{
    private readonly string _path;

    public NodePath() : this(string.Empty)
    {
    }

    public NodePath(string path) => _path = path ?? string.Empty;
    public bool IsEmpty => _path.Length == 0;

    public static implicit operator NodePath(string from) => new(from);
    public static implicit operator string(NodePath? from) => from?._path!;
    public override string ToString() => _path;
}

public readonly struct Callable : IEquatable<Callable>
{
    private readonly Delegate? _delegate;
    private readonly GodotObject? _target;
    private readonly StringName? _method;

    public Callable(GodotObject target, StringName method)
    {
        _target = target;
        _method = method;
        _delegate = null;
    }

    private Callable(Delegate d)
    {
        _delegate = d;
        _target = null;
        _method = null;
    }

    public bool Equals(Callable other) => Equals(_delegate, other._delegate) && _target == other._target && _method == other._method;
    public override bool Equals(object? obj) => obj is Callable c && Equals(c);
    public override int GetHashCode() => HashCode.Combine(_delegate, _target, _method);

    public static Callable From(Action action) => new(action);
    public static Callable From<T0>(Action<T0> action) => new(action);

    public Variant Call(params Variant[] args)
    {
        if (_target is not null && _method is not null) return _target.Call(_method, args);
        if (_delegate is null) return default;
        var ps = _delegate.Method.GetParameters();
        var converted = new object?[ps.Length];
        for (int i = 0; i < ps.Length && i < args.Length; i++)
            converted[i] = args[i].ToManaged(ps[i].ParameterType);
        return Variant.FromObject(_delegate.DynamicInvoke(converted));
    }
}

public enum Error : long
{
    Ok = 0,
    Failed = 1,
    Unavailable = 2,
    Unconfigured = 3,
    Unauthorized = 4,
    ParameterRangeError = 5,
    OutOfMemory = 6,
    FileNotFound = 7,
    FileBadDrive = 8,
    FileBadPath = 9,
    FileNoPermission = 10,
    FileAlreadyInUse = 11,
    FileCantOpen = 12,
    FileCantWrite = 13,
    FileCantRead = 14,
    FileUnrecognized = 15,
    FileCorrupt = 16,
    FileMissingDependencies = 17,
    FileEof = 18,
    CantOpen = 19,
    CantCreate = 20,
    ParseError = 43,
    InvalidParameter = 31,
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ScriptPathAttribute : Attribute
{
    public string Path { get; }

    public ScriptPathAttribute(string path) => Path = path;
}

[AttributeUsage(AttributeTargets.Delegate)]
public sealed class SignalAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class GlobalClassAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class ExportAttribute : Attribute
{
    public ExportAttribute(PropertyHint hint = PropertyHint.None, string hintString = "")
    {
    }
}

public enum PropertyHint : long
{
    None = 0,
}

[Flags]
public enum PropertyUsageFlags : long
{
    None = 0,
    Storage = 2,
    Editor = 4,
    Default = 6,
    ScriptVariable = 4096,
    NilIsVariant = 131072,
}

[Flags]
public enum MethodFlags : long
{
    Normal = 1,
    Default = 1,
}

[AttributeUsage(AttributeTargets.Assembly)]
public sealed class AssemblyHasScriptsAttribute : Attribute
{
    public bool RequiresLookup { get; }
    public Type[]? ScriptTypes { get; }

    public AssemblyHasScriptsAttribute()
    {
        RequiresLookup = true;
    }

    public AssemblyHasScriptsAttribute(Type[] scriptTypes)
    {
        ScriptTypes = scriptTypes;
    }
}
