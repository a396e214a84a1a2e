// Stand-in for the Unity engine: BoxCollider, a box in the object's local space.
namespace UnityEngine
{
    public partial class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return WorldBox(m_Center, m_Size); } }
    }
}
