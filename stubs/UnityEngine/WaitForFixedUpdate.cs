// Stand-in for the game engine's UnityEngine.WaitForFixedUpdate: resumes a coroutine on the next frame (no registry serves the engine).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
