/*
 * Turns each pending grenade collision into an explosion at the recorded contact position, owned
 * by the grenade's thrower. Removing the movement stops GrenadeMovementSystem from moving it
 * further, and the collision marker is queued for deletion so each collision explodes once.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// A contact grenade explodes where it touched and stops flying.
    /// </summary>
    public sealed class GrenadeCollisionExplosingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.GrenadeCollision);
            foreach (var kvp in gs.WorldState.GrenadeCollision)
            {
                var grenade = gs.WorldState[kvp.Key];
                grenade.AddGrenadeExplosing(kvp.Value.Position, grenade.Grenade.Owner);
                grenade.DelGrenadeMovement();
                deleter.Delete(kvp.Key);
            }
        }
    }
}
