// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static float value => _random.Next(0, 0x800000) * (1.0f / 8388607.0f);

        public static void InitState(int seed)
        {
            // A seed here drives System.Random, giving other numbers than Unity does for it.
            _random = new System.Random(seed);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive * (1.0F - t) + maxInclusive * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + _random.NextInt64((long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - _random.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}
