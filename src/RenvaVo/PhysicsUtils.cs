using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// Physics queries into a shared buffer, so frequent checks allocate nothing. The buffer is reused by
    /// the next call.
    /// </summary>
    public static class PhysicsUtils
    {
        private static readonly Collider[] s_Colliders = new Collider[128];

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, out Collider[] colliders, LayerMask mask,
            QueryTriggerInteraction triggerInteraction)
        {
            colliders = s_Colliders;
            return Physics.OverlapSphereNonAlloc(position, radius, s_Colliders, mask, triggerInteraction);
        }
    }
}
