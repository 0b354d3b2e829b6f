/*
 * Strips each exploded grenade of its grenade, stats, movement, timer and transform components and
 * queues its explosion marker for deletion. The barrier, healing and damage explosion systems read
 * GrenadeExplosing and GrenadeStats, so they have to run before this one in the tick.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// Removes exploded grenades once all explosion systems have seen them.
    /// </summary>
    public sealed class GrenadeCompleteExplosingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.GrenadeExplosing);
            foreach (var id in gs.WorldState.GrenadeExplosing.ComponentIds)
            {
                var grenade = gs.WorldState[id];
                grenade.DelGrenade();
                grenade.DelGrenadeStats();
                grenade.DelGrenadeMovement();
                grenade.DelGrenadeExplosingTimer();
                grenade.DelTransform();
                deleter.Delete(id);
            }
        }
    }
}
