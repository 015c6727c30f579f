// Stand-in for Unity's Resources and its asset types (UnityEngine): TextAsset read from the Resources folder beside
// the assemblies (built from src/Resources); anything else a blank asset named after its path (no asset data exists).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".csv", ".txt", ".json", ".bytes", "" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                TextAsset text = ReadText(path);
                if (text != null || type == typeof(TextAsset)) return text;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Unity returns null when no prefab exists at the path. Here any such path gives a
            // cached, empty placeholder GameObject named after the path's last segment.
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Object prefab;
                if (!cache.TryGetValue("prefab:" + path, out prefab) || !prefab)
                {
                    var g = new GameObject(name, true, null);
                    g.isPlaceholder = true;
                    g.isAsset = true;
                    cache["prefab:" + path] = prefab = g;
                }
                return typeof(Component).IsAssignableFrom(type) ? ((GameObject)prefab).GetComponent(type) : prefab;
            }
            if (type.IsAbstract) return null;
            Object asset;
            string key = type.FullName + ":" + path;
            if (!cache.TryGetValue(key, out asset) || !asset)
            {
                // Other asset types also come back as blank instances here, where Unity would
                // return null.
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                cache[key] = asset;
            }
            return asset;
        }

        static TextAsset ReadText(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in extensions)
            {
                string file = Path.Combine(dir, path + ext);
                if (!File.Exists(file)) continue;
                var t = new TextAsset(File.ReadAllText(file));
                t.data = File.ReadAllBytes(file);
                t.name = Path.GetFileName(path);
                return t;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        string content = "";
        internal byte[] data;
        public TextAsset() { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return data ?? Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
}
