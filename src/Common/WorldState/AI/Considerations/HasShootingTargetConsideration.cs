/*
 * Scores one when the bot's AiBattleData.ShootingTarget is greater than zero, and zero otherwise.
 * The id is not resolved to an entity, so a nonzero id scores one even if that entity has since
 * gone.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class HasShootingTargetConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 014;

        public HasShootingTargetConsideration(float weight) : base(Id, weight)
        {
        }

        public HasShootingTargetConsideration(HasShootingTargetConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new HasShootingTargetConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];

            // Only the sign of the id matters; 0 means no shooting target.
            if (bot.AiBattleData.ShootingTarget > 0)
                Utility = Utility.GetOneUtility(Weight);
            else
                Utility = Utility.GetZeroUtility(Weight);
        }
    }
}
