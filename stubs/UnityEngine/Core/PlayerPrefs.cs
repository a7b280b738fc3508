// Stand-in for the Unity engine: PlayerPrefs, kept in a file in the data folder so a second run sees the first.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_store;
        static string s_file;
        static bool s_dirty;

        static Store Data
        {
            get
            {
                if (s_store == null)
                {
                    s_file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    s_store = File.Exists(s_file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_file)) : new Store();
                }
                return s_store;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Data.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }

        /// <summary>
        /// Each Set marks the store dirty, and Flush writes it at the end of the frame. Unity
        /// writes to disk only on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; s_dirty = true; }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; s_dirty = true; }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value ?? string.Empty; s_dirty = true; }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static void DeleteAll() { s_store = new Store(); s_dirty = true; }
        public static void Save() { s_dirty = true; Flush(); }

        static void Remove(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); }

        /// <summary>Writes the file when something changed (the Host calls it at the end of each frame).</summary>
        internal static void Flush()
        {
            if (!s_dirty || s_store == null) return;
            s_dirty = false;
            File.WriteAllText(s_file, JsonSerializer.Serialize(s_store, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Forgets what is in memory, so the next read loads the data folder's file.</summary>
        internal static void Reload() { Flush(); s_store = null; s_dirty = false; }
    }
}
