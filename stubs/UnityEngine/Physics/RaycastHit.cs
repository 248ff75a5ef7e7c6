// Stand-in for the Unity engine: RaycastHit, what a ray query struck.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider m_Collider;
        private Vector3 m_Point;
        /// <summary>
        /// Unity's RaycastHit exposes this as normal, but this stub stores it with no getter.
        /// </summary>
        private Vector3 m_Normal;
        private float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        public Collider collider => m_Collider;

        public Vector3 point => m_Point;

        public float distance => m_Distance;

        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;

        /// <summary>The hit Rigidbody's transform, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null)
                {
                    return body.transform;
                }

                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }
}
