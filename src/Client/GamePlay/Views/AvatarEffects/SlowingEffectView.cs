/*
 * Wraps one serialized effect: Play and Stop forward to it, and IsPlaying reports a flag that only
 * these two calls set.
 */
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.AvatarEffects
{
    public class SlowingEffectView : Effect
    {
        [SerializeField] private Effect _targetEffect;

        /// <summary>
        /// Not updated when the inner effect finishes on its own.
        /// </summary>
        private bool _isPlaying;

        public override bool IsPlaying
        {
            get { return _isPlaying; }
        }

        public override void Play()
        {
            _targetEffect.Play();
            _isPlaying = true;
        }

        public override void Stop()
        {
            _targetEffect.Stop();
            _isPlaying = false;
        }
    }
}
