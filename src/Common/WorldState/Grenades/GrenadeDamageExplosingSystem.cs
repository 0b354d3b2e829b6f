/*
 * Deals area damage for each exploding grenade in damage mode. Every entity with health and a
 * transform within the radius is checked with a ray cast from the explosion centre that only
 * static bodies can stop. Each entity it reaches gets a new damage entity whose amount falls
 * linearly with distance, with the grenade as medium and its owner as source.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Physics;
using Aftermath.Common.WorldState.DamageSystems;
using Volatile;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// A damage grenade hurts everything with health in its radius that no wall shields, from
    /// the maximum damage at the centre to the minimum at the edge; the damage system spares
    /// the thrower's allies.
    /// </summary>
    public sealed class GrenadeDamageExplosingSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physics;
        /// <summary>
        /// Only static bodies count as cover for the blast ray, so other characters never shield
        /// one another.
        /// </summary>
        private readonly VoltBodyFilter _wallsOnly = body => body.IsStatic;

        public GrenadeDamageExplosingSystem(PhysicsWorld physics)
        {
            _physics = physics;
        }

        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.GrenadeExplosing)
            {
                var stats = gs.WorldState.GrenadeStats[kvp.Key];
                if (stats == null || !stats.GrenadeExplosingDamageMode)
                {
                    continue;
                }

                var grenade = gs.WorldState[kvp.Key];
                var centre = kvp.Value.Position;
                var radius = stats.GrenadeExplosingRadius;
                foreach (var health in gs.WorldState.Health)
                {
                    var victim = gs.WorldState[health.Key];
                    if (victim.Transform == null)
                    {
                        continue;
                    }

                    var delta = victim.Transform.Position - centre;
                    var distance = delta.magnitude;
                    // At distance zero the ray cast is skipped because the direction would be a
                    // zero vector, so an entity exactly at the centre is always hit; any static
                    // hit along the segment means a wall stands between.
                    if (distance > radius || (distance > 0f && _physics.RayCast(centre, delta, distance, _wallsOnly, 0).IsValid))
                    {
                        continue;
                    }

                    // Example: radius 4, distance 1, max 100, min 20 gives share 0.25 and 100 +
                    // (20 - 100) * 0.25 = 80. A zero radius only reaches entities at the centre,
                    // and they take full max damage.
                    var share = radius > 0f ? distance / radius : 0f;
                    var max = (float) stats.GrenadeExplosingMaxDamage;
                    // The result is floored at zero before the cast to uint, and any fraction is
                    // dropped by truncation.
                    var total = (uint) System.Math.Max(0f, max + (stats.GrenadeExplosingMinDamage - max) * share);
                    gs.WorldState.CreateEntity().AddDamage(victim, kvp.Value.Owner, grenade, total, true, DamageType.Normal, 0);
                }
            }
        }
    }
}
