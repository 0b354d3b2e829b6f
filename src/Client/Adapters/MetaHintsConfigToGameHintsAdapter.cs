/*
 * Turns the hint list of a client meta config into runtime hints, building each hint's appearance,
 * disappearance and mastery rules as trees of AND/OR condition groups. Adapt walks the configured
 * hints and stores the new list in the shared StorageHintData. GetConditions recursively flattens
 * binary expression trees into groups. GenerateCondition resolves each leaf through the condition
 * info table and creates the condition by reflection.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.ConfigParser;
using Aftermath.Client.GamePlay.Hints.CondtionGroups;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.ClientConfigs.Hints;
using com.solvovel.aftermath.gameconfig.model.client.transport;
using HintExpression = com.solvovel.aftermath.gameconfig.model.client.transport.HintExpression;
using Hint = Aftermath.Client.GamePlay.Hints.Hint;
using HintsConfig = Aftermath.ClientConfigs.Hints.HintsConfig;

namespace Aftermath.Client.Adapters
{
    /// <inheritdoc/>
    public class MetaHintsConfigToGameHintsAdapter : IMetaHintsConfigToGameHintsAdapter
    {
        /// <summary>
        /// Maps a condition id from the config to the condition type, its constructor parameter
        /// names, default values and per-parameter converters.
        /// </summary>
        private readonly Dictionary<string, ConditionInfo> _conditionsInfo;
        private readonly HintsConfig                       _hintsConfig;
        /// <summary>
        /// Adapt replaces its Hints list on each call and returns that same list, so this object
        /// and the caller hold one list.
        /// </summary>
        private readonly StorageHintData                   _storageHintData;

        /// <summary>
        /// Констурктор адаптера
        /// </summary>
        public MetaHintsConfigToGameHintsAdapter(Dictionary<string, ConditionInfo> conditionsInfo, HintsConfig hintsConfig, StorageHintData storageHintData)
        {
            _conditionsInfo = conditionsInfo;
            _hintsConfig = hintsConfig;
            _storageHintData = storageHintData;
        }

        /// <inheritdoc/>
        public List<IHint> Adapt(ClientMetaConfig config)
        {
            _storageHintData.Hints = new List<IHint>();
            
            foreach (var clientHint in config.HintsConfig.Hints)
            {
                _storageHintData.Hints.Add( 
                    new Hint
                    (
                        appearanceConditions: GetConditions(clientHint.Appearance, null),
                        disappearanceConditions: GetConditions(clientHint.Disappearance, null),
                        masteryConditions: GetConditions(clientHint.Mastery, null),
                        hintPlace: _hintsConfig.GetHintPlace(clientHint.Id.Value),
                        id: clientHint.Id.Value
                    ));
            }
            
            return _storageHintData.Hints;
        }

        /// <summary>
        /// With current null this creates a new group; otherwise it adds into current, which is how
        /// a chain of the same operator collapses into one flat group. Example: A or (B or not C)
        /// yields one Or group holding A, B and C with C reverted, while A or (B and C) yields an
        /// Or group holding A plus a nested And group of B and C. An expression with no Or, And or
        /// Condition returns current unchanged, so null at the top.
        /// </summary>
        private IConditionsGroup GetConditions(HintExpression hintExpression, IConditionsGroup current)
        {
            var isRevert = false;

            // Only one Not level is unwrapped, and its flag goes only to a group created below or
            // to a leaf condition, never to a current group passed in.
            if (hintExpression.Not != null)
            {
                isRevert = true;
                hintExpression = hintExpression.Not.Expression;
            }

            if (hintExpression.Or != null)
            {
                if (current == null)
                {
                    current = new OrConditionsGroup(new List<IConditionsGroup>(), new List<ICondition>());
                    current.IsRevert = isRevert;
                }
                
                foreach (var child in new[]{hintExpression.Or.Left, hintExpression.Or.Right})
                {
                    if (child == null)
                        continue;
                    
                    // A child with the other operator, or a Not over anything but a single
                    // condition, gets its own group so its operator and negation stay separate; an
                    // Or child, a plain condition or a negated condition merges into current.
                    if (child.Or == null && (child.And != null || child.Not != null && child.Not.Expression.Condition == null))
                    {
                        current.ChildGroups.Add(GetConditions(child, null));
                    }
                    else
                    {
                        GetConditions(child, current);
                    }
                }
            }
            else if (hintExpression.And != null)
            {
                if (current == null)
                {
                    current = new AndConditionsGroup(new List<IConditionsGroup>(), new List<ICondition>());
                    current.IsRevert = isRevert;
                }
                
                foreach (var child in new[]{hintExpression.And.Left, hintExpression.And.Right})
                {
                    if (child == null)
                        continue;
                    
                    if (child.And == null && (child.Or != null || child.Not != null && child.Not.Expression.Condition == null))
                    {
                        current.ChildGroups.Add(GetConditions(child, null));
                    }
                    else
                    {
                        GetConditions(child, current);
                    }
                }
            }
            else if (hintExpression.Condition != null)
            {
                var condition = GenerateCondition(hintExpression.Condition);
                // GenerateCondition can return null, for an unknown id or an unknown parameter; such
                // a condition is left out of the group.
                if (condition != null)
                    condition.IsRevert = isRevert;

                // A lone condition at top level is wrapped in a one-element Or group; its negation
                // stays on the condition, not the group.
                if (current == null)
                {
                    current = new OrConditionsGroup(new List<IConditionsGroup>(), new List<ICondition>());
                }
                
                if (condition != null)
                    current.Conditions.Add(condition);
            }
            
            return current;
        }

        /// <summary>
        /// Returns null when the id is unknown or any config parameter matches no name. Otherwise
        /// the parameters array, ordered like ParameterNames, must fit a constructor of the
        /// condition type. Example: names [count, kind] with defaults [1, x] and a config param
        /// COUNT=5 put the converter's result for 5 in slot 0 and keep x.
        /// </summary>
        private ICondition GenerateCondition(HintExpression.Types.HintCondition condition)
        {
            //ищем тип
            if (!_conditionsInfo.TryGetValue(condition.Id.Value, out var conditionInfo))
            {
                return null;
            }
            
            //заполняем параметры значениями по умолчанию
            var parameters = new object[conditionInfo.ParameterDefaultValues.Length];
            // Copying the defaults leaves the info's own array untouched and lets parameters
            // absent from the config keep their default.
            conditionInfo.ParameterDefaultValues.CopyTo(parameters, 0);
            
            //перезаписываем значаения параметров из конфига
            for (int i = 0; i < condition.Params.Count; i++)
            {
                var param            = condition.Params[i];
                var indexOfParameter = -1;
                
                for (int j = 0; j < conditionInfo.ParameterNames.Length; j++)
                {
                    // Parameter names match case-insensitively, independent of the current culture.
                    if (String.Equals(conditionInfo.ParameterNames[j], param.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        indexOfParameter = j;
                        break;
                    }
                }

                //у нас нет такого параметра
                if (indexOfParameter == -1)
                {
                    return null;
                }
                
                //конвертим параметр и перезаписываем
                parameters[indexOfParameter] = conditionInfo.ParameterConverters[indexOfParameter].Convert(param.Value);
            }
            
            //инстанцим
            var conditionInstance = (ICondition)Activator.CreateInstance(conditionInfo.Type, parameters);
            return conditionInstance;
        }
    }
}
