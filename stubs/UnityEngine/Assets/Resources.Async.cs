// Stand-in for the Unity engine: Resources.UnloadUnusedAssets.
using System;

namespace UnityEngine
{
    public static partial class Resources
    {
        /// <summary>Drops the cached Resources assets nothing else holds; the objects go with the garbage collector.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(() => { ClearCache(); GC.Collect(); });
        }
    }
}
