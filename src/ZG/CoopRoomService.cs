/*
 * Describes rooms for the browser and lobby, and chooses where they come from: a Steam-backed
 * service when Steam is available, a local one otherwise. Subclasses create, list, unlist and
 * start joining rooms. JoinRoom sits on top of StartJoin and turns it into a single yes/no answer.
 * If the join cannot start, the answer is false at once. Otherwise it waits for the network to
 * report a connection or a failure, and leaves the room on failure.
 */
using System;
using System.Collections.Generic;
namespace ZG;

/// <summary>A room as the browser and the lobby see it.</summary>
public sealed class CoopRoom
{
    public string Id = string.Empty;
    public string HostName = string.Empty;
    public string Comment = string.Empty;
    public int Members = 1;
    public int MaxMembers = 2;
    internal ulong SteamLobby;
    internal int Port;
    internal string Address = "127.0.0.1";
}

/// <summary>
/// Where rooms come from. A Steam origin when Steam is available, a local origin otherwise.
/// One instance, one origin: the choice is made on first use and kept.
/// </summary>
public abstract class CoopRoomService
{
    public const string GameKey = "zombiegal_coop";
    static CoopRoomService _current;

    /// <summary>
    /// The origin is picked on first access only, so a later change in SteamService.Available does
    /// not switch services.
    /// </summary>
    public static CoopRoomService Current => _current ??= SteamService.Available ? new SteamRoomService() : new LocalRoomService();
    public CoopRoom CurrentRoom { get; protected set; }

    public abstract string Name { get; }
    public abstract bool SupportsInvites { get; }

    public abstract void CreateRoom(string comment, Action<bool> done);

    public abstract void Unlist();

    public void JoinRoom(CoopRoom room, Action<bool> done)
    {
        // Network events other than connect or fail are ignored. The handler removes itself on the
        // first one that is, so done fires once per join.
        void Handler(string msg, object detail)
        {
            if (msg != "OnConnectedToServer" && msg != "OnFailedToConnect")
            {
                return;
            }
            Network.Event -= Handler;
            var connected = msg == "OnConnectedToServer";
            if (!connected)
            {
                LeaveRoom();
            }
            done?.Invoke(connected);
        }
        // Subscribing before StartJoin means a connect or fail event raised while the join is
        // starting is still caught.
        Network.Event += Handler;
        StartJoin(
            room,
            ok =>
            {
                // When the join never starts, the handler is removed so a later unrelated
                // connection cannot call done a second time.
                if (!ok)
                {
                    Network.Event -= Handler;
                    done?.Invoke(false);
                }
            }
        );
    }

    public abstract void RefreshRooms(Action<List<CoopRoom>> done);

    protected abstract void StartJoin(CoopRoom room, Action<bool> started);

    /// <summary>
    /// Overrides should keep clearing CurrentRoom, since a failed JoinRoom relies on this to reset
    /// state.
    /// </summary>
    public virtual void LeaveRoom()
    {
        Network.Disconnect(200);
        CurrentRoom = null;
    }

    public virtual void InviteFriends() { }

    /// <summary>
    /// By default an invite resolves to null, meaning no room.
    /// </summary>
    public virtual void ResolveInvite(ulong lobby, Action<CoopRoom> done) => done?.Invoke(null);
}
