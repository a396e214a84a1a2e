// Stand-in for the Unity engine: AssetBundleManifest, the bundles and their direct dependencies.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public partial class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> _deps = new Dictionary<string, string[]>();

        internal AssetBundleManifest(JsonElement e)
        {
            foreach (var b in e.GetProperty("bundles").EnumerateObject())
                _deps[b.Name] = b.Value.EnumerateArray().Select(x => x.GetString()).ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            return _deps.TryGetValue(assetBundleName, out var d) ? (string[])d.Clone() : new string[0];
        }
        /// <summary>Every bundle reached through the dependencies, each once.</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            var seen = new List<string>();
            var queue = new Queue<string>(GetDirectDependencies(assetBundleName));
            while (queue.Count > 0)
            {
                string n = queue.Dequeue();
                if (seen.Contains(n)) continue;
                seen.Add(n);
                foreach (var d in GetDirectDependencies(n)) queue.Enqueue(d);
            }
            return seen.ToArray();
        }
    }
}
