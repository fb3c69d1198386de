// Stand-in for UnityEngine.PlayerPrefs (engine stand-in, see README): typed key-value settings kept in
// memory and written to prefs.json in the folder the host or test chose (Engine.PrefsFolder) on Save
// and on quit. With no folder chosen they stay in memory only.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        internal static string s_folder;
        static Store s_store;

        static Store store
        {
            get
            {
                if (s_store == null)
                {
                    string file = FilePath;
                    // Prefs come from prefs.json only when a folder has been chosen, and are read
                    // once per folder; with no folder nothing outlives the process, unlike Unity,
                    // which always keeps them in platform storage.
                    s_store = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return s_store;
            }
        }

        static string FilePath { get { return s_folder == null ? null : Path.Combine(s_folder, "prefs.json"); } }

        internal static void SetFolder(string folder)
        {
            s_folder = folder;
            s_store = null;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return store.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return store.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }

        public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key); }

        public static void DeleteKey(string key) { Remove(key); }

        public static void DeleteAll() { s_store = new Store(); }

        static void Remove(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }

        public static void Save()
        {
            string file = FilePath;
            if (file == null || s_store == null) return;
            Directory.CreateDirectory(s_folder);
            string temp = file + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(s_store));
            File.Move(temp, file, true);
        }
    }
}
