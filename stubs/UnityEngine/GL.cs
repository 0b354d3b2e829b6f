// Stand-in for the game engine's UnityEngine.GL: immediate-mode drawing with no GPU behind it; calls are recorded
// in Graphics' log only (no registry serves the engine).
namespace UnityEngine
{
    public static class GL
    {
        public static void LoadOrtho() { Graphics.Recorded.Add("GL.LoadOrtho"); }
    }
}
