/*
 * Random reaction gate: a NextGaussian draw from the rule-book random stream at or below the
 * difficulty config's ReactionChance scores 1, and any higher draw scores 0. Each evaluation
 * consumes a draw.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class IsCanReactConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 019;

        public IsCanReactConsideration(float weight) : base(Id, weight)
        {
        }

        public IsCanReactConsideration(IsCanReactConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new IsCanReactConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];
            // Reaction settings come from the rule-book entry named by the bot's ConfigEntityId.
            var configAiDiffuculty = context.GameState.RuleBook[bot.AiBattleData.ConfigEntityId];
            var rnd = context.GameState.WorldState.Random[(int) SystemRandomId.RuleBookId];
            
            // Inclusive comparison: a draw equal to ReactionChance also counts as able to react.
            var isCanReact = RandomGenerator.NextGaussian(rnd) <= configAiDiffuculty.BotDifficultyConfig.ReactionChance;

            Utility = new UtilityAI.Utility(isCanReact ? 1f : 0f, Weight);
        }
    }
}
