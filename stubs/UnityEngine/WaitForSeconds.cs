// Stand-in for the game engine's UnityEngine.WaitForSeconds: resumes a coroutine after scaled time (no registry serves the engine).
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }
}
