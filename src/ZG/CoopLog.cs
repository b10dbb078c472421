namespace ZG;
using Godot;
using System;

/// <summary>
/// Everything coop logs through here, stamped with the wall clock so the logs of
/// several instances read as one timeline.
/// </summary>
public static class CoopLog
{
    /// <summary>
    /// Read once at type initialisation; the flag must be among the user args after "--" on the
    /// command line.
    /// </summary>
    public static readonly bool Verbose = Array.IndexOf(OS.GetCmdlineUserArgs(), "--coop-verbose") >= 0;

    /// <summary>What the play/demo path shows: lifecycle, connections, peers coming and going.</summary>
    public static void Info(string msg) => GD.Print($"[coop] {Godot.Time.GetTimeStringFromSystem()} {msg}");

    /// <summary>Per-packet/handshake detail, only logged with `--coop-verbose`.</summary>
    public static void Detail(string msg)
    {
        if (Verbose)
        {
            Info(msg);
        }
    }

    /// <summary>
    /// Warnings and errors go to the timestamped log and also to the editor's warning/error list.
    /// </summary>
    public static void Warn(string msg)
    {
        Info($"WARNING: {msg}");
        GD.PushWarning($"[coop] {msg}");
    }

    public static void Error(string msg)
    {
        Info($"ERROR: {msg}");
        GD.PushError($"[coop] {msg}");
    }
}
