/*
 * Counts qualifying stays in the passive healing zone and matches once
 * CountStayedInHealingPassiveZone reaches countTotal. A stay counts when
 * DurationStayedInHealingPassiveZone is at least stayTime, and each
 * HelperHintsModel.StayedInHealingPassive value is counted once.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(INHEALPASSIVE, int.MinValue, int.MinValue)]
    public class StayedInHealingPassiveZoneCondition : BaseCondition
    {
        private const string INHEALPASSIVE = "StayedInHealingPassive";

        private readonly int _stayTime;
        private readonly int _countTotal;
        private int _lastTimeStayed = int.MaxValue;

        public StayedInHealingPassiveZoneCondition(int stayTime, int countTotal)
        {
            _stayTime = stayTime;
            _countTotal = countTotal;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var isMoreStayedTime = context.MasteryHintsStateModel.DurationStayedInHealingPassiveZone >= _stayTime;

            // For example, with stayTime 3 and countTotal 2, a duration of 4 with helper value 10
            // raises the count to 1, and repeats at 10 add nothing. A new value of 25 raises it to
            // 2, and the check matches.
            if (isMoreStayedTime && _lastTimeStayed != context.HelperHintsModel.StayedInHealingPassive)
            {
                context.MasteryHintsStateModel.CountStayedInHealingPassiveZone++;
                _lastTimeStayed = context.HelperHintsModel.StayedInHealingPassive;
            }
            return context.MasteryHintsStateModel.CountStayedInHealingPassiveZone >= _countTotal;
        }
    }
}
