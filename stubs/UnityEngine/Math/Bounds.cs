// Stand-in for the Unity engine: Bounds, a box along the world axes.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size / 2f;
        }

        public Vector3 center { get; set; }

        /// <summary>Half the size.</summary>
        public Vector3 extents { get; set; }

        /// <summary>
        /// Read-only in this stub; in Unity, size, min and max can also be set.
        /// </summary>
        public Vector3 size => extents * 2f;

        public Vector3 min => center - extents;

        public Vector3 max => center + extents;

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            center = (min + max) / 2f;
            extents = (max - min) / 2f;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public bool Intersects(Bounds other)
        {
            Vector3 gap = Abs(other.center - center) - extents - other.extents;
            return gap.x <= 0f && gap.y <= 0f && gap.z <= 0f;
        }

        /// <summary>Whether the ray meets the box ahead of its origin; distance is how far along the ray it enters (0 from inside).</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float enter = 0f;
            float leave = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float from = ray.origin[axis];
                float step = ray.direction[axis];
                float low = min[axis];
                float high = max[axis];
                if (step == 0f)
                {
                    if (from < low || from > high)
                    {
                        distance = 0f;
                        return false;
                    }

                    continue;
                }

                float a = (low - from) / step;
                float b = (high - from) / step;
                enter = Mathf.Max(enter, Mathf.Min(a, b));
                leave = Mathf.Min(leave, Mathf.Max(a, b));
            }

            distance = enter;
            return enter <= leave;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 outside = Abs(point - center) - extents;
            return outside.x <= 0f && outside.y <= 0f && outside.z <= 0f;
        }

        /// <summary>The squared distance from the point to the box; 0 inside it.</summary>
        public float SqrDistance(Vector3 point)
        {
            Vector3 outside = Vector3.Max(Abs(point - center) - extents, Vector3.zero);
            return outside.sqrMagnitude;
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }
}
