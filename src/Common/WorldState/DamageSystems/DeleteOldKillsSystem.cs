using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Kills are read on the tick they happen; older ones go before this tick's deaths.
    /// </summary>
    public sealed class DeleteOldKillsSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.Kill);
            foreach (var kvp in gs.WorldState.Kill)
            {
                if (kvp.Value.Time < gs.Time)
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
