/*
 * Settles every Damage component of the tick, in one pass. A hit on a missing, dead, invincible or
 * friendly victim has its Total set to zero. Any other hit goes through the barrier reduction,
 * then the shield, and health takes what is left. Later readers such as the damage number and
 * death systems only act on a non-zero Total, so each hit must be settled here first. Every
 * applied hit also leaves a damage AI record. A hit by another entity on an avatar also leaves a
 * damage marker. If the attacker is an avatar too, the hit starts or refreshes assist tracking.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Applies this tick's damage: protected and ally victims take none, a friendly barrier
    /// around the victim cuts damage from outside it, the shield absorbs first and health takes
    /// the rest. Each hit leaves an AI record, a damage marker and assist tracking.
    /// </summary>
    public sealed class DamageSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var damage in gs.WorldState.Damage.ComponentValues)
            {
                var victim = damage.Victim;
                // Zeroing rather than skipping leaves a Total of 0, so nothing downstream counts
                // this hit.
                if (victim == null || victim.IsDead())
                {
                    damage.Total = 0;
                    continue;
                }

                var source = damage.Source;
                if (victim.Invincibility != null)
                {
                    damage.Total = 0;
                    continue;
                }

                // Self-damage is not stopped by this check. The friendly test runs only when the
                // victim is an avatar, so barrels and other non-avatars can be hit by anyone.
                if (source != null && source.Id != victim.Id && victim.Avatar != null && gs.AreFriendly(source.Id, victim.Id))
                {
                    damage.DamageType = DamageType.AllyDamaged;
                    damage.Total = 0;
                    continue;
                }

                // Both the barrier test and the hit direction read this position. Without a source
                // transform it keeps whatever value it already had.
                if (source != null && source.Transform != null)
                {
                    damage.SourcePosition = source.Transform.Position;
                }

                // The barrier runs before the shield, so the shield only absorbs what the barrier
                // let through.
                ReduceByBarriers(gs, damage);

                var shield = victim.Shield;
                if (shield != null && shield.Ap > 0 && damage.Total > 0)
                {
                    // Example: a shield with 30 AP hit for 50 absorbs 30 and drops to 0. Health
                    // then loses the other 20.
                    var absorbed = System.Math.Min((uint) shield.Ap, damage.Total);
                    shield.Ap -= (int) absorbed;
                    damage.AbsorbedByShield = absorbed;
                }

                var health = victim.Health;
                // Hp may go to zero or below here. Dying is left to the system that checks for Hp
                // of 0 or less.
                health.Hp -= (int) (damage.Total - damage.AbsorbedByShield);
                health.LastDamageTime = gs.Time;

                // A zero source position stands for "unknown", so no direction is recorded for it.
                // The vector points from the victim toward the attacker.
                if (source != null && victim.Transform != null && damage.SourcePosition != Volatile.Vector2.zero
                    && victim.LastDamageDirection != null)
                {
                    victim.LastDamageDirection.LastDamageDirectionVector = (damage.SourcePosition - victim.Transform.Position).normalized;
                }

                gs.WorldState.CreateEntity().AddDamageAiInfo(victim);
                // Self-hits and hits on non-avatars leave no marker and no assist tracking.
                if (source != null && source.Id != victim.Id && victim.Avatar != null)
                {
                    gs.WorldState.CreateEntity().AddDamageMarker(gs.Time, source, victim);
                    if (source.Avatar != null)
                    {
                        Track(gs, source, victim);
                    }
                }
            }
        }

        /// <summary>
        /// One tracking a source and victim pair: a later hit only moves its time on.
        /// </summary>
        private static void Track(GameState gs, Entity source, Entity victim)
        {
            // A linear scan keeps at most one tracking per source and victim pair.
            foreach (var tracking in gs.WorldState.AssistTracking.ComponentValues)
            {
                if (tracking.Source.Id == source.Id && tracking.Target.Id == victim.Id)
                {
                    tracking.Time = gs.Time;
                    return;
                }
            }

            gs.WorldState.CreateEntity().AddAssistTracking(source, victim, gs.Time);
        }

        /// <summary>
        /// Reduces the hit by the first barrier that qualifies, and only by that one. The barrier's
        /// owner must be friendly to the victim. The victim must stand inside the barrier's circle.
        /// The hit's source position must lie outside it. Example: a hit of 45 through a barrier
        /// set to 25 percent gives 11.25, which the cast truncates to 11. The hit drops to 34, and
        /// the barrier adds 11 to its blocked tally.
        /// </summary>
        private static void ReduceByBarriers(GameState gs, Damage damage)
        {
            var victim = damage.Victim;
            // Without a source, a hit cannot be judged as coming from outside the barrier, so it
            // is left unreduced.
            if (victim.Transform == null || damage.Source == null)
            {
                return;
            }

            foreach (var kvp in gs.WorldState.BarrierShield)
            {
                var barrier = kvp.Value;
                var centre = gs.WorldState.Transform[kvp.Key];
                if (centre == null || barrier.Owner == null || !gs.AreFriendly(barrier.Owner.Id, victim.Id))
                {
                    continue;
                }

                if (!victim.Transform.IsInCircle(centre.Position, barrier.BarrierRadius))
                {
                    continue;
                }

                // Damage from inside the barrier passes unreduced.
                if ((damage.SourcePosition - centre.Position).magnitude <= barrier.BarrierRadius)
                {
                    continue;
                }

                var blocked = (uint) (damage.Total * barrier.BarrierDamageReductionPercent / 100f);
                damage.Total -= blocked;
                barrier.BlockedDamageByBarrier += blocked;
                damage.DamageType = DamageType.BarrierReducted;
                // Returning here keeps overlapping barriers from stacking their reductions.
                return;
            }
        }
    }
}
