/*
 * Randomly lets a bot drop its current shooting target. A NextGaussian draw from the rule-book
 * random stream that is at or below the difficulty config's DropShootingProbability scores one;
 * any higher draw scores zero. The result changes from call to call because every evaluation
 * consumes a draw.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class CanIgnoreShootingTargetConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 010;

        public CanIgnoreShootingTargetConsideration(float weight) : base(Id, weight)
        {
        }

        public CanIgnoreShootingTargetConsideration(CanIgnoreShootingTargetConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new CanIgnoreShootingTargetConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];
            // Difficulty settings are found through the bot's AiBattleData.ConfigEntityId in the
            // rule book.
            var configAiDiffuculty = context.GameState.RuleBook[bot.AiBattleData.ConfigEntityId];
            // This uses the same random stream as the other chance-based considerations, so
            // evaluation order affects which draw each one gets.
            var rnd = context.GameState.WorldState.Random[(int) SystemRandomId.RuleBookId];

            // The comparison is inclusive, so a draw exactly equal to the probability also scores
            // one.
            if (RandomGenerator.NextGaussian(rnd) <=
                configAiDiffuculty.BotDifficultyConfig.DropShootingProbability)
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
