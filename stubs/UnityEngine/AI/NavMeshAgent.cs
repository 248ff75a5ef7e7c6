// Stand-in for the Unity engine: NavMeshAgent. A destination gives a straight path that the agent walks each frame.
using System;

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks in a straight line from where it stands to its destination at <see cref="speed"/>, stopping
    /// <see cref="stoppingDistance"/> short of it, and turns toward its motion at its angular speed. A scene
    /// script in the stand-in (so that the frame loop updates it); disabling it drops its path.
    /// </summary>
    public class NavMeshAgent : MonoBehaviour
    {
        private const float SampleStep = 0.25f;

        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_AngularSpeed = 120f;
        [SerializeField] private float m_StoppingDistance;
        [SerializeField] private int m_WalkableMask = -1;
        [NonSerialized] private bool _hasPath;
        [NonSerialized] private Vector3 _destination;
        [NonSerialized] private Vector3 _velocity;
        [NonSerialized] private bool _isStopped;
        [NonSerialized] private NavMeshPathStatus _pathStatus = NavMeshPathStatus.PathComplete;

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        public float stoppingDistance
        {
            get => m_StoppingDistance;
            set => m_StoppingDistance = value;
        }

        public int areaMask
        {
            set => m_WalkableMask = value;
        }

        public Vector3 destination
        {
            get => _destination;
            set => SetDestination(value);
        }

        public bool isStopped
        {
            get => _isStopped;
            set
            {
                _isStopped = value;
                if (value)
                {
                    _velocity = Vector3.zero;
                }
            }
        }

        public Vector3 velocity => _velocity;

        public NavMeshPathStatus pathStatus => _pathStatus;

        /// <summary>The current path: where the agent stands, then the destination; no corners without a path.</summary>
        public NavMeshPath path
        {
            get
            {
                var result = new NavMeshPath();
                if (_hasPath)
                {
                    result.corners = new[] { transform.position, _destination };
                }

                return result;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("SetDestination: the agent on " + name + " is not active");
                return false;
            }

            _destination = target;
            _hasPath = true;
            _pathStatus = NavMeshPathStatus.PathComplete;
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
            _velocity = Vector3.zero;
        }

        /// <summary>
        /// Looks along the path, up to maxDistance, for the first point whose area is not in areaMask. The hit
        /// holds the area mask of the NavMesh at that point (or at the furthest point looked at); returns
        /// whether such a point was found.
        /// </summary>
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
        {
            Vector3 start = transform.position;
            Vector3 end = _hasPath ? _destination : start;
            float length = Mathf.Min(Vector3.Distance(start, end), Mathf.Max(maxDistance, 0f));
            Vector3 direction = length > 0f ? (end - start).normalized : Vector3.zero;
            for (float travelled = 0f; ; travelled = Mathf.Min(travelled + SampleStep, length))
            {
                Vector3 point = start + direction * travelled;
                int mask = 1 << NavMesh.AreaAt(point);
                bool blocked = (mask & areaMask) == 0;
                if (blocked || travelled >= length)
                {
                    hit = new NavMeshHit { mask = mask };
                    return blocked;
                }
            }
        }

        private void OnEnable()
        {
            _isStopped = false;
        }

        private void OnDisable()
        {
            ResetPath();
        }

        private void Update()
        {
            _velocity = Vector3.zero;
            float dt = Time.deltaTime;
            if (!_hasPath || _isStopped || dt <= 0f)
            {
                return;
            }

            Vector3 position = transform.position;
            Vector3 offset = _destination - position;
            float distance = offset.magnitude;
            float step = Mathf.Min(m_Speed * dt, distance - m_StoppingDistance);
            if (step <= 0f)
            {
                return;
            }

            Vector3 motion = offset / distance * step;
            transform.position = position + motion;
            _velocity = motion / dt;

            var heading = new Vector3(motion.x, 0f, motion.z);
            if (heading != Vector3.zero)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(heading), m_AngularSpeed * dt);
            }
        }
    }
}
