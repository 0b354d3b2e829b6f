/*
 * Effect backed by the ParticleSystem on the same object that also drives child effects like any
 * CompositeEffect. Play can pre-simulate to a start time, then plays this system alone. Stop stops
 * the children first and then stops emission, also clearing live particles when _stopImmediate is
 * set. CollisionMask reads and writes the system's collision layers.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleEffect : CompositeEffect, ICollidableEffect
    {
        [SerializeField] private bool _stopImmediate;
        [SerializeField] private float _effectStartTime = 0;
        private ParticleSystem _particleSystem;

        public ParticleSystem ParticleSystem =>
            _particleSystem ?? (_particleSystem = GetComponent<ParticleSystem>());

        /// <summary>
        /// Playing if either this particle system or any child effect is playing.
        /// </summary>
        public override bool IsPlaying => ParticleSystem.isPlaying || base.IsPlaying;

        public override void Play()
        {
            if(_effectStartTime > 0)
                ParticleSystem.Simulate(_effectStartTime, false, true);

            // withChildren false: nested particle systems are not started by this call, only
            // through child effects.
            ParticleSystem.Play(false);
            base.Play();
        }

        public override void Stop()
        {
            base.Stop();
            var stopBehavior =
                _stopImmediate ? ParticleSystemStopBehavior.StopEmittingAndClear : ParticleSystemStopBehavior.StopEmitting;
            ParticleSystem.Stop(false, stopBehavior);
        }

        public LayerMask CollisionMask
        {
            get { return ParticleSystem.collision.collidesWith; }
            set
            {
                // The module is a struct handle, so it is copied to a local before its property is
                // set.
                var module = ParticleSystem.collision;
                module.collidesWith = value;
            }
        }
    }
}
