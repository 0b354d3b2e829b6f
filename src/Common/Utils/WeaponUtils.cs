/*
 * Weapon stat formulas. Fire time is the time needed to empty a clip and reload, fire rate is clip
 * size divided by that time, and damage per second is shot damage times fire rate. The
 * WeaponModifier overload chains ComputeFireTime, ComputeFireRate and the float overload in that
 * order.
 */
namespace Aftermath.Common.Utils
{
    using Aftermath.Common.RuleBook;

    public static class WeaponUtils
    {
        public static float ComputeDamagePerSecond(float shotDamage, float fireRate)
        {
            return shotDamage * fireRate;
        }

        public static float ComputeDamagePerSecond(WeaponModifier weaponModifier)
        {
            var fireTime = ComputeFireTime(weaponModifier.ClipSize, weaponModifier.BurstSize, weaponModifier.BurstDelay,
                weaponModifier.ShotDelay, weaponModifier.ReloadTime);
            var fireRate = ComputeFireRate(weaponModifier.ClipSize, fireTime);

            return ComputeDamagePerSecond(weaponModifier.ShotDamage, fireRate);
        }

        public static float ComputeFireRate(float clipSize, float fireTime)
        {
            // A zero fire time yields 0 instead of dividing by zero. Because ComputeFireTime
            // returns 0 when burstSize is 0, such a weapon ends up with 0 DPS.
            return fireTime != 0 ? clipSize / fireTime : 0;
        }

        /// <summary>
        /// ClipSize / burstSize * (burstSize - 1) * burstDelay + (ClipSize / burstSize - 1) * shotDelay + reloadTime
        /// </summary>
        public static float ComputeFireTime(float clipSize, float burstSize, float burstDelay, float shotDelay,
            float reloadTime)
        {
            // Example: clip 30, burst 3, burstDelay 0.1, shotDelay 0.5 and reload 2 give 10·2·0.1
            // + 9·0.5 + 2 = 8.5. The fire rate is then 30/8.5 ≈ 3.53, so 10 shot damage gives
            // about 35.3 DPS.
            return burstSize != 0
                ? clipSize / burstSize * (burstSize - 1) * burstDelay +
                ((clipSize / burstSize - 1) * shotDelay) + reloadTime
                : 0;
        }

        /// <summary>
        /// FireTime * DPS / ClipSize
        /// </summary>
        public static float ComputeShootDamage(float fireTime, float dps, float clipSize)
        {
            // Inverts the DPS chain: 8.5 · 35.3 / 30 gives back about 10.
            return fireTime * dps / clipSize;
        }

        /// <summary>
        /// 60f * burstSize / ((burstSize - 1) * burstDelay + shotDelay)
        /// </summary>
        public static float ComputeRpm(float burstSize, float burstDelay, float shotDelay)
        {
            // One burst cycle lasts (burstSize − 1)·burstDelay + shotDelay. Burst 3, 0.1 and 0.5
            // give 60·3/0.7 ≈ 257 rounds per minute.
            return 60f * burstSize / ((burstSize - 1) * burstDelay + shotDelay);
        }
    }
}
