/*
 * Recomputes one weapon's stats from scratch. Apply zeroes every field of its WeaponStats and
 * sorts the rule-book modifiers of all active modifier components aimed at that stats entity into
 * per-stage lists. It then applies the stages in index order, and each modifier sets, multiplies
 * or adds to every field. Because the base is zero, a stat ends up non-zero only if some modifier
 * sets it or adds to it. The caller owns the WorkSpace and passes it in, so the lists are reused
 * between calls.
 */
using System.Collections.Generic;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Works out a weapon's stats from zero by applying, stage by stage, the rule-book weapon
    /// modifiers active on it.
    /// </summary>
    public static class WeaponModifierApplier
    {
        /// <summary>
        /// Reusable lists of modifiers by stage, so Apply allocates nothing.
        /// </summary>
        public sealed class WorkSpace
        {
            /// <summary>
            /// ByStage[i] holds the stage-i modifiers found in the current Apply call; the array
            /// order is the order in which stages are applied.
            /// </summary>
            public readonly List<WeaponModifier>[] ByStage;

            /// <summary>
            /// The lists are created once here and Apply only clears and refills them; a modifier's
            /// stage has to be below StageCount to index this array.
            /// </summary>
            public WorkSpace()
            {
                ByStage = new List<WeaponModifier>[StatModifier.StageCount];
                for (var i = 0; i < ByStage.Length; i++)
                {
                    ByStage[i] = new List<WeaponModifier>();
                }
            }
        }

        /// <summary>
        /// statId is the entity id of the WeaponStats to rebuild, and active modifiers match it
        /// through Subject.Id. Without a WeaponStats the call does nothing and the old values stay
        /// as they are.
        /// </summary>
        public static void Apply(GameState gs, uint statId, WorkSpace workSpace)
        {
            var s = gs.WorldState.WeaponStats[statId];
            if (s == null)
            {
                return;
            }

            // Clearing first drops the previous call's modifiers; two calls running at once with
            // one WorkSpace would share the same lists.
            foreach (var stage in workSpace.ByStage)
            {
                stage.Clear();
            }

            // Every active modifier component in the world is scanned, so the cost grows with the
            // total number of active modifiers, not just this weapon's.
            foreach (var active in gs.WorldState.ActiveWeaponModifier.ComponentValues)
            {
                if (active.Subject == null || active.Subject.Id != statId)
                {
                    continue;
                }

                // The active component holds only an id and the definition comes from the rule
                // book; ids the rule book does not know are skipped.
                var modifier = gs.RuleBook.WeaponModifier[active.ModifierId];
                if (modifier != null)
                {
                    // Within a stage, modifiers keep the order in which the scan met them, which
                    // matters when one stage mixes Set, Multiply and Add on the same field.
                    workSpace.ByStage[(int) modifier.Stage].Add(modifier);
                }
            }

            // Every field starts from zero or false before any stage runs, so base values have to
            // come from a Set or Add modifier.
            Reset(ref s.AimingAssistConeAngle);
            Reset(ref s.Aoe);
            Reset(ref s.BurningEffectDuration);
            Reset(ref s.BurningEffectEnabled);
            Reset(ref s.BurningEffectTick);
            Reset(ref s.BurningEffectValue);
            Reset(ref s.BurstDelay);
            Reset(ref s.BurstSize);
            Reset(ref s.ChargeDecreasingTime);
            Reset(ref s.ChargeEnabled);
            Reset(ref s.ChargeIncreasingTime);
            Reset(ref s.ChargeMaxDmgModifier);
            Reset(ref s.ChargeMinDmgModifier);
            Reset(ref s.ChargeSustainTime);
            Reset(ref s.ClipSize);
            Reset(ref s.CloseCombatAssistAngle);
            Reset(ref s.CloseCombatAssistDistance);
            Reset(ref s.Distance0);
            Reset(ref s.Distance0DmgModifier);
            Reset(ref s.Distance1);
            Reset(ref s.Distance1DmgModifier);
            Reset(ref s.Distance2);
            Reset(ref s.Distance2DmgModifier);
            Reset(ref s.DistanceInfluenceEnabled);
            Reset(ref s.HideWeaponDuration);
            Reset(ref s.InitialAmmoReserve);
            Reset(ref s.MaxAmmoReserve);
            Reset(ref s.Penetrating);
            Reset(ref s.PowershotChargingTime);
            Reset(ref s.PowershotEnabled);
            Reset(ref s.PowershotMaxDmgModifier);
            Reset(ref s.PowershotMinDmgModifier);
            Reset(ref s.PrecisionBonusConeAngle);
            Reset(ref s.PrecisionBonusDmgModifier);
            Reset(ref s.PrecisionBonusEnabled);
            Reset(ref s.ReloadTime);
            Reset(ref s.ShootingConeAngle);
            Reset(ref s.ShootOnRelease);
            Reset(ref s.ShotDamage);
            Reset(ref s.ShotDelay);
            Reset(ref s.ShotDistance);
            Reset(ref s.ShowWeaponDuration);
            Reset(ref s.SlowEffectDuration);
            Reset(ref s.SlowEffectEnabled);
            Reset(ref s.SlowEffectValue);
            // Example for ShotDamage: stage 0 Set 20, stage 1 Multiply 1.5 and stage 2 Add 5 give
            // 0, then 20, then 30, then 35. With the Add in stage 0 and the Set in a later stage,
            // only the Set value would remain.
            foreach (var stage in workSpace.ByStage)
            {
                foreach (var m in stage)
                {
                    ApplyModifier(s, m);
                }
            }
        }

        private static void ApplyModifier(WeaponStats s, WeaponModifier m)
        {
            // Each field pairs with its own value and operation; a neutral pair such as Multiply 1
            // or Add 0 leaves the field unchanged.
            Apply(ref s.AimingAssistConeAngle, m.AimingAssistConeAngle, m.AimingAssistConeAngleOp);
            Apply(ref s.Aoe, m.Aoe, m.AoeOp);
            Apply(ref s.BurningEffectDuration, m.BurningEffectDuration, m.BurningEffectDurationOp);
            Apply(ref s.BurningEffectEnabled, m.BurningEffectEnabled, m.BurningEffectEnabledOp);
            Apply(ref s.BurningEffectTick, m.BurningEffectTick, m.BurningEffectTickOp);
            Apply(ref s.BurningEffectValue, m.BurningEffectValue, m.BurningEffectValueOp);
            Apply(ref s.BurstDelay, m.BurstDelay, m.BurstDelayOp);
            Apply(ref s.BurstSize, m.BurstSize, m.BurstSizeOp);
            Apply(ref s.ChargeDecreasingTime, m.ChargeDecreasingTime, m.ChargeDecreasingTimeOp);
            Apply(ref s.ChargeEnabled, m.ChargeEnabled, m.ChargeEnabledOp);
            Apply(ref s.ChargeIncreasingTime, m.ChargeIncreasingTime, m.ChargeIncreasingTimeOp);
            Apply(ref s.ChargeMaxDmgModifier, m.ChargeMaxDmgModifier, m.ChargeMaxDmgModifierOp);
            Apply(ref s.ChargeMinDmgModifier, m.ChargeMinDmgModifier, m.ChargeMinDmgModifierOp);
            Apply(ref s.ChargeSustainTime, m.ChargeSustainTime, m.ChargeSustainTimeOp);
            Apply(ref s.ClipSize, m.ClipSize, m.ClipSizeOp);
            Apply(ref s.CloseCombatAssistAngle, m.CloseCombatAssistAngle, m.CloseCombatAssistAngleOp);
            Apply(ref s.CloseCombatAssistDistance, m.CloseCombatAssistDistance, m.CloseCombatAssistDistanceOp);
            Apply(ref s.Distance0, m.Distance0, m.Distance0Op);
            Apply(ref s.Distance0DmgModifier, m.Distance0DmgModifier, m.Distance0DmgModifierOp);
            Apply(ref s.Distance1, m.Distance1, m.Distance1Op);
            Apply(ref s.Distance1DmgModifier, m.Distance1DmgModifier, m.Distance1DmgModifierOp);
            Apply(ref s.Distance2, m.Distance2, m.Distance2Op);
            Apply(ref s.Distance2DmgModifier, m.Distance2DmgModifier, m.Distance2DmgModifierOp);
            Apply(ref s.DistanceInfluenceEnabled, m.DistanceInfluenceEnabled, m.DistanceInfluenceEnabledOp);
            Apply(ref s.HideWeaponDuration, m.HideWeaponDuration, m.HideWeaponDurationOp);
            Apply(ref s.InitialAmmoReserve, m.InitialAmmoReserve, m.InitialAmmoReserveOp);
            Apply(ref s.MaxAmmoReserve, m.MaxAmmoReserve, m.MaxAmmoReserveOp);
            Apply(ref s.Penetrating, m.Penetrating, m.PenetratingOp);
            Apply(ref s.PowershotChargingTime, m.PowershotChargingTime, m.PowershotChargingTimeOp);
            Apply(ref s.PowershotEnabled, m.PowershotEnabled, m.PowershotEnabledOp);
            Apply(ref s.PowershotMaxDmgModifier, m.PowershotMaxDmgModifier, m.PowershotMaxDmgModifierOp);
            Apply(ref s.PowershotMinDmgModifier, m.PowershotMinDmgModifier, m.PowershotMinDmgModifierOp);
            Apply(ref s.PrecisionBonusConeAngle, m.PrecisionBonusConeAngle, m.PrecisionBonusConeAngleOp);
            Apply(ref s.PrecisionBonusDmgModifier, m.PrecisionBonusDmgModifier, m.PrecisionBonusDmgModifierOp);
            Apply(ref s.PrecisionBonusEnabled, m.PrecisionBonusEnabled, m.PrecisionBonusEnabledOp);
            Apply(ref s.ReloadTime, m.ReloadTime, m.ReloadTimeOp);
            Apply(ref s.ShootingConeAngle, m.ShootingConeAngle, m.ShootingConeAngleOp);
            Apply(ref s.ShootOnRelease, m.ShootOnRelease, m.ShootOnReleaseOp);
            Apply(ref s.ShotDamage, m.ShotDamage, m.ShotDamageOp);
            Apply(ref s.ShotDelay, m.ShotDelay, m.ShotDelayOp);
            Apply(ref s.ShotDistance, m.ShotDistance, m.ShotDistanceOp);
            Apply(ref s.ShowWeaponDuration, m.ShowWeaponDuration, m.ShowWeaponDurationOp);
            Apply(ref s.SlowEffectDuration, m.SlowEffectDuration, m.SlowEffectDurationOp);
            Apply(ref s.SlowEffectEnabled, m.SlowEffectEnabled, m.SlowEffectEnabledOp);
            Apply(ref s.SlowEffectValue, m.SlowEffectValue, m.SlowEffectValueOp);
        }

        private static void Reset(ref float value) { value = 0f; }
        private static void Reset(ref int value) { value = 0; }
        private static void Reset(ref uint value) { value = 0; }
        private static void Reset(ref bool value) { value = false; }

        private static void Apply(ref float value, float modifier, StatModifier.Op op)
        {
            value = Calculate(value, modifier, op);
        }

        /// <summary>
        /// Int fields round the float result to the nearest integer, ties going to the even
        /// neighbour as System.Math.Round does by default: 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        private static void Apply(ref int value, float modifier, StatModifier.Op op)
        {
            value = (int) System.Math.Round(Calculate(value, modifier, op));
        }

        private static void Apply(ref uint value, float modifier, StatModifier.Op op)
        {
            // Negative results are floored at zero before the cast, so Add -5 on a value of 3
            // gives 0 instead of wrapping around.
            value = (uint) System.Math.Max(0.0, System.Math.Round(Calculate(value, modifier, op)));
        }

        private static void Apply(ref bool value, float modifier, StatModifier.Op op)
        {
            // Bools go through numbers: false is 0, true is 1, and any non-zero result is true. So
            // Set 0 or Multiply 0 turns a flag off, Add 1 turns it on, and Add -1 on true gives
            // false.
            value = Calculate(value ? 1f : 0f, modifier, op) != 0f;
        }

        /// <summary>
        /// Shared arithmetic for every field type: Set replaces the value, Multiply scales it, Add
        /// offsets it, and any other operation returns the value unchanged.
        /// </summary>
        private static float Calculate(float value, float modifier, StatModifier.Op op)
        {
            switch (op)
            {
                case StatModifier.Op.Set:
                    return modifier;
                case StatModifier.Op.Multiply:
                    return value * modifier;
                case StatModifier.Op.Add:
                    return value + modifier;
                default:
                    return value;
            }
        }
    }
}
