// Stand-in for the Unity engine: SphereCollider, a ball given by its local center and radius.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            set => m_Radius = value;
        }

        internal override Bounds ComputeBounds()
        {
            float r = Mathf.Abs(m_Radius) * MaxScale();
            return new Bounds(transform.TransformPoint(m_Center), Vector3.one * (2f * r));
        }
    }
}
