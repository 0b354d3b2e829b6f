/*
 * Wraps one serialized effect as an Effect: Play and Stop forward to it and set a flag, and
 * IsPlaying reports that flag.
 */
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Assets.Aftermath.Code.Client.GamePlay.Views.AvatarEffects
{
    public class ExtinguishEffect : Effect
    {
        [SerializeField] private Effect _targetEffect;

        /// <summary>
        /// Changes only through Play and Stop here, so the inner effect ending by itself does not
        /// clear it.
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
