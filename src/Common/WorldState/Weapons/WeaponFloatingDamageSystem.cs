/*
 * Base for systems whose weapon damage multiplier ramps between a minimum and a maximum.
 * WeaponDamageChanging stores a trend, the multiplier when that trend began and the game time of
 * that moment, and the current value is derived on demand from elapsed time. Changing the trend
 * first computes the current value under the old trend and stores it as the new starting point, so
 * the multiplier continues from where it was.
 */
using Aftermath.Common.ECS;
using System;

namespace Aftermath.Common.WorldState.Weapons
{
    public abstract class WeaponFloatingDamageSystem : ExecutableSystem
    {
        protected WeaponFloatingDamageSystem()
        {
        }

        /// <summary>
        /// Returns null when the trend is unchanged, so callers can tell a fresh switch from an
        /// ongoing trend and compute the value themselves.
        /// </summary>
        protected float? SetTrend(GameState gs, WeaponFloatingDamage weaponFloatingDamage, WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging, WeaponDamageChangeTrend trend)
        {
            if (weaponDamageChanging.Trend == trend)
                return null;

            var damageMultiplier = ComputeDamage(gs, weaponFloatingDamage, weaponStats, weaponDamageChanging);
            SetTrend(gs, weaponDamageChanging, trend, damageMultiplier);

            return damageMultiplier;
        }

        protected static void SetTrend(GameState gs, WeaponDamageChanging weaponDamageChanging, WeaponDamageChangeTrend trend, float multiplier)
        {
            // Time is restamped only when trend or multiplier actually change, so repeating the
            // same Stay call each pass keeps the original timestamp.
            if (weaponDamageChanging.Trend == trend && weaponDamageChanging.Multiplier == multiplier)
                return;
            
            weaponDamageChanging.Time = gs.Time;
            weaponDamageChanging.Multiplier = multiplier;
            weaponDamageChanging.Trend = trend;
        }

        protected static float ComputeDamage(GameState gs, WeaponFloatingDamage weaponFloatingDamage, WeaponDamageChanging weaponDamageChanging, 
            float time, float maxMultiplier, float minMultiplier)
        {
            var progress = ComputeDamageProgress(gs, weaponDamageChanging, time, maxMultiplier, minMultiplier);
            // The optional floating damage component also receives the raw 0 to 1 progress.
            if (weaponFloatingDamage != null)
                weaponFloatingDamage.Progress = progress;

            var damage = progress * (maxMultiplier - minMultiplier) + minMultiplier;
            return damage;
        }

        protected static float ComputeDamageProgress(GameState gs, WeaponDamageChanging weaponDamageChanging, 
            float time, float maxMultiplier, float minMultiplier)
        {
            // Elapsed game time is scaled by this constant before being divided by the ramp time.
            var deltaTime = (gs.Time - weaponDamageChanging.Time) * 0.033333335f;
            var savedMultiplier = weaponDamageChanging.Multiplier;
            // Progress is where the saved multiplier sits between min and max. Example: min 1, max
            // 2 and saved 1.5 give 0.5; Increasing with time 2 and a scaled delta of 0.5 gives
            // 0.75, which ComputeDamage maps back to 1.75.
            var progress = (savedMultiplier - minMultiplier) / (maxMultiplier - minMultiplier);

            // Any other trend, such as Stay, keeps the saved progress unchanged.
            switch (weaponDamageChanging.Trend)
            {
                case WeaponDamageChangeTrend.Increasing:
                    progress = Math.Min(1, progress + deltaTime / time);
                    break;
                case WeaponDamageChangeTrend.Decreasing:
                    progress = Math.Max(0, progress - deltaTime / time);
                    break;
            }
            
            return progress;
        }

        protected abstract float ComputeDamage(GameState gs, WeaponFloatingDamage weaponFloatingDamage, WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging);
    }
}
