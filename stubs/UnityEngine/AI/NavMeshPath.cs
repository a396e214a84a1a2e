// Stand-in for the Unity engine: NavMeshPath, the corners of a path.
namespace UnityEngine.AI
{
    public sealed partial class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; }
        public void ClearCorners() { corners = new Vector3[0]; }
    }
}
