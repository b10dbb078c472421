/*
 * Md5 turns a string into the lowercase hexadecimal MD5 digest of its UTF-8 bytes. The other
 * static methods pass each call straight to PlayerPrefs with the same key and value, and add only
 * default values to the getters. No state is kept here, so the getters return whatever PlayerPrefs
 * holds.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
namespace ZG
{
    /// <summary>
    /// 关键数据存储类，直接委托给 PlayerPrefs，并提供 MD5 十六进制摘要工具方法
    /// </summary>
    public static class EncryptedPlayerPrefs
    {
        public static void SetEncryptionMethod(int ver)
        {
            // 当前版本无需处理，此方法保留用于兼容性
        }

        /// <summary>
        /// A null input is hashed as the empty string. MD5 always yields 16 bytes, and "x2" writes
        /// each byte as two hex digits (10 becomes "0a"), so the result is always 32 characters
        /// long.
        /// </summary>
        public static string Md5(string s)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s ?? string.Empty);
            byte[] hashBytes = MD5.HashData(bytes);

            // 转换为小写十六进制字符串（仅0-9, a-f）
            StringBuilder sb = new();
            foreach (byte b in hashBytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString().PadLeft(32, '0');
        }

        // 包装方法 - 直接使用 PlayerPrefs，无需加密
        public static void SetInt(string key, int v)
        {
            // These wrappers write directly to PlayerPrefs under their own keys, outside the JSON
            // store, so LanraRaGameData.ResetData does not touch them.
            PlayerPrefs.SetInt(key, v);
        }

        public static void SetFloat(string key, float v)
        {
            PlayerPrefs.SetFloat(key, v);
        }

        public static void SetString(string key, string v)
        {
            PlayerPrefs.SetString(key, v);
        }

        /// <summary>
        /// A missing key reads as 0 here; the one-argument float and string getters below return
        /// 0.0f and the empty string.
        /// </summary>
        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key, 0);
        }

        public static int GetInt(string key, int d)
        {
            return PlayerPrefs.GetInt(key, d);
        }

        public static float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key, 0.0f);
        }

        public static float GetFloat(string key, float d)
        {
            return PlayerPrefs.GetFloat(key, d);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public static string GetString(string key, string d)
        {
            return PlayerPrefs.GetString(key, d);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// LanraRaGameData.Serialize makes this same PlayerPrefs.Save call after writing its own
        /// key.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }

}
