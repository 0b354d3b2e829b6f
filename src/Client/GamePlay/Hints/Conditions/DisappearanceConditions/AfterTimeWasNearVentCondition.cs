/*
 * Measures NowTime minus LastTimeWasNearVent and matches when the difference lies between minTime
 * and maxTime inclusive.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(NEAR_VENT, int.MinValue, int.MaxValue)]
    public class AfterTimeWasNearVentCondition : BaseCondition
    {
        private const string NEAR_VENT = "TimeWasNearVent";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeWasNearVentCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var nearVentTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeWasNearVent;
            // With min 3 and max 6 and the stored time at 11, NowTime 14 through 17 match.
            return nearVentTime >= _minTime && nearVentTime <= _maxTime;
        }
    }
}
