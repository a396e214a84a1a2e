// Stand-in for the Unity engine: Shader, holding its level of detail; nothing is drawn.
namespace UnityEngine
{
    public partial class Shader : Object
    {
        public int maximumLOD { get; set; } = -1;
    }
}
