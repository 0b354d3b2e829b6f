using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.EffectSystems
{
    /// <summary>
    /// Ends slows whose finish time has come or whose target has no movement any more.
    /// </summary>
    public sealed class DelSlowingEffectsSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var delTimer = gs.Pools.Deferred.GetDeleter(gs.WorldState.TimerSlowingEffect);
            var delStatic = gs.Pools.Deferred.GetDeleter(gs.WorldState.StaticSlowingEffect);
            foreach (var kvp in gs.WorldState.StaticSlowingEffect)
            {
                var timer = gs.WorldState.TimerSlowingEffect[kvp.Key];
                if (timer == null || gs.Time >= timer.FinishTime || gs.WorldState.Movement[kvp.Value.TargetId] == null)
                {
                    delTimer.Delete(kvp.Key);
                    delStatic.Delete(kvp.Key);
                }
            }
        }
    }
}
