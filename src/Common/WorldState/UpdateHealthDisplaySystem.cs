/*
 * Converts each Health and Shield value into a whole percentage of its maximum, clamped to 0..100,
 * for display.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    public sealed class UpdateHealthDisplaySystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (Health health in gs.WorldState.Health.ComponentValues)
            {
                // Integer arithmetic truncates. Hp 45 of Max 60 gives 4500 / 60 = 75, and a
                // negative Hp is clamped to 0 on the next line.
                int percent = 100 * health.Hp / (int) health.Max;
                percent = percent > 0 ? percent : 0;
                percent = percent < 100 ? percent : 100;
                health.DisplayPercent = percent;
            }

            foreach (Shield shield in gs.WorldState.Shield.ComponentValues)
            {
                int percent = 100 * shield.Ap / (int) shield.Max;
                percent = percent > 0 ? percent : 0;
                percent = percent < 100 ? percent : 100;
                shield.DisplayPercent = percent;
            }
        }
    }
}
