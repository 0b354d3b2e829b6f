/*
 * Adds each heal component's Hp to the target's HealingReceived and to the source's
 * HealingProvided. A side with no healing score entry (null) is skipped.
 */
namespace Aftermath.Common.Score
{
    using Aftermath.Common.ECS;

    public class HealingSystem : ExecutableSystem
    {
        public HealingSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            var healList = gs.WorldState.Heal.ComponentValues;
            foreach (var heal in healList)
            {
                var targetScore = gs.Score.Healing[heal.Target.Id];
                if (targetScore != null) targetScore.HealingReceived += heal.Hp;

                // When source and target are the same entity, one score gains on both totals.
                var sourceScore = gs.Score.Healing[heal.Source.Id];
                if (sourceScore != null) sourceScore.HealingProvided += heal.Hp;
            }
        }
    }
}
