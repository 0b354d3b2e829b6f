// Stand-in for the game engine's UnityEngine.GradientMode (no registry serves the engine).
namespace UnityEngine
{
    public enum GradientMode { Blend, Fixed }
}
