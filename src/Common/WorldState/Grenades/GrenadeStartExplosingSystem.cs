/*
 * Fires each grenade's fuse: once the game time reaches the timer's StartTime, the grenade gets an
 * explosion at its current transform position owned by its thrower. It loses its movement so it
 * stops there, and the timer is queued for deletion so the fuse fires once; contact grenades are
 * given no timer.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// A timed grenade explodes where it is once its fuse time comes.
    /// </summary>
    public sealed class GrenadeStartExplosingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.GrenadeExplosingTimer);
            foreach (var kvp in gs.WorldState.GrenadeExplosingTimer)
            {
                if (gs.Time < kvp.Value.StartTime)
                {
                    continue;
                }

                var grenade = gs.WorldState[kvp.Key];
                grenade.AddGrenadeExplosing(grenade.Transform.Position, grenade.Grenade.Owner);
                grenade.DelGrenadeMovement();
                deleter.Delete(kvp.Key);
            }
        }
    }
}
