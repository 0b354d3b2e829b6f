/*
 * Rebuilds the client-side charge progress, from 0 to 1, for every weapon with powershot or charge
 * enabled. It starts from the stored multiplier's place between the minimum and maximum modifiers
 * and extrapolates by the time since the last trend change. All progress components are cleared
 * first, so weapons skipped here end up with none.
 */
using System;
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Weapons
{
    public class ClientWeaponChargeProgressSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            gs.WorldState.ClientWeaponChargeProgress.Clear();
            foreach (var kv in gs.WorldState.Weapon)
            {
                var weaponId = kv.Key;
                var weaponEntity = gs.WorldState[weaponId];
                WeaponStats weaponStats = gs.WorldState.WeaponStats[weaponId];
                if (!weaponStats.PowershotEnabled && !weaponStats.ChargeEnabled)
                    continue;
                WeaponDamageChanging weaponDamageChanging = gs.WorldState.WeaponDamageChanging[weaponId];
                WeaponDamageChangeTrend trend = weaponDamageChanging.Trend;
                float maxMod = 0;
                float minMod = 0;
                float time = 0;
                // When both modes are enabled, the charge settings below overwrite these powershot
                // values.
                if (weaponStats.PowershotEnabled)
                {
                    maxMod = weaponStats.PowershotMaxDmgModifier;
                    minMod = weaponStats.PowershotMinDmgModifier;
                    time = weaponStats.PowershotChargingTime;
                }

                if (weaponStats.ChargeEnabled)
                {
                    maxMod = weaponStats.ChargeMaxDmgModifier;
                    minMod = weaponStats.ChargeMinDmgModifier;
                    // A Stay trend leaves time at 0, but it is never used because Stay skips the
                    // extrapolation below.
                    switch (trend)
                    {
                        case WeaponDamageChangeTrend.Increasing:
                            time = weaponStats.ChargeIncreasingTime;
                            break;
                        case WeaponDamageChangeTrend.Decreasing:
                            time = weaponStats.ChargeDecreasingTime;
                            break;
                    }
                }

                // Example: min 1, max 2 and a multiplier of 1.5 give 0.5.
                float progress = (weaponDamageChanging.Multiplier - minMod) / (maxMod - minMod);
                if (WeaponDamageChangeTrend.Stay != trend)
                {
                    // The tick difference is converted to seconds at 30 ticks per second.
                    // Continuing the example, 15 ticks is 0.5 s, and with a time of 2 s an
                    // increasing trend adds 0.25, giving 0.75.
                    float additionalTimer = (gs.Time - weaponDamageChanging.Time) * (1f / 30f);
                    switch (trend)
                    {
                        case WeaponDamageChangeTrend.Increasing:
                            // Only the side the trend moves toward is clamped: increasing is
                            // capped at 1, and any other trend is floored at 0.
                            progress = Math.Min(1f, progress + additionalTimer / time);
                            break;
                        default:
                            progress = Math.Max(0f, progress - additionalTimer / time);
                            break;
                    }
                }

                weaponEntity.AddClientWeaponChargeProgress(progress);
            }
        }
    }
}
