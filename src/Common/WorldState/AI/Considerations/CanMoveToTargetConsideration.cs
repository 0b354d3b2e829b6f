/*
 * Scores whether the bot should keep moving toward its hunt target. The score is zero with no hunt
 * target, or when the bot is already within the configured distance and has the target in sight
 * within its weapon's ShotDistance. In every other case it scores one, whether the target is
 * farther away or close but blocked from sight.
 */
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
using Volatile;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class CanMoveToTargetConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 008;
        /// <summary>
        /// Compared directly against a squared distance, so it acts as a squared threshold: 25
        /// means within 5 units.
        /// </summary>
        private readonly float _minDistanceToTarget;
        private CheckTargetInSight _checkTargetInSight;

        public CanMoveToTargetConsideration(float weight, float minDistanceToTarget, CheckTargetInSight checkTargetInSight) : base(Id, weight)
        {
            _minDistanceToTarget = minDistanceToTarget;
            _checkTargetInSight = checkTargetInSight;
        }

        public CanMoveToTargetConsideration(CanMoveToTargetConsideration other) : base(other)
        {
            _minDistanceToTarget = other._minDistanceToTarget;
            _checkTargetInSight = other._checkTargetInSight;
        }

        public override IConsideration Clone()
        {
            return new CanMoveToTargetConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            // AiBattleData.HuntTarget is looked up as an entity id; the code treats a null result
            // as having no target.
            var bot                   = context.GameState.WorldState[context.BotId];
            var huntTarget            = context.GameState.WorldState[bot.AiBattleData.HuntTarget];

            if(huntTarget == null)
            {
               Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            // Squared length avoids a square root; because of this, _minDistanceToTarget must be
            // given in squared units.
            var sqrMagnitudeForDistanceToTarget = (huntTarget.Transform.Position - bot.Transform.Position).sqrMagnitude;

            // Example: a target 4 units away gives 16, which is at most 25, so the sight test
            // decides; a target 6 units away gives 36, which skips straight to one.
            if (sqrMagnitudeForDistanceToTarget <= _minDistanceToTarget)
            {
                // Reads the bot's current weapon without a null check, so on this branch the bot
                // is expected to hold a weapon.
                if (_checkTargetInSight.IsTargetInSight(bot, huntTarget, context.GameState, bot.CurrentWeapon.Weapon.WeaponStats.ShotDistance))
                    Utility = Utility.GetZeroUtility(Weight);
                else
                    Utility = Utility.GetOneUtility(Weight);
            }
            else
                Utility = Utility.GetOneUtility(Weight);

        }
    }
}
