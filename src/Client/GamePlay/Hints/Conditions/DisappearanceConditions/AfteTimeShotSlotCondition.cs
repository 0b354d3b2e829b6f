/*
 * Measures the time since the configured weapon slot last fired, as NowTime minus
 * GetLastTimeShotSlot from the disappearance hint state. It matches inside the inclusive window
 * from minTime to maxTime. The attribute defaults are int.MinValue, int.MaxValue and
 * WeaponSlot.Default.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(TIME_SHOT_SLOT, int.MinValue, int.MaxValue, WeaponSlot.Default)]
    public class AfteTimeShotSlotCondition : BaseCondition
    {
        private const string TIME_SHOT_SLOT = "TimeAfterShotSlot";

        private readonly int _minTime;
        private readonly int _maxTime;
        private readonly WeaponSlot _weaponSlot;

        public AfteTimeShotSlotCondition(int minTime, int maxTime, WeaponSlot weaponSlot)
        {
            _minTime = minTime;
            _maxTime = maxTime;
            _weaponSlot = weaponSlot;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var shotTime = context.NowTime - context.DisappearanceHintsStateModel.GetLastTimeShotSlot(_weaponSlot);
            // For example, min 0 and max 3 with NowTime 50 and the last shot at 48 give 2, which
            // matches.
            return shotTime >= _minTime && shotTime <= _maxTime;
        }
    }
}
