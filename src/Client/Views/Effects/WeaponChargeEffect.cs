/*
 * Drives a two-stage weapon charge visual. Play starts only the charge effect, and the Progerss
 * setter starts the max-charge effect once progress rises above _progressTreshold. IsPlaying stays
 * true while either child effect runs, and Stop halts both.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public class WeaponChargeEffect : Effect, IProgressEffect
    {
        [SerializeField]
        private Effect _chargeEffect;
        [SerializeField]
        private Effect _maxChargeEffect;

        private bool _isPlaying;
        /// <summary>
        /// Starts at 0, so the first write counts as a change only if it differs from 0 by more
        /// than Mathf.Epsilon.
        /// </summary>
        private float _progerss;
        [SerializeField]
        private float _progressTreshold = .9f;

        public WeaponChargeEffect()
        {
        }

        public override bool IsPlaying
        {
            get { return _chargeEffect.IsPlaying || _maxChargeEffect.IsPlaying; }
        }

        public override void Play()
        {
            _chargeEffect.Play();
        }
        public override void Stop()
        {
            _chargeEffect.Stop();
            _maxChargeEffect.Stop();
        }

        public float Progerss
        {
            get { return _progerss; }
            set
            {
                if (Mathf.Abs(_progerss - value) > Mathf.Epsilon)
                {
                    _progerss = value;
                    // With the default threshold of .9, setting 0.95 starts the max-charge effect.
                    // Later values above .9 do not restart it while it plays, and falling back
                    // below the threshold does not stop it.
                    if (_progerss > _progressTreshold
                        && !_maxChargeEffect.IsPlaying)
                    {
                        _maxChargeEffect.Play();
                    }
                }
            }
        }
    }
}
