// Stand-in for the Unity engine: Collider, the base of the shapes that queries and triggers test by their world bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public Collider()
        {
            PhysicsWorld.Register(this);
        }

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        /// <summary>The world-space box around the shape, from its transform's position, rotation and scale.</summary>
        public Bounds bounds => gameObject != null ? ComputeBounds() : new Bounds();

        public Rigidbody attachedRigidbody => gameObject != null ? GetComponentInParent<Rigidbody>(true) : null;

        internal bool IsLive => this && m_Enabled && gameObject != null && gameObject.activeInHierarchy;

        /// <summary>Whether queries and trigger overlaps see this shape at all.</summary>
        internal virtual bool IsSolid => true;

        internal virtual Bounds ComputeBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            var result = new Bounds(transform.TransformPoint(center - half), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3(
                    (i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y,
                    (i & 4) == 0 ? -half.z : half.z);
                result.Encapsulate(transform.TransformPoint(center + corner));
            }

            return result;
        }

        internal float MaxScale()
        {
            Vector3 s = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }
}
