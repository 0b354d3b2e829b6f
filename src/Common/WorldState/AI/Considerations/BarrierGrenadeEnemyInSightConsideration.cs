/*
 * Scores one when any living, visible, armed enemy could see this bot, and zero otherwise; it is
 * always zero unless the bot's stats have GrenadeBarrierMode set. Enemies are scanned in the
 * world's avatar order, and the first enemy that passes every filter ends the scan. The sight
 * check looks from the enemy toward the bot, using the enemy's own weapon reach scaled by
 * SightShootDistanceMul.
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
    public class BarrierGrenadeEnemyInSightConsideration : ConsiderationBase<BotContext>
    {
        /// <summary>
        /// Consideration identifier passed to the base class.
        /// </summary>
        public const uint   Id                    = 017;
        /// <summary>
        /// Widens an enemy's weapon reach for the sight test: a ShotDistance of 10 gives a sight
        /// range of 15.
        /// </summary>
        public const float  SightShootDistanceMul = 1.5f;
        /// <summary>
        /// Shared sight helper; the copy constructor passes the same reference on, so clones use
        /// one instance.
        /// </summary>
        private readonly CheckTargetInSight _checkTargetInSight;

        public BarrierGrenadeEnemyInSightConsideration(float weight, CheckTargetInSight checkTargetInSight) : base(Id,
            weight)
        {
            _checkTargetInSight = checkTargetInSight;
        }

        public BarrierGrenadeEnemyInSightConsideration(BarrierGrenadeEnemyInSightConsideration other) : base(other)
        {
            _checkTargetInSight = other._checkTargetInSight;
        }

        public override IConsideration Clone()
        {
            return new BarrierGrenadeEnemyInSightConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var gameState = context.GameState;
            var bot       = gameState.WorldState[context.BotId];

            if (!bot.CharacterStats.GrenadeBarrierMode)
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            // Enemies that are invisible, dead or unarmed cannot threaten the bot, so they are
            // skipped before the more costly sight test.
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

                if (target.Invisible != null)
                {
                    continue;
                }

                // Unarmed enemies are skipped here, which also keeps the ShotDistance read below
                // from touching a missing weapon.
                if (target.CurrentWeapon == null || target.CurrentWeapon.Weapon == null)
                {
                    continue;
                }

                // The argument order is enemy first and bot second, so the test asks whether the
                // enemy can see the bot within the enemy's weapon reach.
                if (!_checkTargetInSight.IsTargetInSight(target,
                        bot,
                        gameState,
                        target.CurrentWeapon.Weapon.WeaponStats.ShotDistance * SightShootDistanceMul))
                {
                    continue;
                }

                Utility = Utility.GetOneUtility(Weight);
                return;
            }

            // Reached when no enemy passed every filter, including when the avatar list is empty.
            Utility = Utility.GetZeroUtility(Weight);
        }
    }
}
