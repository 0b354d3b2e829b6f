// Stand-in for the game engine's UnityEngine.AnimationState: a clip being played by an Animation (no registry serves the engine).
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public AnimationClip clip { get; private set; }
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
    }
}
