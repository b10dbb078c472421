// Stand-in for Steam: rooms from Steam lobbies, which cannot be reached here; every request fails.
using System;
using System.Collections.Generic;

namespace ZG;

/// <summary>
/// Rooms from Steam's lobbies. Each request needs Steam, which SteamService cannot
/// reach, so each reports failure through its callback and logs why; nothing is listed.
/// </summary>
public class SteamRoomService : CoopRoomService
{
    public override string Name => "Steam";
    public override bool SupportsInvites => true;

    public override void CreateRoom(string comment, Action<bool> done)
    {
        Unreachable("create a lobby");
        done?.Invoke(false);
    }

    public override void Unlist() { }

    public override void RefreshRooms(Action<List<CoopRoom>> done)
    {
        Unreachable("list the lobbies");
        done?.Invoke(new List<CoopRoom>());
    }

    protected override void StartJoin(CoopRoom room, Action<bool> started)
    {
        Unreachable($"join the lobby {room.SteamLobby}");
        started?.Invoke(false);
    }

    private static void Unreachable(string what) => CoopLog.Warn($"Steam cannot be reached, so it cannot {what}");
}
