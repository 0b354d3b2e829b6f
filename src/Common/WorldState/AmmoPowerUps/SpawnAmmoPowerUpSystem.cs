using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.AmmoPowerUps
{
    /// <summary>
    /// Each rule-book ammo power-up lives as the world entity of the same id: one that is neither
    /// present nor awaited is requested for its start time, and due requests become power-ups.
    /// </summary>
    public sealed class SpawnAmmoPowerUpSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.RuleBook.AmmoPowerUpStats)
            {
                if (gs.WorldState.AmmoPowerUp[kvp.Key] == null && gs.WorldState.RequestSpawnAmmoPowerUp[kvp.Key] == null)
                {
                    gs.WorldState.CreateEntity(kvp.Key)
                        .AddRequestSpawnAmmoPowerUp((int) (kvp.Value.StartSpawnTime * GameState.Hz), kvp.Key);
                }
            }

            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.RequestSpawnAmmoPowerUp);
            foreach (var kvp in gs.WorldState.RequestSpawnAmmoPowerUp)
            {
                if (kvp.Value.Time > gs.Time)
                {
                    continue;
                }

                var stats = gs.RuleBook.AmmoPowerUpStats[kvp.Value.AmmoPowerUpStatsId];
                var e = gs.WorldState[kvp.Key];
                e.AddAmmoPowerUp(kvp.Value.AmmoPowerUpStatsId, false);
                e.AddTransform(stats.Center, 0f);
                deleter.Delete(kvp.Key);
            }
        }
    }
}
