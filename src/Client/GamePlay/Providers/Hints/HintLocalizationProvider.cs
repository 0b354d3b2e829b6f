/*
 * Indexes the configured hint localization keys by their Key. Get returns the entry for a hint id,
 * or a new default HintLocalizationKey when the id is unknown.
 */
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Aftermath.Client.GamePlay.Providers.Hints
{
    public class HintLocalizationProvider : IProvider<string, HintLocalizationKey>
    {
        private readonly Dictionary<string, HintLocalizationKey> _localizationData;

        public HintLocalizationProvider(HintsConfig hintsConfig)
        {
            // ToDictionary throws ArgumentException if two configured entries share the same Key.
            _localizationData = hintsConfig.HintLocalizationKeys.ToDictionary(key => key.Key);
        }

        public HintLocalizationKey Get(string hintId)
        {
            if (_localizationData.TryGetValue(hintId, out var data))
            {
                return data;
            }

            return new HintLocalizationKey();
        }
    }
}
