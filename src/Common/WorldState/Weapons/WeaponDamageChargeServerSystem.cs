/*
 * Server variant of the charge system that writes the weapon's floating damage multiplier. A
 * non-null value from the trend update is stored directly, and otherwise the multiplier is
 * recomputed from the current trend.
 */
namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponDamageChargeServerSystem : WeaponDamageChargeSystem
    {
        protected override void UpdateWeaponDamage(GameState gs, uint weaponId, WeaponStats weaponStats,
            WeaponDamageChanging weaponDamageChanging, float? multiplier)
        {
            WeaponFloatingDamage weaponFloatingDamage = gs.WorldState.WeaponFloatingDamage[weaponId];
            if (multiplier != null)
            {
                weaponFloatingDamage.Multiplier = multiplier.Value;
                return;
            }

            var damage = ComputeDamage(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging);
            weaponFloatingDamage.Multiplier = damage;
        }
    }
}
