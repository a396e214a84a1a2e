// Stand-in for the Unity engine: NavMeshAgent. There is no navigation mesh: the agent walks straight to its
// destination at its speed, one step a frame, turning to face where it walks.
namespace UnityEngine.AI
{
    public partial class NavMeshAgent : Behaviour
    {
        Vector3 _destination;
        bool _hasPath;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public int avoidancePriority { get; set; } = 50;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public Vector3 destination { get { return _destination; } set { SetDestination(value); } }
        public bool hasPath { get { return _hasPath; } }
        /// <summary>Distance left along the (straight) path; 0 with no path.</summary>
        public float remainingDistance { get { return _hasPath ? Vector3.Distance(transform.position, _destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        void Update()
        {
            if (!_hasPath) return;
            Vector3 pos = transform.position, dir = _destination - pos;
            if (dir.magnitude <= stoppingDistance + Vector3.kEpsilon) { _hasPath = false; return; }
            Vector3 next = Vector3.MoveTowards(pos, _destination, speed * Time.deltaTime);
            if (updateRotation && new Vector3(dir.x, 0f, dir.z) != Vector3.zero) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
            if (updatePosition) transform.position = next;
            if (Vector3.Distance(next, _destination) <= stoppingDistance + Vector3.kEpsilon) _hasPath = false;
        }
    }
}
