/*
 * Counts stays in a healing pool that last at least stayTime and matches once
 * CountStayedInHealingPool reaches countTotal. Each HelperHintsModel.StayedInHealingPool value
 * adds at most one to the shared counter.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(INHEALPOOL, int.MinValue, int.MinValue)]
    public class StayedInHealingPoolCondition : BaseCondition
    {
        private const string INHEALPOOL = "StayedInHealingPool";

        private readonly int _stayTime;
        private readonly int _countTotal;
        private int _lastTimeStayed = int.MaxValue;

        public StayedInHealingPoolCondition(int stayTime, int countTotal)
        {
            _stayTime = stayTime;
            _countTotal = countTotal;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var isBiggerStayedTime = context.MasteryHintsStateModel.DurationStayedInHealingPool >= _stayTime;
            // The increment happens inside CheckOnCompleted, before the base class applies
            // IsRevert. A reverted condition still advances the counter, and every holder of this
            // mastery state sees the change.
            if(isBiggerStayedTime && _lastTimeStayed != context.HelperHintsModel.StayedInHealingPool)
            {
                context.MasteryHintsStateModel.CountStayedInHealingPool++;
                _lastTimeStayed = context.HelperHintsModel.StayedInHealingPool;
            }
            return context.MasteryHintsStateModel.CountStayedInHealingPool >= _countTotal;
        }
    }
}
