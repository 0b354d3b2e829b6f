/*
 * Holds one character's stat adjustments as an ECS component. Each adjustable stat is a float
 * amount paired with a StatModifier.Op that says how the amount applies, and one Stage covers the
 * whole set. Reset returns every pair to 0 with Op.None and sets Stage to Base, so a fresh or
 * reused component starts from a known state. Two comparisons exist side by side: DifferForPack
 * tests every field exactly and stops at the first difference, while == and Equals accept float
 * gaps up to 0.01. Copy mirrors the component of one entity id from one TableSet into another,
 * adding or deleting it on the target as needed.
 */
using System;

namespace Aftermath.Common.RuleBook {
	/// <summary>
	/// Sealed component made only of public fields, with each stat stored as an amount field
	/// followed by its Op field. Reset, DifferForPack, Copy and == all visit the pairs in the same
	/// alphabetical order, with Stage placed between ShieldGainKill and SwitchFromGrenadeTime. A
	/// new stat must be added to all four methods. If one is missed, Reset leaves the stat stale,
	/// DifferForPack or == ignores it, or Copy drops it.
	/// </summary>
	public sealed class CharacterModifier : Aftermath.Common.ECS.IComponent {
		/// <summary>
		/// Amount for this stat, read together with the Op field on the next line. Reset sets the
		/// amount to 0 and the Op to None.
		/// </summary>
		public float ExitFromInvisibilityTime;
		public StatModifier.Op ExitFromInvisibilityTimeOp;
		public float GrenadeBarrierDamageReduction;
		public StatModifier.Op GrenadeBarrierDamageReductionOp;
		public float GrenadeBarrierLifetime;
		public StatModifier.Op GrenadeBarrierLifetimeOp;
		/// <summary>
		/// Mode-named stats such as this one are floats like the rest. That means == still applies
		/// the 0.01 tolerance to them and DifferForPack compares them exactly.
		/// </summary>
		public float GrenadeBarrierMode;
		public StatModifier.Op GrenadeBarrierModeOp;
		public float GrenadeContactExplosingMode;
		public StatModifier.Op GrenadeContactExplosingModeOp;
		public float GrenadeCooldownTime;
		public StatModifier.Op GrenadeCooldownTimeOp;
		public float GrenadeExplosingDamageMode;
		public StatModifier.Op GrenadeExplosingDamageModeOp;
		/// <summary>
		/// Max and min damage are separate pairs, each with its own Op, and nothing in this class
		/// keeps the min at or below the max.
		/// </summary>
		public float GrenadeExplosingMaxDamage;
		public StatModifier.Op GrenadeExplosingMaxDamageOp;
		public float GrenadeExplosingMinDamage;
		public StatModifier.Op GrenadeExplosingMinDamageOp;
		public float GrenadeExplosingRadius;
		public StatModifier.Op GrenadeExplosingRadiusOp;
		public float GrenadeExplosingTime;
		public StatModifier.Op GrenadeExplosingTimeOp;
		public float GrenadeHealLifetime;
		public StatModifier.Op GrenadeHealLifetimeOp;
		public float GrenadeHealMode;
		public StatModifier.Op GrenadeHealModeOp;
		public float GrenadeHealStrength;
		public StatModifier.Op GrenadeHealStrengthOp;
		public float GrenadeThrowingTime;
		public StatModifier.Op GrenadeThrowingTimeOp;
		public float HealRadius;
		public StatModifier.Op HealRadiusOp;
		public float HealSpeed;
		public StatModifier.Op HealSpeedOp;
		public float InvisibilityCooldownTime;
		public StatModifier.Op InvisibilityCooldownTimeOp;
		/// <summary>
		/// Invisible is stored as a float amount with its own Op, like every other stat, and is
		/// compared with the same float rules.
		/// </summary>
		public float Invisible;
		public StatModifier.Op InvisibleOp;
		public float MaxHealth;
		public StatModifier.Op MaxHealthOp;
		public float MaxShield;
		public StatModifier.Op MaxShieldOp;
		public float RegenerationDelay;
		public StatModifier.Op RegenerationDelayOp;
		public float RegenerationSpeed;
		public StatModifier.Op RegenerationSpeedOp;
		public float ReviveTimeSeconds;
		public StatModifier.Op ReviveTimeSecondsOp;
		public float RunSpeed;
		public StatModifier.Op RunSpeedOp;
		public float ShieldGainAssist;
		public StatModifier.Op ShieldGainAssistOp;
		public float ShieldGainKill;
		public StatModifier.Op ShieldGainKillOp;
		/// <summary>
		/// A single Stage shared by every pair, not one per stat. It has no Op of its own, and both
		/// comparisons test it exactly because it is not a float.
		/// </summary>
		public StatModifier.Stage Stage;
		public float SwitchFromGrenadeTime;
		public StatModifier.Op SwitchFromGrenadeTimeOp;
		public float SwitchToGrenadeTime;
		public StatModifier.Op SwitchToGrenadeTimeOp;
		public float TurnSpeed;
		public StatModifier.Op TurnSpeedOp;
		public float WalkSpeed;
		public StatModifier.Op WalkSpeedOp;
		
		/// <summary>
		/// Puts every field back into the fresh state: float amounts to 0, every Op to None and
		/// Stage to Base. The fields are assigned on the existing object, so anything already
		/// holding a reference to this component still sees it after the reset.
		/// </summary>
		public void Reset() {
			ExitFromInvisibilityTime = default(float);
			ExitFromInvisibilityTimeOp = StatModifier.Op.None;
			GrenadeBarrierDamageReduction = default(float);
			GrenadeBarrierDamageReductionOp = StatModifier.Op.None;
			GrenadeBarrierLifetime = default(float);
			GrenadeBarrierLifetimeOp = StatModifier.Op.None;
			GrenadeBarrierMode = default(float);
			GrenadeBarrierModeOp = StatModifier.Op.None;
			GrenadeContactExplosingMode = default(float);
			GrenadeContactExplosingModeOp = StatModifier.Op.None;
			GrenadeCooldownTime = default(float);
			GrenadeCooldownTimeOp = StatModifier.Op.None;
			GrenadeExplosingDamageMode = default(float);
			GrenadeExplosingDamageModeOp = StatModifier.Op.None;
			GrenadeExplosingMaxDamage = default(float);
			GrenadeExplosingMaxDamageOp = StatModifier.Op.None;
			GrenadeExplosingMinDamage = default(float);
			GrenadeExplosingMinDamageOp = StatModifier.Op.None;
			GrenadeExplosingRadius = default(float);
			GrenadeExplosingRadiusOp = StatModifier.Op.None;
			GrenadeExplosingTime = default(float);
			GrenadeExplosingTimeOp = StatModifier.Op.None;
			GrenadeHealLifetime = default(float);
			GrenadeHealLifetimeOp = StatModifier.Op.None;
			GrenadeHealMode = default(float);
			GrenadeHealModeOp = StatModifier.Op.None;
			GrenadeHealStrength = default(float);
			GrenadeHealStrengthOp = StatModifier.Op.None;
			GrenadeThrowingTime = default(float);
			GrenadeThrowingTimeOp = StatModifier.Op.None;
			HealRadius = default(float);
			HealRadiusOp = StatModifier.Op.None;
			HealSpeed = default(float);
			HealSpeedOp = StatModifier.Op.None;
			InvisibilityCooldownTime = default(float);
			InvisibilityCooldownTimeOp = StatModifier.Op.None;
			Invisible = default(float);
			InvisibleOp = StatModifier.Op.None;
			MaxHealth = default(float);
			MaxHealthOp = StatModifier.Op.None;
			MaxShield = default(float);
			MaxShieldOp = StatModifier.Op.None;
			RegenerationDelay = default(float);
			RegenerationDelayOp = StatModifier.Op.None;
			RegenerationSpeed = default(float);
			RegenerationSpeedOp = StatModifier.Op.None;
			ReviveTimeSeconds = default(float);
			ReviveTimeSecondsOp = StatModifier.Op.None;
			RunSpeed = default(float);
			RunSpeedOp = StatModifier.Op.None;
			ShieldGainAssist = default(float);
			ShieldGainAssistOp = StatModifier.Op.None;
			ShieldGainKill = default(float);
			ShieldGainKillOp = StatModifier.Op.None;
			// Stage is set to Base by name rather than to default, so the reset state does not
			// depend on which Stage member has the value zero.
			Stage = StatModifier.Stage.Base;
			SwitchFromGrenadeTime = default(float);
			SwitchFromGrenadeTimeOp = StatModifier.Op.None;
			SwitchToGrenadeTime = default(float);
			SwitchToGrenadeTimeOp = StatModifier.Op.None;
			TurnSpeed = default(float);
			TurnSpeedOp = StatModifier.Op.None;
			WalkSpeed = default(float);
			WalkSpeedOp = StatModifier.Op.None;
		}
		
		/// <summary>
		/// Returns true as soon as one field of c1 differs exactly from c2, checking each amount,
		/// then its Op, then Stage in field order. It returns false only when every field matches.
		/// Floats use plain != with no tolerance, so 5.0 against 5.008 counts as a difference here
		/// even though == treats the two as equal. Neither argument is null-checked, and a null
		/// throws NullReferenceException on the first field read.
		/// </summary>
		public static bool DifferForPack(CharacterModifier c1, CharacterModifier c2) {
			if (c1.ExitFromInvisibilityTime != c2.ExitFromInvisibilityTime) {
				return true;
			}
			if (c1.ExitFromInvisibilityTimeOp != c2.ExitFromInvisibilityTimeOp) {
				return true;
			}
			if (c1.GrenadeBarrierDamageReduction != c2.GrenadeBarrierDamageReduction) {
				return true;
			}
			if (c1.GrenadeBarrierDamageReductionOp != c2.GrenadeBarrierDamageReductionOp) {
				return true;
			}
			if (c1.GrenadeBarrierLifetime != c2.GrenadeBarrierLifetime) {
				return true;
			}
			if (c1.GrenadeBarrierLifetimeOp != c2.GrenadeBarrierLifetimeOp) {
				return true;
			}
			if (c1.GrenadeBarrierMode != c2.GrenadeBarrierMode) {
				return true;
			}
			if (c1.GrenadeBarrierModeOp != c2.GrenadeBarrierModeOp) {
				return true;
			}
			if (c1.GrenadeContactExplosingMode != c2.GrenadeContactExplosingMode) {
				return true;
			}
			if (c1.GrenadeContactExplosingModeOp != c2.GrenadeContactExplosingModeOp) {
				return true;
			}
			if (c1.GrenadeCooldownTime != c2.GrenadeCooldownTime) {
				return true;
			}
			if (c1.GrenadeCooldownTimeOp != c2.GrenadeCooldownTimeOp) {
				return true;
			}
			if (c1.GrenadeExplosingDamageMode != c2.GrenadeExplosingDamageMode) {
				return true;
			}
			if (c1.GrenadeExplosingDamageModeOp != c2.GrenadeExplosingDamageModeOp) {
				return true;
			}
			if (c1.GrenadeExplosingMaxDamage != c2.GrenadeExplosingMaxDamage) {
				return true;
			}
			if (c1.GrenadeExplosingMaxDamageOp != c2.GrenadeExplosingMaxDamageOp) {
				return true;
			}
			if (c1.GrenadeExplosingMinDamage != c2.GrenadeExplosingMinDamage) {
				return true;
			}
			if (c1.GrenadeExplosingMinDamageOp != c2.GrenadeExplosingMinDamageOp) {
				return true;
			}
			if (c1.GrenadeExplosingRadius != c2.GrenadeExplosingRadius) {
				return true;
			}
			if (c1.GrenadeExplosingRadiusOp != c2.GrenadeExplosingRadiusOp) {
				return true;
			}
			if (c1.GrenadeExplosingTime != c2.GrenadeExplosingTime) {
				return true;
			}
			if (c1.GrenadeExplosingTimeOp != c2.GrenadeExplosingTimeOp) {
				return true;
			}
			if (c1.GrenadeHealLifetime != c2.GrenadeHealLifetime) {
				return true;
			}
			if (c1.GrenadeHealLifetimeOp != c2.GrenadeHealLifetimeOp) {
				return true;
			}
			if (c1.GrenadeHealMode != c2.GrenadeHealMode) {
				return true;
			}
			if (c1.GrenadeHealModeOp != c2.GrenadeHealModeOp) {
				return true;
			}
			if (c1.GrenadeHealStrength != c2.GrenadeHealStrength) {
				return true;
			}
			if (c1.GrenadeHealStrengthOp != c2.GrenadeHealStrengthOp) {
				return true;
			}
			if (c1.GrenadeThrowingTime != c2.GrenadeThrowingTime) {
				return true;
			}
			if (c1.GrenadeThrowingTimeOp != c2.GrenadeThrowingTimeOp) {
				return true;
			}
			if (c1.HealRadius != c2.HealRadius) {
				return true;
			}
			if (c1.HealRadiusOp != c2.HealRadiusOp) {
				return true;
			}
			if (c1.HealSpeed != c2.HealSpeed) {
				return true;
			}
			if (c1.HealSpeedOp != c2.HealSpeedOp) {
				return true;
			}
			if (c1.InvisibilityCooldownTime != c2.InvisibilityCooldownTime) {
				return true;
			}
			if (c1.InvisibilityCooldownTimeOp != c2.InvisibilityCooldownTimeOp) {
				return true;
			}
			if (c1.Invisible != c2.Invisible) {
				return true;
			}
			if (c1.InvisibleOp != c2.InvisibleOp) {
				return true;
			}
			if (c1.MaxHealth != c2.MaxHealth) {
				return true;
			}
			if (c1.MaxHealthOp != c2.MaxHealthOp) {
				return true;
			}
			if (c1.MaxShield != c2.MaxShield) {
				return true;
			}
			if (c1.MaxShieldOp != c2.MaxShieldOp) {
				return true;
			}
			if (c1.RegenerationDelay != c2.RegenerationDelay) {
				return true;
			}
			if (c1.RegenerationDelayOp != c2.RegenerationDelayOp) {
				return true;
			}
			if (c1.RegenerationSpeed != c2.RegenerationSpeed) {
				return true;
			}
			if (c1.RegenerationSpeedOp != c2.RegenerationSpeedOp) {
				return true;
			}
			if (c1.ReviveTimeSeconds != c2.ReviveTimeSeconds) {
				return true;
			}
			if (c1.ReviveTimeSecondsOp != c2.ReviveTimeSecondsOp) {
				return true;
			}
			if (c1.RunSpeed != c2.RunSpeed) {
				return true;
			}
			if (c1.RunSpeedOp != c2.RunSpeedOp) {
				return true;
			}
			if (c1.ShieldGainAssist != c2.ShieldGainAssist) {
				return true;
			}
			if (c1.ShieldGainAssistOp != c2.ShieldGainAssistOp) {
				return true;
			}
			if (c1.ShieldGainKill != c2.ShieldGainKill) {
				return true;
			}
			if (c1.ShieldGainKillOp != c2.ShieldGainKillOp) {
				return true;
			}
			// Stage has no paired Op, so it takes one check here instead of two.
			if (c1.Stage != c2.Stage) {
				return true;
			}
			if (c1.SwitchFromGrenadeTime != c2.SwitchFromGrenadeTime) {
				return true;
			}
			if (c1.SwitchFromGrenadeTimeOp != c2.SwitchFromGrenadeTimeOp) {
				return true;
			}
			if (c1.SwitchToGrenadeTime != c2.SwitchToGrenadeTime) {
				return true;
			}
			if (c1.SwitchToGrenadeTimeOp != c2.SwitchToGrenadeTimeOp) {
				return true;
			}
			if (c1.TurnSpeed != c2.TurnSpeed) {
				return true;
			}
			if (c1.TurnSpeedOp != c2.TurnSpeedOp) {
				return true;
			}
			if (c1.WalkSpeed != c2.WalkSpeed) {
				return true;
			}
			if (c1.WalkSpeedOp != c2.WalkSpeedOp) {
				return true;
			}
			// Reached only when every check above found identical values.
			return false;
		}
		
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		/// <summary>
		/// True only for another CharacterModifier that the overloaded == accepts, so Equals
		/// inherits the 0.01 float tolerance. A null or an object of another type fails the is test
		/// and gives false.
		/// </summary>
		public override bool Equals(object obj) {
			return (obj is CharacterModifier) && ((CharacterModifier) obj) == this;
		}
		
		
		/// <summary>
		/// Makes the component on entity id in the target set match the one in the source set, and
		/// touches no other entity. If the source entity has no component, the target's component
		/// is deleted and the method returns. Otherwise the target's existing component is reused,
		/// or a new one is added, and every field is then overwritten from the source.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			CharacterModifier fromComponent = from[id].CharacterModifier;
			// Deleting on a missing source keeps presence in step: after Copy, the target has this
			// component exactly when the source does.
			if (fromComponent == null) {
				to[id].DelCharacterModifier();
				return;
			}
			// Reusing the target's existing component keeps outside references to it valid.
			// AddCharacterModifier runs only when the target has none.
			CharacterModifier toComponent = to[id].CharacterModifier;
			if (toComponent == null) {
				toComponent = to[id].AddCharacterModifier();
			}
			// Every field is a float or an enum, so each assignment gives the target its own value
			// and later changes to the source do not carry over.
			toComponent.ExitFromInvisibilityTime = fromComponent.ExitFromInvisibilityTime;
			toComponent.ExitFromInvisibilityTimeOp = fromComponent.ExitFromInvisibilityTimeOp;
			toComponent.GrenadeBarrierDamageReduction = fromComponent.GrenadeBarrierDamageReduction;
			toComponent.GrenadeBarrierDamageReductionOp = fromComponent.GrenadeBarrierDamageReductionOp;
			toComponent.GrenadeBarrierLifetime = fromComponent.GrenadeBarrierLifetime;
			toComponent.GrenadeBarrierLifetimeOp = fromComponent.GrenadeBarrierLifetimeOp;
			toComponent.GrenadeBarrierMode = fromComponent.GrenadeBarrierMode;
			toComponent.GrenadeBarrierModeOp = fromComponent.GrenadeBarrierModeOp;
			toComponent.GrenadeContactExplosingMode = fromComponent.GrenadeContactExplosingMode;
			toComponent.GrenadeContactExplosingModeOp = fromComponent.GrenadeContactExplosingModeOp;
			toComponent.GrenadeCooldownTime = fromComponent.GrenadeCooldownTime;
			toComponent.GrenadeCooldownTimeOp = fromComponent.GrenadeCooldownTimeOp;
			toComponent.GrenadeExplosingDamageMode = fromComponent.GrenadeExplosingDamageMode;
			toComponent.GrenadeExplosingDamageModeOp = fromComponent.GrenadeExplosingDamageModeOp;
			toComponent.GrenadeExplosingMaxDamage = fromComponent.GrenadeExplosingMaxDamage;
			toComponent.GrenadeExplosingMaxDamageOp = fromComponent.GrenadeExplosingMaxDamageOp;
			toComponent.GrenadeExplosingMinDamage = fromComponent.GrenadeExplosingMinDamage;
			toComponent.GrenadeExplosingMinDamageOp = fromComponent.GrenadeExplosingMinDamageOp;
			toComponent.GrenadeExplosingRadius = fromComponent.GrenadeExplosingRadius;
			toComponent.GrenadeExplosingRadiusOp = fromComponent.GrenadeExplosingRadiusOp;
			toComponent.GrenadeExplosingTime = fromComponent.GrenadeExplosingTime;
			toComponent.GrenadeExplosingTimeOp = fromComponent.GrenadeExplosingTimeOp;
			toComponent.GrenadeHealLifetime = fromComponent.GrenadeHealLifetime;
			toComponent.GrenadeHealLifetimeOp = fromComponent.GrenadeHealLifetimeOp;
			toComponent.GrenadeHealMode = fromComponent.GrenadeHealMode;
			toComponent.GrenadeHealModeOp = fromComponent.GrenadeHealModeOp;
			toComponent.GrenadeHealStrength = fromComponent.GrenadeHealStrength;
			toComponent.GrenadeHealStrengthOp = fromComponent.GrenadeHealStrengthOp;
			toComponent.GrenadeThrowingTime = fromComponent.GrenadeThrowingTime;
			toComponent.GrenadeThrowingTimeOp = fromComponent.GrenadeThrowingTimeOp;
			toComponent.HealRadius = fromComponent.HealRadius;
			toComponent.HealRadiusOp = fromComponent.HealRadiusOp;
			toComponent.HealSpeed = fromComponent.HealSpeed;
			toComponent.HealSpeedOp = fromComponent.HealSpeedOp;
			toComponent.InvisibilityCooldownTime = fromComponent.InvisibilityCooldownTime;
			toComponent.InvisibilityCooldownTimeOp = fromComponent.InvisibilityCooldownTimeOp;
			toComponent.Invisible = fromComponent.Invisible;
			toComponent.InvisibleOp = fromComponent.InvisibleOp;
			toComponent.MaxHealth = fromComponent.MaxHealth;
			toComponent.MaxHealthOp = fromComponent.MaxHealthOp;
			toComponent.MaxShield = fromComponent.MaxShield;
			toComponent.MaxShieldOp = fromComponent.MaxShieldOp;
			toComponent.RegenerationDelay = fromComponent.RegenerationDelay;
			toComponent.RegenerationDelayOp = fromComponent.RegenerationDelayOp;
			toComponent.RegenerationSpeed = fromComponent.RegenerationSpeed;
			toComponent.RegenerationSpeedOp = fromComponent.RegenerationSpeedOp;
			toComponent.ReviveTimeSeconds = fromComponent.ReviveTimeSeconds;
			toComponent.ReviveTimeSecondsOp = fromComponent.ReviveTimeSecondsOp;
			toComponent.RunSpeed = fromComponent.RunSpeed;
			toComponent.RunSpeedOp = fromComponent.RunSpeedOp;
			toComponent.ShieldGainAssist = fromComponent.ShieldGainAssist;
			toComponent.ShieldGainAssistOp = fromComponent.ShieldGainAssistOp;
			toComponent.ShieldGainKill = fromComponent.ShieldGainKill;
			toComponent.ShieldGainKillOp = fromComponent.ShieldGainKillOp;
			// Stage is copied too, so the target's adjustments fall under the same Stage as the
			// source's.
			toComponent.Stage = fromComponent.Stage;
			toComponent.SwitchFromGrenadeTime = fromComponent.SwitchFromGrenadeTime;
			toComponent.SwitchFromGrenadeTimeOp = fromComponent.SwitchFromGrenadeTimeOp;
			toComponent.SwitchToGrenadeTime = fromComponent.SwitchToGrenadeTime;
			toComponent.SwitchToGrenadeTimeOp = fromComponent.SwitchToGrenadeTimeOp;
			toComponent.TurnSpeed = fromComponent.TurnSpeed;
			toComponent.TurnSpeedOp = fromComponent.TurnSpeedOp;
			toComponent.WalkSpeed = fromComponent.WalkSpeed;
			toComponent.WalkSpeedOp = fromComponent.WalkSpeedOp;
		}

		/// <summary>
		/// Compares two components by value. Two nulls are equal, and a null against a component is
		/// not. Otherwise each float amount must lie within 0.01 of its counterpart, and each Op
		/// and the Stage must match exactly. The first failing field returns false. The tolerance
		/// is absolute and not transitive: 0, 0.008 and 0.016 make the first two equal and the last
		/// two equal, yet the first and third unequal.
		/// </summary>
		public static bool operator ==(CharacterModifier a, CharacterModifier b) {
			// ReferenceEquals handles the null tests because writing a == null here would call
			// this same operator again and recurse without end.
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
				return true;
			}
			if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) {
				return false;
			}
			if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
				return false;
			}
			// A gap fails only when it is greater than 0.01. For example, 1.5 against 1.505 leaves
			// 0.005 and passes, while 1.5 against 1.52 leaves 0.02 and returns false. The same
			// 0.01 applies whether the stat is a small time or a large health value.
			if (Math.Abs(a.ExitFromInvisibilityTime - b.ExitFromInvisibilityTime) > 0.01f) {
				return false;
			}
			// Op values must match exactly, so equal amounts under different Ops still make the
			// components unequal.
			if (a.ExitFromInvisibilityTimeOp != b.ExitFromInvisibilityTimeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeBarrierDamageReduction - b.GrenadeBarrierDamageReduction) > 0.01f) {
				return false;
			}
			if (a.GrenadeBarrierDamageReductionOp != b.GrenadeBarrierDamageReductionOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeBarrierLifetime - b.GrenadeBarrierLifetime) > 0.01f) {
				return false;
			}
			if (a.GrenadeBarrierLifetimeOp != b.GrenadeBarrierLifetimeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeBarrierMode - b.GrenadeBarrierMode) > 0.01f) {
				return false;
			}
			if (a.GrenadeBarrierModeOp != b.GrenadeBarrierModeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeContactExplosingMode - b.GrenadeContactExplosingMode) > 0.01f) {
				return false;
			}
			if (a.GrenadeContactExplosingModeOp != b.GrenadeContactExplosingModeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeCooldownTime - b.GrenadeCooldownTime) > 0.01f) {
				return false;
			}
			if (a.GrenadeCooldownTimeOp != b.GrenadeCooldownTimeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeExplosingDamageMode - b.GrenadeExplosingDamageMode) > 0.01f) {
				return false;
			}
			if (a.GrenadeExplosingDamageModeOp != b.GrenadeExplosingDamageModeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeExplosingMaxDamage - b.GrenadeExplosingMaxDamage) > 0.01f) {
				return false;
			}
			if (a.GrenadeExplosingMaxDamageOp != b.GrenadeExplosingMaxDamageOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeExplosingMinDamage - b.GrenadeExplosingMinDamage) > 0.01f) {
				return false;
			}
			if (a.GrenadeExplosingMinDamageOp != b.GrenadeExplosingMinDamageOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeExplosingRadius - b.GrenadeExplosingRadius) > 0.01f) {
				return false;
			}
			if (a.GrenadeExplosingRadiusOp != b.GrenadeExplosingRadiusOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeExplosingTime - b.GrenadeExplosingTime) > 0.01f) {
				return false;
			}
			if (a.GrenadeExplosingTimeOp != b.GrenadeExplosingTimeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeHealLifetime - b.GrenadeHealLifetime) > 0.01f) {
				return false;
			}
			if (a.GrenadeHealLifetimeOp != b.GrenadeHealLifetimeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeHealMode - b.GrenadeHealMode) > 0.01f) {
				return false;
			}
			if (a.GrenadeHealModeOp != b.GrenadeHealModeOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeHealStrength - b.GrenadeHealStrength) > 0.01f) {
				return false;
			}
			if (a.GrenadeHealStrengthOp != b.GrenadeHealStrengthOp) {
				return false;
			}
			if (Math.Abs(a.GrenadeThrowingTime - b.GrenadeThrowingTime) > 0.01f) {
				return false;
			}
			if (a.GrenadeThrowingTimeOp != b.GrenadeThrowingTimeOp) {
				return false;
			}
			if (Math.Abs(a.HealRadius - b.HealRadius) > 0.01f) {
				return false;
			}
			if (a.HealRadiusOp != b.HealRadiusOp) {
				return false;
			}
			if (Math.Abs(a.HealSpeed - b.HealSpeed) > 0.01f) {
				return false;
			}
			if (a.HealSpeedOp != b.HealSpeedOp) {
				return false;
			}
			if (Math.Abs(a.InvisibilityCooldownTime - b.InvisibilityCooldownTime) > 0.01f) {
				return false;
			}
			if (a.InvisibilityCooldownTimeOp != b.InvisibilityCooldownTimeOp) {
				return false;
			}
			if (Math.Abs(a.Invisible - b.Invisible) > 0.01f) {
				return false;
			}
			if (a.InvisibleOp != b.InvisibleOp) {
				return false;
			}
			if (Math.Abs(a.MaxHealth - b.MaxHealth) > 0.01f) {
				return false;
			}
			if (a.MaxHealthOp != b.MaxHealthOp) {
				return false;
			}
			if (Math.Abs(a.MaxShield - b.MaxShield) > 0.01f) {
				return false;
			}
			if (a.MaxShieldOp != b.MaxShieldOp) {
				return false;
			}
			if (Math.Abs(a.RegenerationDelay - b.RegenerationDelay) > 0.01f) {
				return false;
			}
			if (a.RegenerationDelayOp != b.RegenerationDelayOp) {
				return false;
			}
			if (Math.Abs(a.RegenerationSpeed - b.RegenerationSpeed) > 0.01f) {
				return false;
			}
			if (a.RegenerationSpeedOp != b.RegenerationSpeedOp) {
				return false;
			}
			if (Math.Abs(a.ReviveTimeSeconds - b.ReviveTimeSeconds) > 0.01f) {
				return false;
			}
			if (a.ReviveTimeSecondsOp != b.ReviveTimeSecondsOp) {
				return false;
			}
			if (Math.Abs(a.RunSpeed - b.RunSpeed) > 0.01f) {
				return false;
			}
			if (a.RunSpeedOp != b.RunSpeedOp) {
				return false;
			}
			if (Math.Abs(a.ShieldGainAssist - b.ShieldGainAssist) > 0.01f) {
				return false;
			}
			if (a.ShieldGainAssistOp != b.ShieldGainAssistOp) {
				return false;
			}
			if (Math.Abs(a.ShieldGainKill - b.ShieldGainKill) > 0.01f) {
				return false;
			}
			if (a.ShieldGainKillOp != b.ShieldGainKillOp) {
				return false;
			}
			// Stage is an enum and is compared exactly, with no tolerance.
			if (a.Stage != b.Stage) {
				return false;
			}
			if (Math.Abs(a.SwitchFromGrenadeTime - b.SwitchFromGrenadeTime) > 0.01f) {
				return false;
			}
			if (a.SwitchFromGrenadeTimeOp != b.SwitchFromGrenadeTimeOp) {
				return false;
			}
			if (Math.Abs(a.SwitchToGrenadeTime - b.SwitchToGrenadeTime) > 0.01f) {
				return false;
			}
			if (a.SwitchToGrenadeTimeOp != b.SwitchToGrenadeTimeOp) {
				return false;
			}
			if (Math.Abs(a.TurnSpeed - b.TurnSpeed) > 0.01f) {
				return false;
			}
			if (a.TurnSpeedOp != b.TurnSpeedOp) {
				return false;
			}
			if (Math.Abs(a.WalkSpeed - b.WalkSpeed) > 0.01f) {
				return false;
			}
			if (a.WalkSpeedOp != b.WalkSpeedOp) {
				return false;
			}
			// Reached only when every amount fell within tolerance and every Op and the Stage
			// matched.
			return true;
		}

		/// <summary>
		/// The negation of ==, so it shares the same null handling and the same 0.01 float
		/// tolerance.
		/// </summary>
		public static bool operator !=(CharacterModifier a, CharacterModifier b) {
			return !(a == b);
		}
	}
}
