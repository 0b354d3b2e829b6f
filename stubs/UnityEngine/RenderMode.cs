// Stand-in for the game engine's UnityEngine.RenderMode (no registry serves the engine).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
}
