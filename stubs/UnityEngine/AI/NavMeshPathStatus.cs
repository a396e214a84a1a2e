// Stand-in for the Unity engine: NavMeshPathStatus, the state of a computed navmesh path.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2,
    }
}
