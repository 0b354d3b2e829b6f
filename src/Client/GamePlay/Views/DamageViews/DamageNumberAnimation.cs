/*
 * Animates a damage number's text with curves over a fixed span of real time. Play records the
 * text's current position, scale and alpha. Update then samples the position, scale and alpha
 * curves each frame as progress runs from 0 to 1. At the end, Stop restores the recorded values
 * and raises OnFinish. TimeManager must be set before Play. When UseMultiplers is on, scale is
 * also multiplied by a curve sampled at MultiplerProgress.
 */
using System;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.Effects;
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views.DamageViews
{
    public class DamageNumberAnimation : Effect
    {
        [SerializeField] private AnimationCurve _textAlpha;
        [SerializeField] private AnimationCurve _anchoredPositionX;
        [SerializeField] private AnimationCurve _anchoredPositionY;
        [SerializeField] private AnimationCurve _textScale;
        [SerializeField] private AnimationCurve _textScaleMultiper;
        [SerializeField] private float _duration;
        [SerializeField] private Text _animatedText;
        private float _startTime;
        private bool _isPlaying;
        private RectTransform _textTransform;
        private Vector2 _startAnchoredPosition;
        private Vector3 _startScale;
        private float _startAlpha;
        public ITimeManager TimeManager { get; set; }
        public bool UseMultiplers { get; set; }
        public float MultiplerProgress { get; set; }
        public event Action OnFinish;

        private void Awake()
        {
            _textTransform = _animatedText.GetComponent<RectTransform>();
        }

        public override bool IsPlaying
        {
            get { return _isPlaying; }
        }

        public override void Play()
        {
            // Only the position curves are sampled at 0 here; the first frame uses the recorded
            // scale and alpha until Update runs.
            var x = _anchoredPositionX.Evaluate(0f);
            var y = _anchoredPositionY.Evaluate(0f);
            _startAnchoredPosition = _textTransform.anchoredPosition;
            _startScale = _textTransform.localScale;
            _startAlpha = _animatedText.color.a;
            if (UseMultiplers)
            {
                // The multiplier is folded into the recorded scale, so Stop also restores that
                // multiplied scale.
                _startScale = _startScale * _textScaleMultiper.Evaluate(MultiplerProgress);
            }
            _isPlaying = true;
            _startTime = TimeManager.RealTimeSinceStartup;
            SetVisual(new Vector2(x, y), _startScale, _startAlpha);
        }

        public override void Stop()
        {
            SetVisual(_startAnchoredPosition, _startScale, _startAlpha);
            _isPlaying = false;
            OnFinish.SafeInvoke();
        }

        private void SetVisual(Vector2 anchoredPosition, Vector3 localScale, float alpha)
        {
            _textTransform.anchoredPosition = anchoredPosition;
            _textTransform.localScale = localScale;
            var colorWithAlpha = _animatedText.color;
            colorWithAlpha.a = alpha;
            _animatedText.color = colorWithAlpha;
        }

        private void Update()
        {
            if (_isPlaying)
            {
                // Progress is elapsed real time divided by the duration. With _duration 0.8 and
                // 0.2 s elapsed it is 0.25, and from 0.8 s on Stop runs.
                var progress = (TimeManager.RealTimeSinceStartup - _startTime) / _duration;
                if (progress < 1f)
                {
                    var x = _anchoredPositionX.Evaluate(progress);
                    var y = _anchoredPositionY.Evaluate(progress);
                    var position = new Vector2(x, y);
                    var scaleValue = _textScale.Evaluate(progress);
                    if (UseMultiplers)
                    {
                        scaleValue = scaleValue * _textScaleMultiper.Evaluate(MultiplerProgress);
                    }
                    // One curve value drives all three axes, so the text scales uniformly and the
                    // recorded scale is not used while playing.
                    var scale = new Vector3(scaleValue, scaleValue, scaleValue);
                    var alpha = _textAlpha.Evaluate(progress);
                    SetVisual(position, scale, alpha);
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
