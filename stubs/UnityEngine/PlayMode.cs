// Stand-in for the game engine's UnityEngine.PlayMode (no registry serves the engine).
namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
