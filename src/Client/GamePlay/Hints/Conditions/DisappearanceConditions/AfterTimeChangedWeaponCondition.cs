/*
 * Subtracts the disappearance state's LastTimeChangedWeapon from NowTime and matches while the
 * result stays within the inclusive minTime to maxTime window.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(CHANGE_WEAPON, int.MinValue, int.MaxValue)]
    public class AfterTimeChangedWeaponCondition : BaseCondition
    {
        private const string CHANGE_WEAPON = "TimeChangedWeapon";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeChangedWeaponCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var secondsAfterWeaponReloaded = context.NowTime - context.DisappearanceHintsStateModel.LastTimeChangedWeapon;
            // For example, min 1 and max 2 with a weapon change at 30 match only at NowTime 31 and
            // 32.
            return secondsAfterWeaponReloaded >= _minTime && secondsAfterWeaponReloaded <= _maxTime;
        }
    }
}
