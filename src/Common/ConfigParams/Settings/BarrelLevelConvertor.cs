/*
 * Picks one configured barrel level from the average client level and writes that level's stats
 * into every ExplosiveBarrelStats component of the rule book by reflection. Unpack chooses the
 * level and stores it in _barrelLevel, then SetConfigStats reads that field for each component, so
 * the choice has to be made before the component loop runs.
 */
using System;
using System.Linq;
using System.Reflection;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.ConfigParams.Settings
{
    public class BarrelLevelConvertor : IDataUnpacker
    {
        private readonly com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig _config;

        /// <summary>
        /// Level chosen by the latest Unpack call; SetConfigStats reads it.
        /// </summary>
        private com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression _barrelLevel;

        public BarrelLevelConvertor(com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig config)
        {
            _config = config;
        }

        public void Unpack(GameState gameState)
        {
            int avgLevel = 0;
            foreach (var client in gameState.RuleBook.Client.ComponentValues)
            {
                avgLevel += client.Level;
            }
            // Sum of client levels divided by the client count, then rounded: clients at levels 2
            // and 5 give 3.5, which rounds to 4.
            avgLevel = (int)Math.Round((float)avgLevel / gameState.RuleBook.Client.Count);
            int maxLevel = _config.Barrel.Levels.Select(barrel => barrel.Level.Value).Max();
            int barrelLevel = Math.Min(avgLevel, maxLevel);
            // Takes the highest configured level not above the capped average; with configured
            // levels 1, 3 and 5 and an average of 4 that is level 3. If the average is below every
            // configured level, the lowest configured level is used instead.
            _barrelLevel = _config.Barrel.Levels
                               .Where(barrel => barrel.Level.Value <= barrelLevel)
                               .OrderByDescending(barrel => barrel.Level.Value)
                               .FirstOrDefault()
                           ?? _config.Barrel.Levels.OrderBy(barrel => barrel.Level.Value).First();

            foreach (var barrel in gameState.RuleBook.ExplosiveBarrelStats.ComponentValues)
            {
                SetConfigStats(typeof(ExplosiveBarrelStats), barrel);
            }
        }

        /// <summary>
        /// Each stat id names a public field on componenType, and ids with no such field are
        /// skipped. An int field gets the float value truncated (2.7 becomes 2), a float field gets
        /// it unchanged, and any other field type throws.
        /// </summary>
        private void SetConfigStats(Type componenType, object component)
        {
            foreach (var stat in _barrelLevel.Stats)
            {
                var field = componenType.GetField(stat.Id.Value);
                if (field == null)
                {
                    continue;
                }
                if (field.FieldType == typeof(int))
                {
                    field.SetValue(component, (int) stat.Value);
                }
                else if (field.FieldType == typeof(float))
                {
                    field.SetValue(component, stat.Value);
                }
                else
                {
                    throw new NotImplementedException($"{stat.Id}: type {field.FieldType.Name} is not supported for rules config");
                }
            }
        }
    }
}
