// Stand-in for the game engine's UnityEngine.AnimationCurve: keys evaluated by cubic Hermite interpolation (no registry serves the engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return _keys.ToArray(); }
            set { _keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToList(); }
        }

        public int length { get { return _keys.Count; } }
        public Keyframe this[int index] { get { return _keys[index]; } }
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        /// <summary>
        /// Both tangents stay zero here, whereas Unity computes smooth tangents for a key added
        /// this way.
        /// </summary>
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public int AddKey(Keyframe key)
        {
            if (_keys.Any(k => k.time == key.time)) return -1;
            _keys.Add(key);
            _keys = _keys.OrderBy(k => k.time).ToList();
            return _keys.IndexOf(key);
        }

        public float Evaluate(float time)
        {
            if (_keys.Count == 0) return 0f;
            var first = _keys[0];
            var last = _keys[_keys.Count - 1];
            float span = last.time - first.time;
            if (time < first.time)
            {
                if (span > 0f && preWrapMode == WrapMode.Loop) time = last.time - Mathf.Repeat(first.time - time, span);
                else if (span > 0f && preWrapMode == WrapMode.PingPong) time = first.time + Mathf.PingPong(first.time - time, span);
                else return first.value;
            }
            if (time > last.time)
            {
                if (span > 0f && postWrapMode == WrapMode.Loop) time = first.time + Mathf.Repeat(time - first.time, span);
                else if (span > 0f && postWrapMode == WrapMode.PingPong) time = first.time + Mathf.PingPong(time - first.time, span);
                else return last.value;
            }
            for (int i = 0; i < _keys.Count - 1; i++)
            {
                var a = _keys[i];
                var b = _keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                // Keyframe weights are not read, so every segment is a plain cubic Hermite,
                // whereas Unity evaluates weighted tangents as Bezier curves.
                float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return last.value;
        }
    }
}
