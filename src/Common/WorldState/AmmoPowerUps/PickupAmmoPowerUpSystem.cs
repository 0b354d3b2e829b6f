/*
 * Runs each tick over every power-up, or for a single avatar only, and checks the pickupers near
 * it. On a pickup it queues ammo on the weapon as an AmmoToAdd component and marks the power-up
 * for DestroyAmmoPowerUpSystem. It also emits a gameplay event on a new entity.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Aftermath.Common.WorldState.AmmoPowerUps
{
    /// <summary>
    /// A living character touching a power-up takes it when it has a weapon of the power-up's
    /// slot whose reserve is not full: that weapon gets AmmoCountPercent of its maximum reserve.
    /// </summary>
    public sealed class PickupAmmoPowerUpSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.AmmoPowerUp)
            {
                TryPickup(gs, kvp.Key, kvp.Value, 0, false);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            foreach (var kvp in gs.WorldState.AmmoPowerUp)
            {
                TryPickup(gs, kvp.Key, kvp.Value, avatarId, true);
            }
        }

        private static void TryPickup(GameState gs, uint id, AmmoPowerUp powerUp, uint avatarId, bool onlyAvatar)
        {
            // The flag set on pickup keeps a taken power-up from being taken again before it is
            // destroyed.
            if (powerUp.PickedUpAmmo)
            {
                return;
            }

            var stats = gs.RuleBook.AmmoPowerUpStats[powerUp.StatsId];
            // One collider radius, read from rule-book character config 1, is used for every
            // pickuper; the touch test adds it to the power-up's own radius.
            var characterRadius = gs.RuleBook.CharacterConfig[1u].ColliderRadius;
            foreach (var pickuperId in gs.WorldState.Pickuper.ComponentIds)
            {
                if (onlyAvatar && pickuperId != avatarId)
                {
                    continue;
                }

                var character = gs.WorldState[pickuperId];
                if (character.IsDead() || character.Transform == null
                    || !character.Transform.IsInCircle(stats.Center, stats.ColliderRadius + characterRadius))
                {
                    continue;
                }

                foreach (var weapon in gs.WorldState.Weapon)
                {
                    if (weapon.Value.Owner.Id != pickuperId || weapon.Value.Slot != stats.AmmoPowerUpType)
                    {
                        continue;
                    }

                    var weaponStats = gs.WorldState.WeaponStats[weapon.Key];
                    var ammo = gs.WorldState.WeaponAmmo[weapon.Key];
                    if (ammo == null || ammo.AmmoInReserve >= weaponStats.MaxAmmoReserve)
                    {
                        continue;
                    }

                    // Values above 1 are read as percents and values up to 1 as fractions, so both
                    // 25 and 0.25 give a quarter.
                    var percent = stats.AmmoCountPercent > 1f ? stats.AmmoCountPercent / 100f : stats.AmmoCountPercent;
                    var count = (int) System.Math.Ceiling(weaponStats.MaxAmmoReserve * percent);
                    // The amount is capped at the free room in the reserve: with MaxAmmoReserve 90
                    // and a quarter, ceil(22.5) is 23, but a reserve already at 80 takes only 10.
                    count = System.Math.Min(count, (int) weaponStats.MaxAmmoReserve - ammo.AmmoInReserve);
                    gs.WorldState[weapon.Key].AddAmmoToAdd(count);

                    powerUp.PickedUpAmmo = true;
                    gs.WorldState[id].AddDestroyAmmoPowerUp();
                    gs.WorldState.CreateEntity().AddGameplayEvent(stats.AmmoPowerUpType == RuleBook.WeaponSlot.Primary
                        ? GameplayEventType.PrimaryAmmoPickup
                        : GameplayEventType.SecondaryAmmoPickup, character);
                    // Only the first pickuper in ComponentIds order that has a fitting weapon gets
                    // the power-up, and only one of its weapons gets ammo.
                    return;
                }
            }
        }
    }
}
