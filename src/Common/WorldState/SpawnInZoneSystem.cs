/*
 * Places each pending SpawnInZone request at a random point inside a random spawn zone of its
 * team. It then marks the entity with SpawnAvatar for SpawnAvatarSystem and queues the request
 * component for deferred deletion. A request whose team has no zone is left in place and is tried
 * again on the next run.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;
using Volatile;
using Vector2 = Volatile.Vector2;

namespace Aftermath.Common.WorldState
{
    public sealed class SpawnInZoneSystem : ExecutableSystem
    {
        /// <summary>
        /// Scratch list reused across calls to gather the candidate zones. ChooseSpawnPoint empties
        /// it after each pick.
        /// </summary>
        private readonly List<SpawnZone> _zones = new List<SpawnZone>();

        public override void Execute(GameState gs)
        {
            // Deletion is deferred so components are not removed from SpawnInZone while it is
            // being enumerated.
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.SpawnInZone);
            foreach (var kv in gs.WorldState.SpawnInZone)
            {
                uint teamId = kv.Value.TeamId;
                Vector2 pos;
                float angle;
                if (!ChooseSpawnPoint(gs, teamId, out pos, out angle)) continue;

                Entity e = gs.WorldState[kv.Key];
                e.AddTransform(pos, angle);
                e.AddSpawnAvatar();
                deleter.Delete(kv.Key);
            }
        }

        private bool ChooseSpawnPoint(GameState gs, uint teamId, out Vector2 pos, out float angle)
        {
            foreach (SpawnZone zone in gs.RuleBook.SpawnZone.ComponentValues)
                if (zone.Team.Id == teamId)
                    _zones.Add(zone);
            if (_zones.Count == 0)
            {
                pos = Vector2.zero;
                angle = 0f;
                return false;
            }

            // Both the zone choice and the point inside it come from the same generator, in that
            // order, so the draws stay reproducible for a given generator state.
            Random rng = gs.WorldState.Random[1];
            SpawnZone spawnZone = _zones[RandomGenerator.NextInt(rng, _zones.Count)];
            _zones.Clear();

            var relativePos = new Vector2(
                RandomGenerator.NextFloat(rng) * spawnZone.Size.x,
                RandomGenerator.NextFloat(rng) * spawnZone.Size.y
            );
            // Shifts the random offset from the rectangle's corner into world space. Example:
            // centre (10,10), size (4,2), random floats 0.5 and 0.25 give (8,9) + (2,0.5) =
            // (10,9.5). The facing angle is always 0.
            pos = spawnZone.Centre - 0.5f * spawnZone.Size + relativePos;
            angle = 0f;
            return true;
        }
    }
}
