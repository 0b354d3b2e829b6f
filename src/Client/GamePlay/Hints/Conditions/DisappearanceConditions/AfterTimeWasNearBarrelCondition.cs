/*
 * Measures the time since LastTimeWasNearBarrel in the disappearance state and matches while it
 * stays between minTime and maxTime, ends included.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(NEAR_BARREL, int.MinValue, int.MaxValue)]
    public class AfterTimeWasNearBarrelCondition : BaseCondition
    {
        private const string NEAR_BARREL = "TimeBarrelWasNear";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeWasNearBarrelCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var nearBarrelTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeWasNearBarrel;
            // With min 0 and max 2 and the stored time at 5, NowTime 5, 6 and 7 match.
            return nearBarrelTime >= _minTime && nearBarrelTime <= _maxTime;
        }
    }
}
