using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace ZG;

/// <summary>
/// A TCP connection to one peer. Messages go out as frames (a 4-byte length, then the bytes) and are
/// read without blocking, whatever has arrived when the frame's poll asks.
/// </summary>
internal sealed class NetworkLink
{
    internal readonly Socket socket;
    /// <summary>The peer at the other end: a client's id on the server, 0 (the server) on a client.</summary>
    internal readonly int player;
    /// <summary>Set when the connection broke rather than being closed by the peer.</summary>
    internal bool lost;
    private byte[] _inbox = new byte[4096];
    private int _count;

    internal NetworkLink(Socket socket, int player)
    {
        this.socket = socket;
        this.player = player;
        socket.NoDelay = true;
    }

    internal void Send(byte[] message)
    {
        var frame = new byte[message.Length + 4];
        BitConverter.GetBytes(message.Length).CopyTo(frame, 0);
        message.CopyTo(frame, 4);
        try { socket.Send(frame); }
        catch (Exception e) when (e is SocketException or ObjectDisposedException) { lost = true; }
    }

    /// <summary>Adds the whole messages that have arrived; false once the peer is gone.</summary>
    internal bool Receive(List<byte[]> into)
    {
        if (lost) return false;
        try
        {
            // Readable with nothing to read: the peer closed the connection.
            if (socket.Available == 0) return !socket.Poll(0, SelectMode.SelectRead);
            while (socket.Available > 0)
            {
                if (_inbox.Length < _count + socket.Available) Array.Resize(ref _inbox, (_count + socket.Available) * 2);
                _count += socket.Receive(_inbox, _count, socket.Available, SocketFlags.None);
            }
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
            lost = true;
            return false;
        }
        int at = 0;
        while (_count - at >= 4)
        {
            int length = BitConverter.ToInt32(_inbox, at);
            if (_count - at - 4 < length) break;
            into.Add(_inbox[(at + 4)..(at + 4 + length)]);
            at += 4 + length;
        }
        Array.Copy(_inbox, at, _inbox, 0, _count - at);
        _count -= at;
        return true;
    }

    internal void Close()
    {
        try { socket.Shutdown(SocketShutdown.Both); }
        catch (Exception e) when (e is SocketException or ObjectDisposedException) { }
        socket.Close();
    }
}
