// Stand-in for the game engine's UnityEngine.Gradient: colour and alpha keys evaluated by blending (no registry serves the engine).
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])_colorKeys.Clone(); }
            set { _colorKeys = (value ?? new GradientColorKey[0]).OrderBy(k => k.time).ToArray(); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
            set { _alphaKeys = (value ?? new GradientAlphaKey[0]).OrderBy(k => k.time).ToArray(); }
        }

        public GradientMode mode { get; set; }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            var c = Blend(_colorKeys.Select(k => k.time).ToArray(), i => (Vector4)_colorKeys[i].color, time);
            var a = Blend(_alphaKeys.Select(k => k.time).ToArray(), i => new Vector4(_alphaKeys[i].alpha, 0, 0, 0), time);
            return new Color(c.x, c.y, c.z, _alphaKeys.Length == 0 ? 1f : a.x);
        }

        private Vector4 Blend(float[] times, Func<int, Vector4> value, float t)
        {
            if (times.Length == 0) return Vector4.one;
            if (t <= times[0]) return value(0);
            for (int i = 0; i < times.Length - 1; i++)
            {
                if (t > times[i + 1]) continue;
                if (mode == GradientMode.Fixed) return value(i + 1);
                float span = times[i + 1] - times[i];
                return Vector4.Lerp(value(i), value(i + 1), span <= 0f ? 1f : (t - times[i]) / span);
            }
            return value(times.Length - 1);
        }
    }
}
