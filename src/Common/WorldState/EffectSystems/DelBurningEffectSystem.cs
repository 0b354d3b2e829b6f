/*
 * Ends a burning effect once its timer is gone or past its finish tick, or once its target is
 * missing or dead. The timer half and the static half are removed together, so neither is left
 * without the other.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState.EffectSystems
{
    /// <summary>
    /// Ends burning effects whose time is over or whose target is gone or dead.
    /// </summary>
    public sealed class DelBurningEffectSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var delTimer = gs.Pools.Deferred.GetDeleter(gs.WorldState.TimerBurningEffect);
            var delStatic = gs.Pools.Deferred.GetDeleter(gs.WorldState.StaticBurningEffect);
            foreach (var kvp in gs.WorldState.StaticBurningEffect)
            {
                var timer = gs.WorldState.TimerBurningEffect[kvp.Key];
                var target = gs.WorldState[kvp.Value.TargetId];
                // The strict > keeps the effect alive on its finish tick. The burning system still
                // deals damage on that tick.
                if (timer == null || gs.Time > timer.FinishTime || target == null || target.IsDead())
                {
                    delTimer.Delete(kvp.Key);
                    delStatic.Delete(kvp.Key);
                }
            }
        }
    }
}
