// Stand-in for the game engine's UnityEngine.SleepTimeout (no registry serves the engine).
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
