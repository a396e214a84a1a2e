// Stand-in for the Unity engine: Material; it holds its main texture and draws nothing.
namespace UnityEngine
{
    public partial class Material : Object
    {
        public Texture mainTexture { get; set; }
        internal Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
    }
}
