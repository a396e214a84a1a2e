// Stand-in for the Unity engine: NavMeshObstacleShape.
namespace UnityEngine.AI
{
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }
}
