/*
 * Stat names as string constants, so every user spells each key the same way. For some entries the
 * member name and the stored text differ, so code must reference the constant and not retype the
 * member name.
 */
namespace Aftermath.Client.Models {
    public static class StatId {
        /// <summary>
        /// The value ends in Enabled, unlike the member name; the same holds for Charge,
        /// DistanceInfluence, Powershot, PrecisionBonus and SlowEffect.
        /// </summary>
        public const string BurningEffect = "BurningEffectEnabled";
        public const string BurningEffectValue = "BurningEffectValue";
        public const string BurningEffectDuration = "BurningEffectDuration";
        public const string BurstDelay = "BurstDelay";
        public const string BurstSize = "BurstSize";
        /// <summary>
        /// ChargeMaxDmgModifier and ChargeIncreasingTime below store their member names as values;
        /// only this key of the group differs.
        /// </summary>
        public const string Charge = "ChargeEnabled";
        public const string ChargeMaxDmgModifier = "ChargeMaxDmgModifier";
        public const string ChargeIncreasingTime = "ChargeIncreasingTime";
        public const string ClipSize = "ClipSize";
        public const string DamagePerSecond = "DamagePerSecond";
        public const string DistanceInfluence = "DistanceInfluenceEnabled";
        public const string Distance0DmgModifier = "Distance0DmgModifier";
        public const string FireRate = "FireRate";
        public const string FireTime = "FireTime";
        public const string MaxHealth = "MaxHealth";
        public const string RegenerationSpeed = "RegenerationSpeed";
        public const string RegenerationDelay = "RegenerationDelay";
        public const string ReloadTime = "ReloadTime";
        public const string Powershot = "PowershotEnabled";
        public const string PowershotChargingTime = "PowershotChargingTime";
        public const string PowershotMaxDmgModifier = "PowershotMaxDmgModifier";
        public const string PrecisionBonus = "PrecisionBonusEnabled";
        public const string PrecisionBonusDmgModifier = "PrecisionBonusDmgModifier";
        /// <summary>
        /// The value is upper-case RPM, not the member's Rpm spelling.
        /// </summary>
        public const string Rpm = "RPM";
        public const string RunSpeed = "RunSpeed";
        public const string ShotDamage = "ShotDamage";
        public const string ShotDelay = "ShotDelay";
        public const string ShotDistance = "ShotDistance";
        public const string SlowEffect = "SlowEffectEnabled";
        public const string SlowEffectValue = "SlowEffectValue";
        public const string SlowEffectDuration = "SlowEffectDuration";
        public const string WalkSpeed = "WalkSpeed";
    }
}
