using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState.DamageSystems;

namespace Aftermath.Common.WorldState.EffectSystems
{
    /// <summary>
    /// Deals a burning effect's per-tick damage every BurningTick ticks until its finish time, as
    /// damage from the shooter with the burning entity as medium.
    /// </summary>
    public sealed class BurningEffectSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.TimerBurningEffect)
            {
                var timer = kvp.Value;
                var burning = gs.WorldState.StaticBurningEffect[kvp.Key];
                if (burning == null || burning.BurningTick <= 0)
                {
                    continue;
                }

                // The first burn comes one BurningTick after the hit.
                if (timer.NextTimeTick < timer.StartTime)
                {
                    timer.NextTimeTick = timer.StartTime + burning.BurningTick;
                }

                if (gs.Time < timer.NextTimeTick || gs.Time > timer.FinishTime)
                {
                    continue;
                }

                timer.NextTimeTick += burning.BurningTick;
                var target = gs.WorldState[burning.TargetId];
                if (target == null || target.IsDead() || timer.PerTickDamage == 0)
                {
                    continue;
                }

                var source = gs.WorldState[burning.OwnerId];
                gs.WorldState.CreateEntity().AddDamage(target, source, gs.WorldState[kvp.Key], timer.PerTickDamage, false,
                    DamageType.Burning, burning.WeaponId);
                timer.TotalDamage += timer.PerTickDamage;
            }
        }
    }
}
