/*
 * Measures the time since the player was near ammo for one weapon slot and matches inside the
 * inclusive minTime to maxTime window. The constructor and the attribute defaults take the slot
 * first, then the two bounds.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(NEAR_PRIMARY_AMMO, WeaponSlot.Default, int.MinValue, int.MaxValue)]
    public class AfterTimeWasNearSpecificAmmoCondition : BaseCondition
    {
        private const string NEAR_PRIMARY_AMMO = "TimeSpecificAmmoWasNear";

        private readonly int _minTime;
        private readonly int _maxTime;
        private readonly WeaponSlot _weaponSlot;

        public AfterTimeWasNearSpecificAmmoCondition(WeaponSlot weaponSlot, int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
            _weaponSlot = weaponSlot;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            // Primary reads LastTimeWasNearPrimaryAmmo. Any other slot, including the
            // WeaponSlot.Default default, reads LastTimeWasNearSecondaryAmmo.
            var nearWeaponAmmoTime = 0;
            if (_weaponSlot == WeaponSlot.Primary)
            {
                nearWeaponAmmoTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeWasNearPrimaryAmmo;
            }
            else
            {
                nearWeaponAmmoTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeWasNearSecondaryAmmo;
            }

            // For example, Secondary with min 0 and max 4, NowTime 22 and a stored time of 20
            // gives 2, which matches.
            return nearWeaponAmmoTime >= _minTime && nearWeaponAmmoTime <= _maxTime;
        }
    }
}
