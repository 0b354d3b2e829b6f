/*
 * Reports whether the appearance hint state shows ammo for the configured weapon slot. The switch
 * picks the flag for that slot, and the attribute's default argument is WeaponSlot.Default.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(HAS_AMMO, WeaponSlot.Default)]
    public class HasAmmoCondition : BaseCondition
    {
        private const string HAS_AMMO = "HasAmmo";

        private readonly WeaponSlot _weaponSlot;

        public HasAmmoCondition(WeaponSlot weaponSlot)
        {
            _weaponSlot = weaponSlot;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            switch (_weaponSlot)
            {
                case WeaponSlot.Primary:
                    return context.AppearanceHintsStateModel.HasPrimaryAmmo;
                case WeaponSlot.Secondary:
                    return context.AppearanceHintsStateModel.HasSecondaryAmmo;
            }

            // Only Primary and Secondary are mapped. Any other slot, Default included, falls
            // through to false, which a set IsRevert turns into true.
            return false;
        }
    }
}
