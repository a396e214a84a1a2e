// Stand-in for the Unity engine: NavMeshAgent. The whole ground is walkable: an enabled agent is on the
// mesh, its path is the straight line to the destination, and it moves along it at its speed each frame,
// turning to face its way, until it is within the stopping distance.
namespace UnityEngine.AI
{
    public partial class NavMeshAgent : Behaviour
    {
        Vector3 _destination;
        bool _hasPath;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public int areaMask { get; set; } = -1;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }

        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return _hasPath; } }
        public bool isPathStale { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public Vector3 destination { get { return _hasPath ? _destination : transform.position; } set { SetDestination(value); } }
        public float remainingDistance { get { return _hasPath ? Vector3.Distance(transform.position, _destination) : 0f; } }
        public NavMeshPath path
        {
            get { return new NavMeshPath { corners = _hasPath ? new[] { transform.position, _destination } : new Vector3[0] }; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            _destination = target;
            _hasPath = true;
            return true;
        }
        public void ResetPath() { _hasPath = false; }

        void OnDisable() { _hasPath = false; }

        void Update()
        {
            if (!_hasPath || isStopped) return;
            Vector3 to = _destination - transform.position;
            float dist = to.magnitude;
            if (dist <= stoppingDistance) return;
            // The agent moves at full speed at once, ignoring acceleration, and halts exactly at
            // the stopping distance. Unity's agent speeds up by acceleration and brakes as it
            // arrives.
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            Vector3 dir = to / dist;
            if (updatePosition) transform.position += dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            // The agent faces its way in one step, whereas Unity turns it at angularSpeed degrees
            // per second.
            if (updateRotation && flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
