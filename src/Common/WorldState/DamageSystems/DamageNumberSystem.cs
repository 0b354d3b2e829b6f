/*
 * Spawns a floating damage number for each hit of this tick that still has damage and a victim. It
 * runs as one pass over the Damage components, and each number becomes a new entity of its own.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Makes a floating number for each damage dealt this tick.
    /// </summary>
    public sealed class DamageNumberSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var damage in gs.WorldState.Damage.ComponentValues)
            {
                if (damage.Total == 0 || damage.Victim == null)
                {
                    continue;
                }

                // The progress fraction is sent as a whole percent, so 0.37 becomes 37.
                gs.WorldState.CreateEntity().AddDamageNumber((uint) gs.Time, damage.Source, damage.Victim, damage.Total,
                    damage.DamageType, (uint) (damage.DamageProgress * 100f));
            }
        }
    }
}
