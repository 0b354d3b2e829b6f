/*
 * Particle effect whose live particles are rewritten every frame by serialized mutator assets.
 * Update copies the particles into a buffer, lets each mutator change them in turn using one
 * shared parameters object, and writes them back. Parameters is created once and exposed, so
 * callers can set the values the mutators read.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public abstract class CustomizableParticleEffect<TParameters, TParticleMutator> : ParticleEffect,
        ICustomizableEffect<TParameters>
        where TParameters : class, new() where TParticleMutator : ParticleMutator<TParameters>
    {
        [SerializeField] private TParticleMutator[] _particleMutators;

        /// <summary>
        /// Reused buffer sized to the system's maximum particle count.
        /// </summary>
        private ParticleSystem.Particle[] _particles;

        private readonly TParameters _parameters = new TParameters();

        public TParameters Parameters => _parameters;

        private void Update()
        {
            // Without mutators nothing is copied, so the particle system runs untouched.
            if (_particleMutators.Length == 0)
            {
                return;
            }

            RescaleArray();
            // GetParticles returns how many particles it copied; mutators and SetParticles only
            // use that many entries.
            var count = ParticleSystem.GetParticles(_particles);
            for (var i = 0; i < _particleMutators.Length; i++)
            {
                _particleMutators[i].UpdateParticles(_particles, count, Parameters);
            }

            ParticleSystem.SetParticles(_particles, count);
        }

        /// <summary>
        /// The buffer is only reallocated when missing or smaller than main.maxParticles, so it
        /// grows but never shrinks.
        /// </summary>
        private void RescaleArray()
        {
            if (_particles != null)
            {
                if (_particles.Length >= ParticleSystem.main.maxParticles)
                {
                    return;
                }
            }

            _particles = new ParticleSystem.Particle[ParticleSystem.main.maxParticles];
        }
    }
}
