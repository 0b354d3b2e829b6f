// Stand-in for the game engine's UnityEngine.AnimationClip: a named clip with a length; nothing is animated (no registry serves the engine).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }
}
