/*
 * Animates a teleport effect on a mesh by feeding a custom shader per-frame uniforms from editable
 * curves. OnEnable bakes one gradient texture, shared by every instance through a static field,
 * creates this instance's material and samples the phase curve for its smallest and largest
 * per-step change. Play stamps a start time and a random phase offset. LateUpdate then turns
 * elapsed seconds into clip time, evaluates the curves, pushes color, threshold, blend and phase
 * values to the material, shows the renderer from a later frame and hides it once clip time passes
 * ClipEndTime.
 */
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class Teleportation : MonoBehaviour
    {
        [SerializeField]
        private Color _color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Sampled at clip time; its value plus the random offset picked in Play becomes the shader
        /// phase, and its local slope drives the gradient threshold.
        /// </summary>
        [SerializeField]
        private AnimationCurve _phaseShift = new AnimationCurve(
            new Keyframe(0.0f, 0.0f),
            new Keyframe(1.0f, 1.0f));

        /// <summary>
        /// When true, the four fade values come from the curves below at clip time and those curves
        /// widen ClipStartTime and ClipEndTime; when false, the fixed fade fields are used and only
        /// the phase curve sets the clip range.
        /// </summary>
        [SerializeField]
        private bool _animatedBlending = true;

        [SerializeField]
        private float _startFadeIn = 0.0f;

        [SerializeField]
        private float _endFadeIn = 2.5f;

        [SerializeField]
        private float _startFadeOut = 5.0f;

        [SerializeField]
        private float _endFadeOut = 10.0f;

        [SerializeField]
        private AnimationCurve _startFadeInCurve = new AnimationCurve(
            new Keyframe(0.0f, 2.5f),
            new Keyframe(1.0f, 0.0f));

        [SerializeField]
        private AnimationCurve _endFadeInCurve = new AnimationCurve(
            new Keyframe(0.0f, 5.0f),
            new Keyframe(1.0f, 2.5f));

        [SerializeField]
        private AnimationCurve _startFadeOutCurve = new AnimationCurve(
            new Keyframe(0.0f, 7.5f),
            new Keyframe(1.0f, 5.0f));

        [SerializeField]
        private AnimationCurve _endFadeOutCurve = new AnimationCurve(
            new Keyframe(0.0f, 10.0f),
            new Keyframe(1.0f, 10.0f));

        private Material _material = null;
        private MeshRenderer _meshRenderer = null;

        /// <summary>
        /// Time.time when Play was called; null means idle, which is what IsPlaying reports.
        /// </summary>
        private float? _animationStartTime = null;
        private float _startPhaseShift = 0.0f;
        /// <summary>
        /// Packs start fade-in, end fade-in, start fade-out and end fade-out into x, y, z and w for
        /// the shader.
        /// </summary>
        private Vector4 _blendingProps = new Vector4();
        /// <summary>
        /// When set, playback is stretched or squeezed so the whole clip lasts this many seconds.
        /// </summary>
        private float? _effectTime;

        /// <summary>
        /// Smallest and largest change of the phase curve over one GradientEvaluationStep, found in
        /// OnEnable and used to normalise the slope measured each frame.
        /// </summary>
        private float _minPhaseShiftDelta = 0.0f;
        private float _maxPhaseShiftDelta = 0.0f;
        private const float GradientEvaluationStep = 1.0f / 60.0f;

        /// <summary>
        /// Static, so all instances share one texture, and it is baked only when none exists yet.
        /// </summary>
        private static Texture2D _gradientTex = null;

        private void OnEnable()
        {
            _meshRenderer = GetComponent<MeshRenderer>();
            // Hidden unless playing, so an enabled but idle effect draws nothing.
            _meshRenderer.enabled = IsPlaying;

            if (!_gradientTex)
            {
                _gradientTex = new Texture2D(32, 512, TextureFormat.ARGB32, false);

                _gradientTex.filterMode = FilterMode.Point;
                _gradientTex.hideFlags = HideFlags.HideAndDontSave;

                // Places up to 256 streaks of odd length 49 to 95 rows into the 32x512 texture,
                // with peaks between 0.75 and 1 at a quarter of each streak's length.
                TextureUtils.BakeVerticalGradients(_gradientTex, 256, 48, 96, 0.75f, 1.0f, 0.25f, 1.25f);
            }

            if (!_material)
            {
                // Each instance owns its own material, so the uniforms set in LateUpdate do not
                // affect other teleport effects.
                _material = new Material(Resources.Load<Shader>("Shaders/Teleportation"));
                _material.SetTexture(Uniforms._GradientTex, _gradientTex);
                _material.hideFlags = HideFlags.HideAndDontSave;

                _meshRenderer.sharedMaterial = _material;
            }

            // Seeded at the extremes so the first sample replaces both; for the default linear
            // curve from 0 to 1 every step changes by 1/60, so min equals max.
            _minPhaseShiftDelta = float.MaxValue;
            _maxPhaseShiftDelta = float.MinValue;

            for (float t = _phaseShift.GetStartTime() + GradientEvaluationStep;
                        t < _phaseShift.GetEndTime();
                        t += GradientEvaluationStep)
            {
                var delta = Mathf.Abs(_phaseShift.Evaluate(t) - _phaseShift.Evaluate(t - GradientEvaluationStep));

                _minPhaseShiftDelta = Mathf.Min(_minPhaseShiftDelta, delta);
                _maxPhaseShiftDelta = Mathf.Max(_maxPhaseShiftDelta, delta);
            }
        }

        private void OnDestroy()
        {
            // Detached first so the renderer does not keep a reference to the destroyed material.
            if (_meshRenderer)
            {
                _meshRenderer.sharedMaterial = null;
            }

            // Only the material is destroyed; the static gradient texture stays alive for the
            // other instances.
            _material.SetTexture(Uniforms._GradientTex, null);
            Object.Destroy(_material);
            _material = null;
        }

        private void LateUpdate()
        {
            if (_animationStartTime.HasValue)
            {
                // Example: ClipDuration 1 and EffectTime 2 give a scale of 0.5, so clip time moves
                // from ClipStartTime to ClipEndTime over two seconds.
                var clipDurationScale = _effectTime.HasValue ? ClipDuration / _effectTime.Value : 1.0f;
                var time = (Time.time - _animationStartTime.Value) * clipDurationScale + ClipStartTime;
                var phaseShift = _phaseShift.Evaluate(time);
                // Central difference over one evaluation step, the same spacing used in OnEnable,
                // so the value is comparable to the stored min and max.
                var phaseShiftDelta = Mathf.Abs(_phaseShift.Evaluate(time + GradientEvaluationStep * 0.5f) - _phaseShift.Evaluate(time - GradientEvaluationStep * 0.5f));

                // Steep parts of the phase curve give a threshold near 0, flat parts near 1. If
                // the curve changes at a constant rate, min equals max and the threshold is 1.
                var gradientThreshold = 1.0f - Mathf.InverseLerp(_minPhaseShiftDelta, _maxPhaseShiftDelta, phaseShiftDelta);
                gradientThreshold = Mathf.Clamp01(gradientThreshold);

                if (_animatedBlending)
                {
                    _blendingProps.Set(_startFadeInCurve.Evaluate(time),
                                       _endFadeInCurve.Evaluate(time),
                                       _startFadeOutCurve.Evaluate(time),
                                       _endFadeOutCurve.Evaluate(time));
                }
                else
                {
                    _blendingProps.Set(_startFadeIn, _endFadeIn, _startFadeOut, _endFadeOut);
                }

                _material.SetColor(Uniforms._Color, _color);
                _material.SetFloat(Uniforms._GradientThreshold, gradientThreshold);
                _material.SetVector(Uniforms._BlendingProps, _blendingProps);
                _material.SetFloat(Uniforms._PhaseShift, _startPhaseShift + phaseShift);

                // Play stores the current Time.time, so in Play's own frame this fails and the
                // renderer turns on only on a later frame, after uniforms have already been
                // written once.
                if (_meshRenderer && !_meshRenderer.enabled && Time.time > _animationStartTime.Value)
                {
                    _meshRenderer.enabled = true;
                }

                // The final frame still gets its uniforms written before playback ends and the
                // renderer is hidden.
                if (time > ClipEndTime)
                {
                    _animationStartTime = null;
                    _meshRenderer.enabled = false;
                }
            }
        }

        /// <summary>
        /// Shader property IDs are looked up once and reused every frame instead of passing
        /// strings.
        /// </summary>
        private static class Uniforms
        {
            internal static readonly int _GradientTex = Shader.PropertyToID("_GradientTex");
            internal static readonly int _Color = Shader.PropertyToID("_Color");
            internal static readonly int _GradientThreshold = Shader.PropertyToID("_GradientThreshold");
            internal static readonly int _BlendingProps = Shader.PropertyToID("_BlendingProps");
            internal static readonly int _PhaseShift = Shader.PropertyToID("_PhaseShift");
        }


        public Material Material
        {
            get { return _material; }
        }

        /// <summary>
        /// Earliest key time over the phase curve and, with animated blending, the four fade
        /// curves; with the defaults every curve starts at 0, so this is 0.
        /// </summary>
        public float ClipStartTime
        {
            get
            {
                var startTime = _phaseShift.GetStartTime();

                if (_animatedBlending)
                {
                    startTime = Mathf.Min(startTime, _startFadeInCurve.GetStartTime());
                    startTime = Mathf.Min(startTime, _endFadeInCurve.GetStartTime());
                    startTime = Mathf.Min(startTime, _startFadeOutCurve.GetStartTime());
                    startTime = Mathf.Min(startTime, _endFadeOutCurve.GetStartTime());
                }

                return startTime;
            }
        }

        /// <summary>
        /// Latest key time over the same curves; with the defaults this is 1, giving a ClipDuration
        /// of 1.
        /// </summary>
        public float ClipEndTime
        {
            get
            {
                var endTime = _phaseShift.GetEndTime();

                if (_animatedBlending)
                {
                    endTime = Mathf.Max(endTime, _startFadeInCurve.GetEndTime());
                    endTime = Mathf.Max(endTime, _endFadeInCurve.GetEndTime());
                    endTime = Mathf.Max(endTime, _startFadeOutCurve.GetEndTime());
                    endTime = Mathf.Max(endTime, _endFadeOutCurve.GetEndTime());
                }

                return endTime;
            }
        }
        public float ClipDuration
        {
            get { return ClipEndTime - ClipStartTime; }
        }

        public float EffectTime
        {
            // Falls back to ClipDuration, which makes the time scale in LateUpdate exactly 1.
            get { return _effectTime ?? ClipDuration; }
            set { _effectTime = value; }
        }

        public bool IsPlaying
        {
            get { return _animationStartTime.HasValue; }
        }

        /// <summary>
        /// Calling this while already playing restarts from ClipStartTime with a new phase offset;
        /// the renderer is shown by LateUpdate, not here.
        /// </summary>
        public void Play()
        {
            _animationStartTime = Time.time;
            // Each play starts from a different phase, drawn from [-1, 1].
            _startPhaseShift = Random.Range(-1.0f, 1.0f);
        }

        public void Stop()
        {
            _animationStartTime = null;

            // The null check covers Stop being called before OnEnable has fetched the renderer.
            if (_meshRenderer)
            {
                _meshRenderer.enabled = false;
            }
        }
    }
}
