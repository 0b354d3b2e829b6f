/*
 * Measures NowTime minus LastTimeStartMoved and matches while the result lies within the inclusive
 * window from minTime to maxTime.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(TIME_START_MOVE, int.MinValue, int.MaxValue)]
    public class AfterTimeMovedCondition : BaseCondition
    {
        private const string TIME_START_MOVE = "TimeStartMove";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeMovedCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var timeAfterStartMove = context.NowTime - context.DisappearanceHintsStateModel.LastTimeStartMoved;
            // For example, min 2 and max 4 with movement starting at 8 match at NowTime 10, 11 and
            // 12.
            return timeAfterStartMove >= _minTime && timeAfterStartMove <= _maxTime;
        }
    }
}
