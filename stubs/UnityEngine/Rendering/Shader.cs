// Stand-in for the Unity engine: Shader, known by name; every shader has a colour and a main texture, and a level of detail.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        internal static readonly string[] BaseProperties = { "_Color", "_MainTex" };
        public int maximumLOD { get; set; } = -1;

        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out var s) || !s) s_shaders[name] = s = new Shader { name = name };
            return s;
        }
    }
}
