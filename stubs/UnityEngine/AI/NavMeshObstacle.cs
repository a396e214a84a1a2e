// Stand-in for the Unity engine: NavMeshObstacle; it holds its shape (the stand-in's agents go straight).
namespace UnityEngine.AI
{
    public partial class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Capsule;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool carving { get; set; }
    }
}
