/*
 * Counts qualifying stays in a barrier and matches once the count reaches countTotal. Each check
 * where DurationStayedInBarrier is at least stayTime bumps the shared CountStayedInBarrier, but
 * only once per distinct HelperHintsModel.StayedInBarrier value, so calling the check changes
 * mastery state.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(INBARRIER, int.MinValue, int.MinValue)]
    public class StayedInBarrierCondition : BaseCondition
    {
        private const string INBARRIER = "StayedInBarrier";

        private readonly int _stayTime;
        private readonly int _countTotal;
        /// <summary>
        /// Starts at int.MaxValue so that the first qualifying check counts, unless the helper
        /// value itself is int.MaxValue.
        /// </summary>
        private int _lastTimeStayed = int.MaxValue;

        public StayedInBarrierCondition(int stayTime, int countTotal)
        {
            _stayTime = stayTime;
            _countTotal = countTotal;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var isBiggerStayedTime = context.MasteryHintsStateModel.DurationStayedInBarrier >= _stayTime;

            if (isBiggerStayedTime && _lastTimeStayed != context.HelperHintsModel.StayedInBarrier)
            {
                context.MasteryHintsStateModel.CountStayedInBarrier++;
                _lastTimeStayed = context.HelperHintsModel.StayedInBarrier;
            }
            return context.MasteryHintsStateModel.CountStayedInBarrier >= _countTotal;
        }
    }
}
