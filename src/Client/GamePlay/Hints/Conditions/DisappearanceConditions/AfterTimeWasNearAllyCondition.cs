/*
 * Measures the time since LastTimeAllyWasNear as NowTime minus that value, and matches while it
 * lies between minTime and maxTime, both included.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(NEAR_ALLY, int.MinValue, int.MaxValue)]
    public class AfterTimeWasNearAllyCondition : BaseCondition
    {
        private const string NEAR_ALLY = "TimeAllyWasNear";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeWasNearAllyCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var nearAllyTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeAllyWasNear;
            // With min 0 and max 3 and the stored time at 15, NowTime 15 through 18 match.
            return nearAllyTime >= _minTime && nearAllyTime <= _maxTime;
        }
    }
}
