/*
 * Base type tying particle mutators to ShotEffectParameters so shot effects can use them.
 */
namespace Aftermath.Client.Views.Effects
{
    public abstract class ShotEffectParticleMutator : ParticleMutator<ShotEffectParameters>
    {
    }
}
