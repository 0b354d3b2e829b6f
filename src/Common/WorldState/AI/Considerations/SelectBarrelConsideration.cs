/*
 * Randomly decides whether a bot switches to shooting an explosive barrel. A NextGaussian draw
 * from the rule-book random stream at or below SwitchToBarrelShootingProbability scores one, and
 * any higher draw scores zero. Selecting the barrel itself is left to other code.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class SelectBarrelConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 013;

        public SelectBarrelConsideration(float weight) : base(Id, weight)
        {
        }

        public SelectBarrelConsideration(SelectBarrelConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new SelectBarrelConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];
            var configAiDiffuculty = context.GameState.RuleBook[bot.AiBattleData.ConfigEntityId];
            // Draws come from the shared stream under SystemRandomId.RuleBookId, so this result
            // depends on how many draws other considerations took before it.
            var rnd = context.GameState.WorldState.Random[(int) SystemRandomId.RuleBookId];

            // Inclusive comparison: a draw exactly equal to the probability scores one.
            if (RandomGenerator.NextGaussian(rnd) <=
                configAiDiffuculty.BotDifficultyConfig.SwitchToBarrelShootingProbability)
            {
                Utility = Utility.GetOneUtility(Weight);
            }
            else
            {
                Utility = Utility.GetZeroUtility(Weight);
            }

        }
    }
}
