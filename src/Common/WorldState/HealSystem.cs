using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Applies the heals made last tick (after the score counted them), up to the target's
    /// maximum health, and consumes them.
    /// </summary>
    public sealed class HealSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.Heal);
            foreach (var kvp in gs.WorldState.Heal)
            {
                var health = kvp.Value.Target != null ? kvp.Value.Target.Health : null;
                if (health != null)
                {
                    health.Hp = (int) System.Math.Min(health.Max, (long) health.Hp + kvp.Value.Hp);
                }

                deleter.Delete(kvp.Key);
            }
        }
    }
}
