using ZENRIVAN.Common.Unity;
using UnityEngine;

namespace ZENRIVAN.Logs.Unity
{
    /// <summary>
    /// Copies the engine's clock every frame so that logs written on other threads, where the
    /// engine's Time can't be read, still carry game time and frame.
    /// </summary>
    public class UnityTimeSingletoneBehavior : SingletonBehavior<UnityTimeSingletoneBehavior>
    {
        private static volatile float _time;
        private static volatile float _realtimeSinceStartup;
        private static volatile int _frameCount;

        public static float GameTime
        {
            get { return _time; }
        }

        public static float RealtimeSinceStartup
        {
            get { return _realtimeSinceStartup; }
        }

        public static int FrameCount
        {
            get { return _frameCount; }
        }

        protected override void Awake()
        {
            base.Awake();
            Sample();
        }

        private void Update()
        {
            Sample();
        }

        private static void Sample()
        {
            _time = Time.time;
            _realtimeSinceStartup = Time.realtimeSinceStartup;
            _frameCount = Time.frameCount;
        }
    }
}
