// Stand-in for the game engine's UnityEngine.Animation (legacy): plays a named clip for its length; no pose is
// computed (no registry serves the engine).
namespace UnityEngine
{
    public sealed class Animation : Behaviour, IFrameUpdate
    {
        private float _left;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return _left > 0f; } }

        public bool Play()
        {
            if (clip == null) return false;
            _left = clip.length > 0f ? clip.length : Time.deltaTime;
            return true;
        }

        public bool Play(string animation) { return Play(); }

        public void Stop() { _left = 0f; }

        void IFrameUpdate.FrameUpdate()
        {
            if (_left > 0f && wrapMode != WrapMode.Loop) _left -= Time.deltaTime;
        }
    }
}
