// Stand-in for Unity's UnityEngine.PlayerPrefs (not Unity's code): kept in memory and written to <Host.DataFolder>/playerprefs.json on every change and on Save.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath => Path.Combine(Host.DataFolder, "playerprefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        {
                            var entry = (JObject)p.Value;
                            if (entry["int"] != null)
                                values[p.Name] = (int)entry["int"];
                            else
                                values[p.Name] = (string)entry["string"] ?? "";
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            var json = new JObject();
            foreach (KeyValuePair<string, object> p in Values)
                json[p.Key] = new JObject { [p.Value is int ? "int" : "string"] = JToken.FromObject(p.Value) };
            Directory.CreateDirectory(Host.DataFolder);
            string temp = FilePath + ".tmp";
            File.WriteAllText(temp, json.ToString());
            File.Move(temp, FilePath, true);
        }

        internal static void Unload()
        {
            values = null;
        }

        private static void Set(string key, object value)
        {
            if (Values.TryGetValue(key, out object old) && Equals(old, value))
                return;
            Values[key] = value;
            Save();
        }
    }
}
