/*
 * Drives damage charging for weapons marked with WeaponDamageCharge while they have a Shot.
 * UpdateTrend classifies the time since the shot into increasing, stay or decreasing phases and
 * passes SetTrend's optional multiplier to the subclass's UpdateWeaponDamage. ComputeDamage
 * supplies the charge bounds and phase duration to the shared base computation, and returns the
 * stored multiplier unchanged during Stay.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Weapons
{
    public abstract class WeaponDamageChargeSystem : WeaponFloatingDamageSystem
    {
        public sealed override void Execute(GameState gs)
        {
            foreach (uint weaponId in gs.WorldState.WeaponDamageCharge.ComponentIds)
            {
                WeaponDamageChanging weaponDamageChanging = gs.WorldState.WeaponDamageChanging[weaponId];
                WeaponFloatingDamage weaponFloatingDamage = gs.WorldState.WeaponFloatingDamage[weaponId];
                Shot shot = gs.WorldState.Shot[weaponId];
                // Weapons with no active shot keep their current trend and damage.
                if (shot == null)
                    continue;
                WeaponStats weaponStats = gs.WorldState.WeaponStats[weaponId];
                float? multiplier = UpdateTrend(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging, shot);
                UpdateWeaponDamage(gs, weaponId, weaponStats, weaponDamageChanging, multiplier);
            }
        }

        protected abstract void UpdateWeaponDamage(GameState gs, uint weaponId, WeaponStats weaponStats,
            WeaponDamageChanging weaponDamageChanging,
            float? multiplier);

        /// <summary>
        /// Decreasing uses ChargeDecreasingTime, and both moving trends use the charge min and max
        /// modifiers. Powershot settings play no part here.
        /// </summary>
        protected sealed override float ComputeDamage(GameState gs, WeaponFloatingDamage weaponFloatingDamage,
            WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging)
        {
            WeaponDamageChangeTrend trend = weaponDamageChanging.Trend;
            if (trend == WeaponDamageChangeTrend.Stay)
                return weaponDamageChanging.Multiplier;
            float maxM = weaponStats.ChargeMaxDmgModifier;
            float minM = weaponStats.ChargeMinDmgModifier;
            float time = trend == WeaponDamageChangeTrend.Increasing
                ? weaponStats.ChargeIncreasingTime
                : weaponStats.ChargeDecreasingTime;
            return ComputeDamage(gs, weaponFloatingDamage, weaponDamageChanging, time, maxM, minM);
        }

        private float? UpdateTrend(GameState gs, WeaponFloatingDamage weaponFloatingDamage, WeaponStats weaponStats,
            WeaponDamageChanging weaponDamageChanging, Shot shot)
        {
            // Converts the ticks since the shot into seconds at 30 ticks per second.
            float working = (gs.Time - shot.ShotTime) * (1f / 30f);
            // Example with ShotDelay 0.5 and ChargeSustainTime 2: 10 ticks (0.33 s) is increasing,
            // 60 ticks (2 s) or more is decreasing, and anything between is Stay. The Increasing
            // check runs first, so it wins if ShotDelay is not below ChargeSustainTime.
            if (working < weaponStats.ShotDelay)
                return SetTrend(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging,
                    WeaponDamageChangeTrend.Increasing);
            if (working >= weaponStats.ChargeSustainTime)
                return SetTrend(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging,
                    WeaponDamageChangeTrend.Decreasing);
            return SetTrend(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging,
                WeaponDamageChangeTrend.Stay);
        }
    }
}
