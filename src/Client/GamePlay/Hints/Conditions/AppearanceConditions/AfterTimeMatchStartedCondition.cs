/*
 * Holds when NowTime minus TimeWhenStartedMatch lies within minTime..maxTime, with both ends
 * included. Example: bounds 0 and 10000 with an elapsed 10000 still pass.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition("TimeMatchStart", int.MinValue, int.MaxValue)]
    public class AfterTimeMatchStartedCondition : BaseCondition
    {
        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeMatchStartedCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }
        
        protected override bool CheckOnCompleted(IHintContext context)
        {
            int msTime = context.NowTime - context.AppearanceHintsStateModel.TimeWhenStartedMatch;
            return msTime >= _minTime && msTime <= _maxTime;
        }
    }
}
