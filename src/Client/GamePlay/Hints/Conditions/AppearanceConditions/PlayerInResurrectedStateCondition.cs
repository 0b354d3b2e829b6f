/*
 * Takes the time since resurrection started as NowTime minus StartTimeResurrected, and matches
 * when that time lies in the inclusive range from minTime to maxTime.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(PLAYER_RESURRECTING, int.MinValue, int.MaxValue)]
    public class PlayerInResurrectedStateCondition : BaseCondition
    {
        private const string PLAYER_RESURRECTING = "PlayerResurrecting";

        private readonly int _minTime;
        private readonly int _maxTime;

        public PlayerInResurrectedStateCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var secondsInResurrectedState = context.NowTime - context.AppearanceHintsStateModel.StartTimeResurrected;
            // For example, with min 2 and max 5 and NowTime 110, a start of 107 gives 3 and
            // matches, while a start of 104 gives 6 and does not. The int.MinValue and
            // int.MaxValue defaults accept any difference.
            return secondsInResurrectedState >= _minTime && secondsInResurrectedState <= _maxTime;
        }
    }
}
