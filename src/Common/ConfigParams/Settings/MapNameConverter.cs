/*
 * Creates the rule book entity with id 1 and attaches a MapConfig carrying the map name, which
 * MapSettingsConverter reads to pick map settings.
 */
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.ConfigParams.Settings
{
    public class MapNameConverter : IDataUnpacker
    {
        private readonly string _mapName;

        public MapNameConverter(string mapName)
        {
            _mapName = mapName;
        }

        public void Unpack(GameState gameState)
        {
            var entity = gameState.RuleBook.CreateEntity(1);
            var mapConfig = entity.AddMapConfig();
            mapConfig.MapName = _mapName;
        }
    }
}
