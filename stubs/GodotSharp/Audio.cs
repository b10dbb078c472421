// Stand-in for the engine: the audio server's buses (read from the project's bus layout), audio
// streams and the stream player. Nothing is heard: a player's position advances with the frames and
// it finishes at the end of its stream. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Godot;

public static class AudioServer
{
    private sealed class Bus
    {
        public string Name = "Master";
        public float VolumeDb;
        public bool Mute;
    }

    private static readonly List<Bus> Buses = new() { new Bus() };

    public static int BusCount => Buses.Count;

    /// <summary>Bus 0 is Master; bus/N/... entries of the layout file add the others.</summary>
    internal static void LoadLayout(string path)
    {
        Buses.RemoveRange(1, Buses.Count - 1);
        var file = ProjectSettings.GlobalizePath(path);
        if (!File.Exists(file)) return;
        // Of each bus only name, volume_db and mute are read; the engine's layout also carries
        // solo, bypass, effects and the send target, which are dropped here.
        foreach (Match m in Regex.Matches(File.ReadAllText(file), @"^bus/(\d+)/(\w+)\s*=\s*(.+)$", RegexOptions.Multiline))
        {
            int i = int.Parse(m.Groups[1].Value);
            while (Buses.Count <= i) Buses.Add(new Bus());
            var value = m.Groups[3].Value.Trim();
            switch (m.Groups[2].Value)
            {
                case "name":
                    Buses[i].Name = value.TrimStart('&').Trim('"');
                    break;
                case "volume_db":
                    Buses[i].VolumeDb = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "mute":
                    Buses[i].Mute = value == "true";
                    break;
            }
        }
    }

    public static int GetBusIndex(StringName busName) => Buses.FindIndex(b => b.Name == busName);

    public static string GetBusName(int busIdx) => busIdx >= 0 && busIdx < Buses.Count ? Buses[busIdx].Name : string.Empty;

    public static float GetBusVolumeDb(int busIdx) => Valid(busIdx) ? Buses[busIdx].VolumeDb : 0f;

    public static void SetBusVolumeDb(int busIdx, float volumeDb)
    {
        if (Valid(busIdx)) Buses[busIdx].VolumeDb = volumeDb;
    }

    public static bool IsBusMute(int busIdx) => Valid(busIdx) && Buses[busIdx].Mute;

    public static void SetBusMute(int busIdx, bool enable)
    {
        if (Valid(busIdx)) Buses[busIdx].Mute = enable;
    }

    private static bool Valid(int busIdx)
    {
        if (busIdx >= 0 && busIdx < Buses.Count) return true;
        GD.PushError($"Index p_bus = {busIdx} is out of bounds (buses.size() = {Buses.Count}).");
        return false;
    }
}

public partial class AudioStream : Resource
{
    public virtual double GetLength() => 0.0;
}

public partial class AudioStreamPlayer : Node
{
    private double _position;

    public event Action? Finished
    {
        add => Connect("finished", Callable.From(value!));
        remove => Disconnect("finished", Callable.From(value!));
    }

    public AudioStream? Stream { get; set; }
    public StringName Bus { get; set; } = "Master";
    public float VolumeDb { get; set; }
    public float PitchScale { get; set; } = 1f;
    public bool Playing { get; private set; }
    public bool StreamPaused { get; set; }

    public void Play(float fromPosition = 0f)
    {
        if (Stream is null) return;
        _position = fromPosition;
        Playing = true;
        StreamPaused = false;
    }

    public void Stop()
    {
        Playing = false;
        _position = 0;
    }

    public void Seek(float toPosition) => _position = toPosition;

    public float GetPlaybackPosition() => Playing ? (float)_position : 0f;

    internal override void EngineProcess(double delta)
    {
        if (!Playing || StreamPaused || Stream is null) return;
        _position += delta * PitchScale;
        // A stream always ends at its length, stops and emits finished, where the engine wraps a
        // looping stream back to its loop point without emitting finished.
        if (_position < Stream.GetLength()) return;
        Stop();
        EmitSignal("finished");
    }
}
