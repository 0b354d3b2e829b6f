/*
 * Handles weapons that have just fired their last loaded round. Each weapon flagged in
 * WeaponShotLastBullet either starts reloading, when it has reserve ammo, or is holstered while
 * its owner switches to another holstered weapon. The flag set is cleared after each Execute, so a
 * flag is acted on at most once.
 */
using Aftermath.Common.Analytics;
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.WorldState
{
    public sealed class WeaponShotLastBulletSystem : ExecutableSystem
    {
        public WeaponShotLastBulletSystem()
        {            
        }

        public override void Execute(GameState gs)
        {
            foreach (var pair in gs.WorldState.WeaponShotLastBullet)
            {
                ExecuteWeaponShotLastBullet(gs, pair.Key);
            }
            
            gs.WorldState.WeaponShotLastBullet.Clear();
        }

        /// <summary>
        /// Only the avatar's current weapon is handled, but the whole flag set is cleared
        /// afterwards, including flags on other weapons.
        /// </summary>
        public override void Execute(GameState gs, uint avatarId)
        {
            var currentWeapon = gs.WorldState.CurrentWeapon[avatarId];
            if (currentWeapon != null)
            {
                var currentWeaponId = currentWeapon.Weapon.Id;
                var lastBulletComponent = gs.WorldState.WeaponShotLastBullet[currentWeaponId];
                if (lastBulletComponent != null)
                {
                    ExecuteWeaponShotLastBullet(gs, currentWeaponId);
                }
            }
            
            gs.WorldState.WeaponShotLastBullet.Clear();
        }
        
        private static void ExecuteWeaponShotLastBullet(GameState gs, uint weaponId)
        {
            var weaponEntity = gs.WorldState[weaponId];

            var weaponComponent = weaponEntity.Weapon;
            var weaponAmmoComponent = weaponEntity.WeaponAmmo;

            // Any reserve ammo, even with an empty clip, leads to a reload instead of a weapon
            // change.
            if (weaponAmmoComponent.AmmoInReserve != 0)
            {
                weaponEntity.AddWeaponReloading();
            }
            else
            {
                uint primaryWeaponId = 0;
                Entity changeWeaponEntity = null;
                // Picks the first holstered weapon of the same owner that is not in the primary
                // slot and still has ammo in clip or reserve. A primary-slot weapon is only
                // remembered as the fallback and its ammo is not checked; if several are
                // holstered, the last one seen is kept.
                foreach (var pair in gs.WorldState.WeaponHolstered)
                {
                    var holsteredWeaponId = pair.Key;
                    if (holsteredWeaponId == weaponId)
                        continue;

                    var holsteredWeaponComponent = gs.WorldState.Weapon[holsteredWeaponId];
                    var holsteredWeaponAmmoComponent = gs.WorldState.WeaponAmmo[holsteredWeaponId];

                    if (holsteredWeaponComponent.Owner.Id != weaponComponent.Owner.Id)
                        continue;

                    if (holsteredWeaponComponent.Slot == WeaponSlot.Primary)
                    {
                        primaryWeaponId = holsteredWeaponId;
                        continue;
                    }

                    if (holsteredWeaponAmmoComponent.AmmoInClip == 0 && holsteredWeaponAmmoComponent.AmmoInReserve == 0)
                        continue;

                    changeWeaponEntity = gs.WorldState[holsteredWeaponId];
                    break;
                }

                // If no holstered primary was seen, primaryWeaponId is still 0 and that id is
                // looked up; the null check below guards the change request.
                if (changeWeaponEntity == null)
                    changeWeaponEntity = gs.WorldState[primaryWeaponId];

                // The empty weapon is holstered whether or not a replacement was found.
                weaponEntity.AddWeaponHolstering();

                if (changeWeaponEntity != null)
                {
                    weaponComponent.Owner.AddChangeWeapon(weaponEntity, changeWeaponEntity);
                }
            }
        }
    }
}
