// Stand-in for the Unity engine: Material, a shader and its settings; nothing is drawn.
namespace UnityEngine
{
    public partial class Material : Object
    {
        public Shader shader { get; set; }
    }
}
