// Stand-in for the game engine's UnityEngine.AnimationClip: a named clip with a length; nothing is animated (no registry serves the engine).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }

        // There are no curves in this stand-in, so sampling poses nothing; the last sample is kept.
        internal float SampledTime { get; private set; }

        public void SampleAnimation(GameObject go, float time) { SampledTime = Mathf.Clamp(time, 0f, length); }
    }
}
