// Stand-in for the game engine's UnityEngine.Screen: a fixed-size window the host may change (no registry serves the engine).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }
}
