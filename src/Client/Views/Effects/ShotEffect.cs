/*
 * Particle shot effect whose mutators read a ShotEffectParameters target every frame.
 */
namespace Aftermath.Client.Views.Effects
{
    public sealed class ShotEffect : CustomizableParticleEffect<ShotEffectParameters, ShotEffectParticleMutator>,
        IShotEffect
    {
    }
}
