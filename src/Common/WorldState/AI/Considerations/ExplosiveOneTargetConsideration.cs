/*
 * Decides whether to throw an explosive grenade by counting living, visible enemies. It always
 * scores zero unless GrenadeExplosingDamageMode is set. Enemies are taken in the world's avatar
 * order, and the first one that is visible but outside the barrier grenade's MaxThrowDistance
 * sight range stops the scan with zero. Reaching exactly _countTarget qualifying enemies before
 * that happens scores one.
 */
using Aftermath.Common.Extensions;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class ExplosiveOneTargetConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 1000;

        /// <summary>
        /// Number of enemies in sight needed for a score of one; it is compared after the
        /// increment, so a value of 0 or less is never reached.
        /// </summary>
        private readonly int                _countTarget;
        private readonly CheckTargetInSight _checkTargetInSight;

        public ExplosiveOneTargetConsideration(float weight, int countTarget,
                                               CheckTargetInSight checkTargetInSight) : base(Id, weight)
        {
            _countTarget        = countTarget;
            _checkTargetInSight = checkTargetInSight;
        }

        public ExplosiveOneTargetConsideration(ExplosiveOneTargetConsideration other) : base(other)
        {
            _countTarget        = other._countTarget;
            _checkTargetInSight = other._checkTargetInSight;
        }

        public override IConsideration Clone()
        {
            return new ExplosiveOneTargetConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var gameState = context.GameState;
            var bot       = gameState.WorldState[context.BotId];

            if (!bot.CharacterStats.GrenadeExplosingDamageMode)
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            // Range comes from the barrier grenade's config entry; only its MaxThrowDistance is
            // used.
            var grenadeConfig =
                gameState.RuleBook.GrenadeConfig[(uint) GrenadeType.BarrierGrenadeType];

            var enemyCount = 0;
            foreach (var avatar in gameState.WorldState.Avatar)
            {
                if (gameState.AreFriendly(avatar.Key, bot.Id))
                {
                    continue;
                }

                var target = gameState.WorldState[avatar.Key];

                if (target.IsDead())
                {
                    continue;
                }

                // Invisible enemies are skipped before the sight test, so they neither count nor
                // cause the early zero.
                if (target.Invisible != null)
                {
                    continue;
                }

                if (!_checkTargetInSight.IsTargetInSight(bot,
                        target,
                        gameState,
                        grenadeConfig.MaxThrowDistance))
                {
                    // Any enemy out of sight scores zero.
                    Utility = Utility.GetZeroUtility(Weight);
                    return;
                }

                // Example with _countTarget 1: the first visible enemy in range returns one, and
                // enemies later in the avatar order are never checked.
                enemyCount++;
                if (enemyCount != _countTarget)
                {
                    continue;
                }

                Utility = Utility.GetOneUtility(Weight);
                return;
            }

            // Fewer visible enemies than _countTarget, with all of them in sight.
            Utility = Utility.GetZeroUtility(Weight);
        }
    }
}
