/*
 * Measures NowTime minus LastTimeAppearExtinguish from the disappearance state and matches while
 * that difference lies inside the inclusive minTime to maxTime window.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(EXTINGUISH, int.MinValue, int.MaxValue)]
    public class AfterTimeExtinguishAppearCondition : BaseCondition
    {
        private const string EXTINGUISH = "TimeExtinguishAppear";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeExtinguishAppearCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var extinguishTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeAppearExtinguish;
            // For example, min 2 and max 6 with the stored time at 12 match for NowTime 14 through
            // 18.
            return extinguishTime >= _minTime && extinguishTime <= _maxTime;
        }
    }
}
