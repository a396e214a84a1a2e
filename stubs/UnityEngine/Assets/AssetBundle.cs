// Stand-in for the Unity engine: AssetBundle, from a file or from the app's package. A stand-in bundle file is an
// optional header (skipped by the load offset, as the game's EncryRes header is) and a JSON body: {"assets": {"<asset path>": value}}.
// A value is a prefab description (as Resources holds), a string (a TextAsset), or anything else for a
// blank placeholder of the asked type. The manifest bundle holds {"AssetBundleManifest": {"bundles": {name: [deps]}}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_loaded = new Dictionary<string, AssetBundle>();
        static AssetBundle() { Player.ResetHooks += () => s_loaded.Clear(); }

        readonly string _path;
        readonly Dictionary<string, string> _assets = new Dictionary<string, string>();   // lower-cased path -> JSON of the value
        readonly Dictionary<string, WeakReference<Object>> _live = new Dictionary<string, WeakReference<Object>>();

        AssetBundle(string path) { _path = path; }

        public static AssetBundle[] GetAllLoadedAssetBundles() { return s_loaded.Values.ToArray(); }

        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0, 0); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0); }
        /// <summary>
        /// The crc is ignored, so no checksum is ever checked. Unity, given a nonzero crc, compares
        /// it with the bundle's and fails the load on a mismatch.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            string full = Path.GetFullPath(path);
            if (s_loaded.ContainsKey(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            byte[] bytes = AppPackage.Read(path) ?? (File.Exists(full) ? File.ReadAllBytes(full) : null);
            if (bytes == null)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = new AssetBundle(full) { name = Path.GetFileName(path) };
            try
            {
                using (var doc = JsonDocument.Parse(new ReadOnlyMemory<byte>(bytes, (int)offset, bytes.Length - (int)offset)))
                    foreach (var p in doc.RootElement.GetProperty("assets").EnumerateObject())
                        bundle._assets[p.Name.ToLowerInvariant()] = p.Value.GetRawText();
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is ArgumentException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + path + "'.");
                return null;
            }
            s_loaded[full] = bundle;
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return LoadFromFileAsync(path, 0, 0); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return LoadFromFileAsync(path, crc, 0); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset)
        {
            return new AssetBundleCreateRequest(() => LoadFromFile(path, crc, offset));
        }

        /// <summary>An asset is found by its full path or by its file name, with or without the extension, in any case.</summary>
        string Key(string name)
        {
            string n = name.ToLowerInvariant();
            if (_assets.ContainsKey(n)) return n;
            return _assets.Keys.FirstOrDefault(k => Path.GetFileName(k) == n || Path.GetFileNameWithoutExtension(k) == n);
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type)
        {
            if (_destroyed) throw new InvalidOperationException("The AssetBundle has been unloaded.");
            string key = Key(name);
            if (key == null) return null;
            string liveKey = key + "|" + type.FullName;
            if (_live.TryGetValue(liveKey, out var weak) && weak.TryGetTarget(out var live) && IsAlive(live)) return live;
            Object asset = Build(key, _assets[key], type);
            if (asset != null) _live[liveKey] = new WeakReference<Object>(asset);
            return asset;
        }

        static Object Build(string key, string json, Type type)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                var e = doc.RootElement;
                string stem = Path.GetFileNameWithoutExtension(key);
                if (type == typeof(AssetBundleManifest) || key == "assetbundlemanifest") return type.IsAssignableFrom(typeof(AssetBundleManifest)) ? new AssetBundleManifest(e) { name = "AssetBundleManifest" } : null;
                if (e.ValueKind == JsonValueKind.Object)
                {
                    if (!type.IsAssignableFrom(typeof(GameObject))) return null;
                    GameObject go = Prefab.Parse(json);
                    AnimatorControllerBinding.Apply(e, go);
                    return go;
                }
                if (e.ValueKind == JsonValueKind.String && type.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(Encoding.UTF8.GetBytes(e.GetString()), stem);
                return Placeholders.Create(type, stem);
            }
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest();
            request._complete = () => request._asset = LoadAsset(name, type);
            return request;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        /// <summary>Frees the bundle; with true, the assets loaded from it are destroyed as well.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (_destroyed) return;
            if (unloadAllLoadedObjects)
                foreach (var w in _live.Values) if (w.TryGetTarget(out var o) && IsAlive(o)) o.DestroyNow();
            _live.Clear();
            s_loaded.Remove(_path);
            DestroyNow();
        }
    }
}
