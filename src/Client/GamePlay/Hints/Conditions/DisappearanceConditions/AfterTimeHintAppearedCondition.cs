/*
 * Measures how long ago LastTimeShowHint was, using the disappearance state, and matches inside
 * the inclusive minTime to maxTime window.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(HINT_APPEARED, int.MinValue, int.MaxValue)]
    public class AfterTimeHintAppearedCondition : BaseCondition
    {
        private const string HINT_APPEARED = "TimeHintAppeared";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeHintAppearedCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var hintShowTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeShowHint;
            // For example, min 4 and max int.MaxValue with the hint shown at 10 match from NowTime
            // 14 onward.
            return hintShowTime >= _minTime && hintShowTime <= _maxTime;
        }
    }
}
