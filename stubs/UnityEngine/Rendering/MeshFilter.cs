// Stand-in for the Unity engine: MeshFilter, which holds the mesh its renderer draws.
namespace UnityEngine
{
    public partial class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        /// <summary>The filter's own mesh; an empty one is made when there is none.</summary>
        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
    }
}
