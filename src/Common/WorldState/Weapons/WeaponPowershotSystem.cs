/*
 * Drives the powershot charge on each weapon with a WeaponPowershot component. Each pass decides
 * whether the weapon is charging and switches the trend through the base class. It then hands the
 * resulting multiplier, or null while an ongoing charge continues, to UpdateWeaponDamage, which
 * the client and server variants implement differently.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState.Weapons
{
    public abstract class WeaponPowershotSystem : WeaponFloatingDamageSystem
    {
        protected WeaponPowershotSystem()
        {            
        }

        public sealed override void Execute(GameState gs)
        {
            foreach (var weaponId in gs.WorldState.WeaponPowershot.ComponentIds)
            {
                var weaponStats = gs.WorldState.WeaponStats[weaponId];
                var weaponDamageChanging = gs.WorldState.WeaponDamageChanging[weaponId];
                var weaponFloatingDamage = gs.WorldState.WeaponFloatingDamage[weaponId];

                var multiplier = UpdateTrend(gs, weaponFloatingDamage, weaponId, weaponStats, weaponDamageChanging);

                UpdateWeaponDamage(gs, weaponId, weaponStats, weaponDamageChanging, multiplier);
            }
        }

        protected sealed override float ComputeDamage(GameState gs, WeaponFloatingDamage weaponFloatingDamage, WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging)
        {
            var trend = weaponDamageChanging.Trend;
            // While the trend is Stay, the stored multiplier is the value; the ramp applies only
            // to a changing trend.
            if (trend == WeaponDamageChangeTrend.Stay)
                return weaponDamageChanging.Multiplier;
            
            var maxD = weaponStats.PowershotMaxDmgModifier;
            var minD = weaponStats.PowershotMinDmgModifier;
            var time = weaponStats.PowershotChargingTime;

            var damage = ComputeDamage(gs, weaponFloatingDamage, weaponDamageChanging, time, maxD, minD);
            return damage;
        }

        private float? UpdateTrend(GameState gs, WeaponFloatingDamage weaponFloatingDamage, uint weaponId, WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging)
        {
            var weapon = gs.WorldState.Weapon[weaponId];
            var source = weapon.Owner;

            var weaponReady = gs.WorldState.WeaponReady[weaponId];
            var aiming = source.Aiming;

            // Charging continues either for a shoot-on-release weapon whose trigger is in the
            // PulledPreviously state or for a ready weapon whose owner is aiming.
            var shootOnRelease = weaponStats.ShootOnRelease && source.CurrentWeapon.Trigger == TriggerState.PulledPreviously;
            if (shootOnRelease || (weaponReady != null && aiming != null))
            {
                return SetTrend(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging, WeaponDamageChangeTrend.Increasing);
            }

            // Otherwise the charge resets at once to the minimum modifier with a Stay trend, and
            // this value is returned rather than null.
            var multiplier = weaponStats.PowershotMinDmgModifier;
            SetTrend(gs, weaponDamageChanging, WeaponDamageChangeTrend.Stay, multiplier);
            return multiplier;
        }
        
        protected abstract void UpdateWeaponDamage(GameState gs, uint weaponId, WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging,
            float? multiplier);
    }
}
