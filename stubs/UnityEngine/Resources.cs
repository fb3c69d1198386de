// Stand-in for UnityEngine.Resources and TextAsset (engine stand-in, see README). A path that names a
// data file under the Resources folder (src/Resources, copied beside the program) comes back as a
// TextAsset; any other path is art that is not here (prefabs, effects, sounds, textures) and comes back
// as a blank placeholder: a prefab GameObject that gives whatever is asked of it once instantiated (see
// GameObject), or a blank AudioClip or Texture2D when one of those is asked for by type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset(string text) { m_bytes = System.Text.Encoding.UTF8.GetBytes(text); }

        internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }

        public string text
        {
            get
            {
                string s = System.Text.Encoding.UTF8.GetString(m_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static string s_folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        internal static void SetFolder(string folder)
        {
            s_folder = folder;
            s_cache.Clear();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (s_cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object asset = LoadData(path);
            if (asset == null)
            {
                string name = Path.GetFileName(path);
                if (systemTypeInstance == typeof(AudioClip)) asset = new AudioClip { name = name };
                else if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) asset = new Texture2D(2, 2) { name = name };
                else if (systemTypeInstance.IsAssignableFrom(typeof(GameObject))) asset = new GameObject(name, true);
            }
            if (asset != null) s_cache[key] = asset;
            return asset;
        }

        static TextAsset LoadData(string path)
        {
            string file = Path.Combine(s_folder, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir)) return null;
            foreach (string candidate in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                if (Path.GetFileNameWithoutExtension(candidate) == Path.GetFileName(file))
                    return new TextAsset(Path.GetFileName(file), File.ReadAllBytes(candidate));
            return null;
        }
    }
}
