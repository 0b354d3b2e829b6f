/*
 * Drives timed reloads. A WeaponReloading row with FinishTime 0 is started by setting its finish
 * tick from ReloadTime and removing WeaponReady. When that tick is reached, the row is deleted,
 * the weapon is ready again and ammo moves from the reserve into the clip. The per-avatar overload
 * handles only that avatar's current weapon.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed class ReloadingSystem : ExecutableSystem
    {
        public ReloadingSystem() { }

        public override void Execute(GameState gs)
        {
            var delReload = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponReloading);
            foreach (var reload in gs.WorldState.WeaponReloading)
            {
                ExecuteWeaponReloading(gs, reload.Key, reload.Value, delReload);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            var current = gs.WorldState.CurrentWeapon[avatarId];
            if (current != null)
            {
                var id = current.Weapon.Id;
                var reload = gs.WorldState.WeaponReloading[id];
                if (reload != null)
                {
                    var delReload = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponReloading);
                    ExecuteWeaponReloading(gs, id, reload, delReload);
                }
            }
        }

        private static void ExecuteWeaponReloading(GameState gs, uint weaponId, WeaponReloading reload, DeferredDeleter reloadDeleter)
        {
            if (gs.Time >= reload.FinishTime)
            {
                var weapon = gs.WorldState.Weapon[weaponId];
                var weaponStats = gs.WorldState.WeaponStats[weaponId];

                if (reload.FinishTime == 0)
                {
                    // Example: a ReloadTime of 1.5 at tick 200 gives a FinishTime of 245.
                    reload.FinishTime = gs.Time + (int)(weaponStats.ReloadTime * 30f);
                    gs.WorldState[weaponId].DelWeaponReady();
                    return;
                }

                reloadDeleter.Delete(weaponId);
                gs.WorldState[weaponId].AddWeaponReady();

                // Weapon reloaded
                var ammo = gs.WorldState.WeaponAmmo[weaponId];
                // Example: clip size 30, 5 in the clip and 10 in reserve give 25 wanted, capped to
                // 10, which leaves a reserve of 0 and a clip of 15. A negative reserve skips the
                // cap, so the clip is filled without changing the reserve.
                var desiredClipAmmo = System.Math.Max(weaponStats.ClipSize - ammo.AmmoInClip, 0);
                if (ammo.AmmoInReserve >= 0)
                {
                    desiredClipAmmo = System.Math.Min(desiredClipAmmo, ammo.AmmoInReserve);
                    ammo.AmmoInReserve -= desiredClipAmmo;
                }
                ammo.AmmoInClip += desiredClipAmmo;
            }
        }
    }
}
