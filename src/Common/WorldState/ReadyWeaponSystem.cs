/*
 * Resolves pending WeaponGetReady requests. A weapon with an empty clip and ammo in reserve starts
 * reloading, and any other weapon becomes ready. The table is cleared after each run; the
 * per-avatar overload processes only weapons owned by that avatar, yet still clears every row.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed class ReadyWeaponSystem : ExecutableSystem
    {
        public ReadyWeaponSystem() { }

        public override void Execute(GameState gs)
        {
            foreach (var weaponId in gs.WorldState.WeaponGetReady.ComponentIds)
            {
                ExecuteWeaponGetReady(gs, weaponId);
            }

            gs.WorldState.WeaponGetReady.Clear();
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            foreach (var weaponId in gs.WorldState.WeaponGetReady.ComponentIds)
            {
                var weaponReady = gs.WorldState.Weapon[weaponId];
                if (weaponReady.Owner.Id == avatarId)
                {
                    ExecuteWeaponGetReady(gs, weaponId);
                }
            }

            gs.WorldState.WeaponGetReady.Clear();
        }

        private static void ExecuteWeaponGetReady(GameState gs, uint weaponId)
        {
            var entity = gs.WorldState[weaponId];
            var ammo = gs.WorldState.WeaponAmmo[weaponId];
            // Example: 0 in the clip with 12 in reserve starts a reload, while 0 in the clip with
            // 0 in reserve just becomes ready.
            if (ammo.AmmoInClip == 0 && ammo.AmmoInReserve > 0)
            {
                entity.AddWeaponReloading();
            }
            else
            {
                entity.AddWeaponReady();
            }
        }
    }
}
