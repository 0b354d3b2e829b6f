/*
 * Holds one weapon modifier as float values, each with a StatModifier.Op, plus a single Stage.
 * Reset returns every field to 0, Op.None and Stage.Base. Copy mirrors one entity's component from
 * one TableSet to another, adding or deleting it as needed. DifferForPack compares every field
 * exactly, while == lets each float pair differ by up to 0.01 and compares Op and Stage fields
 * exactly. Equals routes through ==, so it has the same tolerance. Any field added later has to
 * appear in Reset, DifferForPack, Copy and == alike.
 */
using System;

namespace Aftermath.Common.RuleBook {
	/// <summary>
	/// Per-stat modifier values for one weapon. Each float stat is paired with an Op field that says
	/// how the value is applied to the weapon's stats.
	/// </summary>
	public sealed class WeaponModifier : Aftermath.Common.ECS.IComponent {
		/// <summary>
		/// Stats whose names end in Enabled, along with ShootOnRelease and Penetrating, are floats
		/// too and go through the same Op, copy and tolerance rules as the others.
		/// </summary>
		public float AimingAssistConeAngle;
		public StatModifier.Op AimingAssistConeAngleOp;
		public float Aoe;
		public StatModifier.Op AoeOp;
		public float BurningEffectDuration;
		public StatModifier.Op BurningEffectDurationOp;
		public float BurningEffectEnabled;
		public StatModifier.Op BurningEffectEnabledOp;
		public float BurningEffectTick;
		public StatModifier.Op BurningEffectTickOp;
		public float BurningEffectValue;
		public StatModifier.Op BurningEffectValueOp;
		public float BurstDelay;
		public StatModifier.Op BurstDelayOp;
		public float BurstSize;
		public StatModifier.Op BurstSizeOp;
		public float ChargeDecreasingTime;
		public StatModifier.Op ChargeDecreasingTimeOp;
		public float ChargeEnabled;
		public StatModifier.Op ChargeEnabledOp;
		public float ChargeIncreasingTime;
		public StatModifier.Op ChargeIncreasingTimeOp;
		public float ChargeMaxDmgModifier;
		public StatModifier.Op ChargeMaxDmgModifierOp;
		public float ChargeMinDmgModifier;
		public StatModifier.Op ChargeMinDmgModifierOp;
		public float ChargeSustainTime;
		public StatModifier.Op ChargeSustainTimeOp;
		/// <summary>
		/// ClipSize, InitialAmmoReserve and MaxAmmoReserve are floats as well, so whole-number
		/// counts also pass through the 0.01 tolerance in ==.
		/// </summary>
		public float ClipSize;
		public StatModifier.Op ClipSizeOp;
		public float CloseCombatAssistAngle;
		public StatModifier.Op CloseCombatAssistAngleOp;
		public float CloseCombatAssistDistance;
		public StatModifier.Op CloseCombatAssistDistanceOp;
		/// <summary>
		/// The Distance groups break the usual pairing order: the value comes first, then its
		/// damage modifier and that modifier's Op, and only then the value's own Op.
		/// </summary>
		public float Distance0;
		public float Distance0DmgModifier;
		public StatModifier.Op Distance0DmgModifierOp;
		public StatModifier.Op Distance0Op;
		public float Distance1;
		public float Distance1DmgModifier;
		public StatModifier.Op Distance1DmgModifierOp;
		public StatModifier.Op Distance1Op;
		public float Distance2;
		public float Distance2DmgModifier;
		public StatModifier.Op Distance2DmgModifierOp;
		public StatModifier.Op Distance2Op;
		public float DistanceInfluenceEnabled;
		public StatModifier.Op DistanceInfluenceEnabledOp;
		public float HideWeaponDuration;
		public StatModifier.Op HideWeaponDurationOp;
		public float InitialAmmoReserve;
		public StatModifier.Op InitialAmmoReserveOp;
		public float MaxAmmoReserve;
		public StatModifier.Op MaxAmmoReserveOp;
		public float Penetrating;
		public StatModifier.Op PenetratingOp;
		public float PowershotChargingTime;
		public StatModifier.Op PowershotChargingTimeOp;
		public float PowershotEnabled;
		public StatModifier.Op PowershotEnabledOp;
		public float PowershotMaxDmgModifier;
		public StatModifier.Op PowershotMaxDmgModifierOp;
		public float PowershotMinDmgModifier;
		public StatModifier.Op PowershotMinDmgModifierOp;
		public float PrecisionBonusConeAngle;
		public StatModifier.Op PrecisionBonusConeAngleOp;
		public float PrecisionBonusDmgModifier;
		public StatModifier.Op PrecisionBonusDmgModifierOp;
		public float PrecisionBonusEnabled;
		public StatModifier.Op PrecisionBonusEnabledOp;
		public float ReloadTime;
		public StatModifier.Op ReloadTimeOp;
		public float ShootingConeAngle;
		public StatModifier.Op ShootingConeAngleOp;
		public float ShootOnRelease;
		public StatModifier.Op ShootOnReleaseOp;
		public float ShotDamage;
		public StatModifier.Op ShotDamageOp;
		public float ShotDelay;
		public StatModifier.Op ShotDelayOp;
		public float ShotDistance;
		public StatModifier.Op ShotDistanceOp;
		public float ShowWeaponDuration;
		public StatModifier.Op ShowWeaponDurationOp;
		public float SlowEffectDuration;
		public StatModifier.Op SlowEffectDurationOp;
		public float SlowEffectEnabled;
		public StatModifier.Op SlowEffectEnabledOp;
		public float SlowEffectValue;
		public StatModifier.Op SlowEffectValueOp;
		/// <summary>
		/// Stage has no Op partner. Reset sets it to Base, and every comparison checks it exactly.
		/// </summary>
		public StatModifier.Stage Stage;

		/// <summary>
		/// Brings the component back to its default state: every float 0, every Op None and Stage
		/// Base. A field left out here would keep its old value.
		/// </summary>
		public void Reset() {
			AimingAssistConeAngle = 0;
			AimingAssistConeAngleOp = StatModifier.Op.None;
			Aoe = 0;
			AoeOp = StatModifier.Op.None;
			BurningEffectDuration = 0;
			BurningEffectDurationOp = StatModifier.Op.None;
			BurningEffectEnabled = 0;
			BurningEffectEnabledOp = StatModifier.Op.None;
			BurningEffectTick = 0;
			BurningEffectTickOp = StatModifier.Op.None;
			BurningEffectValue = 0;
			BurningEffectValueOp = StatModifier.Op.None;
			BurstDelay = 0;
			BurstDelayOp = StatModifier.Op.None;
			BurstSize = 0;
			BurstSizeOp = StatModifier.Op.None;
			ChargeDecreasingTime = 0;
			ChargeDecreasingTimeOp = StatModifier.Op.None;
			ChargeEnabled = 0;
			ChargeEnabledOp = StatModifier.Op.None;
			ChargeIncreasingTime = 0;
			ChargeIncreasingTimeOp = StatModifier.Op.None;
			ChargeMaxDmgModifier = 0;
			ChargeMaxDmgModifierOp = StatModifier.Op.None;
			ChargeMinDmgModifier = 0;
			ChargeMinDmgModifierOp = StatModifier.Op.None;
			ChargeSustainTime = 0;
			ChargeSustainTimeOp = StatModifier.Op.None;
			ClipSize = 0;
			ClipSizeOp = StatModifier.Op.None;
			CloseCombatAssistAngle = 0;
			CloseCombatAssistAngleOp = StatModifier.Op.None;
			CloseCombatAssistDistance = 0;
			CloseCombatAssistDistanceOp = StatModifier.Op.None;
			// The Distance fields are cleared in their declaration order, with the value before
			// the paired Op fields.
			Distance0 = 0;
			Distance0DmgModifier = 0;
			Distance0DmgModifierOp = StatModifier.Op.None;
			Distance0Op = StatModifier.Op.None;
			Distance1 = 0;
			Distance1DmgModifier = 0;
			Distance1DmgModifierOp = StatModifier.Op.None;
			Distance1Op = StatModifier.Op.None;
			Distance2 = 0;
			Distance2DmgModifier = 0;
			Distance2DmgModifierOp = StatModifier.Op.None;
			Distance2Op = StatModifier.Op.None;
			DistanceInfluenceEnabled = 0;
			DistanceInfluenceEnabledOp = StatModifier.Op.None;
			HideWeaponDuration = 0;
			HideWeaponDurationOp = StatModifier.Op.None;
			InitialAmmoReserve = 0;
			InitialAmmoReserveOp = StatModifier.Op.None;
			MaxAmmoReserve = 0;
			MaxAmmoReserveOp = StatModifier.Op.None;
			Penetrating = 0;
			PenetratingOp = StatModifier.Op.None;
			PowershotChargingTime = 0;
			PowershotChargingTimeOp = StatModifier.Op.None;
			PowershotEnabled = 0;
			PowershotEnabledOp = StatModifier.Op.None;
			PowershotMaxDmgModifier = 0;
			PowershotMaxDmgModifierOp = StatModifier.Op.None;
			PowershotMinDmgModifier = 0;
			PowershotMinDmgModifierOp = StatModifier.Op.None;
			PrecisionBonusConeAngle = 0;
			PrecisionBonusConeAngleOp = StatModifier.Op.None;
			PrecisionBonusDmgModifier = 0;
			PrecisionBonusDmgModifierOp = StatModifier.Op.None;
			PrecisionBonusEnabled = 0;
			PrecisionBonusEnabledOp = StatModifier.Op.None;
			// Two components that have both been Reset are equal under ==, and DifferForPack
			// returns false for the pair.
			ReloadTime = 0;
			ReloadTimeOp = StatModifier.Op.None;
			ShootingConeAngle = 0;
			ShootingConeAngleOp = StatModifier.Op.None;
			ShootOnRelease = 0;
			ShootOnReleaseOp = StatModifier.Op.None;
			ShotDamage = 0;
			ShotDamageOp = StatModifier.Op.None;
			ShotDelay = 0;
			ShotDelayOp = StatModifier.Op.None;
			ShotDistance = 0;
			ShotDistanceOp = StatModifier.Op.None;
			ShowWeaponDuration = 0;
			ShowWeaponDurationOp = StatModifier.Op.None;
			SlowEffectDuration = 0;
			SlowEffectDurationOp = StatModifier.Op.None;
			SlowEffectEnabled = 0;
			SlowEffectEnabledOp = StatModifier.Op.None;
			SlowEffectValue = 0;
			SlowEffectValueOp = StatModifier.Op.None;
			// Stage is the only field set to a named value of its own enum rather than to 0 or
			// Op.None.
			Stage = StatModifier.Stage.Base;
		}

		/// <summary>
		/// Returns true at the first field that differs exactly, and false only when all fields
		/// match. Unlike ==, there is no tolerance, so ShotDamage 10 against 10.005 differs here
		/// but is equal under ==. A NaN value differs even from itself here. Neither argument may
		/// be null, because the first field read would throw.
		/// </summary>
		public static bool DifferForPack(WeaponModifier c1, WeaponModifier c2) {
			// The fields are checked in declaration order, with each value before its Op.
			if (c1.AimingAssistConeAngle != c2.AimingAssistConeAngle) {
				return true;
			}
			if (c1.AimingAssistConeAngleOp != c2.AimingAssistConeAngleOp) {
				return true;
			}
			if (c1.Aoe != c2.Aoe) {
				return true;
			}
			if (c1.AoeOp != c2.AoeOp) {
				return true;
			}
			if (c1.BurningEffectDuration != c2.BurningEffectDuration) {
				return true;
			}
			if (c1.BurningEffectDurationOp != c2.BurningEffectDurationOp) {
				return true;
			}
			if (c1.BurningEffectEnabled != c2.BurningEffectEnabled) {
				return true;
			}
			if (c1.BurningEffectEnabledOp != c2.BurningEffectEnabledOp) {
				return true;
			}
			if (c1.BurningEffectTick != c2.BurningEffectTick) {
				return true;
			}
			if (c1.BurningEffectTickOp != c2.BurningEffectTickOp) {
				return true;
			}
			if (c1.BurningEffectValue != c2.BurningEffectValue) {
				return true;
			}
			if (c1.BurningEffectValueOp != c2.BurningEffectValueOp) {
				return true;
			}
			if (c1.BurstDelay != c2.BurstDelay) {
				return true;
			}
			if (c1.BurstDelayOp != c2.BurstDelayOp) {
				return true;
			}
			if (c1.BurstSize != c2.BurstSize) {
				return true;
			}
			if (c1.BurstSizeOp != c2.BurstSizeOp) {
				return true;
			}
			if (c1.ChargeDecreasingTime != c2.ChargeDecreasingTime) {
				return true;
			}
			if (c1.ChargeDecreasingTimeOp != c2.ChargeDecreasingTimeOp) {
				return true;
			}
			// Flag-like floats such as ChargeEnabled also compare exactly, so 1 against 0.999
			// counts as a difference.
			if (c1.ChargeEnabled != c2.ChargeEnabled) {
				return true;
			}
			if (c1.ChargeEnabledOp != c2.ChargeEnabledOp) {
				return true;
			}
			if (c1.ChargeIncreasingTime != c2.ChargeIncreasingTime) {
				return true;
			}
			if (c1.ChargeIncreasingTimeOp != c2.ChargeIncreasingTimeOp) {
				return true;
			}
			if (c1.ChargeMaxDmgModifier != c2.ChargeMaxDmgModifier) {
				return true;
			}
			if (c1.ChargeMaxDmgModifierOp != c2.ChargeMaxDmgModifierOp) {
				return true;
			}
			if (c1.ChargeMinDmgModifier != c2.ChargeMinDmgModifier) {
				return true;
			}
			if (c1.ChargeMinDmgModifierOp != c2.ChargeMinDmgModifierOp) {
				return true;
			}
			if (c1.ChargeSustainTime != c2.ChargeSustainTime) {
				return true;
			}
			if (c1.ChargeSustainTimeOp != c2.ChargeSustainTimeOp) {
				return true;
			}
			// One differing field is enough on its own: a different ClipSizeOp with an equal
			// ClipSize makes the result true.
			if (c1.ClipSize != c2.ClipSize) {
				return true;
			}
			if (c1.ClipSizeOp != c2.ClipSizeOp) {
				return true;
			}
			if (c1.CloseCombatAssistAngle != c2.CloseCombatAssistAngle) {
				return true;
			}
			if (c1.CloseCombatAssistAngleOp != c2.CloseCombatAssistAngleOp) {
				return true;
			}
			if (c1.CloseCombatAssistDistance != c2.CloseCombatAssistDistance) {
				return true;
			}
			if (c1.CloseCombatAssistDistanceOp != c2.CloseCombatAssistDistanceOp) {
				return true;
			}
			// Each Distance group is checked in its declared order: the value, the damage
			// modifier, that modifier's Op, and then the value's Op.
			if (c1.Distance0 != c2.Distance0) {
				return true;
			}
			if (c1.Distance0DmgModifier != c2.Distance0DmgModifier) {
				return true;
			}
			if (c1.Distance0DmgModifierOp != c2.Distance0DmgModifierOp) {
				return true;
			}
			if (c1.Distance0Op != c2.Distance0Op) {
				return true;
			}
			if (c1.Distance1 != c2.Distance1) {
				return true;
			}
			if (c1.Distance1DmgModifier != c2.Distance1DmgModifier) {
				return true;
			}
			if (c1.Distance1DmgModifierOp != c2.Distance1DmgModifierOp) {
				return true;
			}
			if (c1.Distance1Op != c2.Distance1Op) {
				return true;
			}
			if (c1.Distance2 != c2.Distance2) {
				return true;
			}
			if (c1.Distance2DmgModifier != c2.Distance2DmgModifier) {
				return true;
			}
			if (c1.Distance2DmgModifierOp != c2.Distance2DmgModifierOp) {
				return true;
			}
			if (c1.Distance2Op != c2.Distance2Op) {
				return true;
			}
			if (c1.DistanceInfluenceEnabled != c2.DistanceInfluenceEnabled) {
				return true;
			}
			if (c1.DistanceInfluenceEnabledOp != c2.DistanceInfluenceEnabledOp) {
				return true;
			}
			if (c1.HideWeaponDuration != c2.HideWeaponDuration) {
				return true;
			}
			if (c1.HideWeaponDurationOp != c2.HideWeaponDurationOp) {
				return true;
			}
			if (c1.InitialAmmoReserve != c2.InitialAmmoReserve) {
				return true;
			}
			if (c1.InitialAmmoReserveOp != c2.InitialAmmoReserveOp) {
				return true;
			}
			if (c1.MaxAmmoReserve != c2.MaxAmmoReserve) {
				return true;
			}
			if (c1.MaxAmmoReserveOp != c2.MaxAmmoReserveOp) {
				return true;
			}
			if (c1.Penetrating != c2.Penetrating) {
				return true;
			}
			if (c1.PenetratingOp != c2.PenetratingOp) {
				return true;
			}
			if (c1.PowershotChargingTime != c2.PowershotChargingTime) {
				return true;
			}
			if (c1.PowershotChargingTimeOp != c2.PowershotChargingTimeOp) {
				return true;
			}
			if (c1.PowershotEnabled != c2.PowershotEnabled) {
				return true;
			}
			if (c1.PowershotEnabledOp != c2.PowershotEnabledOp) {
				return true;
			}
			if (c1.PowershotMaxDmgModifier != c2.PowershotMaxDmgModifier) {
				return true;
			}
			if (c1.PowershotMaxDmgModifierOp != c2.PowershotMaxDmgModifierOp) {
				return true;
			}
			if (c1.PowershotMinDmgModifier != c2.PowershotMinDmgModifier) {
				return true;
			}
			if (c1.PowershotMinDmgModifierOp != c2.PowershotMinDmgModifierOp) {
				return true;
			}
			if (c1.PrecisionBonusConeAngle != c2.PrecisionBonusConeAngle) {
				return true;
			}
			if (c1.PrecisionBonusConeAngleOp != c2.PrecisionBonusConeAngleOp) {
				return true;
			}
			if (c1.PrecisionBonusDmgModifier != c2.PrecisionBonusDmgModifier) {
				return true;
			}
			if (c1.PrecisionBonusDmgModifierOp != c2.PrecisionBonusDmgModifierOp) {
				return true;
			}
			if (c1.PrecisionBonusEnabled != c2.PrecisionBonusEnabled) {
				return true;
			}
			if (c1.PrecisionBonusEnabledOp != c2.PrecisionBonusEnabledOp) {
				return true;
			}
			// Positive and negative zero compare equal, so 0 against -0 is not a difference.
			if (c1.ReloadTime != c2.ReloadTime) {
				return true;
			}
			if (c1.ReloadTimeOp != c2.ReloadTimeOp) {
				return true;
			}
			if (c1.ShootingConeAngle != c2.ShootingConeAngle) {
				return true;
			}
			if (c1.ShootingConeAngleOp != c2.ShootingConeAngleOp) {
				return true;
			}
			if (c1.ShootOnRelease != c2.ShootOnRelease) {
				return true;
			}
			if (c1.ShootOnReleaseOp != c2.ShootOnReleaseOp) {
				return true;
			}
			// ShotDamage 10 against 10.001 already counts as a difference here, though == calls
			// the pair equal.
			if (c1.ShotDamage != c2.ShotDamage) {
				return true;
			}
			if (c1.ShotDamageOp != c2.ShotDamageOp) {
				return true;
			}
			if (c1.ShotDelay != c2.ShotDelay) {
				return true;
			}
			if (c1.ShotDelayOp != c2.ShotDelayOp) {
				return true;
			}
			if (c1.ShotDistance != c2.ShotDistance) {
				return true;
			}
			if (c1.ShotDistanceOp != c2.ShotDistanceOp) {
				return true;
			}
			if (c1.ShowWeaponDuration != c2.ShowWeaponDuration) {
				return true;
			}
			if (c1.ShowWeaponDurationOp != c2.ShowWeaponDurationOp) {
				return true;
			}
			if (c1.SlowEffectDuration != c2.SlowEffectDuration) {
				return true;
			}
			if (c1.SlowEffectDurationOp != c2.SlowEffectDurationOp) {
				return true;
			}
			if (c1.SlowEffectEnabled != c2.SlowEffectEnabled) {
				return true;
			}
			if (c1.SlowEffectEnabledOp != c2.SlowEffectEnabledOp) {
				return true;
			}
			if (c1.SlowEffectValue != c2.SlowEffectValue) {
				return true;
			}
			if (c1.SlowEffectValueOp != c2.SlowEffectValueOp) {
				return true;
			}
			// Stage is checked last, and reaching the end means every field matched exactly.
			if (c1.Stage != c2.Stage) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The hash comes from object identity rather than from the fields, so two components equal
		/// under == generally hash differently.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// This is true only for a WeaponModifier that == accepts, so it inherits the 0.01
		/// tolerance, and null or another type gives false. Comparing a component with itself is
		/// true, because every difference is 0.
		/// </summary>
		public override bool Equals(object obj) {
			return obj is WeaponModifier && (WeaponModifier) obj == this;
		}

		/// <summary>
		/// Makes the component of entity id in to match the one in from. It deletes the component
		/// from to when from has none; otherwise it adds one if missing and overwrites every field.
		/// Both sets must hold an entity with this id, because the indexer returns null for a
		/// missing id and the member access on that null then throws.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			WeaponModifier fromComponent = from[id].WeaponModifier;
			if (fromComponent == null) {
				// The method returns right after the delete, so no field is read from the missing
				// source component.
				to[id].DelWeaponModifier();
				return;
			}
			WeaponModifier toComponent = to[id].WeaponModifier;
			if (toComponent == null) {
				// A newly added component gets every field from the source below, so its starting
				// values do not matter.
				toComponent = to[id].AddWeaponModifier();
			}
			// Fields are copied one by one in declaration order, and any field left out here would
			// keep the target's old value.
			toComponent.AimingAssistConeAngle = fromComponent.AimingAssistConeAngle;
			toComponent.AimingAssistConeAngleOp = fromComponent.AimingAssistConeAngleOp;
			toComponent.Aoe = fromComponent.Aoe;
			toComponent.AoeOp = fromComponent.AoeOp;
			toComponent.BurningEffectDuration = fromComponent.BurningEffectDuration;
			toComponent.BurningEffectDurationOp = fromComponent.BurningEffectDurationOp;
			toComponent.BurningEffectEnabled = fromComponent.BurningEffectEnabled;
			toComponent.BurningEffectEnabledOp = fromComponent.BurningEffectEnabledOp;
			toComponent.BurningEffectTick = fromComponent.BurningEffectTick;
			toComponent.BurningEffectTickOp = fromComponent.BurningEffectTickOp;
			toComponent.BurningEffectValue = fromComponent.BurningEffectValue;
			toComponent.BurningEffectValueOp = fromComponent.BurningEffectValueOp;
			toComponent.BurstDelay = fromComponent.BurstDelay;
			toComponent.BurstDelayOp = fromComponent.BurstDelayOp;
			toComponent.BurstSize = fromComponent.BurstSize;
			toComponent.BurstSizeOp = fromComponent.BurstSizeOp;
			toComponent.ChargeDecreasingTime = fromComponent.ChargeDecreasingTime;
			toComponent.ChargeDecreasingTimeOp = fromComponent.ChargeDecreasingTimeOp;
			toComponent.ChargeEnabled = fromComponent.ChargeEnabled;
			toComponent.ChargeEnabledOp = fromComponent.ChargeEnabledOp;
			toComponent.ChargeIncreasingTime = fromComponent.ChargeIncreasingTime;
			toComponent.ChargeIncreasingTimeOp = fromComponent.ChargeIncreasingTimeOp;
			toComponent.ChargeMaxDmgModifier = fromComponent.ChargeMaxDmgModifier;
			toComponent.ChargeMaxDmgModifierOp = fromComponent.ChargeMaxDmgModifierOp;
			toComponent.ChargeMinDmgModifier = fromComponent.ChargeMinDmgModifier;
			toComponent.ChargeMinDmgModifierOp = fromComponent.ChargeMinDmgModifierOp;
			toComponent.ChargeSustainTime = fromComponent.ChargeSustainTime;
			toComponent.ChargeSustainTimeOp = fromComponent.ChargeSustainTimeOp;
			toComponent.ClipSize = fromComponent.ClipSize;
			toComponent.ClipSizeOp = fromComponent.ClipSizeOp;
			toComponent.CloseCombatAssistAngle = fromComponent.CloseCombatAssistAngle;
			toComponent.CloseCombatAssistAngleOp = fromComponent.CloseCombatAssistAngleOp;
			toComponent.CloseCombatAssistDistance = fromComponent.CloseCombatAssistDistance;
			toComponent.CloseCombatAssistDistanceOp = fromComponent.CloseCombatAssistDistanceOp;
			// Each Distance group copies all four of its fields, in their declared order.
			toComponent.Distance0 = fromComponent.Distance0;
			toComponent.Distance0DmgModifier = fromComponent.Distance0DmgModifier;
			toComponent.Distance0DmgModifierOp = fromComponent.Distance0DmgModifierOp;
			toComponent.Distance0Op = fromComponent.Distance0Op;
			toComponent.Distance1 = fromComponent.Distance1;
			toComponent.Distance1DmgModifier = fromComponent.Distance1DmgModifier;
			toComponent.Distance1DmgModifierOp = fromComponent.Distance1DmgModifierOp;
			toComponent.Distance1Op = fromComponent.Distance1Op;
			toComponent.Distance2 = fromComponent.Distance2;
			toComponent.Distance2DmgModifier = fromComponent.Distance2DmgModifier;
			toComponent.Distance2DmgModifierOp = fromComponent.Distance2DmgModifierOp;
			toComponent.Distance2Op = fromComponent.Distance2Op;
			toComponent.DistanceInfluenceEnabled = fromComponent.DistanceInfluenceEnabled;
			toComponent.DistanceInfluenceEnabledOp = fromComponent.DistanceInfluenceEnabledOp;
			toComponent.HideWeaponDuration = fromComponent.HideWeaponDuration;
			toComponent.HideWeaponDurationOp = fromComponent.HideWeaponDurationOp;
			toComponent.InitialAmmoReserve = fromComponent.InitialAmmoReserve;
			toComponent.InitialAmmoReserveOp = fromComponent.InitialAmmoReserveOp;
			toComponent.MaxAmmoReserve = fromComponent.MaxAmmoReserve;
			toComponent.MaxAmmoReserveOp = fromComponent.MaxAmmoReserveOp;
			toComponent.Penetrating = fromComponent.Penetrating;
			toComponent.PenetratingOp = fromComponent.PenetratingOp;
			toComponent.PowershotChargingTime = fromComponent.PowershotChargingTime;
			toComponent.PowershotChargingTimeOp = fromComponent.PowershotChargingTimeOp;
			toComponent.PowershotEnabled = fromComponent.PowershotEnabled;
			toComponent.PowershotEnabledOp = fromComponent.PowershotEnabledOp;
			toComponent.PowershotMaxDmgModifier = fromComponent.PowershotMaxDmgModifier;
			toComponent.PowershotMaxDmgModifierOp = fromComponent.PowershotMaxDmgModifierOp;
			toComponent.PowershotMinDmgModifier = fromComponent.PowershotMinDmgModifier;
			toComponent.PowershotMinDmgModifierOp = fromComponent.PowershotMinDmgModifierOp;
			toComponent.PrecisionBonusConeAngle = fromComponent.PrecisionBonusConeAngle;
			toComponent.PrecisionBonusConeAngleOp = fromComponent.PrecisionBonusConeAngleOp;
			toComponent.PrecisionBonusDmgModifier = fromComponent.PrecisionBonusDmgModifier;
			toComponent.PrecisionBonusDmgModifierOp = fromComponent.PrecisionBonusDmgModifierOp;
			toComponent.PrecisionBonusEnabled = fromComponent.PrecisionBonusEnabled;
			toComponent.PrecisionBonusEnabledOp = fromComponent.PrecisionBonusEnabledOp;
			toComponent.ReloadTime = fromComponent.ReloadTime;
			toComponent.ReloadTimeOp = fromComponent.ReloadTimeOp;
			toComponent.ShootingConeAngle = fromComponent.ShootingConeAngle;
			toComponent.ShootingConeAngleOp = fromComponent.ShootingConeAngleOp;
			toComponent.ShootOnRelease = fromComponent.ShootOnRelease;
			toComponent.ShootOnReleaseOp = fromComponent.ShootOnReleaseOp;
			toComponent.ShotDamage = fromComponent.ShotDamage;
			toComponent.ShotDamageOp = fromComponent.ShotDamageOp;
			toComponent.ShotDelay = fromComponent.ShotDelay;
			toComponent.ShotDelayOp = fromComponent.ShotDelayOp;
			toComponent.ShotDistance = fromComponent.ShotDistance;
			toComponent.ShotDistanceOp = fromComponent.ShotDistanceOp;
			toComponent.ShowWeaponDuration = fromComponent.ShowWeaponDuration;
			toComponent.ShowWeaponDurationOp = fromComponent.ShowWeaponDurationOp;
			toComponent.SlowEffectDuration = fromComponent.SlowEffectDuration;
			toComponent.SlowEffectDurationOp = fromComponent.SlowEffectDurationOp;
			toComponent.SlowEffectEnabled = fromComponent.SlowEffectEnabled;
			toComponent.SlowEffectEnabledOp = fromComponent.SlowEffectEnabledOp;
			toComponent.SlowEffectValue = fromComponent.SlowEffectValue;
			toComponent.SlowEffectValueOp = fromComponent.SlowEffectValueOp;
			// Stage is copied last. After this call, DifferForPack on the two components returns
			// false unless a value is NaN.
			toComponent.Stage = fromComponent.Stage;
		}

		/// <summary>
		/// Float values are equal within 0.01, as in CharacterModifier; Op fields must match exactly.
		/// </summary>
		public static bool operator ==(WeaponModifier a, WeaponModifier b) {
			// ReferenceEquals is used because a == null test here would call this operator again.
			// Two nulls count as equal.
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
				return true;
			}
			// A single null is unequal, which guarantees that the field reads below never see
			// null.
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) {
				return false;
			}
			// A float pair passes when it differs by no more than 0.01, since only a larger
			// difference fails. AimingAssistConeAngle 30 and 30.009 pass, while 30 and 30.02 do
			// not.
			if (Math.Abs(a.AimingAssistConeAngle - b.AimingAssistConeAngle) > 0.01f) {
				return false;
			}
			// A matching value with a different Op is enough on its own to make the components
			// unequal.
			if (a.AimingAssistConeAngleOp != b.AimingAssistConeAngleOp) {
				return false;
			}
			if (Math.Abs(a.Aoe - b.Aoe) > 0.01f) {
				return false;
			}
			if (a.AoeOp != b.AoeOp) {
				return false;
			}
			if (Math.Abs(a.BurningEffectDuration - b.BurningEffectDuration) > 0.01f) {
				return false;
			}
			if (a.BurningEffectDurationOp != b.BurningEffectDurationOp) {
				return false;
			}
			if (Math.Abs(a.BurningEffectEnabled - b.BurningEffectEnabled) > 0.01f) {
				return false;
			}
			if (a.BurningEffectEnabledOp != b.BurningEffectEnabledOp) {
				return false;
			}
			if (Math.Abs(a.BurningEffectTick - b.BurningEffectTick) > 0.01f) {
				return false;
			}
			if (a.BurningEffectTickOp != b.BurningEffectTickOp) {
				return false;
			}
			if (Math.Abs(a.BurningEffectValue - b.BurningEffectValue) > 0.01f) {
				return false;
			}
			if (a.BurningEffectValueOp != b.BurningEffectValueOp) {
				return false;
			}
			if (Math.Abs(a.BurstDelay - b.BurstDelay) > 0.01f) {
				return false;
			}
			if (a.BurstDelayOp != b.BurstDelayOp) {
				return false;
			}
			// The tolerance is not transitive. With BurstSize values 0, 0.008 and 0.016, the first
			// equals the second and the second equals the third, but the first and third are
			// unequal.
			if (Math.Abs(a.BurstSize - b.BurstSize) > 0.01f) {
				return false;
			}
			if (a.BurstSizeOp != b.BurstSizeOp) {
				return false;
			}
			if (Math.Abs(a.ChargeDecreasingTime - b.ChargeDecreasingTime) > 0.01f) {
				return false;
			}
			if (a.ChargeDecreasingTimeOp != b.ChargeDecreasingTimeOp) {
				return false;
			}
			// Flag-like floats use the same tolerance, so ChargeEnabled 1 and 0.995 count as
			// equal.
			if (Math.Abs(a.ChargeEnabled - b.ChargeEnabled) > 0.01f) {
				return false;
			}
			if (a.ChargeEnabledOp != b.ChargeEnabledOp) {
				return false;
			}
			if (Math.Abs(a.ChargeIncreasingTime - b.ChargeIncreasingTime) > 0.01f) {
				return false;
			}
			if (a.ChargeIncreasingTimeOp != b.ChargeIncreasingTimeOp) {
				return false;
			}
			if (Math.Abs(a.ChargeMaxDmgModifier - b.ChargeMaxDmgModifier) > 0.01f) {
				return false;
			}
			if (a.ChargeMaxDmgModifierOp != b.ChargeMaxDmgModifierOp) {
				return false;
			}
			if (Math.Abs(a.ChargeMinDmgModifier - b.ChargeMinDmgModifier) > 0.01f) {
				return false;
			}
			if (a.ChargeMinDmgModifierOp != b.ChargeMinDmgModifierOp) {
				return false;
			}
			if (Math.Abs(a.ChargeSustainTime - b.ChargeSustainTime) > 0.01f) {
				return false;
			}
			if (a.ChargeSustainTimeOp != b.ChargeSustainTimeOp) {
				return false;
			}
			// ClipSize 30 and 30.01 sit at the edge. The float subtraction may land just above or
			// just below 0.01, so values this close should not rely on either outcome.
			if (Math.Abs(a.ClipSize - b.ClipSize) > 0.01f) {
				return false;
			}
			if (a.ClipSizeOp != b.ClipSizeOp) {
				return false;
			}
			if (Math.Abs(a.CloseCombatAssistAngle - b.CloseCombatAssistAngle) > 0.01f) {
				return false;
			}
			if (a.CloseCombatAssistAngleOp != b.CloseCombatAssistAngleOp) {
				return false;
			}
			if (Math.Abs(a.CloseCombatAssistDistance - b.CloseCombatAssistDistance) > 0.01f) {
				return false;
			}
			if (a.CloseCombatAssistDistanceOp != b.CloseCombatAssistDistanceOp) {
				return false;
			}
			// Distance0 and its damage modifier both use the tolerance, and their two Op fields
			// follow with exact checks.
			if (Math.Abs(a.Distance0 - b.Distance0) > 0.01f) {
				return false;
			}
			if (Math.Abs(a.Distance0DmgModifier - b.Distance0DmgModifier) > 0.01f) {
				return false;
			}
			if (a.Distance0DmgModifierOp != b.Distance0DmgModifierOp) {
				return false;
			}
			if (a.Distance0Op != b.Distance0Op) {
				return false;
			}
			if (Math.Abs(a.Distance1 - b.Distance1) > 0.01f) {
				return false;
			}
			if (Math.Abs(a.Distance1DmgModifier - b.Distance1DmgModifier) > 0.01f) {
				return false;
			}
			if (a.Distance1DmgModifierOp != b.Distance1DmgModifierOp) {
				return false;
			}
			if (a.Distance1Op != b.Distance1Op) {
				return false;
			}
			if (Math.Abs(a.Distance2 - b.Distance2) > 0.01f) {
				return false;
			}
			if (Math.Abs(a.Distance2DmgModifier - b.Distance2DmgModifier) > 0.01f) {
				return false;
			}
			if (a.Distance2DmgModifierOp != b.Distance2DmgModifierOp) {
				return false;
			}
			if (a.Distance2Op != b.Distance2Op) {
				return false;
			}
			if (Math.Abs(a.DistanceInfluenceEnabled - b.DistanceInfluenceEnabled) > 0.01f) {
				return false;
			}
			if (a.DistanceInfluenceEnabledOp != b.DistanceInfluenceEnabledOp) {
				return false;
			}
			if (Math.Abs(a.HideWeaponDuration - b.HideWeaponDuration) > 0.01f) {
				return false;
			}
			if (a.HideWeaponDurationOp != b.HideWeaponDurationOp) {
				return false;
			}
			if (Math.Abs(a.InitialAmmoReserve - b.InitialAmmoReserve) > 0.01f) {
				return false;
			}
			if (a.InitialAmmoReserveOp != b.InitialAmmoReserveOp) {
				return false;
			}
			if (Math.Abs(a.MaxAmmoReserve - b.MaxAmmoReserve) > 0.01f) {
				return false;
			}
			if (a.MaxAmmoReserveOp != b.MaxAmmoReserveOp) {
				return false;
			}
			// A NaN in either value makes Math.Abs return NaN, and NaN > 0.01 is false, so a NaN
			// never fails this check.
			if (Math.Abs(a.Penetrating - b.Penetrating) > 0.01f) {
				return false;
			}
			if (a.PenetratingOp != b.PenetratingOp) {
				return false;
			}
			if (Math.Abs(a.PowershotChargingTime - b.PowershotChargingTime) > 0.01f) {
				return false;
			}
			if (a.PowershotChargingTimeOp != b.PowershotChargingTimeOp) {
				return false;
			}
			if (Math.Abs(a.PowershotEnabled - b.PowershotEnabled) > 0.01f) {
				return false;
			}
			if (a.PowershotEnabledOp != b.PowershotEnabledOp) {
				return false;
			}
			if (Math.Abs(a.PowershotMaxDmgModifier - b.PowershotMaxDmgModifier) > 0.01f) {
				return false;
			}
			if (a.PowershotMaxDmgModifierOp != b.PowershotMaxDmgModifierOp) {
				return false;
			}
			if (Math.Abs(a.PowershotMinDmgModifier - b.PowershotMinDmgModifier) > 0.01f) {
				return false;
			}
			if (a.PowershotMinDmgModifierOp != b.PowershotMinDmgModifierOp) {
				return false;
			}
			if (Math.Abs(a.PrecisionBonusConeAngle - b.PrecisionBonusConeAngle) > 0.01f) {
				return false;
			}
			if (a.PrecisionBonusConeAngleOp != b.PrecisionBonusConeAngleOp) {
				return false;
			}
			if (Math.Abs(a.PrecisionBonusDmgModifier - b.PrecisionBonusDmgModifier) > 0.01f) {
				return false;
			}
			if (a.PrecisionBonusDmgModifierOp != b.PrecisionBonusDmgModifierOp) {
				return false;
			}
			if (Math.Abs(a.PrecisionBonusEnabled - b.PrecisionBonusEnabled) > 0.01f) {
				return false;
			}
			if (a.PrecisionBonusEnabledOp != b.PrecisionBonusEnabledOp) {
				return false;
			}
			// ReloadTime 1.5 against 1.52 differs by 0.02, which exceeds the tolerance, so the
			// components are unequal.
			if (Math.Abs(a.ReloadTime - b.ReloadTime) > 0.01f) {
				return false;
			}
			if (a.ReloadTimeOp != b.ReloadTimeOp) {
				return false;
			}
			if (Math.Abs(a.ShootingConeAngle - b.ShootingConeAngle) > 0.01f) {
				return false;
			}
			if (a.ShootingConeAngleOp != b.ShootingConeAngleOp) {
				return false;
			}
			if (Math.Abs(a.ShootOnRelease - b.ShootOnRelease) > 0.01f) {
				return false;
			}
			if (a.ShootOnReleaseOp != b.ShootOnReleaseOp) {
				return false;
			}
			// ShotDamage 50 and 50.005 are equal here, although DifferForPack calls them
			// different.
			if (Math.Abs(a.ShotDamage - b.ShotDamage) > 0.01f) {
				return false;
			}
			if (a.ShotDamageOp != b.ShotDamageOp) {
				return false;
			}
			if (Math.Abs(a.ShotDelay - b.ShotDelay) > 0.01f) {
				return false;
			}
			if (a.ShotDelayOp != b.ShotDelayOp) {
				return false;
			}
			if (Math.Abs(a.ShotDistance - b.ShotDistance) > 0.01f) {
				return false;
			}
			if (a.ShotDistanceOp != b.ShotDistanceOp) {
				return false;
			}
			if (Math.Abs(a.ShowWeaponDuration - b.ShowWeaponDuration) > 0.01f) {
				return false;
			}
			if (a.ShowWeaponDurationOp != b.ShowWeaponDurationOp) {
				return false;
			}
			if (Math.Abs(a.SlowEffectDuration - b.SlowEffectDuration) > 0.01f) {
				return false;
			}
			if (a.SlowEffectDurationOp != b.SlowEffectDurationOp) {
				return false;
			}
			// SlowEffectEnabled, like the other Enabled fields, fails only when the two floats are
			// more than 0.01 apart.
			if (Math.Abs(a.SlowEffectEnabled - b.SlowEffectEnabled) > 0.01f) {
				return false;
			}
			if (a.SlowEffectEnabledOp != b.SlowEffectEnabledOp) {
				return false;
			}
			if (Math.Abs(a.SlowEffectValue - b.SlowEffectValue) > 0.01f) {
				return false;
			}
			if (a.SlowEffectValueOp != b.SlowEffectValueOp) {
				return false;
			}
			// Stage must match exactly, with no tolerance.
			if (a.Stage != b.Stage) {
				return false;
			}
			// This line is reached only when every field has passed its check.
			return true;
		}

		/// <summary>
		/// This is the negation of ==, so it shares that operator's tolerance and null handling.
		/// </summary>
		public static bool operator !=(WeaponModifier a, WeaponModifier b) {
			return !(a == b);
		}
	}
}
