// Stand-in for the game engine's UnityEngine.RuntimeAnimatorController: a named controller with its clips (no registry serves the engine).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
