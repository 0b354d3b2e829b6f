/*
 * Turns the map that the rule book names into rule book data. Unpack reads the map name from the
 * MapConfig components and asks the provider for that map's JSON. It deserializes the JSON with
 * MapObjectConverter so that each abstract MapObject entry becomes its concrete kind, then hands
 * the result to MapConverter together with the rule book. It throws InvalidOperationException when
 * it finds no name or no JSON.
 */
using System;
using Aftermath.Common.ConfigParams.Map.Convert;
using Aftermath.Common.Json;
using Newtonsoft.Json;

namespace Aftermath.Common.ConfigParams.Map.Packing.Json
{
    /// <summary>
    /// Loads the map named by the rule book's MapConfig from its JSON and puts its objects into the
    /// rule book.
    /// </summary>
    public sealed class JsonMapUnpacker : IDataUnpacker
    {
        private readonly MapConverter _converter;
        private readonly IJsonMapProvider _provider;

        public JsonMapUnpacker(MapConverter converter, IJsonMapProvider provider)
        {
            _converter = converter;
            _provider = provider;
        }

        public void Unpack(GameState gameState)
        {
            string mapName = null;
            // With several MapConfig components, the name from the last one enumerated wins.
            foreach (var mapConfig in gameState.RuleBook.MapConfig.ComponentValues)
                mapName = mapConfig.MapName;
            if (mapName == null)
                throw new InvalidOperationException("The rule book names no map.");

            var json = _provider.Get(mapName);
            if (string.IsNullOrEmpty(json))
                throw new InvalidOperationException("No JSON for map " + mapName + ".");

            var map = JsonConvert.DeserializeObject<global::Map>(json, new VolatileVector2Converter(), new MapObjectConverter());
            _converter.Convert(map, gameState.RuleBook);
        }
    }
}
