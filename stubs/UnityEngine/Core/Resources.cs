// Stand-in for the Unity engine: Resources (reads the game's Resources folder), TextAsset and prefab descriptions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes, string name) { _bytes = bytes; this.name = name; }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
        public byte[] bytes { get { return _bytes; } }
        public override string ToString() { return text; }
    }

    public static partial class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (s_cache.TryGetValue(key, out var cached) && Object.IsAlive(cached)) return cached;
            string file = FindFile(path);
            if (file == null) return null;
            Object asset = AssetFromFile(file, type);
            if (asset != null) s_cache[key] = asset;
            return asset;
        }

        static string FindFile(string path)
        {
            string root = Application.resourcesPath;
            if (root == null) return null;
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            // Unlike Unity, which takes the path without a file extension, this stub also matches
            // a path that includes one.
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem || Path.GetFileName(f) == stem).OrderBy(f => f).FirstOrDefault();
        }

        /// <summary>Builds the asset a file holds: a prefab description (.prefab) or the bytes as a TextAsset.</summary>
        public static Object AssetFromFile(string file, Type type)
        {
            byte[] bytes = File.ReadAllBytes(file);
            return AssetFromBytes(bytes, Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), type);
        }

        public static Object AssetFromBytes(byte[] bytes, string name, string extension, Type type)
        {
            if (extension == ".prefab") return type.IsAssignableFrom(typeof(GameObject)) ? Prefab.Parse(Encoding.UTF8.GetString(bytes)) : null;
            if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(bytes, name);
            // For types other than TextAsset and GameObject, Unity loads the real asset; this stub
            // gives a blank placeholder from Placeholders, or null when no maker accepts the type.
            return Placeholders.Create(type, name);
        }

        /// <summary>
        /// This does nothing in this stub, while Unity unloads the asset from memory; the object
        /// also stays in the load cache.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static void ClearCache() { s_cache.Clear(); }
    }

    /// <summary>Missing art: a blank placeholder of the asked type, made by the part of the stand-in that defines it.</summary>
    public static class Placeholders
    {
        public static readonly Dictionary<Type, Func<string, Object>> Makers = new Dictionary<Type, Func<string, Object>>();
        public static Object Create(Type type, string name)
        {
            foreach (var m in Makers) if (type.IsAssignableFrom(m.Key)) { var o = m.Value(name); o.name = name; return o; }
            return null;
        }
    }

    /// <summary>
    /// A prefab is a plain JSON description: name, tag, layer, active, components (type names) and children.
    /// It holds no field values. The built object is an asset: not in the scene until instantiated.
    /// </summary>
    public static class Prefab
    {
        public static GameObject Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return Build(doc.RootElement, null);
        }

        static GameObject Build(JsonElement e, Transform parent)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("active", out var active) && !active.GetBoolean()) go.SetActive(false);
            if (e.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray())
                {
                    var t = FindType(c.GetString()) ?? throw new InvalidOperationException("prefab component type not found: " + c.GetString());
                    go.AddComponent(t);
                }
            go.transform.SetParentRaw(parent);
            if (e.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) Build(c, go.transform);
            return go;
        }

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        public static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out var t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name);
                if (t != null) break;
                try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); } catch { }
                if (t != null) break;
            }
            return s_types[name] = t;
        }
    }
}
