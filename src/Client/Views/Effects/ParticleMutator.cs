/*
 * Base for ScriptableObject assets that rewrite the first paticleCount particles of a buffer using
 * shared parameters.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public abstract class ParticleMutator<TParameters> : ScriptableObject where TParameters : class
    {
        public abstract void UpdateParticles(ParticleSystem.Particle[] particles, int paticleCount, TParameters parameters);
    }
}
