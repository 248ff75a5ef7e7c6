// Stand-in for the Unity engine: MeshCollider. Meshes are blank placeholders here, so its shape is the unit cube its transform scales.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        internal override Bounds ComputeBounds()
        {
            return LocalBoxToWorld(Vector3.zero, Vector3.one);
        }
    }
}
