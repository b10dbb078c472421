/*
 * Exercises the cooperative network layer with two or three endpoints on loopback in one process,
 * inside a booted screenshot scene whose frames the tests step by hand. Network's static members
 * act on whichever endpoint is current, so each step first switches sides with On. Room tests go
 * through LocalRoomService to create, list, join and leave a room. RPC tests put probe scripts
 * under views of the same id on every side and read what each one recorded. Level tests boot a
 * real level on one side and let a LevelProbe stand in for the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using GodotHost;
using Xunit;
using ZG;

namespace Game.Tests;

/// <summary>A script that records the RPCs that reach it.</summary>
public class RpcProbe : MonoBehaviour
{
    public readonly List<string> got = new();
    /// <summary>
    /// Private and called only by name through NetworkView.RPC; the tests pass the sending side's
    /// index as the argument, so each entry tells who sent it.
    /// </summary>
    private void Ping(int sender) => got.Add($"{sender}");
}

/// <summary>The other side's level as a test stands in for it: it records what reaches it.</summary>
public class LevelProbe : MonoBehaviour
{
    public readonly List<string> got = new();
    /// <summary>
    /// Named as the level's RPCs; each records only some of its arguments, so PlayerState keeps x
    /// and z and a test can match the prefix "PlayerState 200 ".
    /// </summary>
    private void PlayerState(float x, float z, bool faceLeft, float hp) => got.Add($"PlayerState {x} {z}");
    private void SpawnNPC(int id, int type, float x, float z) => got.Add($"SpawnNPC {id}");
    private void NPCState(int id, float x, float z) => got.Add("NPCState");
    private void NPCDie(int id) => got.Add($"NPCDie {id}");
    private void NPCHit(int id, bool fromLeft, float damage, int retreat, float radian) => got.Add($"NPCHit {id} {damage}");
    private void Halt() => got.Add("Halt");
    private void PlayerHit(float damage) => got.Add($"PlayerHit {damage}");
    private void LevelEnd(int status) => got.Add($"LevelEnd {status}");
}

/// <summary>
/// Two or three sides on loopback in this process: each a NetworkEndpoint, made current while it
/// acts; the frame loop polls them all. Ports start at one the OS gives free.
/// </summary>
[Collection("engine")]
public class CoopTests : IDisposable
{
    /// <summary>
    /// _keep holds the endpoint that was current before the test, which Dispose puts back.
    /// </summary>
    private readonly NetworkEndpoint _keep = Network.Current, _a = new(), _b = new(), _c = new();
    private readonly int _port = FreePort();
    private readonly Host _host;

    public CoopTests()
    {
        // A shot number this high keeps the scene from reaching its last shot and quitting while
        // the test steps frames.
        _host = Engine.Boot("res://src/SceneShot.cs", "--shots=100000", "--coop-verbose", $"--coop-port={_port}");
        UnityRuntime.Ensure(_host.Tree);
    }

    public void Dispose()
    {
        // Each side is made current before Disconnect, because Network's static calls act on the
        // current endpoint.
        foreach (var e in new[] { _a, _b, _c })
        {
            On(e);
            Network.Disconnect();
        }
        Network.Current = _keep;
    }

    private static int FreePort()
    {
        // Port 0 lets the OS pick a free port; the listener is stopped at once so the hosting side
        // can bind that port.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    private static void On(NetworkEndpoint side) => Network.Current = side;

    /// <summary>Steps frames until the condition holds, for two seconds at most.</summary>
    private bool Until(Func<bool> done)
    {
        // 400 rounds of one frame plus 5 ms give about two seconds; done is checked once more
        // after the loop, so a condition met on the last frame still counts.
        for (int i = 0; i < 400 && !done(); i++)
        {
            _host.Frame();
            Thread.Sleep(5);
        }
        return done();
    }

    /// <summary>Lets what was sent arrive, relayed or not.</summary>
    private void Settle()
    {
        // A fixed 20 frames with no condition, for checks that a message arrived only where it
        // should, including messages that go through the host.
        for (int i = 0; i < 20; i++)
        {
            _host.Frame();
            Thread.Sleep(5);
        }
    }

    /// <summary>A hosts a room, B lists it and joins it.</summary>
    private (LocalRoomService host, LocalRoomService guest, CoopRoom room, List<bool> joined) Join()
    {
        On(_a);
        var host = new LocalRoomService();
        bool created = false;
        // CreateRoom and RefreshRooms must call back before they return, as the asserts right
        // after them need; only the join is waited for.
        host.CreateRoom("come in", ok => created = ok);
        Assert.True(created);
        On(_b);
        var guest = new LocalRoomService();
        List<CoopRoom> rooms = null;
        guest.RefreshRooms(l => rooms = l);
        var room = Assert.Single(rooms);
        var joined = new List<bool>();
        guest.JoinRoom(room, joined.Add);
        Assert.True(Until(() => joined.Count > 0));
        return (host, guest, room, joined);
    }

    private static RpcProbe View(NetworkEndpoint side, int id)
    {
        On(side);
        var go = new GameObject("Probe");
        // Every side gives its probe a view of the same id; that shared id is how an RPC from one
        // side's view reaches the probes on the others.
        go.AddComponent<NetworkView>().viewID = new NetworkViewID(id);
        return go.AddComponent<RpcProbe>();
    }

    [Fact]
    public void ARoomIsListedWithItsHostAndCommentJoinedOnceAndBothSidesLogIt()
    {
        var stdout = Console.Out;
        var log = new StringWriter();
        // Console output is captured for the log lines checked after the finally block restores
        // the real writer.
        Console.SetOut(log);
        try
        {
            var (host, guest, room, joined) = Join();
            Assert.Equal((host.CurrentRoom.HostName, "come in", _port), (room.HostName, room.Comment, room.Port));
            // The guest is player 1 and the host is player 0, as NetworkPlayer(0) in
            // RpcsGoWhereTheirModeOrTargetSays reaches side A.
            Assert.Equal((true, 1, "MultiPlayerRoom"), (Network.isClient, Network.player.id, CoopSession.MapScene()));
            Assert.Same(room, guest.CurrentRoom);
            On(_a);
            Assert.True(Network.isServer);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        var lines = log.ToString().Split('\n');
        const string stamp = @"^\[coop\] \d\d:\d\d:\d\d ";
        Assert.Contains(lines, l => Regex.IsMatch(l, stamp + "player 1 connected"));
        Assert.Contains(lines, l => Regex.IsMatch(l, stamp + $"connected to 127.0.0.1:{_port} as player 1"));
        // The welcome line must appear exactly when verbose coop logging is on, which the
        // --coop-verbose boot argument asks for.
        Assert.Equal(CoopLog.Verbose, lines.Any(l => Regex.IsMatch(l, stamp + "welcome sent to player 1")));
    }

    [Fact]
    public void AJoinReportsExactlyOnce()
    {
        var (_, guest, room, joined) = Join();
        // Raising both connection events again on the joined guest must not call the join callback
        // a second time.
        Network.Raise("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
        Network.Raise("OnConnectedToServer", null);
        Assert.Equal(new[] { true }, joined);
        Assert.Same(room, guest.CurrentRoom);
        On(_c);
        var quitter = new LocalRoomService();
        var late = new List<bool>();
        quitter.JoinRoom(room, late.Add);
        quitter.LeaveRoom();   // before the answer: the join fails, once
        Settle();
        Assert.Equal((false, null), (late.Single(), quitter.CurrentRoom));
    }

    [Fact]
    public void LeavingDisconnectsAndJoiningAGoneRoomReportsFalseAndLeaves()
    {
        var (host, guest, room, _) = Join();
        guest.LeaveRoom();
        // Leaving also turns the map scene back from MultiPlayerRoom to MapMenuV4.
        Assert.Equal((false, null, "MapMenuV4"), (Network.isClient, guest.CurrentRoom, CoopSession.MapScene()));
        On(_a);
        bool left = false;
        void Left(string message, object detail) => left |= message == "OnPlayerDisconnected";
        Network.Event += Left;
        // The host sees the guest go through an OnPlayerDisconnected event before it disconnects
        // itself.
        Assert.True(Until(() => left));
        Network.Event -= Left;
        Network.Disconnect();   // the host goes away without unlisting its room
        On(_b);
        var joined = new List<bool>();
        guest.JoinRoom(room, joined.Add);
        Assert.True(Until(() => joined.Count > 0));
        // A room whose host is gone reports a failed join, and the guest is left with no room and
        // no connection.
        Assert.Equal((false, null, false), (joined.Single(), guest.CurrentRoom, Network.isClient));
        guest.RefreshRooms(l => Assert.Empty(l));
    }

    [Fact]
    public void RpcsGoWhereTheirModeOrTargetSays()
    {
        On(_a);
        // Side A serves up to two clients; B and C connect in that order and become players 1 and
        // 2.
        Assert.Equal(NetworkConnectionError.NoError, Network.InitializeServer(2, _port, "127.0.0.1"));
        foreach (var e in new[] { _b, _c })
        {
            On(e);
            Network.Connect("127.0.0.1", _port);
            Assert.True(Until(() => Network.isClient));
        }
        var sides = new[] { _a, _b, _c };
        var probes = sides.Select(s => View(s, 7)).ToArray();
        void Check(int from, Action<NetworkView> send, string expected)
        {
            foreach (var p in probes) p.got.Clear();
            On(sides[from]);
            send(probes[from].networkView);
            Settle();
            // Each probe's entries are joined by commas and the probes by spaces in side order A,
            // B, C, so "1  " means only A got a Ping from side 1, and " 0 0" means B and C each
            // got one from side 0.
            Assert.Equal(expected, string.Join(" ", probes.Select(p => string.Join(",", p.got))));
        }
        Check(1, v => v.RPC("Ping", RPCMode.Server, 1), "1  ");
        Check(1, v => v.RPC("Ping", RPCMode.Others, 1), "1  1");
        Check(1, v => v.RPC("Ping", RPCMode.All, 1), "1 1 1");
        Check(0, v => v.RPC("Ping", RPCMode.Server, 0), "0  ");
        Check(0, v => v.RPC("Ping", RPCMode.Others, 0), " 0 0");
        Check(0, v => v.RPC("Ping", new NetworkPlayer(2), 0), "  0");
        // One client can address another by player number, and only C receives the message.
        Check(1, v => v.RPC("Ping", new NetworkPlayer(2), 1), "  1");
        Check(2, v => v.RPC("Ping", new NetworkPlayer(0), 2), "2  ");
    }

    /// <summary>This process's level plays one side; a LevelProbe on the other side's endpoint stands in for the other level.</summary>
    private (Host level, LevelProbe other) CoopLevel(bool asHost)
    {
        Join();
        // The probe sits on the other side's endpoint under the level's own view id, so the RPCs
        // the booted level sends reach it.
        var probe = View(asHost ? _b : _a, MonoBasicLevel.LEVEL_VIEW_ID).gameObject.AddComponent<LevelProbe>();
        // The local side is made current again before booting, so the level acts as host or guest.
        On(asHost ? _a : _b);
        return (LevelTests.BootLevel(), probe);
    }

    private static void Step(Host level, int frames)
    {
        // The short sleep gives loopback traffic time to arrive between frames.
        for (int i = 0; i < frames; i++) { level.Frame(); Thread.Sleep(2); }
    }

    [Fact]
    public void TheHostRunsTheNPCsHaltsBothPlayersAndCountsTheClientsKill()
    {
        var (level, client) = CoopLevel(asHost: true);
        var lm = MonoBasicLevel.levelManager;
        Assert.True(lm.IsPvPLevel());
        // 70 frames let the host spawn its first NPCs and send its player's state, which by then
        // carries x 200.
        Step(level, 70);
        Assert.Contains(client.got, g => g.StartsWith("SpawnNPC") );
        Assert.Contains(client.got, g => g.StartsWith("PlayerState 200 "));
        On(_b);
        client.networkView.RPC("PlayerState", RPCMode.Others, 400f, 350f, true, 50f);
        On(_a);
        Step(level, 10);
        // The remote player takes x, hp and facing from the client's state; its z of 350 is not
        // checked.
        Assert.Equal((400f, 50f, true), (lm.GetRemotePlayer().GetPosition().x, lm.GetRemotePlayer().GetHP(), lm.GetRemotePlayer().IsFaceLeft()));

        var p = lm.GetPlayer().GetPosition();
        var halt = lm.SpawnNPC(NPCData.NPC_01_TYPE, new Vector3(p.x + 100, 0, p.z + 100));
        halt.SetElite(new HaltElite(halt));
        // HALT_CD seconds at 60 frames a second, plus 5 frames to spare.
        Step(level, (int)(NPCData.HALT_CD * 60) + 5);
        Assert.Equal(0.8f, GameObject.Find("HaltEffect(Clone)").transform.localScale.x, 3);   // the host's player, made first
        Assert.Contains("Halt", client.got);

        // Counts taken before the client's blow, to show that the kill changes neither.
        int kills = lm.GetLevelScorer().GetLocalNPCKilled();
        int melee = AchivementGeneralLogic.GetAchivementCompleted(AchivementGeneralLogicData.MELEE_KILL_A);
        On(_b);
        // Damage of 1e6 from the client kills the NPC on the host, which runs it.
        client.networkView.RPC("NPCHit", RPCMode.Server, halt.GetRuntimeID(), false, 1e6f, 0, 0f);
        On(_a);
        Step(level, 10);
        Assert.True(halt.IsDying());
        Assert.Equal(kills, lm.GetLevelScorer().GetLocalNPCKilled());
        // The kill's achievement is kept for the client rather than added to the host's own total.
        Assert.Contains(AchivementGeneralLogicData.MELEE_KILL_A, lm.GetLocalNetworkGameManager()._clientAchievements);
        Assert.Equal(melee, AchivementGeneralLogic.GetAchivementCompleted(AchivementGeneralLogicData.MELEE_KILL_A));   // not the host's kill
        Assert.Contains($"NPCDie {halt.GetRuntimeID()}", client.got);
    }

    [Fact]
    public void TheClientSeesTheHostsNPCsAndPlayerAndItsBlowsGoToTheHost()
    {
        var (level, host) = CoopLevel(asHost: false);
        var lm = MonoBasicLevel.levelManager;
        Assert.Empty(lm.GetNPCList());   // the host brings the waves
        var p = lm.GetPlayer().GetPosition();
        On(_a);
        // The host spawns NPC 77 of type 70, 100 units to the right of the client's player.
        host.networkView.RPC("SpawnNPC", RPCMode.Others, 77, NPCData.NPC_70_TYPE, p.x + 100, p.z);
        host.networkView.RPC("PlayerState", RPCMode.Others, 300f, 200f, false, 80f);
        host.networkView.RPC("Halt", RPCMode.Others);
        On(_b);
        Step(level, 10);
        var mirror = lm.FindNPC(77);
        Assert.NotNull(mirror);
        Assert.Equal(300f, lm.GetRemotePlayer().GetPosition().x);
        Assert.Equal(0.8f, GameObject.Find("HaltEffect(Clone)").transform.localScale.x, 3);   // the client's player, made first
        mirror.BeHit(false, NPCData.HP[7], 0, 0f, lm.GetPlayer());
        Assert.False(mirror.IsDying());   // the host decides
        Step(level, 10);
        // The client's blow reaches the host as NPCHit with its full damage.
        Assert.Contains($"NPCHit 77 {NPCData.HP[7]}", host.got);
        On(_a);
        host.networkView.RPC("NPCDie", RPCMode.Others, 77, 1);   // the client's blow killed it
        On(_b);
        Step(level, 10);
        // The client's local kill count rises from 0 to 1.
        Assert.Equal(1, lm.GetLevelScorer().GetLocalNPCKilled());
        On(_a);
        Network.Disconnect();
        On(_b);
        Step(level, 20);
        // The host going away ends the client's level within 20 frames.
        Assert.True(lm.IsEnd());
    }
}
