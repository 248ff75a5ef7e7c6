// Stand-in for the Unity engine: BoxCollider, a box given by its local center and size.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        internal override Bounds ComputeBounds()
        {
            return LocalBoxToWorld(m_Center, m_Size);
        }
    }
}
