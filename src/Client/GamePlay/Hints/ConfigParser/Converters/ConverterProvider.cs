/*
 * Chooses a parameter converter by substring match on the lowercased parameter name, with the
 * entry under the empty key as the fallback; Default builds the standard name-to-converter table.
 */
using System.Collections.Generic;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Hints.ConfigParser.Converters
{
    public class ConverterProvider : IProvider<string, IParameterConverter>
    {
        private readonly Dictionary<string, IParameterConverter> _converters;
        private readonly IParameterConverter _defaultConverter;

        public ConverterProvider(Dictionary<string, IParameterConverter> converters)
        {
            _converters = converters;

            // The table must contain an empty-string key, or this lookup throws
            // KeyNotFoundException.
            _defaultConverter = _converters[string.Empty];
        }

        public IParameterConverter Get(string parameterName)
        {
            parameterName = parameterName.ToLowerInvariant();
            foreach (var converterKeyValue in _converters)
            {
                // The first entry in the dictionary's enumeration order whose key occurs in the
                // name wins; every string contains the empty string, so the empty-key entry
                // matches any name that reaches it.
                if (parameterName.Contains(converterKeyValue.Key))
                {
                    return converterKeyValue.Value;
                }
            }

            return _defaultConverter;
        }

        /// <summary>
        /// Keys are lowercase to match the lowercased names; for example, weaponSlot becomes
        /// weaponslot and matches the WeaponSlot enum converter.
        /// </summary>
        public static Dictionary<string, IParameterConverter> Default()
        {
            return new Dictionary<string, IParameterConverter>
            {
                {"count", new CountConverter()},
                {"time", new TimeConverter()},
                {"weaponslot", new EnumConverter(typeof(Common.RuleBook.WeaponSlot))},
                {"deadfrom", new EnumConverter(typeof(Models.Hints.DeadFrom))},
                {"effect", new EnumConverter(typeof(Client.GamePlay.Hints.Enums.StatusEffect))},
                {"objectofinterest", new EnumConverter(typeof(Client.GamePlay.Models.Hints.ObjectOfInterest))},
                {string.Empty, new StringConverter()}
            };
        }
    }
}
