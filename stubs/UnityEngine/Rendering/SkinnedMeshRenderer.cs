// Stand-in for the Unity engine: SkinnedMeshRenderer, a renderer holding its mesh and bones.
namespace UnityEngine
{
    public partial class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;
        [SerializeField] Transform[] m_Bones = new Transform[0];
        [SerializeField] Transform m_RootBone;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        public Transform[] bones { get { return m_Bones; } set { m_Bones = value ?? new Transform[0]; } }
        public Transform rootBone { get { return m_RootBone; } set { m_RootBone = value; } }
        /// <summary>A snapshot of the mesh into the given one (the stand-in does no skinning: the rest pose).</summary>
        public void BakeMesh(Mesh mesh)
        {
            mesh.Clear();
            if (m_Mesh == null) return;
            mesh.vertices = m_Mesh.vertices; mesh.normals = m_Mesh.normals; mesh.uv = m_Mesh.uv; mesh.colors = m_Mesh.colors;
            mesh.triangles = m_Mesh.triangles;
        }
    }
}
