/*
 * Keeps one in-memory table of option values keyed by name, backed by a fixed table of defaults
 * that decides which names exist and what type each one has. Get loads the file lazily on first
 * use and returns the stored value. Set coerces a value against its default, drops unchanged
 * values, stores it, pushes it into the engine, optionally saves, then raises Changed. Load
 * restores values from one ConfigFile section without applying or signalling, so ApplyAll must run
 * afterwards to push every value into the engine.
 */
using System;
using System.Collections.Generic;
using Godot;
using ZG;
using Mathf = Godot.Mathf;

/// <summary>
/// Persisted user options, stored in the app's user data folder
/// (user://options.cfg).
/// </summary>
public static class GameOptions
{
    public const string FilePath = "user://options.cfg";

    /// <summary>
    /// Every key is written to and read from this single ConfigFile section.
    /// </summary>
    const string Section = "options";

    public const string MusicVolumeKey = "MusicVolume";
    public const string SFXVolumeKey = "SFXVolume";
    public const string VoiceVolumeKey = "VoiceVolume";
    public const string FullscreenKey = "fullscreen";
    public const string VsyncKey = "vsync";
    public const string OnscreenInputsKey = "onscreenInputs";
    public const string VibrationKey = "vibration";
    public const string VoiceLanguageKey = "voiceLanguage";
    public const string ShowLoadingScreenKey = "showLoadingScreen";
    public const string ShowBloodKey = "showBlood";
    public const string MenuMusicKey = "menuMusic";
    public const string LanguageKey = "language";

    public const string VoiceJapanese = "Japanese";
    public const string VoiceChinese = "Chinese";
    public const string VoiceOriginalJapanese = "OriginalJapanese";

    // Supported voice languages.
    public static readonly string[] VoiceLanguages =
    {
        VoiceJapanese,
        VoiceChinese,
        VoiceOriginalJapanese,
    };

    /// <summary>
    /// Set ignores any name missing here, and Load reads only these keys. Each default's Variant
    /// type also picks the Sanitize rule: Bool, Int clamped to 0..100, or string.
    /// </summary>
    static readonly Dictionary<string, Variant> Defaults = new()
    {
        { MusicVolumeKey, 100 },
        { SFXVolumeKey, 100 },
        { VoiceVolumeKey, 100 },
        { FullscreenKey, false },
        { VsyncKey, true },
        { OnscreenInputsKey, true },
        { VibrationKey, true },
        { VoiceLanguageKey, VoiceJapanese },
        { ShowLoadingScreenKey, true },
        { ShowBloodKey, true },
        { MenuMusicKey, "Original (Houkai Gakuen)" },
        { LanguageKey, "EN" },
    };

    /// <summary>
    /// After Load this holds one sanitized entry per default key, and Set only adds known keys, so
    /// Get's default fallback matters only for unknown names.
    /// </summary>
    static readonly Dictionary<string, Variant> Values = new();
    /// <summary>
    /// Load sets this first, so EnsureLoaded triggers at most one implicit load. An explicit Load
    /// still reloads from the file.
    /// </summary>
    static bool _loaded;

    /// <summary>
    /// Raised only by Set, and only after a changed value is stored, applied and optionally saved.
    /// Load never raises it.
    /// </summary>
    public static event Action<string, Variant> Changed;

    // ---- Convenience accessors --------------------------------------------
    public static int MusicVolume => GetInt(MusicVolumeKey);
    public static int SFXVolume => GetInt(SFXVolumeKey);
    public static int VoiceVolume => GetInt(VoiceVolumeKey);
    public static bool Fullscreen => GetBool(FullscreenKey);
    public static bool Vsync => GetBool(VsyncKey);
    public static bool OnscreenInputs => GetBool(OnscreenInputsKey);
    public static bool Vibration => GetBool(VibrationKey);
    public static string VoiceLanguage => Get(VoiceLanguageKey).AsString();
    public static bool ShowLoadingScreen => GetBool(ShowLoadingScreenKey);
    public static bool ShowBlood => GetBool(ShowBloodKey);
    public static string Language => Get(LanguageKey).AsString();

    /// <summary>
    /// The voice language as the CV_* state the voice layer (AudioData) uses.
    /// </summary>
    public static int CVState
    {
        get
        {
            // Values not matched here fall back to Japanese, but Sanitize already limits stored
            // values to VoiceLanguages.
            return VoiceLanguage switch
            {
                VoiceChinese => AudioGeneralLogic.CV_CHINESE,
                VoiceOriginalJapanese => AudioGeneralLogic.CV_ORGINAL_JAPANESE,
                _ => AudioGeneralLogic.CV_JAPANESE,
            };
        }
    }

    /// <summary>
    /// Voice language name for an AudioData CV_* state.
    /// </summary>
    public static string VoiceLanguageForCVState(int state)
    {
        // Inverse of CVState; any unrecognised state maps to Japanese.
        if (state == AudioGeneralLogic.CV_CHINESE) return VoiceChinese;
        if (state == AudioGeneralLogic.CV_ORGINAL_JAPANESE) return VoiceOriginalJapanese;
        return VoiceJapanese;
    }

    /// <summary>
    /// Checks the defaults table only and does not trigger a load.
    /// </summary>
    public static bool Has(string name) => Defaults.ContainsKey(name);

    public static Variant Get(string name)
    {
        EnsureLoaded();
        if (Values.TryGetValue(name, out var value)) return value;
        // An unknown name yields a default Variant rather than throwing.
        return Defaults.TryGetValue(name, out var defaultValue) ? defaultValue : default;
    }

    public static Variant GetDefault(string name)
    {
        return Defaults.TryGetValue(name, out var defaultValue) ? defaultValue : default;
    }

    static int GetInt(string name) => Get(name).AsInt32();
    static bool GetBool(string name) => Get(name).AsBool();

    /// <summary>
    /// Sets an option, coerces it to its known type, applies its side effect and
    /// (by default) persists it.
    /// </summary>
    public static void Set(string name, Variant value, bool save = true)
    {
        EnsureLoaded();
        // Unknown names are silently ignored: nothing is stored, saved or signalled.
        if (!Defaults.TryGetValue(name, out var def)) return;

        value = Sanitize(name, value, def);
        // An unchanged value returns early, so it causes no Apply, no save and no Changed event.
        if (Values.TryGetValue(name, out var current) && Same(current, value)) return;

        Values[name] = value;
        // Apply reads the value back through the accessors, so it must be stored before this call.
        Apply(name);
        if (save) Save();
        Changed?.Invoke(name, value);
    }

    /// <summary>
    /// Compares type plus text form, so an Int 1 and a Float 1.0 count as different.
    /// </summary>
    static bool Same(Variant a, Variant b) => a.VariantType == b.VariantType && a.ToString() == b.ToString();

    // Keeps a stored value within domain rules so a hand-edited file can't leave
    // the game in an odd state.
    static Variant Sanitize(string name, Variant value, Variant def)
    {
        switch (def.VariantType)
        {
            case Variant.Type.Bool:
                // Only a real Bool is accepted; an Int 1 or the string "true" falls back to the
                // default.
                return value.VariantType == Variant.Type.Bool ? value : def;

            case Variant.Type.Int:
                if (value.VariantType != Variant.Type.Int && value.VariantType != Variant.Type.Float) return def;
                // Floats are rounded and every Int option is clamped, e.g. 72.6 becomes 73, 150
                // becomes 100 and -5 becomes 0.
                return Mathf.Clamp((int)System.Math.Round(value.AsDouble()), 0, 100);

            default:
                string text = value.AsString();
                // The voice language must be one of the three VoiceLanguages entries, otherwise
                // the default is used.
                if (name == VoiceLanguageKey && Array.IndexOf(VoiceLanguages, text) < 0) return def;
                if (name == LanguageKey)
                {
                    // Stores whatever FindLanguage returns for the text, or the default when it
                    // returns null.
                    var language = LocalizationGeneralLogicData.FindLanguage(text);
                    return language ?? def;
                }
                // Other string options, such as the menu music, are stored as given.
                return text;
        }
    }

    /// <summary>
    /// Loads the options file over the defaults. Values are restored quietly:
    /// no save, no change signal.
    /// </summary>
    public static void Load()
    {
        _loaded = true;
        Values.Clear();

        var cfg = new ConfigFile();
        // Any error, such as no file yet, makes every key below take its default.
        var err = cfg.Load(FilePath);

        foreach (var (name, def) in Defaults)
        {
            // Keys absent from the file take the default. Extra keys in the file are ignored
            // because only Defaults is iterated.
            Variant value = (err == Error.Ok && cfg.HasSectionKey(Section, name))
                ? cfg.GetValue(Section, name)
                : def;
            // Sanitizing here reverts bad hand edits. Nothing is applied, which is why ApplyAll
            // exists.
            Values[name] = Sanitize(name, value, def);
        }

        if (err == Error.Ok) GD.Print("Options: loaded " + ProjectSettings.GlobalizePath(FilePath));
    }

    /// <summary>
    /// Writes the current values to the options file.
    /// </summary>
    public static void Save()
    {
        EnsureLoaded();
        var cfg = new ConfigFile();
        // A fresh ConfigFile is filled from Values, so the file is rewritten whole and keys not in
        // Values are dropped.
        foreach (var (name, value) in Values)
        {
            cfg.SetValue(Section, name, value);
        }

        var err = cfg.Save(FilePath);
        // A failed save is only logged; in-memory values stay as they are.
        if (err != Error.Ok) GD.PushError($"Options: could not save {FilePath} ({err})");
    }

    public static void EnsureLoaded()
    {
        if (!_loaded) Load();
    }

    // Applies every option, to be called once subsystems are up.
    public static void ApplyAll()
    {
        EnsureLoaded();
        foreach (var name in Defaults.Keys)
        {
            Apply(name);
        }
    }

    static void Apply(string name)
    {
        switch (name)
        {
            case MusicVolumeKey:
                // Apply reads the current value back through the accessor rather than taking it as
                // an argument.
                SetBusVolume("Music", MusicVolume);
                break;
            case SFXVolumeKey:
                // One SFX volume drives three buses.
                SetBusVolume("SFX", SFXVolume);
                SetBusVolume("SFXPanLeft", SFXVolume);
                SetBusVolume("SFXPanRight", SFXVolume);
                break;
            case VoiceVolumeKey:
                SetBusVolume("Voice", VoiceVolume);
                break;

            case FullscreenKey:
                // On non-desktop targets the fullscreen option is stored but never applied.
                if (!IsDesktop()) break;
                var mode = DisplayServer.WindowGetMode();
                bool isFullscreen = mode == DisplayServer.WindowMode.Fullscreen ||
                                    mode == DisplayServer.WindowMode.ExclusiveFullscreen;
                // The mode only changes when it disagrees, so a window already in plain Fullscreen
                // is left alone. Switching on always picks ExclusiveFullscreen.
                if (isFullscreen != Fullscreen)
                    DisplayServer.WindowSetMode(Fullscreen
                        ? DisplayServer.WindowMode.ExclusiveFullscreen
                        : DisplayServer.WindowMode.Windowed);
                break;

            case VsyncKey:
                // Turning vsync off is honoured only on desktop; every other target is forced to
                // Enabled.
                if (IsDesktop())
                    DisplayServer.WindowSetVsyncMode(Vsync
                        ? DisplayServer.VSyncMode.Enabled
                        : DisplayServer.VSyncMode.Disabled);
                else
                    DisplayServer.WindowSetVsyncMode(DisplayServer.VSyncMode.Enabled);
                break;

            case LanguageKey:
                LocalizationGeneralLogicData.SetLanguage(Language);
                break;

            case VoiceLanguageKey:
                AudioData.SetCVState(CVState);
                break;
        }
    }

    static void SetBusVolume(string bus, int volume)
    {
        int idx = AudioServer.GetBusIndex(bus);
        // A bus missing from the layout is skipped.
        if (idx < 0) return;
        if (volume <= 0)
        {
            AudioServer.SetBusMute(idx, true);
        }
        else
        {
            // Maps volume linearly, e.g. 100 gives 0 dB, 50 gives -15 dB and 1 gives -29.7 dB.
            // Volume 0 mutes instead and leaves the previous dB level untouched.
            AudioServer.SetBusVolumeDb(idx, volume * 0.3f - 30f);
            AudioServer.SetBusMute(idx, false);
        }
    }

    public static bool IsDesktop()
    {
        // A headless display server counts as non-desktop whatever the OS.
        if (DisplayServer.GetName() == "headless") return false;
        var os = OS.GetName();
        return os is "Windows" or "macOS" or "Linux" or "FreeBSD" or "NetBSD" or "OpenBSD" or "BSD";
    }
}
