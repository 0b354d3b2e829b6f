/*
 * Runs each tick over entities with a Regeneration component that also have both health and
 * character stats.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// A character that took no damage for RegenerationDelay seconds regains RegenerationSpeed
    /// health each second, up to its maximum.
    /// </summary>
    public sealed class CharacterRegenerationSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var id in gs.WorldState.Regeneration.ComponentIds)
            {
                var health = gs.WorldState.Health[id];
                var stats = gs.WorldState.CharacterStats[id];
                if (health == null || stats == null || stats.RegenerationSpeed <= 0f || health.Hp >= health.Max)
                {
                    continue;
                }

                // quiet counts the ticks since the delay ran out. Healing lands only when quiet is
                // a positive multiple of Hz, so the first gain comes one second after the delay
                // and then once a second. The speed is truncated to whole points.
                var quiet = gs.Time - health.LastDamageTime - (int) (stats.RegenerationDelay * GameState.Hz);
                if (quiet <= 0 || quiet % GameState.Hz != 0)
                {
                    continue;
                }

                health.Hp = (int) System.Math.Min(health.Max, health.Hp + (int) stats.RegenerationSpeed);
            }
        }
    }
}
