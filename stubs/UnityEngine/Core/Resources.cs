// Stand-in for the Unity engine: Resources. Prefabs come from builders the start registers by path,
// text assets from src/Resources (copied to the output), and art is a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { _bytes = System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
            Object found = null;
            if (systemTypeInstance == typeof(Object) || typeof(GameObject).IsAssignableFrom(systemTypeInstance) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = Host.LoadPrefab(path);
                if (prefab != null)
                {
                    if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
                    return prefab;
                }
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                found = LoadText(path);
                if (found != null || systemTypeInstance == typeof(TextAsset)) return found;
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance.IsAbstract || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(GameObject))
                return null;
            // Any other concrete type gives a blank instance for every path, kept per type and
            // path. Unity returns null when no asset is found at the path.
            string key = systemTypeInstance.FullName + ":" + path;
            if (!s_loaded.TryGetValue(key, out found) || found == null)
            {
                found = (Object)Activator.CreateInstance(systemTypeInstance, true);
                found.name = path.Substring(path.LastIndexOf('/') + 1);
                s_loaded[key] = found;
            }
            return found;
        }

        static TextAsset LoadText(string path)
        {
            string key = "text:" + path;
            Object cached;
            if (s_loaded.TryGetValue(key, out cached) && cached != null) return (TextAsset)cached;
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(candidate) != file) continue;
                TextAsset t = new TextAsset(File.ReadAllBytes(candidate));
                t.name = file;
                s_loaded[key] = t;
                return t;
            }
            return null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Host.LiveObjects())
                foreach (T c in go.GetComponents<T>()) list.Add(c);
            return list.ToArray();
        }

        /// <summary>
        /// This body is empty. Unity frees the asset from memory, so a later load reads it again.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// The operation is already done when returned. Unity unloads over later frames, with
        /// isDone becoming true only then.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}
