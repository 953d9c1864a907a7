using System.IO;
using LorviRa.Development;
using UnityEngine;

namespace TelreTro
{
    /// <summary>
    /// The game's key/value store over PlayerPrefs. Writes are mirrored to the persistent data
    /// backuper (which ignores them unless enabled). Blobs are files in the persistent data
    /// folder, named by their key.
    /// </summary>
    public static class PlayerPrefsEx
    {
        public static int GetInt(string key, int def = 0)
        {
            return PlayerPrefs.GetInt(key, def);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PersistentDataBackuper.Instance().SetInt(key, value);
        }

        /// <summary>
        /// Returns null when the key is missing.
        /// </summary>
        public static string GetString(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
        }

        public static string GetString(string key, string def)
        {
            return PlayerPrefs.GetString(key, def);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PersistentDataBackuper.Instance().SetString(key, value);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void SaveData(string key, byte[] data)
        {
            var path = DataPath(key);
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllBytes(path, data);
        }

        /// <summary>
        /// Returns null when nothing was saved under the key.
        /// </summary>
        public static byte[] LoadData(string key)
        {
            var path = DataPath(key);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        // PersistentDataBackuper shares a snapshot from this same path.
        private static string DataPath(string key)
        {
            return Path.Combine(Application.persistentDataPath, key);
        }
    }
}
