// Stand-in for the game engine's UnityEngine.Time: frame clock advanced by EngineLoop (no registry serves the engine).
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;
        private static float _unscaledReal;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }

        public static float realtimeSinceStartup
        {
            // With an EngineLoop fixed step this returns the frame clock, unlike Unity, whose
            // value follows real elapsed time.
            get { return EngineLoop.FixedStep > 0f ? unscaledTime : EngineLoop.RealTime; }
        }

        internal static float LevelLoadTime;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = Mathf.Min(step, maximumDeltaTime) * _timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = LevelLoadTime = 0f;
            frameCount = 0;
            _timeScale = 1f;
        }
    }
}
