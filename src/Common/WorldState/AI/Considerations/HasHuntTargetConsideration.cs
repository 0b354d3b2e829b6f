/*
 * Scores one when the bot's AiBattleData.HuntTarget holds any nonzero entity id, and zero
 * otherwise. Zero is the "no hunt target" value here, and ChooseTargetConsideration relies on the
 * same convention.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class HasHuntTargetConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 004;

        public HasHuntTargetConsideration(float weight) : base(Id, weight)
        {
        }

        public HasHuntTargetConsideration(HasHuntTargetConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new HasHuntTargetConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];

            // Only zero versus nonzero is tested, so the id is not checked against a live entity.
            if (bot.AiBattleData.HuntTarget != 0)
                Utility = Utility.GetOneUtility(Weight);
            else
                Utility = Utility.GetZeroUtility(Weight);
        }
    }
}
