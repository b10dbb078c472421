// Hand-written stand-ins: the game entry point and the UnityScript.Lang
// types the translated source uses. They cover the members the translated
// source actually uses and no more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Godot;
using Godot.Bridge;
using Godot.NativeInterop;

namespace GodotPlugins.Game
{
    internal static class Main
    {
        /// <summary>
        /// Native code calls this through the exported entry point; any exception is written to
        /// standard error and reported as false, so steps after the failing one never run.
        /// </summary>
        [UnmanagedCallersOnly(EntryPoint = "godotsharp_game_main_init")]
        private static godot_bool InitializeFromGameProject(IntPtr godotDllHandle, IntPtr outManagedCallbacks,
            IntPtr unmanagedCallbacks, int unmanagedCallbacksSize)
        {
            try
            {
                // The resolver is registered for the Godot assembly before NativeFuncs.Initialize,
                // so imports declared there resolve through the handle passed in.
                DllImportResolver dllImportResolver = new GodotDllImportResolver(godotDllHandle).OnResolveDllImport;
                System.Runtime.InteropServices.NativeLibrary.SetDllImportResolver(typeof(GodotObject).Assembly, dllImportResolver);

                NativeFuncs.Initialize(unmanagedCallbacks, unmanagedCallbacksSize);

                // Sets the pointers of the output ManagedCallbacks struct:
                ManagedCallbacks.Create(outManagedCallbacks);

                // Initialize all the types from this assembly that derive from a Godot class.
                ScriptManagerBridge.LookupScriptsInAssembly(typeof(Main).Assembly);

                return godot_bool.True;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false.ToGodotBool();
            }
        }
    }
}

namespace UnityScript.Lang
{
    /// <summary>
    /// UnityScript's loose, increase-on-demand array.
    /// </summary>
    public class Array : List<object>
    {
        public Array()
        {
        }

        /// <summary>
        /// Elements are appended in enumeration order; ints from an int[] are boxed one by one.
        /// </summary>
        public Array(IEnumerable items)
        {
            foreach (var o in items)
            {
                Add(o);
            }
        }

        /// <summary>
        /// Both conversions copy the elements into a new list, so later changes to the source array
        /// are not seen.
        /// </summary>
        public static implicit operator Array(string[] items)
        {
            return new Array(items);
        }

        public static implicit operator Array(int[] items)
        {
            return new Array(items);
        }

        public int length => Count;

        public void push(object o)
        {
            Add(o);
        }

        public void Push(object o)
        {
            Add(o);
        }

        /// <summary>
        /// Hides List.Add; a call with one object[] argument appends its elements rather than the
        /// array, while push, Push and the constructor pass a single object and add it as one item.
        /// </summary>
        public new void Add(params object[] items)
        {
            foreach (var item in items)
            {
                base.Add(item);
            }
        }

        /// <summary>
        /// Removes from the end; on an empty list the index is -1 and the indexer throws.
        /// </summary>
        public object pop()
        {
            object last = this[Count - 1];
            RemoveAt(Count - 1);
            return last;
        }

        /// <summary>
        /// Removes index 0 and shifts the rest down; throws when the list is empty.
        /// </summary>
        public object shift()
        {
            object first = this[0];
            RemoveAt(0);
            return first;
        }

        /// <summary>
        /// The flag is ignored.
        /// </summary>
        public void Clear(bool a)
        {
            Clear();
        }

        /// <summary>
        /// The type is ignored; the result is always a new object[].
        /// </summary>
        public object[] ToBuiltin(Type t)
        {
            return ToArray();
        }
    }

    /// <summary>
    /// Source runtime extension helpers.
    /// </summary>
    public static class Extensions
    {
        public static int get_length(System.Array a)
        {
            return a.Length;
        }

        public static int get_length(string s)
        {
            return s.Length;
        }
    }
}
