using System.Collections.Generic;
using System.Reflection;

namespace ZG;

/// <summary>
/// The network layer: the registry of network views by id, RPCs, the ids that the next clones take,
/// and the prefab each object was loaded from. Without a connection this instance is the only peer:
/// RPCs reach the local views that their mode includes, and none go out.
/// </summary>
public static class Network
{
    private static readonly Dictionary<int, NetworkView> Views = new();
    private static readonly Dictionary<GameObject, string> PrefabPaths = new();

    /// <summary>View ids and owner groups for the network views of the next clones, in order.</summary>
    internal static readonly Queue<(int id, int group)> PendingCloneIds = new();

    public static NetworkPlayer player => new(0);
    public static bool isServer => false;

    internal static void RegisterView(NetworkView view, NetworkViewID old)
    {
        if (old.id != 0 && Views.TryGetValue(old.id, out var v) && v == view) Views.Remove(old.id);
        if (view.viewID.id != 0) Views[view.viewID.id] = view;
    }

    internal static void UnregisterView(NetworkView view)
    {
        if (Views.TryGetValue(view.viewID.id, out var v) && v == view) Views.Remove(view.viewID.id);
    }

    internal static void RememberPrefabPath(GameObject? root, string path)
    {
        if (root != null) PrefabPaths[root] = path;
    }

    /// <summary>Server, All and AllBuffered include this instance, which is the server while alone.</summary>
    internal static void SendRpc(NetworkView view, string name, RPCMode mode, object[] args)
    {
        if (mode != RPCMode.Others && mode != RPCMode.OthersBuffered) Invoke(view, name, args, player);
    }

    internal static void SendRpc(NetworkView view, string name, NetworkPlayer target, object[] args)
    {
        if (target == player) Invoke(view, name, args, player);
    }

    /// <summary>Calls the method on every script of the view's object that has it, as Unity's RPC does.</summary>
    internal static void Invoke(NetworkView view, string name, object[] args, NetworkPlayer sender)
    {
        if (view == null || view.gameObject == null) return;
        foreach (var c in view.gameObject.components.ToArray())
        {
            var m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) continue;
            var ps = m.GetParameters();
            var call = new object?[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                call[i] = i < args.Length ? args[i] : ps[i].ParameterType == typeof(NetworkMessageInfo)
                    ? new NetworkMessageInfo { sender = sender, networkView = view, timestamp = Time.realtimeSinceStartup }
                    : null;
            m.Invoke(c, call);
        }
    }
}
