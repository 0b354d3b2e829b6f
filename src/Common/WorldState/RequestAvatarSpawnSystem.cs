/*
 * Turns due spawn requests into SpawnInZone components. Once a request's Time is at or before the
 * current tick, the avatar gets SpawnInZone with its client's team id from the rulebook, and the
 * request row is queued for deferred deletion. Requests with a later Time wait for a later tick.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed class RequestAvatarSpawnSystem : ExecutableSystem
    {
        public RequestAvatarSpawnSystem() { }

        public override void Execute(GameState gs)
        {
            var delRequestSpawn = gs.Pools.Deferred.GetDeleter(gs.WorldState.RequestAvatarSpawn);

            foreach (var requestSpawn in gs.WorldState.RequestAvatarSpawn)
            {
                if (requestSpawn.Value.Time > gs.Time)
                {
                    continue;
                }

                var entity = gs.WorldState[requestSpawn.Key];
                entity.AddSpawnInZone(gs.RuleBook.Client[requestSpawn.Key].Team.Id);

                delRequestSpawn.Delete(requestSpawn.Key);
            }
        }
    }
}
