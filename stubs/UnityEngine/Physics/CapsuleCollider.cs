// Stand-in for the Unity engine: CapsuleCollider, tested by the box around it.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center
        {
            set => m_Center = value;
        }

        internal override Bounds ComputeBounds()
        {
            float diameter = 2f * Mathf.Abs(m_Radius);
            Vector3 size = Vector3.one * diameter;
            // Turned, this box exceeds Unity's bounds, which fit the capsule itself.
            size[Mathf.Clamp(m_Direction, 0, 2)] = Mathf.Max(Mathf.Abs(m_Height), diameter);
            return LocalBoxToWorld(m_Center, size);
        }
    }
}
