// Stand-in for the game engine's UnityEngine.WaitForEndOfFrame: resumes a coroutine at the end of the frame (no registry serves the engine).
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
