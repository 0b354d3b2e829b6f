/*
 * Measures the time since LastTimeReloaded in the disappearance state and matches when it lies
 * between minTime and maxTime inclusive.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(RELOADED, int.MinValue, int.MaxValue)]
    public class AfterTimeReloadedCondition : BaseCondition
    {
        private const string RELOADED = "TimeRealoded";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeReloadedCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var secondsAfterWeaponReloaded = context.NowTime - context.DisappearanceHintsStateModel.LastTimeReloaded;
            // With min 1 and max 3 and a reload at 200, NowTime 201 through 203 match and 204 does
            // not.
            return secondsAfterWeaponReloaded >= _minTime && secondsAfterWeaponReloaded <= _maxTime;
        }
    }
}
