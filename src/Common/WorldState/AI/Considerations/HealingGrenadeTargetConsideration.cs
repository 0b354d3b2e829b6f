/*
 * Decides whether to throw a healing grenade from how many of the bot and its allies are at or
 * below 80% health. It always scores zero unless GrenadeHealMode is set. The bot's own state must
 * match _selfCount exactly. With _teamCount 0 that match decides the score alone; otherwise allies
 * in sight within the barrier grenade's MaxThrowDistance are scanned until the injured tally
 * equals _teamCount.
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
    public class HealingGrenadeTargetConsideration : ConsiderationBase<BotContext>
    {
        /// <summary>
        /// Health ratio at or below which a character counts as injured: 80 of 100 HP qualifies,
        /// while 81 does not.
        /// </summary>
        private const  float  InjuredMulForHealGrenade = 0.8f;
        public const   uint   Id                       = 016;
        /// <summary>
        /// Expected injured state of the bot itself, matched exactly against a 0 or 1 tally, so 0
        /// requires the bot to be healthy.
        /// </summary>
        private readonly int _selfCount;
        private readonly int _teamCount;

        private readonly CheckTargetInSight _checkTargetInSight;

        public HealingGrenadeTargetConsideration(float weight, int selfCount, int teamCount,
                                                 CheckTargetInSight checkTargetInSight) : base(Id, weight)
        {
            _selfCount          = selfCount;
            _teamCount          = teamCount;
            _checkTargetInSight = checkTargetInSight;
        }

        public HealingGrenadeTargetConsideration(HealingGrenadeTargetConsideration other) : base(other)
        {
            _selfCount          = other._selfCount;
            _teamCount          = other._teamCount;
            _checkTargetInSight = other._checkTargetInSight;
        }

        public override IConsideration Clone()
        {
            return new HealingGrenadeTargetConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var gameState = context.GameState;
            var bot       = gameState.WorldState[context.BotId];

            if (!bot.CharacterStats.GrenadeHealMode)
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            // Only MaxThrowDistance is used from this config, as the ally range.
            var grenadeConfig =
                gameState.RuleBook.GrenadeConfig[(uint) GrenadeType.BarrierGrenadeType];

            // The bot is always tested, unlike the barrier consideration, so _selfCount 0 requires
            // the bot to be above 80% health.
            var selfInjuredCount = IsEnoughInjured(bot) ? 1 : 0;

            if (_teamCount == 0)
            {
                if (selfInjuredCount == _selfCount)
                {
                    Utility = Utility.GetOneUtility(Weight);
                    return;
                }

                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            if (selfInjuredCount != _selfCount)
            {
                Utility = Utility.GetZeroUtility(Weight);
                return;
            }

            var teamInjuredCount = 0;

            foreach (var avatar in gameState.WorldState.Avatar)
            {
                // The bot itself is excluded because it was already scored through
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

                if (!_checkTargetInSight.IsTargetInSight(bot, target, gameState, grenadeConfig.MaxThrowDistance))
                {
                    continue;
                }


                // Allies that are in range but healthy are not counted, yet the equality test
                // below still runs for them.
                if (IsEnoughInjured(target))
                {
                    teamInjuredCount++;
                }

                // Equality is checked after each ally in range: with _teamCount 2, the scan
                // returns one right after the second injured ally is counted.
                if (teamInjuredCount != _teamCount)
                {
                    continue;
                }

                Utility = Utility.GetOneUtility(Weight);
                return;
            }

            Utility = Utility.GetZeroUtility(Weight);
        }

        /// <summary>
        /// Integer HP is cast to float before the division so that the ratio is fractional instead
        /// of truncated to 0 or 1.
        /// </summary>
        private bool IsEnoughInjured(Entity player)
        {
            return (float) player.Health.Hp / player.Health.Max <= InjuredMulForHealGrenade;
        }
    }
}
