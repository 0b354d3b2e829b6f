/*
 * Decides whether to throw a barrier grenade from how many allies are under fire: _selfCount sets
 * how many hits on the bot itself are needed, and _teamCount sets how many allies in throwing
 * range must be under fire. It always scores zero unless GrenadeBarrierMode is set. The bot's own
 * check runs first. With no team requirement, that check alone decides the score. Otherwise it
 * must match exactly before allies in sight within the barrier grenade's MaxThrowDistance are
 * counted. Every "under fire" test passes CountDamageFromHistory to the CheckTargetUnderFire
 * helper.
 */
using Aftermath.Common.Extensions;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.Utils;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class BarrierGrenadeTargetUnderFireConsideration : ConsiderationBase<BotContext>
    {
        /// <summary>
        /// History depth handed to CheckTargetUnderFire.IsUnderFire for both the bot and its
        /// allies.
        /// </summary>
        private const int    CountDamageFromHistory      = 3;
        public const  uint   Id                          = 018;
        /// <summary>
        /// Required count of the bot itself being under fire, compared against a tally that can
        /// only be 0 or 1.
        /// </summary>
        private readonly int _selfCount;
        /// <summary>
        /// Number of allies under fire that must be found before the score becomes one; zero means
        /// allies are not checked at all.
        /// </summary>
        private readonly int _teamCount;

        private readonly CheckTargetInSight   _checkTargetInSight;
        private readonly CheckTargetUnderFire _checkTargetUnderFire;


        public BarrierGrenadeTargetUnderFireConsideration(float               weight, int selfCount,
                                                          int                 teamCount,
                                                          CheckTargetInSight  checkTargetInSight,
                                                          CheckTargetUnderFire checkTargetUnderFire) : base(Id, weight)
        {
            _selfCount           = selfCount;
            _teamCount           = teamCount;
            _checkTargetInSight  = checkTargetInSight;
            _checkTargetUnderFire = checkTargetUnderFire;
        }

        public BarrierGrenadeTargetUnderFireConsideration(BarrierGrenadeTargetUnderFireConsideration other) :
            base(other)
        {
            _selfCount           = other._selfCount;
            _teamCount           = other._teamCount;
            _checkTargetInSight  = other._checkTargetInSight;
            _checkTargetUnderFire = other._checkTargetUnderFire;
        }

        public override IConsideration Clone()
        {
            return new BarrierGrenadeTargetUnderFireConsideration(this);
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

            // Only 0 or 1; the bot is tested only when _selfCount is positive, so with _selfCount
            // 0 this stays 0.
            var selfInjuredCount = 0;

            if (_selfCount > 0)
            {
                if (_checkTargetUnderFire.IsUnderFire(bot.Id, CountDamageFromHistory))
                {
                    selfInjuredCount++;
                }
            }

            // Team-free case: for example, with _selfCount 1 the bot under fire gives one and not
            // under fire gives zero, while _selfCount 0 always gives one.
            if (_teamCount == 0)
            {
                if (_selfCount > selfInjuredCount)
                {
                    Utility = Utility.GetZeroUtility(Weight);
                    return;
                }

                Utility = Utility.GetOneUtility(Weight);
                return;
            }

            // With a team requirement, the bot's own state must match _selfCount exactly: with
            // _selfCount 0, a bot that is under fire is not tested and still passes.
            if (selfInjuredCount != _selfCount)
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            // Only MaxThrowDistance is used from this config, as the range within which an ally
            // counts.
            var grenadeConfig =
                gameState.RuleBook.GrenadeConfig[(uint) GrenadeType.BarrierGrenadeType];

            var teamInjuredCount = 0;

            foreach (var avatar in gameState.WorldState.Avatar)
            {
                // The bot itself is excluded here because it was already counted through
                // selfInjuredCount.
                if (avatar.Key == bot.Id)
                {
                    continue;
                }

                if (!gameState.AreFriendly(avatar.Key, bot.Id))
                {
                    continue;
                }

                var target = gameState.WorldState[avatar.Key];

                if (target.IsDead())
                {
                    continue;
                }

                // The sight test runs from the bot to the ally, because the grenade is thrown by
                // the bot.
                if (!_checkTargetInSight.IsTargetInSight(bot, target, gameState, grenadeConfig.MaxThrowDistance))
                {
                    continue;
                }

                if (!_checkTargetUnderFire.IsUnderFire(avatar.Key, CountDamageFromHistory))
                {
                    continue;
                }

                teamInjuredCount++;
                // The scan stops as soon as the tally reaches _teamCount: with _teamCount 2, the
                // second ally found under fire returns one, and later allies are never tested.
                if (teamInjuredCount < _teamCount)
                {
                    continue;
                }


                Utility = Utility.GetOneUtility(Weight);
                return;
            }

            // Fewer than _teamCount allies qualified.
            Utility = Utility.GetZeroUtility(Weight);
        }
    }
}
