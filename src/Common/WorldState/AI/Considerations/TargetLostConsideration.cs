/*
 * Decides for one bot per call whether its current target should be dropped. It reads either the
 * shooting or the hunt target id from the bot's battle data, looks that id up in the world state,
 * and scores one or zero. Which of the two targets an instance watches is fixed when it is built,
 * and clones keep the same choice.
 */
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    /// <summary>
    /// Scores one when the bot's hunt (or shooting) target is set but can no longer be fought:
    /// gone, dead, hidden or protected. Barrels count as lost once destroyed.
    /// </summary>
    public class TargetLostConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 022;
        private readonly bool _shootingTarget;

        public TargetLostConsideration(float weight, bool shootingTarget) : base(Id, weight)
        {
            _shootingTarget = shootingTarget;
        }

        public TargetLostConsideration(TargetLostConsideration other) : base(other)
        {
            _shootingTarget = other._shootingTarget;
        }

        public override IConsideration Clone()
        {
            return new TargetLostConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot = context.GameState.WorldState[context.BotId];
            var targetId = _shootingTarget ? bot.AiBattleData.ShootingTarget : bot.AiBattleData.HuntTarget;
            // With no target set there is nothing to lose, so the score is zero rather than one.
            if (targetId == AiHelper.NoTarget)
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            var target = context.GameState.WorldState[targetId];
            // A null entity covers an id that is no longer in the world state. Invisibility and
            // invincibility only count for entities with an Avatar. Any other entity is lost only
            // when it is missing, has no transform, or is dead.
            var lost = target == null || target.Transform == null || target.IsDead()
                       || (target.Avatar != null && (target.Invisible != null || target.Invincibility != null));
            Utility = lost ? Utility.GetOneUtility(Weight) : Utility.GetZeroUtility(Weight);
        }
    }
}
