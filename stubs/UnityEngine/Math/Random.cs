// Stand-in for UnityEngine.Random (Unity engine), written for this project: plain math, no engine.
using System;

namespace UnityEngine
{
    // Deterministic: backed by System.Random with a fixed seed so runs repeat exactly.
    public static class Random
    {
        public const int DefaultSeed = 12345;
        private static System.Random s_rng = new System.Random(DefaultSeed);
        private static readonly object s_lock = new object();

        private static long NextLong(long maxExclusive)
        {
            lock (s_lock) { return s_rng.NextInt64(maxExclusive); }
        }

        public static void InitState(int seed)
        {
            lock (s_lock) { s_rng = new System.Random(seed); }
        }

        // Uniform in [0, 1], both ends included (like Unity).
        public static float value
        {
            get
            {
                int n;
                lock (s_lock) { n = s_rng.Next(0, 16777217); }
                return n / 16777216f;
            }
        }

        // Float range: both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Int range: min inclusive, max exclusive. If max < min the result lies in (max, min]; if equal returns min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + NextLong((long)maxExclusive - minInclusive));
            return (int)(minInclusive - NextLong((long)minInclusive - maxExclusive));
        }

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max) { return Range(min, max); }
    }
}
