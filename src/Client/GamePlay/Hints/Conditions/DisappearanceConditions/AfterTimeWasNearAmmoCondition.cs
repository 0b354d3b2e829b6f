/*
 * Subtracts LastTimeWasNearAmmo from NowTime and matches when the result lies in the inclusive
 * window from minTime to maxTime.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(NEAR_AMMO, int.MinValue, int.MaxValue)]
    public class AfterTimeWasNearAmmoCondition : BaseCondition
    {
        private const string NEAR_AMMO = "TimeAmmoWasNear";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeWasNearAmmoCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var nearAmmoTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeWasNearAmmo;
            // For example, min 1 and max 4 with the stored time at 50 match for NowTime 51 through
            // 54.
            return nearAmmoTime >= _minTime && nearAmmoTime <= _maxTime;
        }
    }
}
