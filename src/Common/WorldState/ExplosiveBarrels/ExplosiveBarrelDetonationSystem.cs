/*
 * Turns each barrel marked for destruction into area damage. The source is taken from a Kill of
 * this tick whose target is the barrel, and falls back to the barrel itself. Every other entity
 * that has health and a transform is then tested. It must be within the damage radius of the
 * rule-book centre, and a ray cast against static bodies must find no wall in between. Damage
 * falls off linearly from the centre and is posted as new Damage entities.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Physics;
using Aftermath.Common.WorldState.DamageSystems;
using Volatile;

namespace Aftermath.Common.WorldState.ExplosiveBarrels
{
    /// <summary>
    /// A barrel destroyed this tick explodes: everything with health within its damage radius
    /// and not behind a wall takes from MaxDamage at the centre down to MinDamage at the edge,
    /// credited to whoever killed the barrel, with the barrel as medium. The damage is applied
    /// on the next tick.
    /// </summary>
    public sealed class ExplosiveBarrelDetonationSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physics;
        /// <summary>
        /// Only static bodies count as walls, so characters and other moving bodies do not shield
        /// each other.
        /// </summary>
        private readonly VoltBodyFilter _wallsOnly = body => body.IsStatic;

        public ExplosiveBarrelDetonationSystem(PhysicsWorld physics)
        {
            _physics = physics;
        }

        public override void Execute(GameState gs)
        {
            foreach (var barrelId in gs.WorldState.DestroyExplosiveBarrel.ComponentIds)
            {
                var barrel = gs.WorldState[barrelId];
                var stats = gs.RuleBook.ExplosiveBarrelStats[barrelId];
                if (stats == null)
                {
                    continue;
                }

                // With no Kill found for this tick, the barrel is credited as its own source.
                Entity source = barrel;
                // If several Kills of this tick match, the last one scanned wins.
                foreach (var kill in gs.WorldState.Kill.ComponentValues)
                {
                    if (kill.Target.Id == barrelId && kill.Time == gs.Time)
                    {
                        source = kill.Source;
                    }
                }

                foreach (var kvp in gs.WorldState.Health)
                {
                    var victim = gs.WorldState[kvp.Key];
                    // The barrel itself is skipped by id, and entities without a transform cannot
                    // be placed.
                    if (kvp.Key == barrelId || victim.Transform == null)
                    {
                        continue;
                    }

                    // Distance is measured from the rule-book centre, not from the barrel's
                    // transform.
                    var delta = victim.Transform.Position - stats.Center;
                    var distance = delta.magnitude;
                    if (distance > stats.DamageRadius || IsBehindWall(stats.Center, delta, distance))
                    {
                        continue;
                    }

                    // Example: radius 5, distance 2, MaxDamage 100 and MinDamage 20 give a share
                    // of 0.4. That works out to 100 - 80 × 0.4 = 68. With a radius of 0, only an
                    // entity exactly at the centre passes the range test, and it takes MaxDamage.
                    var share = stats.DamageRadius > 0f ? distance / stats.DamageRadius : 0f;
                    // Clamping at 0 keeps a negative result from wrapping when it is cast to uint.
                    // Fractions are truncated.
                    var total = (uint) System.Math.Max(0f, stats.MaxDamage + (stats.MinDamage - stats.MaxDamage) * share);
                    gs.WorldState.CreateEntity().AddDamage(victim, source, barrel, total, false, DamageType.Normal, 0);
                }
            }
        }

        /// <summary>
        /// Casts a ray from the centre along delta, over the victim's distance, and counts a hit on
        /// any static body as a wall. At distance 0 the victim sits at the centre, so no ray is
        /// cast.
        /// </summary>
        private bool IsBehindWall(Vector2 origin, Vector2 delta, float distance)
        {
            if (distance <= 0f)
            {
                return false;
            }

            var hit = _physics.RayCast(origin, delta, distance, _wallsOnly, 0);
            return hit.IsValid;
        }
    }
}
