/*
 * A hit effect that wraps two child effects, one for allies and one for enemies. SetParams must
 * run before Play, as PlayHitEffectTankStrategy does, because Play picks the child from IsAlly.
 * Only the chosen child is tracked, so IsPlaying and Stop act on it alone.
 */
using Aftermath.Client.Views.Effects;

using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public class TankShieldHitEffect : Effect
    {
        [SerializeField]
        private Effect _allyEffect;
        [SerializeField]
        private Effect _enemyEffect;

        public bool IsAlly { get; set; }

        private Effect _current;
        private bool _isPlaying;

        /// <summary>
        /// Any previously chosen child is stopped first, so switching sides never leaves both
        /// playing.
        /// </summary>
        private void Play(bool isAlly)
        {
            if (_current != null)
            {
                _current.Stop();
            }

            _current = isAlly ? _allyEffect : _enemyEffect;

            _current.Play();
        }

        /// <summary>
        /// False whenever no child is selected, which is the case before the first Play and after
        /// Stop.
        /// </summary>
        public override bool IsPlaying
        {
            get
            {
                return _current != null && _current.IsPlaying;
            }
        }

        public override void Play()
        {
            Play(IsAlly);
        }

        /// <summary>
        /// Clearing _current makes IsPlaying report false right away.
        /// </summary>
        public override void Stop()
        {
            if (_current != null)
            {
                _current.Stop();
                _current = null;
            }
        }

        /// <summary>
        /// Expects a bool in args[0]; an empty array or a non-bool value throws at this line.
        /// </summary>
        public override void SetParams(params object[] args)
        {
            IsAlly = (bool)args[0];
        }
    }
}
