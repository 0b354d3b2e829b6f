using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.EffectSystems
{
    /// <summary>
    /// Puts out every burning effect on the targets named by ExtinguishBurning requests; the
    /// request stays one more tick for the presentation, then DelExtinguishBurningSystem drops it.
    /// </summary>
    public sealed class ExtinguishBurningSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var delTimer = gs.Pools.Deferred.GetDeleter(gs.WorldState.TimerBurningEffect);
            var delStatic = gs.Pools.Deferred.GetDeleter(gs.WorldState.StaticBurningEffect);
            foreach (var request in gs.WorldState.ExtinguishBurning.ComponentValues)
            {
                if (request.DeleteOnThisTick)
                {
                    continue;
                }

                foreach (var burning in gs.WorldState.StaticBurningEffect)
                {
                    if (burning.Value.TargetId == request.TargetId)
                    {
                        delTimer.Delete(burning.Key);
                        delStatic.Delete(burning.Key);
                    }
                }

                request.DeleteOnThisTick = true;
            }
        }
    }
}
