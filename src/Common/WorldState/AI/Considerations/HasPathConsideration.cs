/*
 * Scores one only when this bot has an entry in BotContext.BotPaths whose CurrentNavigationNode is
 * set, and zero in every other case. A stored path with no current node counts the same as having
 * no path.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class HasPathConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 005;

        public HasPathConsideration(float weight) : base(Id, weight) => Identifier = Id;

        public HasPathConsideration(HasPathConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new HasPathConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            // The key is checked first, so the indexer below is read only for bots that have a
            // path entry.
            if (context.BotPaths.ContainsKey(context.BotId))
            {
                var botPath = context.BotPaths[context.BotId];

                // A path entry can exist with no current node, so both checks are needed before
                // scoring one.
                if (botPath.CurrentNavigationNode == null)
                {
                    Utility = Utility.GetZeroUtility(Weight);
                    return;
                }

                Utility = Utility.GetOneUtility(Weight);
            }
            else
            {
                Utility = Utility.GetZeroUtility(Weight);
            }
        }
    }
}
