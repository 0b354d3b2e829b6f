/*
 * Measures the time since LastTimeHealingPoolDisappeared as NowTime minus that timestamp, and
 * matches while it is within minTime and maxTime inclusive.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(LAST_HEALING_POOL_DISAPPEARED, int.MinValue, int.MaxValue)]
    public class AfterTimeHealingPoolDisappearedCondition : BaseCondition
    {
        private const string LAST_HEALING_POOL_DISAPPEARED= "TimeHealingPoolDisappeared";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeHealingPoolDisappearedCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var lastHealingPoolDisappearedTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeHealingPoolDisappeared;
            // With min 3 and max 3 and the stored time at 70, it matches only at NowTime 73. A
            // minTime greater than maxTime never matches.
            return lastHealingPoolDisappearedTime >= _minTime && lastHealingPoolDisappearedTime <= _maxTime;
        }
    }
}
