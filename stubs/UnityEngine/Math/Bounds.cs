// Stand-in for the Unity engine: Bounds.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds : IEquatable<Bounds>, IFormattable
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5F;
        }

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Extents * 2.0F;
            set => m_Extents = value * 0.5F;
        }

        public Vector3 extents
        {
            get => m_Extents;
            set => m_Extents = value;
        }

        public Vector3 min
        {
            get => center - extents;
            set => SetMinMax(value, max);
        }

        public Vector3 max
        {
            get => center + extents;
            set => SetMinMax(min, value);
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents = (max - min) * 0.5F;
            center = min + extents;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public bool Intersects(Bounds bounds)
        {
            return min.x <= bounds.max.x && max.x >= bounds.min.x &&
                min.y <= bounds.max.y && max.y >= bounds.min.y &&
                min.z <= bounds.max.z && max.z >= bounds.min.z;
        }

        public bool IntersectRay(Ray ray, out float distance)
        {
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            Vector3 boxMin = min;
            Vector3 boxMax = max;
            Vector3 origin = ray.origin;
            Vector3 direction = ray.direction;
            distance = 0F;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < Vector3.kEpsilon)
                {
                    if (origin[i] < boxMin[i] || origin[i] > boxMax[i])
                    {
                        return false;
                    }
                }
                else
                {
                    float inverse = 1.0F / direction[i];
                    float t1 = (boxMin[i] - origin[i]) * inverse;
                    float t2 = (boxMax[i] - origin[i]) * inverse;
                    if (t1 > t2)
                    {
                        float swap = t1;
                        t1 = t2;
                        t2 = swap;
                    }
                    tMin = Math.Max(tMin, t1);
                    tMax = Math.Min(tMax, t2);
                    if (tMin > tMax)
                    {
                        return false;
                    }
                }
            }
            if (tMax < 0F)
            {
                return false;
            }
            distance = float.IsNegativeInfinity(tMin) ? 0F : tMin;
            return true;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 boxMin = min;
            Vector3 boxMax = max;
            return point.x >= boxMin.x && point.x <= boxMax.x &&
                point.y >= boxMin.y && point.y <= boxMax.y &&
                point.z >= boxMin.z && point.z <= boxMax.z;
        }

        public float SqrDistance(Vector3 point)
        {
            Vector3 closest = point - m_Center;
            float sqrDistance = 0.0f;
            for (int i = 0; i < 3; i++)
            {
                float clos = closest[i];
                float ext = m_Extents[i];
                if (clos < -ext)
                {
                    float delta = clos + ext;
                    sqrDistance += delta * delta;
                }
                else if (clos > ext)
                {
                    float delta = clos - ext;
                    sqrDistance += delta * delta;
                }
            }
            return sqrDistance;
        }

        public override bool Equals(object other)
        {
            return other is Bounds bounds && Equals(bounds);
        }

        public bool Equals(Bounds other)
        {
            return center.Equals(other.center) && extents.Equals(other.extents);
        }

        public override int GetHashCode()
        {
            return center.GetHashCode() ^ (extents.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return ToString(null, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format))
            {
                format = "F2";
            }
            if (formatProvider == null)
            {
                formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            }
            return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}",
                m_Center.ToString(format, formatProvider), m_Extents.ToString(format, formatProvider));
        }
    }
}
