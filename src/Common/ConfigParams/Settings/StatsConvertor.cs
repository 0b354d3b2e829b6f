/*
 * Creates rule book entities from the character and item type definitions. There is one entity per
 * character class level and one per item type, each carrying its stats as modifiers via
 * ConfigStatsConverter, at the Class stage for classes and the EquipmentType stage for item types.
 * Classes are converted before item types.
 */
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.ConfigParams.Settings
{
    public class StatsConvertor : IDataUnpacker
    {
        private readonly com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig _config;

        public StatsConvertor(com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig config)
        {
            _config = config;
        }

        public void Unpack(GameState gs)
        {
            ConvertClasses(gs);
            ConvertItemTypes(gs);
        }

        private void ConvertItemTypes(GameState gs)
        {
            foreach (var type in _config.ItemTypes)
            {
                var entity = gs.RuleBook.CreateEntity();
                entity.AddItemType(type.Id.Value, type.SlotId.Value);
                ConfigStatsConverter.ConvertStats(type.Stats, gs, entity.Id, StatModifier.Stage.EquipmentType);
            }
        }
        
        private void ConvertClasses(GameState gs)
        {
            foreach (var cl in _config.Characters)
            {
                // A class with N levels yields N entities, each holding only that level's stats.
                foreach (var level in cl.Levels)
                {
                    var entity = gs.RuleBook.CreateEntity();
                    entity.AddClass(cl.Id.Value, level.Level.Value);
                    ConfigStatsConverter.ConvertStats(level.Stats, gs, entity.Id, StatModifier.Stage.Class);
                }
            }
        }
    }
}
