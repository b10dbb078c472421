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
        // Dispose does nothing but suppress finalization here, whereas GodotSharp's Dispose
        // releases the wrapper's native handle.
        GC.SuppressFinalize(this);
    }

    public Variant Call(StringName method, params Variant[] args)
    {
        // Only methods the source generators add for script classes are found here, so the
        // engine's own built-in methods cannot be called by name, unlike in the engine.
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
        // Flags are ignored and a repeated connection is added again, so it runs twice per
        // emission; the engine refuses a duplicate connection with an error.
        if (!_connections.TryGetValue(signal, out var list)) _connections[signal] = list = new List<Callable>();
        list.Add(callable);
        return Error.Ok;
    }

    public void Disconnect(StringName signal, Callable callable)
    {
        // Disconnecting something that is not connected does nothing here; the engine prints an
        // error.
        if (_connections.TryGetValue(signal, out var list)) list.Remove(callable);
    }

    public Error EmitSignal(StringName signal, params Variant[] args)
    {
        RaiseGodotClassSignalCallbacks(new godot_string_name(signal), new NativeVariantPtrArgs(args));
        if (_connections.TryGetValue(signal, out var list))
            foreach (var c in list.ToArray())
                c.Call(args);
        // Always Ok here; the engine returns Error.Unavailable for a signal that does not exist.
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

public sealed class StringName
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

    public override string ToString() => _value;
}

public sealed class NodePath
{
    private readonly string _path;

    public NodePath(string path) => _path = path ?? string.Empty;

    public static implicit operator NodePath(string from) => new(from);
    public static implicit operator string(NodePath? from) => from?._path!;
    public override string ToString() => _path;
}

public readonly struct Callable : IEquatable<Callable>
{
    private readonly Delegate? _delegate;

    private Callable(Delegate d)
    {
        _delegate = d;
    }

    public bool Equals(Callable other) => Equals(_delegate, other._delegate);

    public static Callable From(Action action) => new(action);
    public static Callable From<T0>(Action<T0> action) => new(action);

    public Variant Call(params Variant[] args)
    {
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
    Unavailable = 2,
    FileNotFound = 7,
    FileCantWrite = 13,
    CantOpen = 19,
    ParseError = 43,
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

public enum PropertyHint : long
{
}

[Flags]
public enum PropertyUsageFlags : long
{
}

[Flags]
public enum MethodFlags : long
{
}

[AttributeUsage(AttributeTargets.Assembly)]
public sealed class AssemblyHasScriptsAttribute : Attribute
{
    public Type[]? ScriptTypes { get; }

    public AssemblyHasScriptsAttribute(Type[] scriptTypes)
    {
        ScriptTypes = scriptTypes;
    }
}
