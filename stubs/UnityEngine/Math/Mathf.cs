// Stand-in for UnityEngine.Mathf (Unity engine), written for this project: plain math, no engine.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = 3.14159274f;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }

        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }
        public static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        // Reads UnityEngine.Time.deltaTime if such a type exists in this assembly (looked up by
        // reflection so this file does not depend on it); otherwise assumes a 50 Hz step.
        private static System.Reflection.PropertyInfo s_deltaTimeProp;
        private static System.Reflection.FieldInfo s_deltaTimeField;
        /// <summary>
        /// Unity's Mathf has no counterpart to this helper. The flag is set before the search, so a
        /// type that is not found is never looked up again. From then on every call returns 0.02
        /// seconds, as it also does when the member yields a non-float.
        /// </summary>
        private static bool s_deltaTimeResolved;
        internal static float CurrentDeltaTime()
        {
            if (!s_deltaTimeResolved)
            {
                s_deltaTimeResolved = true;
                Type t = typeof(Mathf).Assembly.GetType("UnityEngine.Time");
                if (t != null)
                {
                    var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static;
                    s_deltaTimeProp = t.GetProperty("deltaTime", flags);
                    if (s_deltaTimeProp == null) s_deltaTimeField = t.GetField("deltaTime", flags);
                }
            }
            object v = null;
            if (s_deltaTimeProp != null) v = s_deltaTimeProp.GetValue(null);
            else if (s_deltaTimeField != null) v = s_deltaTimeField.GetValue(null);
            if (v is float f) return f;
            return 0.02f;
        }
    }
}
