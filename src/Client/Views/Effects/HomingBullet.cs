/*
 * Particle mutator asset that steers shot particles toward the target in the horizontal plane.
 * Each particle keeps its speed, but its velocity is turned toward the target's position taken at
 * the particle's own height. Particles are left alone when no target is set.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    [CreateAssetMenu(fileName = "HomingBullet", menuName = "Particle Mutators/Homing bullet")]
    public sealed class HomingBullet : ShotEffectParticleMutator
    {
        public override void UpdateParticles(ParticleSystem.Particle[] particles, int paticleCount, ShotEffectParameters parameter)
        {
            var target = parameter.Target;
            // Unity's null check also treats a destroyed target as missing.
            if (target != null)
            {
                for (var i = 0; i < paticleCount; i++)
                {
                    var targetPosition = target.position;
                    // Matching heights removes the vertical part, so steering stays horizontal; a
                    // particle straight above or below the target gets a zero direction and stops.
                    targetPosition.y = particles[i].position.y;
                    var direction = (targetPosition - particles[i].position).normalized;
                    particles[i].velocity = particles[i].velocity.magnitude * direction;
                }
            }
        }
    }
}
