/*
 * Consumes entities marked by the pickup system. Each marked power-up loses its component and
 * transform and gets a spawn request, which SpawnAmmoPowerUpSystem turns back into a power-up when
 * it is due.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.AmmoPowerUps
{
    /// <summary>
    /// Removes taken power-ups and requests each again after its respawn time.
    /// </summary>
    public sealed class DestroyAmmoPowerUpSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.DestroyAmmoPowerUp);
            foreach (var id in gs.WorldState.DestroyAmmoPowerUp.ComponentIds)
            {
                var e = gs.WorldState[id];
                var powerUp = e.AmmoPowerUp;
                if (powerUp != null)
                {
                    var stats = gs.RuleBook.AmmoPowerUpStats[powerUp.StatsId];
                    // RespawnTime is in seconds; multiplying by Hz turns it into a truncated count
                    // of ticks from now.
                    e.AddRequestSpawnAmmoPowerUp(gs.Time + (int) (stats.RespawnTime * GameState.Hz), powerUp.StatsId);
                    e.DelAmmoPowerUp();
                }

                e.DelTransform();
                deleter.Delete(id);
            }
        }
    }
}
