// Stand-in for the game engine's UnityEngine.Animation (legacy): plays named clips for their length, one after
// another when queued; no pose is computed (no registry serves the engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IFrameUpdate
    {
        [SerializeField]
        private AnimationClip[] m_Animations = new AnimationClip[0];

        private readonly Queue<AnimationClip> _queue = new Queue<AnimationClip>();
        private AnimationClip _playing;
        private float _left;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return _playing != null; } }

        private AnimationClip Find(string name)
        {
            if (clip != null && clip.name == name) return clip;
            return m_Animations.FirstOrDefault(c => c != null && c.name == name);
        }

        private bool Start(AnimationClip c)
        {
            _playing = c;
            if (c == null) return false;
            _left = c.length;
            return true;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        /// <summary>
        /// The mode is ignored: the queue is cleared and the clip restarts either way, whereas
        /// Unity treats StopSameLayer and StopAll differently.
        /// </summary>
        public bool Play(PlayMode mode)
        {
            _queue.Clear();
            return Start(clip);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            _queue.Clear();
            return Start(Find(animation));
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            var c = Find(animation);
            if (c == null) return null;
            if (queue == QueueMode.PlayNow || _playing == null) { _queue.Clear(); Start(c); }
            else _queue.Enqueue(c);
            return new AnimationState(c);
        }

        public void Stop()
        {
            _queue.Clear();
            _playing = null;
        }

        void IFrameUpdate.FrameUpdate()
        {
            if (_playing == null || (wrapMode == WrapMode.Loop && _queue.Count == 0)) return;
            _left -= Time.deltaTime;
            if (_left > 0f) return;
            _playing = null;
            if (_queue.Count > 0) Start(_queue.Dequeue());
        }
    }
}
