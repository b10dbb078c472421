/*
 * Stores Unity-style preferences in a Godot ConfigFile under the single section "prefs". The file
 * is loaded lazily on first access, from a path fixed when the class initialises. Setters and
 * deletes change only the in-memory config, and nothing reaches disk until Save.
 */
using Godot;
using System;
using System.Text.RegularExpressions;

namespace ZG
{
    public static class PlayerPrefs
    {
        private static readonly string Path = ProfilePath();

        // --profile= on the command line gives each instance its own save file,
        // so several instances can run at once without sharing a save.
        // Must come after the `--` separator. No arg = shared save.
        private static string ProfilePath()
        {
            foreach (var a in OS.GetCmdlineUserArgs())
            {
                if (a.StartsWith("--profile="))
                {
                    var id = a.Substring("--profile=".Length);
                    // The id must be 1 to 32 letters, digits, underscores or hyphens; an argument
                    // that fails is skipped, so --profile=a/b alone falls back to the shared file.
                    if (Regex.IsMatch(id, @"^[A-Za-z0-9_-]{1,32}$"))
                        return $"user://playerprefs_{id}.cfg";
                }
            }
            return "user://playerprefs.cfg";
        }

        private static ConfigFile _cfg;
        private static ConfigFile Cfg
        {
            get
            {
                // The result of Load is not checked, so a missing file leaves an empty config.
                if (_cfg == null) { _cfg = new ConfigFile(); _cfg.Load(Path); }
                return _cfg;
            }
        }

        public static bool HasKey(string key) => Cfg.HasSectionKey("prefs", key);
        public static void DeleteKey(string key) { if (HasKey(key)) Cfg.EraseSectionKey("prefs", key); }
        /// <summary>
        /// Replaces only the in-memory config; the old keys stay on disk until Save overwrites the
        /// file.
        /// </summary>
        public static void DeleteAll() => _cfg = new ConfigFile();
        public static int GetInt(string key, int def = 0) => HasKey(key) ? (int)Cfg.GetValue("prefs", key) : def;
        public static float GetFloat(string key, float def = 0) => HasKey(key) ? (float)Cfg.GetValue("prefs", key) : def;
        public static string GetString(string key, string def = "") => HasKey(key) ? (string)Cfg.GetValue("prefs", key) : def;
        public static void SetInt(string key, int v) => Cfg.SetValue("prefs", key, v);
        public static void SetFloat(string key, float v) => Cfg.SetValue("prefs", key, v);
        public static void SetString(string key, string v) => Cfg.SetValue("prefs", key, v);
        public static void Save() => Cfg.Save(Path);
    }
}
