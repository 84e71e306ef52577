// Stand-in for UnityEngine.Time (Unity engine): a simulated clock that advances one fixed step per frame,
// so that runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => Step * timeScale;
        public static float unscaledDeltaTime => Step;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Step;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void ResetClock()
        {
            time = unscaledTime = timeSinceLevelLoad = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
