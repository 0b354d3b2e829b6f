// Stand-in for the game engine's own per-frame work on built-in components (animators, particle systems); EngineLoop
// calls it after the scripts' Update (no registry serves the engine).
namespace UnityEngine
{
    internal interface IFrameUpdate
    {
        void FrameUpdate();
    }
}
