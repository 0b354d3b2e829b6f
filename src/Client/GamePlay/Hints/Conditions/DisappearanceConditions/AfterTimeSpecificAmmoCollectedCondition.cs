/*
 * Measures the time since ammo for one weapon slot was collected and matches inside the inclusive
 * window from minTime to maxTime. Unlike most time conditions here, the constructor and the
 * attribute defaults take the slot first, followed by the two bounds.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(COLLECTED_SPECIFIC_AMMO, WeaponSlot.Default, int.MinValue, int.MaxValue)]
    public class AfterTimeSpecificAmmoCollectedCondition : BaseCondition
    {
        private const string COLLECTED_SPECIFIC_AMMO = "TimeCollectedSpecificAmmo";

        private readonly int _minTime;
        private readonly int _maxTime;
        private readonly WeaponSlot _weaponSlot;

        public AfterTimeSpecificAmmoCollectedCondition(WeaponSlot weaponSlot, int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
            _weaponSlot = weaponSlot;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            // Only Primary selects LastTimePrimaryAmmoCollected. Every other slot, the
            // WeaponSlot.Default default included, reads LastTimeSecondaryAmmoCollected instead.
            var specificAmmoCollectedTime = 0;
            if (_weaponSlot == WeaponSlot.Primary)
            {
                specificAmmoCollectedTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimePrimaryAmmoCollected;
            }
            else
            {
                specificAmmoCollectedTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeSecondaryAmmoCollected;
            }

            // For example, Primary with min 0 and max 5, NowTime 30 and a collection at 27 gives
            // 3, which matches.
            return specificAmmoCollectedTime >= _minTime && specificAmmoCollectedTime <= _maxTime;
        }
    }
}
