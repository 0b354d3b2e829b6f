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
            Delete(gs, 0, false);
        }

        /// <summary>On a predicting client only the local avatar's slows are ended.</summary>
        public override void Execute(GameState gs, uint avatarId)
        {
            Delete(gs, avatarId, true);
        }

        private static void Delete(GameState gs, uint avatarId, bool onlyAvatar)
        {
            var delTimer = gs.Pools.Deferred.GetDeleter(gs.WorldState.TimerSlowingEffect);
            var delStatic = gs.Pools.Deferred.GetDeleter(gs.WorldState.StaticSlowingEffect);
            foreach (var kvp in gs.WorldState.StaticSlowingEffect)
            {
                if (onlyAvatar && kvp.Value.TargetId != avatarId)
                {
                    continue;
                }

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
