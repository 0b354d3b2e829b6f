/*
 * Applies config stats to rule book modifiers by reflection. For each stat, the modifier types are
 * tried in order, character first and then weapon, and the first type that has a public field
 * named exactly like the stat id takes it. That type's component is added to the rule book entry
 * for the id, and its operation and value fields are written. Stats that match no type are skipped
 * without error.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Aftermath.Common;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.ConfigParams.Settings
{
    internal static class GrpcStatsConverter
    {
        /// <summary>
        /// Pairs a modifier type, whose field names are matched against stat ids, with the function
        /// that adds that modifier to a game state's rule book entry.
        /// </summary>
        private class Modifier
        {
            public Type ModType;
            public Func<GameState, uint, StatModifier.Stage, object> GetComponent;
        }

        /// <summary>
        /// Order matters: a stat name that exists on both types is applied only to
        /// CharacterModifier.
        /// </summary>
        private static readonly Modifier[] Modifiers = new[]
        {
            new Modifier {
                ModType = typeof(CharacterModifier),
                GetComponent = (gs, id, stage) => gs.RuleBook[id].AddCharacterModifier(),
            },
            new Modifier {
                ModType = typeof(WeaponModifier),
                GetComponent = (gs, id, stage) => gs.RuleBook[id].AddWeaponModifier(),
            }
        };

        public static void ConvertStats(IEnumerable<Stat> cfgStats, GameState gs, uint id, StatModifier.Stage stage)
        {
            foreach (var cfgStat in cfgStats)
            {
                foreach (var modifier in Modifiers)
                {
                    // Breaking after the first match ensures that each stat is applied to at most
                    // one modifier type.
                    if (TryOperator(modifier, cfgStat.Id.Value, cfgStat.Op, cfgStat.Value, gs, id, stage))
                        break;
                }
            }
        }

        private static bool TryOperator(Modifier modifier, string statName, Stat.Types.Op op, float value, GameState gs, uint id, StatModifier.Stage stage)
        {
            // Only a public instance field with this exact, case-sensitive name matches.
            var modFieldValue = modifier.ModType.GetField(statName);
            if (modFieldValue == null)
                return false;

            // Each matched stat field needs a companion field with the same name plus "Op";
            // without it, modFieldOp is null and SetValue throws NullReferenceException.
            var modFieldOp = modifier.ModType.GetField(statName + "Op");
            // The component is added only after the stat field is confirmed, so unmatched types
            // add nothing.
            var modifierStruct = modifier.GetComponent(gs, id, stage);
            modFieldOp.SetValue(modifierStruct, ConvertOp(op));
            modFieldValue.SetValue(modifierStruct, ConvertValue(op, value));
            return true;
        }

        private static StatModifier.Op ConvertOp(Stat.Types.Op op)
        {
            switch (op)
            {
            case Stat.Types.Op.Set:
                return StatModifier.Op.Set;
            case Stat.Types.Op.Percent:
                // Percent becomes a multiply operation, paired with the multiplier computed in
                // ConvertValue.
                return StatModifier.Op.Multiply;
            case Stat.Types.Op.Add:
                return StatModifier.Op.Add;
            default:
                // Any other operation throws, so new config operations must be mapped here before
                // use.
                throw new NotImplementedException(op.ToString());
            }
        }

        private static float ConvertValue(Stat.Types.Op op, float value)
        {
            // A percent change becomes a multiplier: 20 gives 1.2, -25 gives 0.75, and 0 gives 1.
            if (op == Stat.Types.Op.Percent)
                return (100.0f + value) / 100.0f;
            else
                return value;
        }
    }
}
