/*
 * Builds the lookup from config id to ConditionInfo by reflection. It scans the executing assembly
 * for classes in three condition namespaces that carry ConditionAttribute. It reads the first
 * public constructor's parameters and picks a converter for each one by parameter name through the
 * injected provider. Collect repeats all of this work on each call and keeps no cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Aftermath.Client.GamePlay.Hints.ConfigParser.Converters;
using Aftermath.Client.GamePlay.Hints.Conditions;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Hints.ConfigParser
{
    public class ConditionsInfoCollector : IConditionsInfoCollector
    {
        private const string AppearanceNamespace = "Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions";
        private const string DisappearanceNamespace = "Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions";
        private const string MasteryNamespace = "Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints";

        private readonly IProvider<string, IParameterConverter> _provider;

        public ConditionsInfoCollector(IProvider<string, IParameterConverter> provider)
        {
            _provider = provider;
        }

        Dictionary<string, ConditionInfo> IConditionsInfoCollector.Collect()
        {
            var conditionsInfo = new Dictionary<string, ConditionInfo>();
            // Namespaces are compared for exact equality, so classes in namespaces nested beneath
            // these three are not collected.
            var conditions = Assembly.GetExecutingAssembly().GetTypes()
                .Where(type => type.IsClass && ExpectedNamespace(type.Namespace));
            foreach (var condition in conditions)
            {
                var conditionAttributes = condition.GetCustomAttributes(typeof(ConditionAttribute), false);
                // Classes in these namespaces without the attribute are skipped; inherited
                // attributes are not looked at because the inherit flag is false.
                if (conditionAttributes.Length == 0) continue;

                var conditionAttribute = (ConditionAttribute) conditionAttributes[0];

                // All three parameter arrays are sized from DefaultValues, so a constructor with
                // more parameters than defaults would index past their end in the loop below.
                var conditionInfo = new ConditionInfo()
                {
                    IdForMetaConfig = conditionAttribute.IdForMetaConfig,
                    ParameterDefaultValues = conditionAttribute.DefaultValues,
                    Type = condition,
                    ParameterNames = new string[conditionAttribute.DefaultValues.Length],
                    ParameterTypes = new Type[conditionAttribute.DefaultValues.Length],
                    ParameterConverters = new IParameterConverter[conditionAttribute.DefaultValues.Length]
                };

                // Only the first constructor returned by GetConstructors is read; a class with no
                // public constructor makes this index throw.
                var constructorInfo = condition.GetConstructors()[0];
                var parameters = constructorInfo.GetParameters();
                for (var i = 0; i < parameters.Length; i++)
                {
                    var parameter = parameters[i];
                    conditionInfo.ParameterNames[i] = parameter.Name;
                    conditionInfo.ParameterTypes[i] = parameter.ParameterType;
                    // The converter depends only on the parameter's name; for example, spawnTime
                    // is lowercased by the provider and can match its "time" key.
                    conditionInfo.ParameterConverters[i] = _provider.Get(parameter.Name);
                }

                // Add throws if two condition classes declare the same IdForMetaConfig.
                conditionsInfo.Add(conditionAttribute.IdForMetaConfig, conditionInfo);
            }

            return conditionsInfo;
        }

        private bool ExpectedNamespace(string nspace)
        {
            return nspace == AppearanceNamespace || nspace == DisappearanceNamespace || nspace == MasteryNamespace;
        }
    }
}
