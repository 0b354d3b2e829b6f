/*
 * Fades the object in and out by driving every material's colour from a gradient and its uniform
 * scale from a curve. Play activates the object and starts the fade-in; Stop starts the fade-out,
 * whose end callback deactivates the object. PlayFade only records the start time, duration,
 * curves and callback. Update evaluates them against real time and calls the callback once when
 * the fade finishes. ExecuteInEditMode lets this Update run in the editor as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    [ExecuteInEditMode]
    public class FadeEffect : Effect
    {
        [SerializeField] private AnimationCurve _fadeInScaleCurve = AnimationCurve.Constant(0, 1, 1);
        [SerializeField] private AnimationCurve _fadeOutScaleCurve = AnimationCurve.Constant(0, 1, 1);
        [SerializeField] private Gradient _colorFadeInGradient;
        [SerializeField] private Gradient _colorFadeOutGradient;

        [SerializeField] private float _fadeInDuration = 2.0f;
        [SerializeField] private float _fadeOutDuration = 2.0f;

        /// <summary>
        /// Logical state: it turns false as soon as Stop is called, even while the fade-out is
        /// still running.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// True while a fade is in progress; Update does nothing otherwise.
        /// </summary>
        private bool _isPlayingFade;
        private float _finishTime;
        private float _startTime;
        private float _currDuration;
        private Action _endPlayCallback;
        private AnimationCurve _scaleCurve;
        private Gradient _colorGradient;

        /// <summary>
        /// Copies from renderer.materials are this renderer's own instances, so colour changes stay
        /// on this object.
        /// </summary>
        private List<Material> _cachedMaterials;

        public override bool IsPlaying => _isPlaying;

        public override void Play()
        {
            // A Play during a fade-out starts the fade-in again from t 0, replacing the fade-out
            // and its deactivating callback.
            if (!_isPlaying)
            {
                _isPlaying = true;
                gameObject.SetActive(true);
                PlayFade(_fadeInDuration, OnFadeInStop, _fadeInScaleCurve, _colorFadeInGradient);
            }
        }

        public override void Stop()
        {
            if (_isPlaying)
            {
                _isPlaying = false;
                // A Stop during a fade-in replaces it immediately; the fade-out starts from t 0
                // rather than from the colour reached.
                PlayFade(_fadeOutDuration, OnFadeOutStop, _fadeOutScaleCurve, _colorFadeOutGradient);
            }
        }

        private void Awake()
        {
            // Expects a Renderer on the same object.
            var renderer = GetComponent<Renderer>();
            _cachedMaterials = new List<Material>(renderer.materials);
        }

        private void PlayFade(float fadeDuration, Action callback, AnimationCurve scaleCurve,
            Gradient colorGradient)
        {
            _isPlayingFade = true;
            // Real time ignores Time.timeScale, so fades still progress while the game is paused.
            _startTime = Time.realtimeSinceStartup;
            _currDuration = fadeDuration;
            _endPlayCallback = callback;
            _scaleCurve = scaleCurve;
            _colorGradient = colorGradient;
        }

        private void OnFadeInStop()
        {
        }

        private void OnFadeOutStop()
        {
            // Deactivating ends further Updates until Play activates the object again.
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (_isPlayingFade)
            {
                var time = Time.realtimeSinceStartup;
                // Example: a 2-second fade-in with 0.5 seconds elapsed gives t 0.25; the gradient
                // and curve are read at 0.25 and the callback fires on the first frame t reaches
                // 1.
                var t = (time - _startTime) / _currDuration;

                var color = _colorGradient.Evaluate(t);
                var scale = _scaleCurve.Evaluate(t);
                for (int i = 0; i < _cachedMaterials.Count; i++)
                {
                    if (_cachedMaterials[i] != null)
                    {
                        _cachedMaterials[i].color = color;
                    }
                }

                transform.localScale = new Vector3(scale, scale, scale);

                if (t >= 1.0f)
                {
                    _isPlayingFade = false;
                    _endPlayCallback();
                }
            }
        }
    }
}
