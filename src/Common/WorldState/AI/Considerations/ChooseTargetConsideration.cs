/*
 * Rates one candidate target, fixed at construction by _targetId, for a bot that has no hunt
 * target yet. Closer targets score higher. The score is zero if the target is ignored, friendly,
 * invisible, invincible or dead, if the bot already hunts something, or if no walkable navigation
 * node can be found near the target. Otherwise the squared distance to the target goes through an
 * inverted linear evaluator whose range comes from _gridSize.
 */
using Volatile;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Evaluators;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
using Aftermath.Common.WorldState.Ai.Pathfinding;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class ChooseTargetConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 001;

        /// <summary>
        /// Built from _gridSize by Inititalize in both constructors, so clones get a fresh
        /// instance.
        /// </summary>
        private IEvaluator _evaluator;
        private int        _gridSize;
        /// <summary>
        /// Entity id of the candidate this instance scores; one consideration is built per
        /// candidate.
        /// </summary>
        private uint       _targetId;

        public ChooseTargetConsideration(int gridSize, uint targetId, float weight) : base(Id, weight)
        {
            _gridSize = gridSize;
            _targetId = targetId;

            Inititalize();
        }

        public ChooseTargetConsideration(ChooseTargetConsideration other) : base(other)
        {
            _gridSize = other._gridSize;
            _targetId = other._targetId;

            Inititalize();
        }

        public override IConsideration Clone()
        {
            return new ChooseTargetConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var gameState = context.GameState;
            var bot       = gameState.WorldState[context.BotId];
            var target    = gameState.WorldState[_targetId];

            // Any nonzero HuntTarget zeroes every candidate, so targets are chosen only while the
            // bot is not hunting.
            if (bot.AiBattleData.IgnoredTarget == _targetId
                || bot.AiBattleData.HuntTarget != 0u
                || gameState.AreFriendly(target.Id, bot.Id)
                || target.Invisible != null
                || target.Invincibility != null
                || target.IsDead()
            )
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            // The node itself is discarded; only whether one exists near the target's position,
            // with a search argument of 1, decides the score.
            if (!context.NavigationField.TryGetNearestWalkableNode(target.Transform.Position, 1,
                out NavigationNode _))
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            // Squared distance, to match the squared scale of the evaluator's range.
            var sqrMagnitudeForDistanceToTarget =
                (target.Transform.Position - bot.Transform.Position).sqrMagnitude;

            Utility = new UtilityAI.Utility(_evaluator.Evaluate(sqrMagnitudeForDistanceToTarget),
                Weight);
        }

        private void Inititalize()
        {
            // The evaluator spans squared distances from 1 up to twice _gridSize squared: with
            // _gridSize 10, that upper end is 200, which equals 10² + 10², the squared diagonal of
            // a 10 by 10 grid.
            var maxDistance = new Vector2(1, 0);
            var minDistance = new Vector2(_gridSize * _gridSize * 2, 1);
            // IsInverted is set on this curve through the points (1,0) and (_gridSize²·2, 1).
            _evaluator      = new LinearEvaluator(maxDistance, minDistance) {IsInverted = true};
        }
    }
}
