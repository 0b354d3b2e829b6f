// Stand-in for the game engine's UnityEngine.TouchPhase (no registry serves the engine).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
