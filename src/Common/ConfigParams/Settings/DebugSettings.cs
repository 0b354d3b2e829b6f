/*
 * Builds an item instance for a client from a named debug prototype. It resolves the prototype's
 * item type, creates the instance entity, attaches one view component per visual part, and then
 * converts the prototype's stats into modifiers on the instance entity at the EquipmentInstance
 * stage.
 */
using System.Linq;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using com.solvovel.aftermath.gameconfig.model.game.debug.transport;
using com.solvovel.aftermath.gameconfig.model.game.transport;

namespace Aftermath.Common.ConfigParams.Settings
{
    public static class DebugSettings
    {
        public static void CreateItemFromPrototype(GameServerDebugConfig config, GameState gs, uint clientId,
            string protoName, int level)
        {
            var client = gs.RuleBook[clientId];
            // First throws when no prototype has this id.
            var proto = config.ItemPrototypes.First(p => p.Id == protoName);

            var itemTypeId = ItemUtils.FindItemType(gs.RuleBook, proto.ItemType);
            var itemType = gs.RuleBook[itemTypeId];

            var itemEntity = gs.RuleBook.CreateEntity();
            itemEntity.AddItemInstance(client, itemType, level,
                proto.Visuals.Icon.Id, proto.Rarity, 0, 0);

            // The first view component goes on the item entity itself; viewEntity is then nulled
            // so each later component gets a new entity, so three parts use the item entity plus
            // two new ones.
            var viewEntity = itemEntity;
            foreach (var component in proto.Visuals.View.Components)
            {
                viewEntity = viewEntity ?? gs.RuleBook.CreateEntity();
                viewEntity.AddItemViewComponent(itemEntity, component.Id.Value, component.Model.Id);
                viewEntity = null;
            }

            ConfigStatsConverter.ConvertStats(proto.Stats, gs, itemEntity.Id, RuleBook.StatModifier.Stage.EquipmentInstance);
        }
    }
}
