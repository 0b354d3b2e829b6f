// Stand-in for the game engine's UnityEngine.YieldInstruction: base of what a coroutine may wait on (no registry serves the engine).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
