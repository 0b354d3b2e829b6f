// Stand-in for the game engine's UnityEngine.AnimatorControllerParameterType (no registry serves the engine).
namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
}
