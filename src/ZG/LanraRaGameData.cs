/*
 * Keeps string key-value pairs in one in-memory dictionary and persists them as a single JSON
 * object stored under one PlayerPrefs key. The shared instance from GetInstance loads that JSON
 * once, on first use. After that, every Set and Remove changes only memory until Serialize writes
 * the whole dictionary back and saves. Ints and floats are stored as invariant-culture text and
 * parsed on read, giving 0 for missing or unparseable values. PlayerPrefsX builds arrays and bools
 * on the shared instance, so its writes also need a later Serialize.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Globalization;

namespace ZG
{
    /// <summary>
    /// 统一的数据访问接口（替代原有的 PlayerPrefs 访问）
    /// 所有键值存储在一个 JSON 数据集中
    /// </summary>
    public class LanraRaGameData
    {
        /// <summary>
        /// This field is public and writable, and it is read both when the shared instance is
        /// created and on every Serialize. Changing it after loading therefore saves to a different
        /// key than the one that was read.
        /// </summary>
        public static string PLAYERPREFS_KEY = "MGD";
        private static LanraRaGameData _instance;
        private readonly Dictionary<string, string> _data = new Dictionary<string, string>();

        /// <summary>
        /// An independent instance starts empty and never reads PlayerPrefs. It can be filled
        /// through DeserializeFromString and read out with SerializeToString without touching the
        /// shared data.
        /// </summary>
        private LanraRaGameData(bool independent)
        {
            if (!independent && PlayerPrefs.HasKey(PLAYERPREFS_KEY))
            {
                DeserializeFromString(PlayerPrefs.GetString(PLAYERPREFS_KEY, ""));
            }
        }

        public static LanraRaGameData GetInstance()
        {
            // The instance is created on the first call only; later calls return the same object
            // and never reload.
            return _instance ??= new LanraRaGameData(false);
        }

        public static LanraRaGameData CreateIndepedentOne()
        {
            return new LanraRaGameData(true);
        }

        public bool HasKey(string key) => _data.ContainsKey(key);
        public void RemoveKey(string key) => _data.Remove(key);

        public int GetInt(string key)
        {
            // NumberStyles.Integer makes a stored "1.5" or "abc" read as 0, the same as a missing
            // key.
            return _data.TryGetValue(key, out var jsonStrVal) && int.TryParse(jsonStrVal, NumberStyles.Integer, CultureInfo.InvariantCulture, out var jsonVal) ? jsonVal : 0;
        }

        public void SetInt(string key, int value)
        {
            _data[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public float GetFloat(string key)
        {
            return _data.TryGetValue(key, out var jsonStrVal) && float.TryParse(jsonStrVal, NumberStyles.Float, CultureInfo.InvariantCulture, out var jsonVal) ? jsonVal : 0f;
        }

        public void SetFloat(string key, float value)
        {
            // "R" writes enough digits to parse back to the same float, so 0.1f is stored as
            // "0.1".
            _data[key] = value.ToString("R", CultureInfo.InvariantCulture); // round-trip
        }

        public string GetString(string key)
        {
            return _data.TryGetValue(key, out var jsonStrVal) ? jsonStrVal : string.Empty;
        }

        public void SetString(string key, string value)
        {
            // A null value is stored as the empty string, so HasKey then reports true while
            // GetString returns what a missing key would.
            _data[key] = value ?? string.Empty;
        }

        /// <summary>
        /// 将全部键值序列化为 JSON 字符串
        /// </summary>
        public string SerializeToString()
        {
            return JsonSerializer.Serialize(_data);
        }

        public void Serialize()
        {
            PlayerPrefs.SetString(PLAYERPREFS_KEY, SerializeToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 反序列化 JSON 并恢复数据
        /// </summary>
        public void DeserializeFromString(string s)
        {
            // Clearing first means empty input, JSON null or failed parsing all leave the instance
            // empty. Deserialize throws before the copy loop, so no partial content is kept.
            // Non-string values such as {"a":1} raise JsonException and also end empty.
            _data.Clear();
            if (string.IsNullOrEmpty(s)) return;
            try
            {
                var dic = JsonSerializer.Deserialize<Dictionary<string, string>>(s);
                if (dic == null) return;
                foreach (var kv in dic)
                    _data[kv.Key] = kv.Value;
            }
            catch (JsonException)
            {
            }
        }

        public void ResetData() => _data.Clear();
    }

    // -------------------------------------------------------------------------
    //  保留原有的静态辅助类 PlayerPrefsX，
    //  使旧代码调用无需修改，但底层存储已变成 LanraRaGameData 单例
    // -------------------------------------------------------------------------
    public static class PlayerPrefsX
    {
        // int[]  ↔  逗号分隔字符串
        public static bool SetIntArray(string key, int[] array)
        {
            // The numbers are joined by commas, so {3,0,7} becomes "3,0,7". An empty array stores
            // "", which GetIntArray reads back as an empty array.
            LanraRaGameData.GetInstance().SetString(key, string.Join(",", array));
            return true;
        }

        public static int[] GetIntArray(string key)
        {
            string s = LanraRaGameData.GetInstance().GetString(key);
            if (string.IsNullOrEmpty(s)) return Array.Empty<int>();

            string[] parts = s.Split(',');
            int[] ret = new int[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
                int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out ret[i]);
            return ret;
        }

        // defaultValue / defaultSize 版本
        public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
        {
            // The defaults apply only when the key is absent; a present but empty value still
            // returns an empty array. For example, defaultValue 5 with defaultSize 3 gives
            // {5,5,5}.
            if (LanraRaGameData.GetInstance().HasKey(key))
                return GetIntArray(key);

            var r = new int[defaultSize];
            for (int i = 0; i < defaultSize; ++i)
                r[i] = defaultValue;
            return r;
        }

        // float[]  ↔  逗号分隔
        public static bool SetFloatArray(string key, float[] array)
        {
            var parts = new string[array.Length];
            for (int i = 0; i < array.Length; ++i)
                parts[i] = array[i].ToString("R", CultureInfo.InvariantCulture);
            LanraRaGameData.GetInstance().SetString(key, string.Join(",", parts));
            return true;
        }

        public static float[] GetFloatArray(string key)
        {
            string s = LanraRaGameData.GetInstance().GetString(key);
            if (string.IsNullOrEmpty(s)) return Array.Empty<float>();

            string[] parts = s.Split(',');
            float[] ret = new float[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
                float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out ret[i]);
            return ret;
        }

        // bool  ↔  int(0/1)
        public static bool SetBool(string key, bool value)
        {
            LanraRaGameData.GetInstance().SetInt(key, value ? 1 : 0);
            return true;
        }

        public static bool GetBool(string key)
        {
            return LanraRaGameData.GetInstance().GetInt(key) == 1;
        }

        public static bool GetBool(string key, bool def)
        {
            // Only a stored 1 counts as true. def is used only when the key is absent, so a
            // present non-numeric value reads as false.
            return LanraRaGameData.GetInstance().HasKey(key) ? GetBool(key) : def;
        }
    }
}
