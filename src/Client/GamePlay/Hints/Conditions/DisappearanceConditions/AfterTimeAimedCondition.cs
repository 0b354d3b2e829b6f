/*
 * Measures the time since LastTimeStartAimed in the disappearance state and matches when it lies
 * within the inclusive minTime to maxTime window.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(TIME_START_AIMED, int.MinValue, int.MaxValue)]
    public class AfterTimeAimedCondition : BaseCondition
    {
        private const string TIME_START_AIMED = "TimeStartedAim";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeAimedCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var aimedTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeStartAimed;
            // With min 5 and max 8, aiming started at 100 matches for NowTime 105 through 108.
            return aimedTime >= _minTime && aimedTime <= _maxTime;
        }
    }
}
