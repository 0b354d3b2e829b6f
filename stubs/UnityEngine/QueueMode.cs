// Stand-in for the game engine's UnityEngine.QueueMode (no registry serves the engine).
namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
}
