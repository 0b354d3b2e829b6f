// Stand-in for the game engine's UnityEngine.AnimatorUpdateMode (no registry serves the engine).
namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
}
