/*
 * Holds a character's tuning values as one entity component: grenade modes and timings, healing,
 * shield, regeneration, invisibility and movement speeds. All fields are plain numbers or flags,
 * so Copy assigns them directly with no Id lookup. DifferForPack never reports a change, and ==
 * treats any two non-null instances as equal whatever their fields hold. Comparisons therefore see
 * only whether the component is present, and Copy is the only member that carries field values
 * across TableSets.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class CharacterStats : IComponent
    {
        public float ExitFromInvisibilityTime; // секунд

        public float GrenadeBarrierDamageReduction; // процент

        public float GrenadeBarrierLifetime; // секунд

        public bool GrenadeBarrierMode;

        public bool GrenadeContactExplosingMode;

        public float GrenadeCooldownTime; // секунд

        public bool GrenadeExplosingDamageMode;

        /// <summary>
        /// The min and max damage fields are unsigned, so neither can hold a negative value.
        /// </summary>
        public UInt32 GrenadeExplosingMaxDamage; // урон

        public UInt32 GrenadeExplosingMinDamage; // урон

        public float GrenadeExplosingRadius; // единиц длины

        public float GrenadeExplosingTime; // секунд

        public float GrenadeHealLifetime; // секунд

        public bool GrenadeHealMode;

        public UInt32 GrenadeHealStrength; // HP/сек

        public float GrenadeThrowingTime; // секунд

        public float HealRadius; // единиц длины

        public float HealSpeed; // HP/сек

        public float InvisibilityCooldownTime; // секунд

        public bool Invisible; // 0|1

        public UInt32 MaxHealth; // HP

        public UInt32 MaxShield; // очков энергии

        public float RegenerationDelay;

        public float RegenerationSpeed; // очков/сек

        public float ReviveTimeSeconds; // секунд

        public float RunSpeed; // скорости/сек

        public float ShieldGainAssist; // очки энергии

        public float ShieldGainKill; // очки энергии

        public float SwitchFromGrenadeTime; // секунд

        public float SwitchToGrenadeTime; // секунд

        public float TurnSpeed;

        public float WalkSpeed; // скорости/сек

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            // Every field goes back to zero or false, the values a new instance starts with, so a
            // pooled instance cannot carry stats from its previous owner.
            ExitFromInvisibilityTime = 0;
            GrenadeBarrierDamageReduction = 0;
            GrenadeBarrierLifetime = 0;
            GrenadeBarrierMode = false;
            GrenadeContactExplosingMode = false;
            GrenadeCooldownTime = 0;
            GrenadeExplosingDamageMode = false;
            GrenadeExplosingMaxDamage = 0;
            GrenadeExplosingMinDamage = 0;
            GrenadeExplosingRadius = 0;
            GrenadeExplosingTime = 0;
            GrenadeHealLifetime = 0;
            GrenadeHealMode = false;
            GrenadeHealStrength = 0;
            GrenadeThrowingTime = 0;
            HealRadius = 0;
            HealSpeed = 0;
            InvisibilityCooldownTime = 0;
            Invisible = false;
            MaxHealth = 0;
            MaxShield = 0;
            RegenerationDelay = 0;
            RegenerationSpeed = 0;
            ReviveTimeSeconds = 0;
            RunSpeed = 0;
            ShieldGainAssist = 0;
            ShieldGainKill = 0;
            SwitchFromGrenadeTime = 0;
            SwitchToGrenadeTime = 0;
            TurnSpeed = 0;
            WalkSpeed = 0;
        }

        /// <summary>
        /// Always returns false whatever the field values, so two instances with different stats
        /// are never reported as differing by this method.
        /// </summary>
        public static bool DifferForPack(CharacterStats c1, CharacterStats c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is CharacterStats && ((CharacterStats) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // If the source entity has no stats, the target's component is deleted and nothing
            // else runs. Otherwise an existing target instance is reused, or one is added, before
            // its fields are overwritten.
            var cFrom = from[id].CharacterStats;
            if (cFrom == null)
            {
                to[id].DelCharacterStats();
                return;
            }

            var cTo = to[id].CharacterStats;
            if (cTo == null)
                cTo = to[id].AddCharacterStats();

            // Every field is overwritten, including ones that are zero, so the target ends up
            // holding exactly the source values rather than a merge of the two.
            cTo.ExitFromInvisibilityTime = cFrom.ExitFromInvisibilityTime;
            cTo.GrenadeBarrierDamageReduction = cFrom.GrenadeBarrierDamageReduction;
            cTo.GrenadeBarrierLifetime = cFrom.GrenadeBarrierLifetime;
            cTo.GrenadeBarrierMode = cFrom.GrenadeBarrierMode;
            cTo.GrenadeContactExplosingMode = cFrom.GrenadeContactExplosingMode;
            cTo.GrenadeCooldownTime = cFrom.GrenadeCooldownTime;
            cTo.GrenadeExplosingDamageMode = cFrom.GrenadeExplosingDamageMode;
            cTo.GrenadeExplosingMaxDamage = cFrom.GrenadeExplosingMaxDamage;
            cTo.GrenadeExplosingMinDamage = cFrom.GrenadeExplosingMinDamage;
            cTo.GrenadeExplosingRadius = cFrom.GrenadeExplosingRadius;
            cTo.GrenadeExplosingTime = cFrom.GrenadeExplosingTime;
            cTo.GrenadeHealLifetime = cFrom.GrenadeHealLifetime;
            cTo.GrenadeHealMode = cFrom.GrenadeHealMode;
            cTo.GrenadeHealStrength = cFrom.GrenadeHealStrength;
            cTo.GrenadeThrowingTime = cFrom.GrenadeThrowingTime;
            cTo.HealRadius = cFrom.HealRadius;
            cTo.HealSpeed = cFrom.HealSpeed;
            cTo.InvisibilityCooldownTime = cFrom.InvisibilityCooldownTime;
            cTo.Invisible = cFrom.Invisible;
            cTo.MaxHealth = cFrom.MaxHealth;
            cTo.MaxShield = cFrom.MaxShield;
            cTo.RegenerationDelay = cFrom.RegenerationDelay;
            cTo.RegenerationSpeed = cFrom.RegenerationSpeed;
            cTo.ReviveTimeSeconds = cFrom.ReviveTimeSeconds;
            cTo.RunSpeed = cFrom.RunSpeed;
            cTo.ShieldGainAssist = cFrom.ShieldGainAssist;
            cTo.ShieldGainKill = cFrom.ShieldGainKill;
            cTo.SwitchFromGrenadeTime = cFrom.SwitchFromGrenadeTime;
            cTo.SwitchToGrenadeTime = cFrom.SwitchToGrenadeTime;
            cTo.TurnSpeed = cFrom.TurnSpeed;
            cTo.WalkSpeed = cFrom.WalkSpeed;
        }

        /// <summary>
        /// Only null-ness is compared: null against null is true and null against non-null is
        /// false. Two non-null instances are equal even if, say, MaxHealth is 100 in one and 200 in
        /// the other.
        /// </summary>
        public static bool operator ==(CharacterStats a, CharacterStats b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;

            return true;
        }

        public static bool operator !=(CharacterStats a, CharacterStats b)
        {
            return !(a == b);
        }

        #endregion
    }
}
