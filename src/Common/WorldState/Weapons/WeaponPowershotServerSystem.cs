/*
 * Server variant of the powershot system, which writes the current multiplier into
 * WeaponFloatingDamage on each pass.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponPowershotServerSystem : WeaponPowershotSystem
    {
        public WeaponPowershotServerSystem()
        {            
        }

        protected override void UpdateWeaponDamage(GameState gs, uint weaponId, WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging,
            float? multiplier)
        {
            var weaponFloatingDamage = gs.WorldState.WeaponFloatingDamage[weaponId];
            // A value from the trend update is stored directly. Null means the trend is still
            // Increasing, so the multiplier is recomputed from the time elapsed since the trend
            // began.
            if (multiplier != null)
            {
                weaponFloatingDamage.Multiplier = multiplier.Value;
                return;
            }

            weaponFloatingDamage.Multiplier = ComputeDamage(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging);
        }
    }
}
