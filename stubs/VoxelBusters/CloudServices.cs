// Stand-in for VoxelBusters NativePlugins' CloudServices (SDK stand-in, see README): a working
// replacement for the cloud key-value store that keeps its keys in a local file, cloud.json, in the
// PlayerPrefs folder (Engine.PrefsFolder; in memory only while that is not set). Values keep their type
// (bool, long, double, string, list of strings); a key holds one value, and setting it with another
// type replaces it. Reading a missing key (or one of another type) gives false, 0, 0, null or null.
// Initialise loads the file (once per folder, so keys set and not yet synchronised stay); Synchronise
// writes it and answers KeyValueStoreDidSynchroniseEvent(true) at once. Nothing else writes to this store, so KeyValueStoreDidChangeExternallyEvent is never raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eCloudDataStoreValueChangeReason { SERVER = 0, INITIAL_SYNC = 1, QUOTA_VIOLATION = 2, STORE_ACCOUNT = 3 }

    public class CloudServices : MonoBehaviour
    {
        sealed class Store
        {
            public Dictionary<string, bool> bools { get; set; } = new Dictionary<string, bool>();
            public Dictionary<string, long> longs { get; set; } = new Dictionary<string, long>();
            public Dictionary<string, double> doubles { get; set; } = new Dictionary<string, double>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, List<string>> lists { get; set; } = new Dictionary<string, List<string>>();
        }

        public static event Action<bool> KeyValueStoreDidSynchroniseEvent;
        public static event Action<eCloudDataStoreValueChangeReason, string[]> KeyValueStoreDidChangeExternallyEvent;

        const string FileName = "cloud.json";

        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

        static Store s_store;
        static string s_storeFolder;

        static string FilePath(string folder) { return folder == null ? null : Path.Combine(folder, FileName); }

        /// <summary>The keys, loaded from the file of the current prefs folder on first use (and again when the folder changes).</summary>
        static Store store
        {
            get
            {
                string folder = Engine.PrefsFolder;
                if (s_store == null || s_storeFolder != folder) Load(folder);
                return s_store;
            }
        }

        static void Load(string folder)
        {
            s_storeFolder = folder;
            s_store = null;
            string file = FilePath(folder);
            if (file != null && File.Exists(file))
            {
                try
                {
                    s_store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), s_json);
                }
                catch (JsonException e)
                {
                    Debug.LogError("CloudServices: " + file + " is not readable (" + e.Message + "); starting empty");
                }
            }
            if (s_store == null) s_store = new Store();
        }

        public void Initialise()
        {
            Debug.Log("CloudServices.Initialise");
            if (store == null) Debug.LogError("CloudServices: no store");
        }

        public void Synchronise()
        {
            Store s = store;
            string file = FilePath(s_storeFolder);
            Debug.Log("CloudServices.Synchronise" + (file == null ? " (memory only)" : " " + file));
            if (file != null)
            {
                Directory.CreateDirectory(s_storeFolder);
                string temp = file + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(s, s_json));
                File.Move(temp, file, true);
            }
            Action<bool> handler = KeyValueStoreDidSynchroniseEvent;
            if (handler != null) handler(true);
        }

        public bool HasKey(string key)
        {
            Store s = store;
            return key != null && (s.bools.ContainsKey(key) || s.longs.ContainsKey(key) || s.doubles.ContainsKey(key) || s.strings.ContainsKey(key) || s.lists.ContainsKey(key));
        }

        public bool GetBool(string key) { return key != null && store.bools.TryGetValue(key, out bool v) && v; }

        public long GetLong(string key) { return key != null && store.longs.TryGetValue(key, out long v) ? v : 0L; }

        public double GetDouble(string key) { return key != null && store.doubles.TryGetValue(key, out double v) ? v : 0.0; }

        public string GetString(string key) { return key != null && store.strings.TryGetValue(key, out string v) ? v : null; }

        public IList GetList(string key)
        {
            return key != null && store.lists.TryGetValue(key, out List<string> v) && v != null ? new List<string>(v) : null;
        }

        public void SetBool(string key, bool value) { RemoveKey(key); store.bools[key] = value; }

        public void SetLong(string key, long value) { RemoveKey(key); store.longs[key] = value; }

        public void SetDouble(string key, double value) { RemoveKey(key); store.doubles[key] = value; }

        public void SetString(string key, string value) { RemoveKey(key); store.strings[key] = value; }

        public void SetList(string key, IList value)
        {
            RemoveKey(key);
            if (value == null)
            {
                store.lists[key] = null;
                return;
            }
            List<string> copy = new List<string>();
            foreach (object item in value) copy.Add(item == null ? null : Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture));
            store.lists[key] = copy;
        }

        public void RemoveKey(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Store s = store;
            s.bools.Remove(key);
            s.longs.Remove(key);
            s.doubles.Remove(key);
            s.strings.Remove(key);
            s.lists.Remove(key);
        }
    }
}
