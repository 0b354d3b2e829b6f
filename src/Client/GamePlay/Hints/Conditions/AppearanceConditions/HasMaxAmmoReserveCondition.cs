/*
 * Reports whether the appearance hint state shows a full ammo reserve for the configured weapon
 * slot. The switch reads HasMaxPrimaryAmmo or HasMaxSecondaryAmmo, and the attribute's default
 * argument is WeaponSlot.Default.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(HAS_MAX_AMMO, WeaponSlot.Default)]
    public class HasMaxAmmoReserveCondition : BaseCondition
    {
        private const string HAS_MAX_AMMO = "HasMaxAmmo";

        private readonly WeaponSlot _weaponSlot;

        public HasMaxAmmoReserveCondition(WeaponSlot weaponSlot)
        {
            _weaponSlot = weaponSlot;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            switch (_weaponSlot)
            {
                case WeaponSlot.Primary:
                    return context.AppearanceHintsStateModel.HasMaxPrimaryAmmo;
                case WeaponSlot.Secondary:
                    return context.AppearanceHintsStateModel.HasMaxSecondaryAmmo;
            }

            // Every slot other than Primary and Secondary, WeaponSlot.Default included, ends here
            // as false before IsRevert is applied.
            return false;
        }
    }
}
