// Stand-in for the Unity engine: CapsuleCollider (upright unless direction says otherwise).
namespace UnityEngine
{
    public partial class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }
        public override Bounds bounds
        {
            get
            {
                float d = m_Radius * 2f, h = Mathf.Max(m_Height, d);
                Vector3 size = m_Direction == 0 ? new Vector3(h, d, d) : m_Direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
                // Scale is applied per axis and rotation is ignored, unlike Unity, whose world
                // bounds enclose the rotated capsule.
                return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(size, transform.lossyScale));
            }
        }
    }
}
