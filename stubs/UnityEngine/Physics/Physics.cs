// Stand-in for the Unity engine: Physics queries against the live colliders: a ray tests a box collider turned with its transform, other colliders and the overlap queries by their world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        /// <summary>Whether queries that say UseGlobal see trigger colliders.</summary>
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>
        /// The nearest collider in the layer mask whose bounds the ray enters within maxDistance; a collider whose
        /// bounds hold the origin is not hit, as in Unity.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit hit in CastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }

            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        }

        /// <summary>Every collider the ray enters within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = CastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            // Unity leaves the order of RaycastAll's hits unset; here they come sorted nearest
            // first.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Every collider whose bounds come within radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var result = new List<Collider>();
            float sqrRadius = radius * radius;
            foreach (Collider collider in PhysicsWorld.Queryable(layerMask, queryTriggerInteraction))
            {
                // A collider counts when the sphere reaches its bounds rather than its shape, so
                // more colliders come back than in Unity, for example one whose box corner, not
                // its body, lies within radius.
                if (collider.bounds.SqrDistance(position) <= sqrRadius)
                {
                    result.Add(collider);
                }
            }

            return result.ToArray();
        }

        /// <summary>OverlapSphere into the given buffer; returns how many it holds.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Collider[] found = OverlapSphere(position, radius, layerMask, queryTriggerInteraction);
            int count = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, count);
            return count;
        }

        /// <summary>Whether any collider's bounds touch the box turned by the orientation (tested by the box around it).</summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center + orientation * -halfExtents, Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3(
                    (i & 1) == 0 ? -halfExtents.x : halfExtents.x,
                    (i & 2) == 0 ? -halfExtents.y : halfExtents.y,
                    (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
                box.Encapsulate(center + orientation * corner);
            }

            foreach (Collider collider in PhysicsWorld.Queryable(layerMask, queryTriggerInteraction))
            {
                // Both sides are boxes aligned with the world axes: a cube with half extents 0.5
                // turned 45 degrees about y spans about ±0.707 in x and z here, so it can report
                // overlaps Unity would not.
                if (collider.bounds.Intersects(box))
                {
                    return true;
                }
            }

            return false;
        }

        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            var hits = new List<RaycastHit>();
            if (direction == Vector3.zero || !(maxDistance >= 0f))
            {
                return hits;
            }

            var ray = new Ray(origin, direction);
            foreach (Collider collider in PhysicsWorld.Queryable(layerMask, queryTriggerInteraction))
            {
                if (collider is BoxCollider box)
                {
                    CastBox(box, ray, maxDistance, hits);
                    continue;
                }

                // Non-box shapes are hit where the ray enters their world bounds, so a ray through
                // the empty corner of a capsule's box hits it here, where Unity, testing the
                // capsule itself, misses.
                Bounds bounds = collider.bounds;
                if (bounds.Contains(origin) || !bounds.IntersectRay(ray, out float distance) || distance > maxDistance)
                {
                    continue;
                }

                Vector3 point = ray.GetPoint(distance);
                hits.Add(new RaycastHit(collider, point, FaceNormal(bounds, point, ray.direction), distance));
            }

            return hits;
        }

        /// <summary>A box is tested turned with its transform, in its own space, so that a turned box is hit where it stands.</summary>
        private static void CastBox(BoxCollider box, Ray ray, float maxDistance, List<RaycastHit> hits)
        {
            Transform transform = box.transform;
            var local = new Bounds(box.center, box.size);
            Vector3 localOrigin = transform.InverseTransformPoint(ray.origin);
            Vector3 localDirection = transform.InverseTransformPoint(ray.origin + ray.direction) - localOrigin;
            if (localDirection == Vector3.zero || local.Contains(localOrigin) ||
                !local.IntersectRay(new Ray(localOrigin, localDirection), out float localDistance))
            {
                return;
            }

            float distance = localDistance / localDirection.magnitude;
            if (distance > maxDistance)
            {
                return;
            }

            Vector3 localPoint = localOrigin + localDirection.normalized * localDistance;
            Vector3 normal = transform.TransformDirection(FaceNormal(local, localPoint, localDirection)).normalized;
            hits.Add(new RaycastHit(box, ray.GetPoint(distance), normal, distance));
        }

        private static Vector3 FaceNormal(Bounds bounds, Vector3 point, Vector3 direction)
        {
            Vector3 offset = point - bounds.center;
            Vector3 extents = bounds.extents;
            int axis = 0;
            float nearest = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float gap = extents[i] - Mathf.Abs(offset[i]);
                if (gap < nearest)
                {
                    nearest = gap;
                    axis = i;
                }
            }

            var normal = Vector3.zero;
            float side = offset[axis] != 0f ? offset[axis] : -direction[axis];
            normal[axis] = side >= 0f ? 1f : -1f;
            return normal;
        }
    }
}
