using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    /// <summary>
    /// Scores one when the bot has no path left or its last path is older than the context's
    /// TargetUpdatePath ticks, so the path follows a moving target.
    /// </summary>
    public class PathOutdatedConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 023;

        public PathOutdatedConsideration(float weight) : base(Id, weight)
        {
        }

        public PathOutdatedConsideration(PathOutdatedConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new PathOutdatedConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];
            if (!context.BotPaths.ContainsKey(context.BotId)
                || context.BotPaths[context.BotId].CurrentNavigationNode == null
                || context.GameState.Time - bot.AiBattleData.LastTimeFoundPath >= context.TargetUpdatePath)
            {
                Utility = Utility.GetOneUtility(Weight);
                return;
            }

            Utility = Utility.GetZeroUtility(Weight);
        }
    }
}
