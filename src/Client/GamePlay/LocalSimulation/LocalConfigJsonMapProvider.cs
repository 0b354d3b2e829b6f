/*
 * Serves map JSON from the local simulation config: Get returns the text of the first map asset
 * whose name equals mapName exactly, or an empty string when none does.
 */
using System.Linq;
using Aftermath.Common.ConfigParams.Map.Packing;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.LocalSimulation
{
    public class LocalConfigJsonMapProvider : IJsonMapProvider
    {
        private readonly LocalSimulationConfig _localSimulationConfig;

        public LocalConfigJsonMapProvider(LocalSimulationConfig localSimulationConfig)
        {
            _localSimulationConfig = localSimulationConfig;
        }

        public string Get(string mapName)
        {
            var result = string.Empty;
            var map = _localSimulationConfig.Maps.FirstOrDefault(m => m.name == mapName);
            if (map != null)
            {
                result = map.text;
            }

            return result;
        }
    }
}
