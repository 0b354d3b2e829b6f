/*
 * Measures the time since LastTimeInvisibiltyActivated in the disappearance state and matches
 * while it falls between minTime and maxTime, both ends included.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(INVISIBILITY, int.MinValue, int.MaxValue)]
    public class AfterTimeInvisibilityCondition : BaseCondition
    {
        private const string INVISIBILITY = "TimeInvisibility";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeInvisibilityCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var invisibilityTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeInvisibiltyActivated;
            // With min 0 and max 5 and activation at 60, it matches for NowTime 60 through 65 and
            // is false afterwards.
            return invisibilityTime >= _minTime && invisibilityTime <= _maxTime;
        }
    }
}
