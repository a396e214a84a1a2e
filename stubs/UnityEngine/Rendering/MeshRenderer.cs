// Stand-in for the Unity engine: MeshRenderer, the renderer of a mesh (holds data, draws nothing).
namespace UnityEngine
{
    public partial class MeshRenderer : Renderer { }
}
