using Godot;

namespace ZG;

/// <summary>
/// Plays a clip through a Godot AudioStreamPlayer under the object's node, on the Godot bus of its
/// prefab (Music, Voice or SFX).
/// </summary>
public class AudioSource : Behaviour
{
    private AudioStreamPlayer? _player;
    private bool _playOnAwake;
    private float _volume = 1f;
    private float _startAt;

    public AudioClip? clip { get; set; }
    public bool loop { get; set; }
    public bool mute { get; set; }
    public float pitch { get; set; } = 1f;
    public string bus { get; set; } = "SFX";

    public float volume
    {
        get => _volume;
        set
        {
            _volume = System.Math.Clamp(value, 0f, 1f);
            if (_player != null) _player.VolumeDb = VolumeDb();
        }
    }

    public bool isPlaying => _player != null && _player.Playing && !_player.StreamPaused;

    /// <summary>Seconds into the clip; set while stopped, it is where the next Play starts.</summary>
    public float time
    {
        get => _player != null && _player.Playing ? _player.GetPlaybackPosition() : _startAt;
        set
        {
            if (_player != null && _player.Playing) _player.Seek(value);
            else _startAt = value;
        }
    }

    internal void Setup(AudioClip? c, bool playOnAwake, float vol, float pitchV, bool loopV, bool muteV)
    {
        clip = c;
        _playOnAwake = playOnAwake;
        _volume = vol;
        pitch = pitchV;
        loop = loopV;
        mute = muteV;
    }

    internal override Component CloneComponent()
    {
        var copy = new AudioSource { bus = bus, enabled = enabled };
        copy.Setup(clip, _playOnAwake, _volume, pitch, loop, mute);
        return copy;
    }

    internal override void OnEnterScene()
    {
        if (_playOnAwake && gameObject.activeInHierarchy) Play();
    }

    /// <summary>Starts from the beginning (or the time set while stopped), or goes on after Pause.</summary>
    public void Play()
    {
        if (clip?.gd == null) return;
        if (_player == null)
        {
            _player = new AudioStreamPlayer();
            _player.Finished += () =>
            {
                if (loop) _player.Play();
            };
            transform.node.AddChild(_player);
        }
        _player.Stream = clip.gd;
        _player.Bus = bus;
        _player.PitchScale = pitch;
        _player.VolumeDb = VolumeDb();
        if (_player.StreamPaused && _player.Playing) _player.StreamPaused = false;
        else _player.Play(_startAt);
        _startAt = 0f;
    }

    public void Pause()
    {
        if (_player != null && _player.Playing) _player.StreamPaused = true;
    }

    public void Stop()
    {
        _player?.Stop();
        if (_player != null) _player.StreamPaused = false;
    }

    private float VolumeDb() => mute || _volume <= 0f ? -80f : 20f * System.MathF.Log10(_volume);
}
