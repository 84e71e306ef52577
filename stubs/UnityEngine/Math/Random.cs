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

        public static void InitState(int seed)
        {
            lock (s_lock) { s_rng = new System.Random(seed); }
        }

        private static long NextLong(long maxExclusive)
        {
            lock (s_lock) { return s_rng.NextInt64(maxExclusive); }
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
        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int min, int max) { return Range(min, max); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    float sq = v.sqrMagnitude;
                    if (sq <= 1f && sq > 1e-6f) return v / (float)Math.Sqrt(sq);
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Quaternion rotation
        {
            get { return rotationUniform; }
        }

        public static Quaternion rotationUniform
        {
            get
            {
                // Shoemake's method for uniformly distributed unit quaternions.
                float u1 = value, u2 = value * 2f * (float)Math.PI, u3 = value * 2f * (float)Math.PI;
                float s1 = (float)Math.Sqrt(1f - u1), s2 = (float)Math.Sqrt(u1);
                return new Quaternion(s1 * (float)Math.Sin(u2), s1 * (float)Math.Cos(u2), s2 * (float)Math.Sin(u3), s2 * (float)Math.Cos(u3));
            }
        }

        public static Color ColorHSV() { return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f); }
        public static Color ColorHSV(float hueMin, float hueMax) { return ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f); }
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        }
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        }
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color c = Color.HSVToRGB(h, s, v, true);
            c.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return c;
        }
    }
}
