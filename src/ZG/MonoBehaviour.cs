using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZG;

/// <summary>
/// A script component. UnityRuntime calls the Unity messages a script declares (Awake, OnEnable,
/// Start, Update, LateUpdate, OnDestroy) by name, as Unity does.
/// </summary>
public class MonoBehaviour : Behaviour
{
    private static readonly Dictionary<(Type, string), MethodInfo?> Messages = new();
    private bool _awoken;
    private bool _started;

    internal override void OnEnterScene()
    {
        if (gameObject.activeInHierarchy) Wake();
    }

    internal override void OnBecameActive() => Wake();

    internal override void OnDestroyed()
    {
        if (_awoken) Send("OnDestroy");
    }

    private void Wake()
    {
        if (!_awoken)
        {
            _awoken = true;
            Send("Awake");
        }
        if (enabled) Send("OnEnable");
    }

    /// <summary>Start before the first Update, then Update once a frame while enabled and active.</summary>
    internal void RunUpdate()
    {
        if (!_awoken || _destroyed || !enabled || !gameObject.activeInHierarchy) return;
        if (!_started)
        {
            _started = true;
            Send("Start");
        }
        if (!_destroyed) Send("Update");
    }

    internal void RunLateUpdate()
    {
        if (_started && !_destroyed && enabled && gameObject.activeInHierarchy) Send("LateUpdate");
    }

    private void Send(string message)
    {
        var key = (GetType(), message);
        if (!Messages.TryGetValue(key, out var m))
            Messages[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        if (m == null) return;
        // An exception in a script is logged and the frame goes on, as in Unity.
        try { m.Invoke(this, null); }
        catch (TargetInvocationException e) { Debug.LogError(e.InnerException?.ToString() ?? e.ToString()); }
    }

    /// <summary>A copy of the script with its own fields; references are remapped after the clone.</summary>
    internal override Component? CloneComponent()
    {
        var copy = (MonoBehaviour)Activator.CreateInstance(GetType(), true)!;
        foreach (var f in ScriptFields(GetType())) f.SetValue(copy, f.GetValue(this));
        copy.enabled = enabled;
        return copy;
    }

    internal override void RemapAfterClone(Component original, Dictionary<GameObject, GameObject> goMap, Dictionary<Component, Component> compMap)
    {
        foreach (var f in ScriptFields(GetType()))
        {
            var v = f.GetValue(this);
            if (v is GameObject go && goMap.TryGetValue(go, out var g)) f.SetValue(this, g);
            else if (v is Component c && compMap.TryGetValue(c, out var cc)) f.SetValue(this, cc);
        }
    }

    /// <summary>The instance fields that scripts declare (those of MonoBehaviour's subclasses).</summary>
    private static IEnumerable<FieldInfo> ScriptFields(Type t)
    {
        for (; t != typeof(MonoBehaviour); t = t.BaseType!)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly) yield return f;
    }
}
