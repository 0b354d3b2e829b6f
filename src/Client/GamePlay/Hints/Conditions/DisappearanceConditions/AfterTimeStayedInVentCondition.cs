/*
 * Measures NowTime minus the disappearance state's LastTimeWasInVent and matches when it is
 * between minTime and maxTime inclusive.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(VENT, int.MinValue, int.MaxValue)]
    public class AfterTimeStayedInVentCondition : BaseCondition
    {
        private const string VENT = "TimeStayedInVent";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeStayedInVentCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var ventTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeWasInVent;
            // With min 0 and max 1, it matches only at the stored time and one unit after it.
            return ventTime >= _minTime && ventTime <= _maxTime;
        }
    }
}
