/*
 * Gathers a weapon's tuning values into one component: damage, timing, ammunition, aiming cones,
 * and the optional burn, slow, charge, powershot and precision effects. Reset zeroes every field
 * and clears every flag. Copy brings a target TableSet in line with the source for one id,
 * deleting the component when the source has none, or else adding it if needed and copying all 45
 * fields one by one. Reset and Copy each list every field by hand, so adding a field means
 * extending both.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Tuning values of one weapon, worked out from its modifiers. They are copied between tables but not
    /// packed (only the key is sent), so neither DifferForPack nor == looks at them.
    /// </summary>
    public sealed class WeaponStats : IComponent
    {
        public float AimingAssistConeAngle;
        public bool Aoe;
        /// <summary>
        /// The burning values sit beside BurningEffectEnabled, and Reset clears the flag along with
        /// them, so a reset instance has the effect off and all its numbers at 0.
        /// </summary>
        public float BurningEffectDuration;
        public bool BurningEffectEnabled;
        public float BurningEffectTick;
        public float BurningEffectValue;
        public float BurstDelay;
        /// <summary>
        /// BurstSize is unsigned, so a burst length can never be negative; 0 is what Reset leaves.
        /// </summary>
        public uint BurstSize;
        public float ChargeDecreasingTime;
        /// <summary>
        /// Like the other Enabled flags and Aoe, Penetrating and ShootOnRelease, this bool is false
        /// both on construction and after Reset.
        /// </summary>
        public bool ChargeEnabled;
        public float ChargeIncreasingTime;
        public float ChargeMaxDmgModifier;
        public float ChargeMinDmgModifier;
        public float ChargeSustainTime;
        /// <summary>
        /// ClipSize and InitialAmmoReserve are signed ints, unlike the unsigned MaxAmmoReserve and
        /// ShotDamage, so code mixing them in arithmetic must convert between int and uint.
        /// </summary>
        public int ClipSize;
        public float CloseCombatAssistAngle;
        public float CloseCombatAssistDistance;
        public float Distance0;
        public float Distance0DmgModifier;
        public float Distance1;
        public float Distance1DmgModifier;
        public float Distance2;
        public float Distance2DmgModifier;
        public bool DistanceInfluenceEnabled;
        public float HideWeaponDuration;
        public int InitialAmmoReserve;
        public uint MaxAmmoReserve;
        public bool Penetrating;
        public float PowershotChargingTime;
        public bool PowershotEnabled;
        public float PowershotMaxDmgModifier;
        public float PowershotMinDmgModifier;
        public float PrecisionBonusConeAngle;
        public float PrecisionBonusDmgModifier;
        public bool PrecisionBonusEnabled;
        public float ReloadTime;
        public float ShootingConeAngle;
        public bool ShootOnRelease;
        public uint ShotDamage;
        public float ShotDelay;
        public float ShotDistance;
        public float ShowWeaponDuration;
        public float SlowEffectDuration;
        public bool SlowEffectEnabled;
        public float SlowEffectValue;

        public WeaponStats()
        {
        }

        /// <summary>
        /// Writes 0 or false into each of the 45 fields, the same values a new instance gets from
        /// field defaults, so a reset instance cannot be told apart from a fresh one by its fields.
        /// </summary>
        public void Reset()
        {
            AimingAssistConeAngle = 0;
            Aoe = false;
            BurningEffectDuration = 0;
            BurningEffectEnabled = false;
            BurningEffectTick = 0;
            BurningEffectValue = 0;
            BurstDelay = 0;
            BurstSize = 0;
            ChargeDecreasingTime = 0;
            ChargeEnabled = false;
            ChargeIncreasingTime = 0;
            ChargeMaxDmgModifier = 0;
            ChargeMinDmgModifier = 0;
            ChargeSustainTime = 0;
            ClipSize = 0;
            CloseCombatAssistAngle = 0;
            CloseCombatAssistDistance = 0;
            Distance0 = 0;
            Distance0DmgModifier = 0;
            Distance1 = 0;
            Distance1DmgModifier = 0;
            Distance2 = 0;
            Distance2DmgModifier = 0;
            DistanceInfluenceEnabled = false;
            HideWeaponDuration = 0;
            InitialAmmoReserve = 0;
            MaxAmmoReserve = 0;
            Penetrating = false;
            PowershotChargingTime = 0;
            PowershotEnabled = false;
            PowershotMaxDmgModifier = 0;
            PowershotMinDmgModifier = 0;
            PrecisionBonusConeAngle = 0;
            PrecisionBonusDmgModifier = 0;
            PrecisionBonusEnabled = false;
            ReloadTime = 0;
            ShootingConeAngle = 0;
            ShootOnRelease = false;
            ShotDamage = 0;
            ShotDelay = 0;
            ShotDistance = 0;
            ShowWeaponDuration = 0;
            SlowEffectDuration = 0;
            SlowEffectEnabled = false;
            SlowEffectValue = 0;
        }

        /// <summary>
        /// Returns false whatever the arguments, null included, since neither is read.
        /// </summary>
        public static bool DifferForPack(WeaponStats c1, WeaponStats c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Goes through ==, so Equals returns true for any two WeaponStats instances and false
            // only for null or an object of another type.
            return obj is WeaponStats && (WeaponStats) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponStats;
            // When the source lacks stats for the id, the target's are deleted, so stale stats
            // never survive a copy.
            if (fc == null)
            {
                to[id].DelWeaponStats();
                return;
            }

            var tc = to[id].WeaponStats;
            if (tc == null)
                tc = to[id].AddWeaponStats();
            // Fields are assigned in declaration order; a field left out here would keep its old
            // or reset value in the target.
            tc.AimingAssistConeAngle = fc.AimingAssistConeAngle;
            tc.Aoe = fc.Aoe;
            tc.BurningEffectDuration = fc.BurningEffectDuration;
            tc.BurningEffectEnabled = fc.BurningEffectEnabled;
            tc.BurningEffectTick = fc.BurningEffectTick;
            tc.BurningEffectValue = fc.BurningEffectValue;
            tc.BurstDelay = fc.BurstDelay;
            tc.BurstSize = fc.BurstSize;
            tc.ChargeDecreasingTime = fc.ChargeDecreasingTime;
            tc.ChargeEnabled = fc.ChargeEnabled;
            tc.ChargeIncreasingTime = fc.ChargeIncreasingTime;
            tc.ChargeMaxDmgModifier = fc.ChargeMaxDmgModifier;
            tc.ChargeMinDmgModifier = fc.ChargeMinDmgModifier;
            tc.ChargeSustainTime = fc.ChargeSustainTime;
            tc.ClipSize = fc.ClipSize;
            tc.CloseCombatAssistAngle = fc.CloseCombatAssistAngle;
            tc.CloseCombatAssistDistance = fc.CloseCombatAssistDistance;
            tc.Distance0 = fc.Distance0;
            tc.Distance0DmgModifier = fc.Distance0DmgModifier;
            tc.Distance1 = fc.Distance1;
            tc.Distance1DmgModifier = fc.Distance1DmgModifier;
            tc.Distance2 = fc.Distance2;
            tc.Distance2DmgModifier = fc.Distance2DmgModifier;
            tc.DistanceInfluenceEnabled = fc.DistanceInfluenceEnabled;
            tc.HideWeaponDuration = fc.HideWeaponDuration;
            tc.InitialAmmoReserve = fc.InitialAmmoReserve;
            tc.MaxAmmoReserve = fc.MaxAmmoReserve;
            tc.Penetrating = fc.Penetrating;
            tc.PowershotChargingTime = fc.PowershotChargingTime;
            tc.PowershotEnabled = fc.PowershotEnabled;
            tc.PowershotMaxDmgModifier = fc.PowershotMaxDmgModifier;
            tc.PowershotMinDmgModifier = fc.PowershotMinDmgModifier;
            tc.PrecisionBonusConeAngle = fc.PrecisionBonusConeAngle;
            tc.PrecisionBonusDmgModifier = fc.PrecisionBonusDmgModifier;
            tc.PrecisionBonusEnabled = fc.PrecisionBonusEnabled;
            tc.ReloadTime = fc.ReloadTime;
            tc.ShootingConeAngle = fc.ShootingConeAngle;
            tc.ShootOnRelease = fc.ShootOnRelease;
            tc.ShotDamage = fc.ShotDamage;
            tc.ShotDelay = fc.ShotDelay;
            tc.ShotDistance = fc.ShotDistance;
            tc.ShowWeaponDuration = fc.ShowWeaponDuration;
            tc.SlowEffectDuration = fc.SlowEffectDuration;
            tc.SlowEffectEnabled = fc.SlowEffectEnabled;
            tc.SlowEffectValue = fc.SlowEffectValue;
        }

        /// <summary>
        /// Two non-null instances are equal whatever they hold; for example, a ShotDamage of 10
        /// against one of 50 still yields true.
        /// </summary>
        public static bool operator ==(WeaponStats a, WeaponStats b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponStats a, WeaponStats b)
        {
            return !(a == b);
        }
    }
}
