/*
 * Rebuilds a character's CharacterStats on every run, for all characters or for one avatar. Active
 * modifiers whose subject is the character are looked up in the rule book and sorted into
 * per-stage lists. They are then applied stage by stage to stats first reset to zero, and each
 * stat in a modifier has its own operation. Because nothing carries over, removing an active
 * modifier drops its effect on the next run.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Works out each character's stats from zero by applying, stage by stage (base, class, level,
    /// equipment type, equipment instance), the rule-book character modifiers that are active
    /// on it.
    /// </summary>
    public sealed class CharacterStatsSystem : ExecutableSystem
    {
        /// <summary>
        /// Holds one reusable list per stage, indexed by the Stage value. Calculate clears the
        /// lists first, so while it runs they hold only the current character's modifiers.
        /// </summary>
        private readonly List<CharacterModifier>[] _byStage = CreateStages();

        public override void Execute(GameState gs)
        {
            foreach (var id in gs.WorldState.CharacterStats.ComponentIds)
            {
                Calculate(gs, id);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            // The single-avatar path only recalculates an entity that already has CharacterStats;
            // Calculate itself does not check for this.
            if (gs.WorldState.CharacterStats[avatarId] != null)
            {
                Calculate(gs, avatarId);
            }
        }

        private static List<CharacterModifier>[] CreateStages()
        {
            var stages = new List<CharacterModifier>[StatModifier.StageCount];
            for (var i = 0; i < stages.Length; i++)
            {
                stages[i] = new List<CharacterModifier>();
            }

            return stages;
        }

        private void Calculate(GameState gs, uint characterId)
        {
            foreach (var stage in _byStage)
            {
                stage.Clear();
            }

            // Within a stage, modifiers keep the order of the ActiveCharacterModifier values.
            // Active entries whose modifier id is not in the rule book are skipped.
            foreach (var active in gs.WorldState.ActiveCharacterModifier.ComponentValues)
            {
                if (active.Subject == null || active.Subject.Id != characterId)
                {
                    continue;
                }

                var modifier = gs.RuleBook.CharacterModifier[active.ModifierId];
                if (modifier != null)
                {
                    // Stage is cast to an index, so it has to be below StatModifier.StageCount.
                    _byStage[(int) modifier.Stage].Add(modifier);
                }
            }

            var s = gs.WorldState.CharacterStats[characterId];
            // Every stat starts from zero on each run, so a Multiply that comes before any Set or
            // Add leaves a stat at zero.
            s.ExitFromInvisibilityTime = 0;
            s.GrenadeBarrierDamageReduction = 0;
            s.GrenadeBarrierLifetime = 0;
            s.GrenadeBarrierMode = false;
            s.GrenadeContactExplosingMode = false;
            s.GrenadeCooldownTime = 0;
            s.GrenadeExplosingDamageMode = false;
            s.GrenadeExplosingMaxDamage = 0;
            s.GrenadeExplosingMinDamage = 0;
            s.GrenadeExplosingRadius = 0;
            s.GrenadeExplosingTime = 0;
            s.GrenadeHealLifetime = 0;
            s.GrenadeHealMode = false;
            s.GrenadeHealStrength = 0;
            s.GrenadeThrowingTime = 0;
            s.HealRadius = 0;
            s.HealSpeed = 0;
            s.InvisibilityCooldownTime = 0;
            s.Invisible = false;
            s.MaxHealth = 0;
            s.MaxShield = 0;
            s.RegenerationDelay = 0;
            s.RegenerationSpeed = 0;
            s.ReviveTimeSeconds = 0;
            s.RunSpeed = 0;
            s.ShieldGainAssist = 0;
            s.ShieldGainKill = 0;
            s.SwitchFromGrenadeTime = 0;
            s.SwitchToGrenadeTime = 0;
            s.TurnSpeed = 0;
            s.WalkSpeed = 0;
            // Stage order matters: with base Set MaxHealth 100, level Add 20 and equipment
            // Multiply 1.5, MaxHealth goes 0, 100, 120, 180. Were the Multiply in the base stage
            // ahead of the Set, it would go 0, 0, 100, 120.
            foreach (var stage in _byStage)
            {
                foreach (var m in stage)
                {
                    ApplyModifier(s, m);
                }
            }
        }

        private static void ApplyModifier(CharacterStats s, CharacterModifier m)
        {
            // Each call runs every stat through Apply, so a modifier changes only the stats whose
            // op is Set, Multiply or Add; the value fields of the other stats have no effect.
            s.ExitFromInvisibilityTime = Apply(s.ExitFromInvisibilityTime, m.ExitFromInvisibilityTime, m.ExitFromInvisibilityTimeOp);
            s.GrenadeBarrierDamageReduction = Apply(s.GrenadeBarrierDamageReduction, m.GrenadeBarrierDamageReduction, m.GrenadeBarrierDamageReductionOp);
            s.GrenadeBarrierLifetime = Apply(s.GrenadeBarrierLifetime, m.GrenadeBarrierLifetime, m.GrenadeBarrierLifetimeOp);
            // Flags go through the float math as 0 or 1 and come back true on any nonzero result:
            // Set 1 turns a flag on, and Multiply 0 turns it off.
            s.GrenadeBarrierMode = Apply(s.GrenadeBarrierMode ? 1f : 0f, m.GrenadeBarrierMode, m.GrenadeBarrierModeOp) != 0f;
            s.GrenadeContactExplosingMode = Apply(s.GrenadeContactExplosingMode ? 1f : 0f, m.GrenadeContactExplosingMode, m.GrenadeContactExplosingModeOp) != 0f;
            s.GrenadeCooldownTime = Apply(s.GrenadeCooldownTime, m.GrenadeCooldownTime, m.GrenadeCooldownTimeOp);
            s.GrenadeExplosingDamageMode = Apply(s.GrenadeExplosingDamageMode ? 1f : 0f, m.GrenadeExplosingDamageMode, m.GrenadeExplosingDamageModeOp) != 0f;
            // Whole-number stats are rounded and floored at zero before the cast to uint. So 99.6
            // becomes 100, -5 becomes 0, and halves round to even, so 2.5 gives 2.
            s.GrenadeExplosingMaxDamage = (uint) System.Math.Max(0f, System.Math.Round(Apply(s.GrenadeExplosingMaxDamage, m.GrenadeExplosingMaxDamage, m.GrenadeExplosingMaxDamageOp)));
            s.GrenadeExplosingMinDamage = (uint) System.Math.Max(0f, System.Math.Round(Apply(s.GrenadeExplosingMinDamage, m.GrenadeExplosingMinDamage, m.GrenadeExplosingMinDamageOp)));
            s.GrenadeExplosingRadius = Apply(s.GrenadeExplosingRadius, m.GrenadeExplosingRadius, m.GrenadeExplosingRadiusOp);
            s.GrenadeExplosingTime = Apply(s.GrenadeExplosingTime, m.GrenadeExplosingTime, m.GrenadeExplosingTimeOp);
            s.GrenadeHealLifetime = Apply(s.GrenadeHealLifetime, m.GrenadeHealLifetime, m.GrenadeHealLifetimeOp);
            s.GrenadeHealMode = Apply(s.GrenadeHealMode ? 1f : 0f, m.GrenadeHealMode, m.GrenadeHealModeOp) != 0f;
            s.GrenadeHealStrength = (uint) System.Math.Max(0f, System.Math.Round(Apply(s.GrenadeHealStrength, m.GrenadeHealStrength, m.GrenadeHealStrengthOp)));
            s.GrenadeThrowingTime = Apply(s.GrenadeThrowingTime, m.GrenadeThrowingTime, m.GrenadeThrowingTimeOp);
            s.HealRadius = Apply(s.HealRadius, m.HealRadius, m.HealRadiusOp);
            s.HealSpeed = Apply(s.HealSpeed, m.HealSpeed, m.HealSpeedOp);
            s.InvisibilityCooldownTime = Apply(s.InvisibilityCooldownTime, m.InvisibilityCooldownTime, m.InvisibilityCooldownTimeOp);
            s.Invisible = Apply(s.Invisible ? 1f : 0f, m.Invisible, m.InvisibleOp) != 0f;
            s.MaxHealth = (uint) System.Math.Max(0f, System.Math.Round(Apply(s.MaxHealth, m.MaxHealth, m.MaxHealthOp)));
            s.MaxShield = (uint) System.Math.Max(0f, System.Math.Round(Apply(s.MaxShield, m.MaxShield, m.MaxShieldOp)));
            s.RegenerationDelay = Apply(s.RegenerationDelay, m.RegenerationDelay, m.RegenerationDelayOp);
            s.RegenerationSpeed = Apply(s.RegenerationSpeed, m.RegenerationSpeed, m.RegenerationSpeedOp);
            s.ReviveTimeSeconds = Apply(s.ReviveTimeSeconds, m.ReviveTimeSeconds, m.ReviveTimeSecondsOp);
            s.RunSpeed = Apply(s.RunSpeed, m.RunSpeed, m.RunSpeedOp);
            s.ShieldGainAssist = Apply(s.ShieldGainAssist, m.ShieldGainAssist, m.ShieldGainAssistOp);
            s.ShieldGainKill = Apply(s.ShieldGainKill, m.ShieldGainKill, m.ShieldGainKillOp);
            s.SwitchFromGrenadeTime = Apply(s.SwitchFromGrenadeTime, m.SwitchFromGrenadeTime, m.SwitchFromGrenadeTimeOp);
            s.SwitchToGrenadeTime = Apply(s.SwitchToGrenadeTime, m.SwitchToGrenadeTime, m.SwitchToGrenadeTimeOp);
            s.TurnSpeed = Apply(s.TurnSpeed, m.TurnSpeed, m.TurnSpeedOp);
            s.WalkSpeed = Apply(s.WalkSpeed, m.WalkSpeed, m.WalkSpeedOp);
        }

        /// <summary>
        /// Set replaces the value, Multiply scales it and Add offsets it. Any other operation
        /// returns the value unchanged, so that stat passes through this modifier untouched.
        /// </summary>
        private static float Apply(float value, float modifier, StatModifier.Op op)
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
