// Stand-in for the Unity engine: Shader, known by name only (nothing is drawn).
namespace UnityEngine
{
    public partial class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
