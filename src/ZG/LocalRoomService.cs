using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Godot;

namespace ZG;

/// <summary>
/// Rooms hosted by other instances of the game on this machine. A host serves on a loopback port and
/// lists its room as a file in user://coop_rooms/, which every profile shares, named after the port:
/// the host's name, the comment, the address, the port and the host's process id. A room is up while
/// that process lives and something listens on its port; the files of gone hosts are dropped when the
/// rooms are listed. The address and the first port to try come from the user arguments
/// --coop-address= and --coop-port= (see README); a host takes the first free port from there.
/// </summary>
public class LocalRoomService : CoopRoomService
{
    private const string Folder = "user://coop_rooms";
    private const string DefaultAddress = "127.0.0.1";
    private const int DefaultPort = 47020, PortsToTry = 16;
    private string _listing;

    public override string Name => "Local";
    public override bool SupportsInvites => false;

    public override void CreateRoom(string comment, Action<bool> done)
    {
        var address = Setting("coop-address", DefaultAddress);
        int first = int.TryParse(Setting("coop-port", ""), out var p) ? p : DefaultPort;
        for (int port = first; port < first + PortsToTry; port++)
        {
            var error = Network.InitializeServer(1, port, address);
            // A port in use moves on to the next one; any other error ends the attempt.
            if (error == NetworkConnectionError.CreateSocketOrThreadFailure) continue;
            if (error != NetworkConnectionError.NoError)
            {
                CoopLog.Warn($"cannot host a room on {address}: {error}");
                break;
            }
            var room = new CoopRoom { Id = port.ToString(), HostName = Setting("profile", Environment.UserName), Comment = comment, Port = port, Address = address };
            var cfg = new ConfigFile();
            cfg.SetValue("room", "host", room.HostName);
            cfg.SetValue("room", "comment", comment);
            cfg.SetValue("room", "address", address);
            cfg.SetValue("room", "port", port);
            cfg.SetValue("room", "pid", Environment.ProcessId);
            Directory.CreateDirectory(ProjectSettings.GlobalizePath(Folder));
            _listing = $"{Folder}/{room.Id}.cfg";
            cfg.Save(_listing);
            CurrentRoom = room;
            CoopLog.Info($"room \"{comment}\" of {room.HostName} listed on {address}:{port}");
            done?.Invoke(true);
            return;
        }
        done?.Invoke(false);
    }

    public override void Unlist()
    {
        if (_listing == null) return;
        File.Delete(ProjectSettings.GlobalizePath(_listing));
        CoopLog.Detail($"{_listing} removed");
        _listing = null;
    }

    public override void RefreshRooms(Action<List<CoopRoom>> done)
    {
        var rooms = new List<CoopRoom>();
        var folder = ProjectSettings.GlobalizePath(Folder);
        var listening = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
        foreach (var file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.cfg").Order() : Enumerable.Empty<string>())
        {
            var cfg = new ConfigFile();
            if (cfg.Load(file) != Error.Ok) continue;
            var room = new CoopRoom
            {
                Id = Path.GetFileNameWithoutExtension(file),
                HostName = (string)cfg.GetValue("room", "host", ""),
                Comment = (string)cfg.GetValue("room", "comment", ""),
                Address = (string)cfg.GetValue("room", "address", ""),
                Port = (int)cfg.GetValue("room", "port", 0),
            };
            bool up = Alive((int)cfg.GetValue("room", "pid", 0))
                && IPAddress.TryParse(room.Address, out var ip) && listening.Contains(new IPEndPoint(ip, room.Port));
            CoopLog.Detail($"room {room.Id} of {room.HostName}: {(up ? "up" : "gone")}");
            if (up) rooms.Add(room);
            else File.Delete(file);
        }
        done?.Invoke(rooms);
    }

    protected override void StartJoin(CoopRoom room, Action<bool> started)
    {
        var error = Network.Connect(room.Address, room.Port);
        if (error != NetworkConnectionError.NoError)
        {
            CoopLog.Warn($"cannot join room {room.Id}: {error}");
            started?.Invoke(false);
            return;
        }
        CurrentRoom = room;
        CoopLog.Info($"joining the room \"{room.Comment}\" of {room.HostName} on {room.Address}:{room.Port}");
        started?.Invoke(true);
    }

    /// <summary>A host that leaves takes its room off the list too.</summary>
    public override void LeaveRoom()
    {
        Unlist();
        base.LeaveRoom();
    }

    private static bool Alive(int pid)
    {
        try
        {
            return !Process.GetProcessById(pid).HasExited;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>A user argument --name=value, after "--" on the command line.</summary>
    private static string Setting(string name, string fallback) =>
        OS.GetCmdlineUserArgs().LastOrDefault(a => a.StartsWith($"--{name}="))?.Substring(name.Length + 3) ?? fallback;
}
