// Stand-in for the Unity engine: Color, red, green, blue and alpha from 0 to 1.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        /// <summary>Colours whose channels differ by less than half an 8-bit step are ==.</summary>
        private const float Close = 0.5f / 255f;

        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color red => new Color(1f, 0f, 0f);

        public static Color green => new Color(0f, 1f, 0f);

        public static Color blue => new Color(0f, 0f, 1f);

        public static Color white => new Color(1f, 1f, 1f);

        public static Color black => new Color(0f, 0f, 0f);

        /// <summary>
        /// Unity's Color.yellow is (1, 0.92, 0.016, 1); here it is pure (1, 1, 0, 1).
        /// </summary>
        public static Color yellow => new Color(1f, 1f, 0f);

        public static Color magenta => new Color(1f, 0f, 1f);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public static bool operator ==(Color x, Color y)
        {
            // Unity compares colours as Vector4s instead, equal only when their squared distance
            // is under 1e-10.
            return Mathf.Abs(x.r - y.r) < Close && Mathf.Abs(x.g - y.g) < Close && Mathf.Abs(x.b - y.b) < Close && Mathf.Abs(x.a - y.a) < Close;
        }

        public static bool operator !=(Color x, Color y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Color color && Equals(color);
        }

        public bool Equals(Color other)
        {
            return r == other.r && g == other.g && b == other.b && a == other.a;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }
    }
}
