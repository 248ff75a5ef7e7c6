// Stand-in for the Unity engine: Quaternion.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>, IFormattable
    {
        public const float kEpsilon = 0.000001F;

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

        public static Quaternion identity => new Quaternion(0F, 0F, 0F, 1F);

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return x;
                    case 1:
                        return y;
                    case 2:
                        return z;
                    case 3:
                        return w;
                    default:
                        throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        x = value;
                        break;
                    case 1:
                        y = value;
                        break;
                    case 2:
                        z = value;
                        break;
                    case 3:
                        w = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
        }

        public Vector3 eulerAngles
        {
            get => MakePositive(ToEulerRad(this) * Mathf.Rad2Deg);
            set => this = FromEulerRad(value * Mathf.Deg2Rad);
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float mag = Mathf.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1.0F);
            return IsEqualUsingDot(dot) ? 0.0f : Mathf.Acos(dot) * 2.0F * Mathf.Rad2Deg;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return FromEulerRad(new Vector3(x, y, z) * Mathf.Deg2Rad);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return FromEulerRad(euler * Mathf.Deg2Rad);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float mag = axis.magnitude;
            if (mag > 0.000001F)
            {
                float halfAngle = angle * Mathf.Deg2Rad * 0.5F;
                float s = (float)Math.Sin(halfAngle) / mag;
                return new Quaternion(s * axis.x, s * axis.y, s * axis.z, (float)Math.Cos(halfAngle));
            }
            return identity;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float mag = forward.magnitude;
            if (mag < Vector3.kEpsilon)
            {
                return identity;
            }
            Vector3 zAxis = forward / mag;
            Vector3 xAxis = Vector3.Cross(upwards, zAxis);
            float xMag = xAxis.magnitude;
            if (xMag >= Vector3.kEpsilon)
            {
                xAxis /= xMag;
                Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
                if (Math.Abs(yAxis.sqrMagnitude - 1.0F) <= 0.000001F)
                {
                    float[,] m = new float[3, 3];
                    for (int i = 0; i < 3; i++)
                    {
                        m[i, 0] = xAxis[i];
                        m[i, 1] = yAxis[i];
                        m[i, 2] = zAxis[i];
                    }
                    return MatrixToQuaternion(m);
                }
            }
            return MatrixToQuaternion(FromToMatrix(Vector3.forward, zAxis));
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            float fromMag = fromDirection.magnitude;
            float toMag = toDirection.magnitude;
            if (fromMag < Vector3.kEpsilon || toMag < Vector3.kEpsilon)
            {
                return identity;
            }
            return MatrixToQuaternion(FromToMatrix(fromDirection / fromMag, toDirection / toMag));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            Quaternion tmp;
            if (dot < 0.0f)
            {
                dot = -dot;
                tmp = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            else
            {
                tmp = b;
            }
            if (dot < 0.95f)
            {
                float angle = (float)Math.Acos(dot);
                float sinadiv = 1.0f / (float)Math.Sin(angle);
                float sinat = (float)Math.Sin(angle * t);
                float sinaomt = (float)Math.Sin(angle * (1.0f - t));
                return new Quaternion(
                    (a.x * sinaomt + tmp.x * sinat) * sinadiv,
                    (a.y * sinaomt + tmp.y * sinat) * sinadiv,
                    (a.z * sinaomt + tmp.z * sinat) * sinadiv,
                    (a.w * sinaomt + tmp.w * sinat) * sinadiv);
            }
            return LerpUnclamped(a, tmp, t);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            Quaternion tmp;
            if (Dot(a, b) < 0.0F)
            {
                tmp = new Quaternion(
                    a.x + t * (-b.x - a.x),
                    a.y + t * (-b.y - a.y),
                    a.z + t * (-b.z - a.z),
                    a.w + t * (-b.w - a.w));
            }
            else
            {
                tmp = new Quaternion(
                    a.x + t * (b.x - a.x),
                    a.y + t * (b.y - a.y),
                    a.z + t * (b.z - a.z),
                    a.w + t * (b.w - a.w));
            }
            return Normalize(tmp);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0.0f)
            {
                return to;
            }
            return SlerpUnclamped(from, to, Mathf.Min(1.0f, maxDegreesDelta / angle));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2F;
            float y = rotation.y * 2F;
            float z = rotation.z * 2F;
            float xx = rotation.x * x;
            float yy = rotation.y * y;
            float zz = rotation.z * z;
            float xy = rotation.x * y;
            float xz = rotation.x * z;
            float yz = rotation.y * z;
            float wx = rotation.w * x;
            float wy = rotation.w * y;
            float wz = rotation.w * z;

            Vector3 res;
            res.x = (1F - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
            res.y = (xy + wz) * point.x + (1F - (xx + zz)) * point.y + (yz - wx) * point.z;
            res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1F - (xx + yy)) * point.z;
            return res;
        }

        public override bool Equals(object other)
        {
            return other is Quaternion quaternion && Equals(quaternion);
        }

        public bool Equals(Quaternion other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return ToString(null, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format))
            {
                format = "F5";
            }
            if (formatProvider == null)
            {
                formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            }
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})",
                x.ToString(format, formatProvider), y.ToString(format, formatProvider),
                z.ToString(format, formatProvider), w.ToString(format, formatProvider));
        }

        private static bool IsEqualUsingDot(float dot)
        {
            return dot > 1.0f - kEpsilon;
        }

        private static Quaternion FromEulerRad(Vector3 euler)
        {
            float cX = (float)Math.Cos(euler.x / 2.0f);
            float sX = (float)Math.Sin(euler.x / 2.0f);
            float cY = (float)Math.Cos(euler.y / 2.0f);
            float sY = (float)Math.Sin(euler.y / 2.0f);
            float cZ = (float)Math.Cos(euler.z / 2.0f);
            float sZ = (float)Math.Sin(euler.z / 2.0f);
            Quaternion qX = new Quaternion(sX, 0.0F, 0.0F, cX);
            Quaternion qY = new Quaternion(0.0F, sY, 0.0F, cY);
            Quaternion qZ = new Quaternion(0.0F, 0.0F, sZ, cZ);
            return qY * qX * qZ;
        }

        private static Vector3 ToEulerRad(Quaternion q)
        {
            const float cutoff = (1.0f - 2.0f * 0.000001f) * (1.0f - 2.0f * 0.000001f);
            float xw = q.x * q.w * 2.0f;
            float yw = q.y * q.w * 2.0f;
            float zw = q.z * q.w * 2.0f;
            float xy = q.x * q.y * 2.0f;
            float yz = q.y * q.z * 2.0f;
            float zx = q.z * q.x * 2.0f;
            float xx = q.x * q.x;
            float yy = q.y * q.y;
            float zz = q.z * q.z;
            float ww = q.w * q.w;

            float y1 = yz - xw;
            if (y1 * y1 < cutoff)
            {
                float x1 = zx + yw;
                float x2 = ww + zz - xx - yy;
                float z1 = xy + zw;
                float z2 = ww + yy - zz - xx;
                return new Vector3((float)-Math.Asin(y1), (float)Math.Atan2(x1, x2), (float)Math.Atan2(z1, z2));
            }
            y1 = Mathf.Clamp(y1, -1.0f, 1.0f);
            float gimbalX1 = y1 < 0.0f ? xy - zw : zw - xy;
            float gimbalX2 = ww + xx - yy - zz;
            return new Vector3((float)-Math.Asin(y1), (float)Math.Atan2(gimbalX1, gimbalX2), 0.0f);
        }

        private static Vector3 MakePositive(Vector3 euler)
        {
            float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            float positiveFlip = 360.0f + negativeFlip;
            for (int i = 0; i < 3; i++)
            {
                if (euler[i] < negativeFlip)
                {
                    euler[i] += 360.0f;
                }
                else if (euler[i] > positiveFlip)
                {
                    euler[i] -= 360.0f;
                }
            }
            return euler;
        }

        private static float[,] FromToMatrix(Vector3 from, Vector3 to)
        {
            const float epsilon = 0.000001f;
            float[,] m = new float[3, 3];
            Vector3 v = Vector3.Cross(from, to);
            float e = Vector3.Dot(from, to);
            if (e > 1.0f - epsilon)
            {
                m[0, 0] = 1.0f;
                m[1, 1] = 1.0f;
                m[2, 2] = 1.0f;
            }
            else if (e < -1.0f + epsilon)
            {
                Vector3 left = new Vector3(0.0f, from.z, -from.y);
                if (Vector3.Dot(left, left) < epsilon)
                {
                    left = new Vector3(-from.z, 0.0f, from.x);
                }
                float invlen = 1.0f / (float)Math.Sqrt(Vector3.Dot(left, left));
                left *= invlen;
                Vector3 up = Vector3.Cross(left, from);
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        m[i, j] = -from[i] * from[j] + up[i] * up[j] - left[i] * left[j];
                    }
                }
            }
            else
            {
                float h = (1.0f - e) / Vector3.Dot(v, v);
                float hvx = h * v.x;
                float hvz = h * v.z;
                float hvxy = hvx * v.y;
                float hvxz = hvx * v.z;
                float hvyz = hvz * v.y;
                m[0, 0] = e + hvx * v.x;
                m[0, 1] = hvxy - v.z;
                m[0, 2] = hvxz + v.y;
                m[1, 0] = hvxy + v.z;
                m[1, 1] = e + h * v.y * v.y;
                m[1, 2] = hvyz - v.x;
                m[2, 0] = hvxz - v.y;
                m[2, 1] = hvyz + v.x;
                m[2, 2] = e + hvz * v.z;
            }
            return m;
        }

        private static Quaternion MatrixToQuaternion(float[,] m)
        {
            Quaternion q = new Quaternion();
            float trace = m[0, 0] + m[1, 1] + m[2, 2];
            if (trace > 0.0f)
            {
                float root = (float)Math.Sqrt(trace + 1.0f);
                q.w = 0.5f * root;
                root = 0.5f / root;
                q.x = (m[2, 1] - m[1, 2]) * root;
                q.y = (m[0, 2] - m[2, 0]) * root;
                q.z = (m[1, 0] - m[0, 1]) * root;
            }
            else
            {
                int i = 0;
                if (m[1, 1] > m[0, 0])
                {
                    i = 1;
                }
                if (m[2, 2] > m[i, i])
                {
                    i = 2;
                }
                int j = (i + 1) % 3;
                int k = (j + 1) % 3;
                float root = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0f);
                q[i] = 0.5f * root;
                root = 0.5f / root;
                q.w = (m[k, j] - m[j, k]) * root;
                q[j] = (m[j, i] + m[i, j]) * root;
                q[k] = (m[k, i] + m[i, k]) * root;
            }
            return Normalize(q);
        }
    }
}
