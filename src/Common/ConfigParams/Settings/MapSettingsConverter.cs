/*
 * Fills the MapConfig on entity 1 from every configured map entry whose id equals its MapName, so
 * a MapConfig must already be there. Each matching entry is applied in two passes over the same
 * settings list.
 */
using Aftermath.Common.RuleBook;
using com.solvovel.aftermath.gameconfig.model.game.transport;

namespace Aftermath.Common.ConfigParams.Settings
{
    public class MapSettingsConverter : IDataUnpacker
    {
        private readonly GameServerConfig _config;

        public MapSettingsConverter(GameServerConfig config)
        {
            _config = config;
        }

        public void Unpack(GameState gameState)
        {
            var entity = gameState.RuleBook.MapConfig[1];
            string mapName = entity.MapName;
        
            foreach (MapSettings settings in _config.MapsSettings.Maps)
            {
                if (settings.Id.Value != mapName)
                {
                    continue;
                }

                // Unprefixed names set fields of the same name; a dotted name such as Bots.X finds
                // no field here and is skipped, then the next call strips the Bots prefix and sets
                // field X.
                Utilities.ConvertConfig(typeof(MapConfig), entity, settings.Settings);
                Utilities.ConvertConfig("Bots", typeof(MapConfig), entity, settings.Settings);
            }
        }
    }
}
