using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ZG;

/// <summary>
/// One side of a network session: a server listening on a loopback port with its clients, or a
/// client linked to a server, or alone. It holds its player id and its registry of network views;
/// Network's static members act on the current one. Nothing runs on threads of its own: the poll,
/// once a frame on the main thread, accepts, reads and dispatches what has arrived. Several endpoints
/// can live in one process, each a side.
/// </summary>
internal sealed class NetworkEndpoint
{
    private const byte Welcome = 1, Rpc = 2;
    /// <summary>How long a client waits for the server to take it in.</summary>
    private const int ConnectTimeoutMs = 5000;

    internal readonly Dictionary<int, NetworkView> Views = new();
    internal NetworkPeerType peerType;
    internal int playerId;
    private readonly List<NetworkLink> _links = new();
    private TcpListener _listener;
    private int _maxClients, _nextPlayer;
    private Socket _connecting;
    private Task _connect;
    private long _deadline;
    private string _target = string.Empty;

    internal NetworkConnectionError InitializeServer(int connections, int port, string address)
    {
        if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
        if (!IPAddress.TryParse(address, out var ip) || !IPAddress.IsLoopback(ip)) return NetworkConnectionError.IncorrectParameters;
        try
        {
            _listener = new TcpListener(ip, port);
            _listener.Start();
        }
        catch (SocketException e)
        {
            CoopLog.Detail($"cannot listen on {address}:{port}: {e.SocketErrorCode}");
            _listener = null;
            return NetworkConnectionError.CreateSocketOrThreadFailure;
        }
        (peerType, playerId, _maxClients, _nextPlayer) = (NetworkPeerType.Server, 0, connections, 1);
        Network.Live.Add(this);
        CoopLog.Info($"server up on {address}:{port} for {connections} player(s)");
        Network.Raise("OnServerInitialized", null);
        return NetworkConnectionError.NoError;
    }

    internal NetworkConnectionError Connect(string address, int port)
    {
        if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
        if (!IPAddress.TryParse(address, out var ip) || !IPAddress.IsLoopback(ip)) return NetworkConnectionError.IncorrectParameters;
        _target = $"{address}:{port}";
        _connecting = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        _connect = _connecting.ConnectAsync(ip, port);
        _deadline = Environment.TickCount64 + ConnectTimeoutMs;
        peerType = NetworkPeerType.Connecting;
        Network.Live.Add(this);
        CoopLog.Detail($"connecting to {_target}");
        return NetworkConnectionError.NoError;
    }

    /// <summary>A join given up before its answer fails, so that it still gets one.</summary>
    internal void Disconnect()
    {
        var was = peerType;
        Close();
        if (was == NetworkPeerType.Connecting) Network.Raise("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
        if (was is not (NetworkPeerType.Server or NetworkPeerType.Client)) return;
        CoopLog.Info("disconnected");
        Network.Raise("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
    }

    private void Close()
    {
        _listener?.Stop();
        _listener = null;
        foreach (var link in _links) link.Close();
        _links.Clear();
        _connecting?.Dispose();
        (_connecting, _connect) = (null, null);
        (peerType, playerId) = (NetworkPeerType.Disconnected, 0);
        Network.Live.Remove(this);
    }

    private void Fail()
    {
        Close();
        CoopLog.Info($"failed to connect to {_target}");
        Network.Raise("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
    }

    /// <summary>Once a frame, with this endpoint current.</summary>
    internal void Poll()
    {
        if (peerType == NetworkPeerType.Connecting)
        {
            if (Environment.TickCount64 > _deadline || _connect is { IsCompleted: true, IsCompletedSuccessfully: false })
            {
                Fail();
                return;
            }
            if (_connect is { IsCompletedSuccessfully: true })
            {
                _links.Add(new NetworkLink(_connecting, 0));
                (_connecting, _connect) = (null, null);
                CoopLog.Detail($"linked to {_target}, waiting for the welcome");
            }
        }
        while (_listener != null && _listener.Pending()) Accept(_listener.AcceptSocket());
        var messages = new List<byte[]>();
        foreach (var link in _links.ToArray())
        {
            messages.Clear();
            bool open = link.Receive(messages);
            foreach (var m in messages) Dispatch(link, m);
            if (!open) Lost(link);
        }
    }

    private void Accept(Socket socket)
    {
        if (_links.Count >= _maxClients)
        {
            CoopLog.Detail("a player was turned away: the room is full");
            socket.Close();
            return;
        }
        var link = new NetworkLink(socket, _nextPlayer++);
        _links.Add(link);
        link.Send(Message(Welcome, w => w.Write(link.player)));
        CoopLog.Detail($"welcome sent to player {link.player}");
        CoopLog.Info($"player {link.player} connected");
        Network.Raise("OnPlayerConnected", new NetworkPlayer(link.player));
    }

    private void Lost(NetworkLink link)
    {
        if (peerType == NetworkPeerType.Connecting)
        {
            Fail();
        }
        else if (peerType == NetworkPeerType.Client)
        {
            Close();
            CoopLog.Info("the server is gone");
            Network.Raise("OnDisconnectedFromServer", link.lost ? NetworkDisconnection.LostConnection : NetworkDisconnection.Disconnected);
        }
        else if (_links.Remove(link))
        {
            link.Close();
            CoopLog.Info($"player {link.player} disconnected");
            Network.Raise("OnPlayerDisconnected", new NetworkPlayer(link.player));
        }
    }

    private void Dispatch(NetworkLink from, byte[] message)
    {
        var r = new BinaryReader(new MemoryStream(message));
        switch (r.ReadByte())
        {
            case Welcome when peerType == NetworkPeerType.Connecting:
                (playerId, peerType) = (r.ReadInt32(), NetworkPeerType.Client);
                CoopLog.Info($"connected to {_target} as player {playerId}");
                Network.Raise("OnConnectedToServer", null);
                break;
            case Rpc:
                int view = r.ReadInt32(), sender = r.ReadInt32(), mode = r.ReadInt32(), target = r.ReadInt32();
                string name = r.ReadString();
                var args = new object[r.ReadInt32()];
                for (int i = 0; i < args.Length; i++) args[i] = ReadArg(r);
                CoopLog.Detail($"RPC {name} on view {view} from player {sender}");
                // A client runs what the server sends it. The server runs what includes it: every
                // mode does, as a client never sends its own share, and a target only when it is 0;
                // it passes the rest on to the other clients that the mode or the target names.
                if (peerType == NetworkPeerType.Client || mode >= 0 || target == 0) Invoke(view, name, args);
                if (peerType != NetworkPeerType.Server) break;
                foreach (var link in _links)
                    if (link != from && (mode < 0 ? link.player == target : mode != (int)RPCMode.Server)) link.Send(message);
                break;
        }
    }

    private void Invoke(int view, string name, object[] args)
    {
        if (Views.TryGetValue(view, out var v)) Network.Invoke(v, name, args);
        else CoopLog.Detail($"no view {view} here for RPC {name}");
    }

    /// <summary>
    /// Runs the RPC here when the mode or the target includes this side, and sends it to the peers
    /// that it is for: a client sends all but its own share to the server, which passes them on.
    /// A mode of -1 means the target player. The buffered modes act as their unbuffered ones: nothing
    /// is kept for clients that join later.
    /// </summary>
    internal void SendRpc(NetworkView view, string name, int mode, int target, object[] args)
    {
        bool connected = peerType is NetworkPeerType.Server or NetworkPeerType.Client;
        bool here = mode < 0 ? target == playerId
            : mode is (int)RPCMode.All or (int)RPCMode.AllBuffered || (mode == (int)RPCMode.Server && peerType != NetworkPeerType.Client);
        if (connected && !(mode < 0 && target == playerId))
        {
            var message = Message(Rpc, w =>
            {
                w.Write(view.viewID.id);
                w.Write(playerId);
                w.Write(mode);
                w.Write(target);
                w.Write(name);
                w.Write(args.Length);
                foreach (var a in args) WriteArg(w, a);
            });
            foreach (var link in _links)
                if (peerType == NetworkPeerType.Client || (mode < 0 ? link.player == target : mode != (int)RPCMode.Server)) link.Send(message);
            CoopLog.Detail($"RPC {name} on view {view.viewID.id} sent");
        }
        if (here) Network.Invoke(view, name, args);
    }

    private static byte[] Message(byte kind, Action<BinaryWriter> body)
    {
        var s = new MemoryStream();
        var w = new BinaryWriter(s);
        w.Write(kind);
        body(w);
        w.Flush();
        return s.ToArray();
    }

    /// <summary>The argument types an RPC carries, each behind a tag byte.</summary>
    private static void WriteArg(BinaryWriter w, object a)
    {
        switch (a)
        {
            case null: w.Write((byte)0); break;
            case int i: w.Write((byte)1); w.Write(i); break;
            case float f: w.Write((byte)2); w.Write(f); break;
            case bool b: w.Write((byte)3); w.Write(b); break;
            default: throw new ArgumentException($"an RPC cannot carry a {a.GetType().Name}");
        }
    }

    private static object ReadArg(BinaryReader r) => r.ReadByte() switch
    {
        1 => r.ReadInt32(),
        2 => r.ReadSingle(),
        3 => r.ReadBoolean(),
        _ => null,
    };
}
