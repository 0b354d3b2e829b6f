/*
 * Turns configuration stats into stat modifier components on a rule book entity. Each stat is
 * matched by name against the public fields of the types in Modifiers, tried in order. The first
 * type with a matching field gets a component from its GetComponent delegate, and the stat's value
 * and operator go into that field and its companion field ending in "Op". A stat that matches no
 * type is ignored.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.RuleBook;
using com.solvovel.aftermath.gameconfig.model.transport;

namespace Aftermath.Common.ConfigParams.Settings
{
    using Stat = com.solvovel.aftermath.gameconfig.model.transport.Stat;

    internal static class ConfigStatsConverter
    {
        /// <summary>
        /// Pairs a modifier component type with the delegate that adds that component to the rule
        /// book entity with the given id.
        /// </summary>
        private class Modifier
        {
            public Type ModType;
            public Func<GameState, uint, StatModifier.Stage, object> GetComponent;
        }
        
        /// <summary>
        /// Order matters: a stat name found on both types goes only to CharacterModifier, because
        /// it is tried first.
        /// </summary>
        private static readonly Modifier[] Modifiers =
        {
            new Modifier
            {
                ModType = typeof(CharacterModifier),
                GetComponent = (gs, id, stage) =>
                    gs.RuleBook[id].AddCharacterModifier()
            },
            new Modifier
            {
                ModType = typeof(WeaponModifier),
                GetComponent = (gs, id, stage) =>
                    gs.RuleBook[id].AddWeaponModifier()
            }
        };
        
        public static void ConvertStats(IEnumerable<Stat> cfgStats, GameState gs, uint id, StatModifier.Stage stage)
        {
            foreach (var cfgStat in cfgStats)
            {
                foreach (var modifier in Modifiers)
                {
                    // The break stops at the first type that accepts the stat, so each stat is
                    // written to at most one component.
                    if (TryOperator(modifier, cfgStat.Id.Value, cfgStat.Op, cfgStat.Value, gs, id, stage))
                    {
                        break;
                    }
                }
            }
        }
        
        private static bool TryOperator(Modifier modifier, string statName, Stat.Types.Op op, float value, GameState gs,
            uint id, StatModifier.Stage stage)
        {
            var statField = modifier.ModType.GetField(statName);
            if (statField == null)
            {
                return false;
            }
            // For a stat named ShotDamage the operator goes into ShotDamageOp.
            var statOperatorField = modifier.ModType.GetField(statName + "Op");
            // GetComponent runs only after the field check, so a stat whose name matches no field
            // adds no component to the entity.
            var component = modifier.GetComponent(gs, id, stage);
            statOperatorField.SetValue(component, ConvertOp(op));
            statField.SetValue(component, ConvertValue(op, value));
            return true;
        }

        private static StatModifier.Op ConvertOp(Stat.Types.Op op)
        {
            switch (op)
            {
                case Stat.Types.Op.Set: return StatModifier.Op.Set;
                case Stat.Types.Op.Percent: return StatModifier.Op.Multiply;
                case Stat.Types.Op.Add: return StatModifier.Op.Add;
                default: throw new NotImplementedException(op.ToString());
            }
        }

        private static float ConvertValue(Stat.Types.Op op, float value)
        {
            if (op == Stat.Types.Op.Percent)
            {
                // Percent values become multipliers: 20 gives (100 + 20) / 100 = 1.2 and -25 gives
                // 0.75, to pair with the Multiply operator chosen in ConvertOp.
                return (100 + value) / 100;
            }
            return value;
        }
    }
}
