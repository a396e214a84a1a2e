// Stand-in for the Unity engine: Resources.LoadAsync and UnloadUnusedAssets.
using System;

namespace UnityEngine
{
    public static partial class Resources
    {
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(path, type); }

        /// <summary>Drops the cached Resources assets nothing else holds; the objects go with the garbage collector.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(() => { ClearCache(); GC.Collect(); });
        }
    }
}
