// Stand-in for the game engine's UnityEngine.ThreadPriority (no registry serves the engine).
namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
}
