/*
 * Scores zero while the bot's AiBattleData.AimMagnitudeCompressed is nearly equal to
 * float.MinValue, and one otherwise. That value is the one this code treats as having no
 * grenade-throw aim stored.
 */
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class HasThrowingGrenadeParameters : ConsiderationBase<BotContext>
    {
        public const uint Id = 015;

        public HasThrowingGrenadeParameters(float weight) : base(Id, weight)
        {
        }

        public HasThrowingGrenadeParameters(HasThrowingGrenadeParameters other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new HasThrowingGrenadeParameters(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];

            // NearlyEqual is used instead of == so that float comparison tolerance applies.
            if (bot.AiBattleData.AimMagnitudeCompressed.NearlyEqual(float.MinValue))
                Utility = Utility.GetZeroUtility(Weight);
            else
                Utility = Utility.GetOneUtility(Weight);
        }
    }
}
