// Stand-in for the Unity engine: Quaternion, a rotation. Euler angles in degrees turn about z, then x, then y.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>Degrees about x, y and z, each from 0 to 360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * Vector3.forward;
                Vector3 up = this * Vector3.up;
                Vector3 right = this * Vector3.right;
                float pitch = (float)Math.Asin(Mathf.Clamp(-forward.y, -1f, 1f));
                float yaw;
                float roll;
                if (Mathf.Abs(forward.y) < 0.99999f)
                {
                    yaw = (float)Math.Atan2(forward.x, forward.z);
                    roll = (float)Math.Atan2(right.y, up.y);
                }
                else
                {
                    yaw = (float)Math.Atan2(-right.z, right.x);
                    roll = 0f;
                }

                return new Vector3(Wrap(pitch * Mathf.Rad2Deg), Wrap(yaw * Mathf.Rad2Deg), Wrap(roll * Mathf.Rad2Deg));
            }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 unit = axis.normalized;
            if (unit == Vector3.zero)
            {
                return identity;
            }

            float half = angle * Mathf.Deg2Rad / 2f;
            float sin = Mathf.Sin(half);
            return new Quaternion(unit.x * sin, unit.y * sin, unit.z * sin, Mathf.Cos(half));
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        /// <summary>The angle in degrees of the turn from one rotation to the other, 0 to 180.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            float cos = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
            // Unity returns 0 when the dot product is above 0.999999; here such near-equal
            // rotations still give a small angle, about 0.11 degrees for a dot of 0.9999995.
            return 2f * Mathf.Acos(cos) * Mathf.Rad2Deg;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>Turns the forward axis onto forward, then rolls it so that the up axis leans toward upwards.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 along = forward.normalized;
            // A zero forward gives identity silently here; Unity also logs that the look rotation
            // viewing vector is zero.
            if (along == Vector3.zero)
            {
                return identity;
            }

            float yaw = (float)Math.Atan2(along.x, along.z) * Mathf.Rad2Deg;
            float pitch = -(float)Math.Asin(Mathf.Clamp(along.y, -1f, 1f)) * Mathf.Rad2Deg;
            Quaternion look = Euler(pitch, yaw, 0f);
            Vector3 wantedUp = Vector3.ProjectOnPlane(upwards, along);
            if (wantedUp == Vector3.zero)
            {
                return look;
            }

            return AngleAxis(Vector3.SignedAngle(look * Vector3.up, wantedUp, along), along) * look;
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float cos = Dot(a, b);
            if (cos < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                cos = -cos;
            }

            if (cos > 0.9995f)
            {
                return LerpUnclamped(a, b, t);
            }

            float angle = Mathf.Acos(cos);
            float sin = Mathf.Sin(angle);
            return Add(Scaled(a, Mathf.Sin((1f - t) * angle) / sin), Scaled(b, Mathf.Sin(t * angle) / sin));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            return angle <= maxDegreesDelta ? to : SlerpUnclamped(from, to, maxDegreesDelta / angle);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var axis = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 twice = 2f * Vector3.Cross(axis, point);
            return point + rotation.w * twice + Vector3.Cross(axis, twice);
        }

        private static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        private static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0f)
            {
                b = Scaled(b, -1f);
            }

            Quaternion mixed = Add(Scaled(a, 1f - t), Scaled(b, t));
            float length = Mathf.Sqrt(Dot(mixed, mixed));
            return length > 0f ? Scaled(mixed, 1f / length) : identity;
        }

        private static Quaternion Scaled(Quaternion q, float s)
        {
            return new Quaternion(q.x * s, q.y * s, q.z * s, q.w * s);
        }

        private static Quaternion Add(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        }

        private static float Wrap(float degrees)
        {
            float wrapped = degrees % 360f;
            if (wrapped < 0f)
            {
                wrapped += 360f;
            }

            return wrapped >= 360f ? wrapped - 360f : wrapped;
        }
    }
}
