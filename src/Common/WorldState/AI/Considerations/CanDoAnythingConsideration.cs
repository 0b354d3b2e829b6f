/*
 * Gates a bot's activity on its difficulty config. While AiBattleData.DoNothingUntil is later than
 * the game time, it returns without assigning Utility. Otherwise a NextGaussian draw from the
 * rule-book random stream is compared against DoNothingProbability: a draw at or below it gives
 * zero, and any higher draw gives one.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class CanDoAnythingConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 000;

        public CanDoAnythingConsideration(float weight) : base(Id, weight)
        {
        }

        protected CanDoAnythingConsideration(CanDoAnythingConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new CanDoAnythingConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot             = context.GameState.WorldState[context.BotId];
            // Looks up the rule-book entry for this bot's difficulty settings by its
            // ConfigEntityId.
            var configAiDiffuculty = context.GameState.RuleBook[bot.AiBattleData.ConfigEntityId];
            
            // Utility is not assigned on this path, so the score comes from whatever the base
            // class holds.
            if (bot.AiBattleData.DoNothingUntil > context.GameState.Time)
                return;

            // Draws from the random stream kept in the world state under
            // SystemRandomId.RuleBookId, so each evaluation advances that shared stream.
            var rnd           = context.GameState.WorldState.Random[(int) SystemRandomId.RuleBookId];
            var doSomething = RandomGenerator.NextGaussian(rnd) <= configAiDiffuculty.BotDifficultyConfig.DoNothingProbability;

            // The flag is true when the draw is at or below DoNothingProbability, and that case
            // maps to a utility of 0.
            Utility = new UtilityAI.Utility(doSomething ? 0f : 1f, Weight);
        }
    }
}
