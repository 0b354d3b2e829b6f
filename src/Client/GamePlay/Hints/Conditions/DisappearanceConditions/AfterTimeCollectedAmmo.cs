/*
 * Measures the time since LastTimeAmmoCollected, for any ammo, and matches while it is within the
 * inclusive window from minTime to maxTime.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(COLLECTED_AMMO, int.MinValue, int.MaxValue)]
    public class AfterTimeCollectedAmmo : BaseCondition
    {
        private const string COLLECTED_AMMO = "TimeCollectedAmmo";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeCollectedAmmo(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var ammoCollectedTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeAmmoCollected;
            // The defaults int.MinValue and int.MaxValue make every difference match, so only
            // configured bounds restrict it.
            return ammoCollectedTime >= _minTime && ammoCollectedTime <= _maxTime;
        }
    }
}
