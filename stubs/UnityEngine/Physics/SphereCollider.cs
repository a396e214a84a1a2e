// Stand-in for the Unity engine: SphereCollider.
namespace UnityEngine
{
    public partial class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public override Bounds bounds
        {
            // Scaled per axis here, unlike Unity, which keeps a sphere by using the largest scale.
            get { float d = m_Radius * 2f; return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(new Vector3(d, d, d), transform.lossyScale)); }
        }
    }
}
