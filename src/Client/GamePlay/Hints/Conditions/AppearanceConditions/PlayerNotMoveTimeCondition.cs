/*
 * Measures the time since LastTimePlayerMove as NowTime minus that value, and matches while it is
 * between minTime and maxTime inclusive.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(PLAYER_NOT_MOVE, int.MinValue, int.MaxValue)]
    public class PlayerNotMoveTimeCondition : BaseCondition
    {
        private const string PLAYER_NOT_MOVE = "PlayerNotMove";

        private readonly int _minTime;
        private readonly int _maxTime;

        public PlayerNotMoveTimeCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var notMoveTime = context.NowTime - context.AppearanceHintsStateModel.LastTimePlayerMove;
            // For example, min 3 and max 10 with last movement at 40 match for NowTime 43 through
            // 50.
            return notMoveTime >= _minTime && notMoveTime <= _maxTime;
        }
    }
}
