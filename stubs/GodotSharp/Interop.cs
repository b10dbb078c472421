// Stand-in for the engine: the Godot.NativeInterop and Godot.Bridge types that the game's entry point
// and the source generators' output use. There is no native engine behind them: the "native" values
// hold managed ones. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Godot.NativeInterop
{
    public enum godot_bool : byte
    {
        False = 0,
        True = 1,
    }

    public static class GodotBoolExtensions
    {
        public static godot_bool ToGodotBool(this bool @bool) => @bool ? godot_bool.True : godot_bool.False;    }

    public readonly struct godot_string_name
    {
        internal readonly string Name;

        internal godot_string_name(StringName name) => Name = name;
    }

    public struct godot_variant
    {
        internal Variant Value;

        internal godot_variant(Variant value) => Value = value;
    }

    public readonly ref struct NativeVariantPtrArgs
    {
        private readonly Variant[] _args;

        internal NativeVariantPtrArgs(Variant[] args) => _args = args;

        public int Count => _args.Length;

        public godot_variant this[int index] => new(_args[index]);
    }

    public static class VariantUtils
    {
        public static godot_variant CreateFrom<T>(in T from) => new(Variant.From(from));

        public static T ConvertTo<T>(in godot_variant variant) => variant.Value.As<T>();
    }

    public sealed class GodotDllImportResolver
    {
        private readonly IntPtr _internalHandle;

        public GodotDllImportResolver(IntPtr internalHandle) => _internalHandle = internalHandle;

        /// <summary>The engine's own library is the handle it passed in; other libraries resolve as usual.</summary>
        public IntPtr OnResolveDllImport(string libraryName, Assembly assembly, DllImportSearchPath? searchPath) =>
            libraryName == "GodotSharp" || libraryName == "__Internal" ? _internalHandle : IntPtr.Zero;
    }

    public static class NativeFuncs
    {
        internal static IntPtr UnmanagedCallbacks;
        internal static int UnmanagedCallbacksSize;

        public static void Initialize(IntPtr unmanagedCallbacks, int unmanagedCallbacksSize)
        {
            UnmanagedCallbacks = unmanagedCallbacks;
            UnmanagedCallbacksSize = unmanagedCallbacksSize;
        }
    }
}

namespace Godot.Bridge
{
    using Godot.NativeInterop;

    public static class ManagedCallbacks
    {
        /// <summary>The engine reads the managed entry points from this struct; the stand-in host needs none.</summary>
        public static void Create(IntPtr outManagedCallbacks)
        {
        }
    }

    public static class ScriptManagerBridge
    {
        private static readonly Dictionary<string, Type> ScriptsByPath = new();

        /// <summary>Registers every script class of the assembly under its res:// path.</summary>
        public static void LookupScriptsInAssembly(Assembly assembly)
        {
            // The generated assembly attribute lists the script classes; without it every type is looked at.
            var listed = assembly.GetCustomAttribute<AssemblyHasScriptsAttribute>()?.ScriptTypes;
            foreach (var type in listed ?? assembly.GetTypes())
            {
                var attr = type.GetCustomAttribute<ScriptPathAttribute>();
                if (attr is not null && typeof(GodotObject).IsAssignableFrom(type) && !type.IsAbstract)
                    ScriptsByPath[attr.Path] = type;
            }
        }

        internal static Type? GetScriptType(string path) =>
            ScriptsByPath.TryGetValue(path, out var t) ? t : null;
    }

    public readonly struct PropertyInfo
    {
        public PropertyInfo(Variant.Type type, StringName name, PropertyHint hint, string hintString,
            PropertyUsageFlags usage, bool exported)
            : this(type, name, hint, hintString, usage, null, exported)
        {
        }

        /// <summary>
        /// The arguments are all discarded, so this stub's PropertyInfo keeps no type, name, hint
        /// or usage, unlike GodotSharp's, which stores them for the engine to read.
        /// </summary>
        public PropertyInfo(Variant.Type type, StringName name, PropertyHint hint, string hintString,
            PropertyUsageFlags usage, StringName? className, bool exported)
        {
        }
    }

    public readonly struct MethodInfo
    {
        /// <summary>
        /// The arguments are dropped here too, unlike GodotSharp's MethodInfo, which keeps the
        /// name, return value, flags, arguments and default arguments.
        /// </summary>
        public MethodInfo(StringName name, PropertyInfo returnVal, MethodFlags flags, List<PropertyInfo>? arguments,
            List<Variant>? defaultArguments)
        {
        }
    }

    public sealed class GodotSerializationInfo
    {
        private readonly Dictionary<string, Variant> _properties = new();
        private readonly Dictionary<string, Delegate> _signals = new();

        public void AddProperty(StringName name, Variant value) => _properties[name] = value;

        public bool TryGetProperty(StringName name, out Variant value) => _properties.TryGetValue(name, out value);

        public void AddSignalEventDelegate(StringName name, Delegate eventDelegate) => _signals[name] = eventDelegate;

        public bool TryGetSignalEventDelegate<T>(StringName name, out T? value) where T : Delegate
        {
            var found = _signals.TryGetValue(name, out var d);
            value = d as T;
            return found && value is not null;
        }
    }
}
