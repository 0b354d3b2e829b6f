/*
 * Measures the time since LastTimePlayerSlain as NowTime minus that timestamp, and matches while
 * it falls within the inclusive minTime to maxTime window.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(PLAYER_KILLED, int.MinValue, int.MaxValue)]
    public class PlayerKilledEnemyCondition : BaseCondition
    {
        private const string PLAYER_KILLED = "PlayerKilled";

        private readonly int _minTime;
        private readonly int _maxTime;

        public PlayerKilledEnemyCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var secondsAfterKilling = context.NowTime - context.AppearanceHintsStateModel.LastTimePlayerSlain;
            // With min 0 and max 4, a kill stamped at 20 matches from NowTime 20 through 24 and
            // then stops.
            return secondsAfterKilling >= _minTime && secondsAfterKilling <= _maxTime;
        }
    }
}
