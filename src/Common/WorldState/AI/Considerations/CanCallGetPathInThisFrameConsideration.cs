/*
 * Scores a bot by how many pathfinding calls this frame has already made, reading
 * BotContext.CountGetPathCalls through a linear evaluator. The score is recomputed each time, and
 * the evaluator is rebuilt in both constructors rather than copied.
 */
using Volatile;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Evaluators;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class CanCallGetPathInThisFrameConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 021;

        public CanCallGetPathInThisFrameConsideration(float weight) : base(Id, weight)
        {
            Initialize();
        }

        public CanCallGetPathInThisFrameConsideration(CanCallGetPathInThisFrameConsideration other) : base(other)
        {
            // The copy constructor builds its own evaluator instead of taking the source's, so a
            // clone never shares MEvalutor with the original.
            Initialize();
        }

        public override IConsideration Clone()
        {
            return new CanCallGetPathInThisFrameConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            // The evaluator output becomes the utility value, and the configured weight is
            // attached.
            Utility = new UtilityAI.Utility(MEvalutor.Evaluate(context.CountGetPathCalls), Weight);
        }

        private void Initialize()
        {
            // Linear curve through the points (0,0) and (1,1), with IsInverted set, applied to the
            // frame's path-call count.
            MEvalutor = new LinearEvaluator(new Vector2(0, 0), new Vector2(1, 1)) {IsInverted = true};
        }
    }
}
