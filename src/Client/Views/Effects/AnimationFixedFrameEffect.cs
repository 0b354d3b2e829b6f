/*
 * Poses the object at a fixed point of an animation clip chosen by a 0–1 progress value. Update
 * samples the clip at progress times clip length only when the value has moved since the last
 * sample.
 */
using System;
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public class AnimationFixedFrameEffect : MonoBehaviour, IProgressEffect
    {
        [SerializeField]
        private AnimationClip _animationClip;

        [Range(0, 1)]
        [SerializeField]
        private float _currentProgress;

        /// <summary>
        /// Starts outside the 0–1 range so the first Update always samples.
        /// </summary>
        private float _lastProgress = -1;

        private void Update()
        {
            if (Math.Abs(_currentProgress - _lastProgress) > Mathf.Epsilon)
            {
                // Example: a 2-second clip at progress 0.25 is sampled at 0.5 seconds.
                _animationClip.SampleAnimation(gameObject, Mathf.Lerp(0, _animationClip.length, _currentProgress));
                _lastProgress = _currentProgress;
            }
        }

        public float Progerss
        {
            get => _currentProgress;
            set => _currentProgress = value;
        }
    }
}
