using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZG;

/// <summary>
/// The network layer: the connection (a server on a loopback port or a client of one), its events,
/// the registry of network views by id, RPCs and the ids that the next clones take. The connection and
/// the registry belong to the current NetworkEndpoint, one side of a session; a process normally has
/// one. Without a connection this instance is the only peer: RPCs reach the local views that their
/// mode includes, and none go out.
/// </summary>
public static class Network
{
    /// <summary>The side that the static members act on.</summary>
    internal static NetworkEndpoint Current = new();

    /// <summary>The endpoints with a socket open, polled once a frame.</summary>
    internal static readonly List<NetworkEndpoint> Live = new();

    /// <summary>View ids and owners for the network views of the next clones, in order.</summary>
    internal static readonly Queue<(int id, int owner)> PendingCloneIds = new();

    /// <summary>
    /// The connection's messages, as Unity sends them to scripts: "OnServerInitialized",
    /// "OnConnectedToServer", "OnFailedToConnect" (a NetworkConnectionError), "OnPlayerConnected" and
    /// "OnPlayerDisconnected" (the NetworkPlayer), "OnDisconnectedFromServer" (a NetworkDisconnection).
    /// </summary>
    public static event Action<string, object> Event;

    public static NetworkPlayer player => new(Current.playerId);
    public static bool isServer => Current.peerType == NetworkPeerType.Server;
    public static bool isClient => Current.peerType == NetworkPeerType.Client;

    /// <summary>Serves on a loopback address and port for up to the given number of clients.</summary>
    public static NetworkConnectionError InitializeServer(int connections, int listenPort, string address) =>
        Current.InitializeServer(connections, listenPort, address);

    /// <summary>Starts joining the server at a loopback address; the result comes as an event.</summary>
    public static NetworkConnectionError Connect(string address, int port) => Current.Connect(address, port);

    /// <summary>
    /// Closes the connection; a side that was connected gets "OnDisconnectedFromServer". The sockets
    /// close gracefully and hand what was sent to the peer without waiting, so the timeout (Unity's
    /// bound on that wait, in milliseconds) is not needed.
    /// </summary>
    public static void Disconnect(int timeout = 200) => Current.Disconnect();

    /// <summary>Once a frame, from UnityRuntime: each open endpoint, made current, takes in what arrived.</summary>
    public static void Poll()
    {
        var keep = Current;
        foreach (var e in Live.ToArray())
        {
            Current = e;
            e.Poll();
        }
        Current = keep;
    }

    internal static void Raise(string msg, object detail) => Event?.Invoke(msg, detail);

    internal static void RegisterView(NetworkView view, NetworkViewID old)
    {
        var views = Current.Views;
        if (old.id != 0 && views.TryGetValue(old.id, out var v) && v == view) views.Remove(old.id);
        if (view.viewID.id != 0) views[view.viewID.id] = view;
    }

    internal static void UnregisterView(NetworkView view)
    {
        if (Current.Views.TryGetValue(view.viewID.id, out var v) && v == view) Current.Views.Remove(view.viewID.id);
    }

    /// <summary>Nothing needs the prefab an object was loaded from, so this does nothing; UnityResources still calls it.</summary>
    internal static void RememberPrefabPath(GameObject? root, string path)
    {
    }

    /// <summary>Server, All and AllBuffered include this instance while it is the server or alone.</summary>
    internal static void SendRpc(NetworkView view, string name, RPCMode mode, object[] args) =>
        Current.SendRpc(view, name, (int)mode, 0, args);

    internal static void SendRpc(NetworkView view, string name, NetworkPlayer target, object[] args) =>
        Current.SendRpc(view, name, -1, target.id, args);

    /// <summary>Calls the method on every script of the view's object that has it, as Unity's RPC does.</summary>
    internal static void Invoke(NetworkView view, string name, object[] args)
    {
        if (view == null || view.gameObject == null) return;
        foreach (var c in view.gameObject.components.ToArray())
        {
            var m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) continue;
            var ps = m.GetParameters();
            var call = new object?[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                call[i] = i < args.Length ? args[i] : null;
            m.Invoke(c, call);
        }
    }
}
