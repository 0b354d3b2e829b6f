/*
 * Holds when NowTime minus the last time the named hint was shown, as the state model reports it,
 * lies within minTime..maxTime. Both bounds are included, so min 0 and max 0 pass only at the
 * exact same time.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition("TimeHintShown", "", int.MinValue, int.MaxValue)]
    public class AfterTimeHintShownCondition : BaseCondition
    {
        private readonly string _hint;
        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeHintShownCondition(string hint, int minTime, int maxTime)
        {
            _hint = hint;
            _minTime = minTime;
            _maxTime = maxTime;
        }
        
        protected override bool CheckOnCompleted(IHintContext context)
        {
            int msTime = context.NowTime - context.AppearanceHintsStateModel.GetLastTimeHintShown(_hint);
            return msTime >= _minTime && msTime <= _maxTime;
        }
    }
}
