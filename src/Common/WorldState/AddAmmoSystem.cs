/*
 * Applies pending AmmoToAdd components. Each one adds its count to the weapon's reserve ammo and
 * is then handed to a DeferredDeleter created for the AmmoToAdd collection. If the weapon's owner
 * currently holds a Default-slot weapon, that weapon gets a holstering marker and a change to the
 * weapon that received ammo is added.
 */
namespace Aftermath.Common.WorldState
{
    using Aftermath.Common.ECS;

    public class AddAmmoSystem : ExecutableSystem
    {
        public AddAmmoSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            DeferredDeleter deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.AmmoToAdd);

            foreach (var change in gs.WorldState.AmmoToAdd)
            {
                ExecuteAmmoToAdd(gs, change.Key, change.Value, deleter);
            }
        }
        
        /// <summary>
        /// Does the same as the full pass, limited to weapons owned by avatarId. Pending additions
        /// for other owners are neither applied nor deleted.
        /// </summary>
        public override void Execute(GameState gs, uint avatarId)
        {
            DeferredDeleter deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.AmmoToAdd);

            foreach (var change in gs.WorldState.AmmoToAdd)
            {
                var weapon = gs.WorldState.Weapon[change.Key];
                if (weapon.Owner.Id != avatarId)
                {
                    continue;
                }
                ExecuteAmmoToAdd(gs, change.Key, change.Value, deleter);
            }
        }

        private static void ExecuteAmmoToAdd(GameState gs, uint weaponId, AmmoToAdd ammoToAdd, DeferredDeleter deleter)
        {
            var weaponAmmo = gs.WorldState.WeaponAmmo[weaponId];
            weaponAmmo.AmmoInReserve += ammoToAdd.AmmoCount;

            var weapon = gs.WorldState.Weapon[weaponId];
            // Switching happens only while the held weapon is in the Default slot. Ammo for a
            // weapon when a non-default weapon is held changes reserve ammo only.
            if (weapon.Owner.CurrentWeapon.Weapon.Weapon.Slot == RuleBook.WeaponSlot.Default)
            {
                var pistol = weapon.Owner.CurrentWeapon.Weapon;
                pistol.AddWeaponHolstering();

                // The world entity for weaponId is passed as the weapon to change to.
                var newEntity = gs.WorldState[weaponId];
                weapon.Owner.AddChangeWeapon(pistol, newEntity);
            }

            // The processed entry is passed to the deleter, keyed by the same weapon id used to
            // index AmmoToAdd.
            deleter.Delete(weaponId);
        }
    }
}
