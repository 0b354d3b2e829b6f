/*
 * Builds the battle start analytics record from a context set beforehand: equipped items per
 * character slot, equippable inventory items per slot, the number of tutorial slides marked seen,
 * and the game id. One AnalyticBattleStartData instance is reused, and its dictionaries are
 * cleared and refilled on each GetData, so a returned result changes with the next call.
 */
using System.Linq;

namespace Aftermath.Client.Analytics.Helpers
{
    public class BattleStartDataFiller : IBattleStartDataFiller
    {
        private const string ItemFormatStr = "{0}_{1}_{2}";
        private const string SpawnFormatStr = "spawn_{0}";
        private const string InventoryFormatStr = "inventory_{0}";

        private BattleStartDataContext _context;
        private readonly AnalyticBattleStartData _battleStartData;

        public BattleStartDataFiller()
        {
            _battleStartData = new AnalyticBattleStartData
            {
                InventoryEquipments = new System.Collections.Generic.Dictionary<string, string>(),
                SpawnEquipment = new System.Collections.Generic.Dictionary<string, string>()
            };
        }

        void IDataFiller<AnalyticBattleStartData, BattleStartDataContext>.SetContext(BattleStartDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// SetContext must run first; with no context, _context is null and the reads below throw.
        /// </summary>
        AnalyticBattleStartData IDataFiller<AnalyticBattleStartData, BattleStartDataContext>.GetData()
        {
            FillEquipment(_context.Character, _context.InventoryItems);
            FillTutorial(_context.TutorialConfig);
            _battleStartData.GameId = _context.GameId;
            return _battleStartData;
        }

        private void FillEquipment(Character character, EquippableItems inventoryItems)
        {
            _battleStartData.SpawnEquipment.Clear();
            foreach (Equipment.Types.Slot slot in character.Equipment.Slots)
            {
                if (slot.Equipped == null)
                    continue;

                // The key is spawn_ plus the slot name, with the primary and secondary weapon
                // slots renamed, and the value is type_level_rarity. Example: an equipped
                // secondary_weapon gives the key spawn_weapon_2.
                _battleStartData.SpawnEquipment.Add(
                    string.Format(SpawnFormatStr, SlotConverter(slot.Id.Value)),
                    string.Format(ItemFormatStr,
                        slot.Equipped.Type.Value,
                        slot.Equipped.Level.Value,
                        slot.Equipped.Rarity.Value));
            }

            _battleStartData.InventoryEquipments.Clear();
            foreach (EquippableItems.Types.Slot slot in inventoryItems.Slots)
            {
                var keyStr = string.Format(InventoryFormatStr, SlotConverter(slot.Id.Value));
                var equippable = slot.Equippable;
                // Takes the inventory items whose id is listed in the slot's equippable set,
                // formats each as type_level_rarity and joins them with a slash; a slot with none
                // gets an empty string.
                var items = inventoryItems.Items
                    .Where(item => equippable.Contains(item.Id))
                    .Select(item =>
                        string.Format(ItemFormatStr, item.Type.Value, item.Level.Value, item.Rarity.Value))
                    .ToArray();
                _battleStartData.InventoryEquipments.Add(keyStr, string.Join("/", items));
            }
        }

        private void FillTutorial(Aftermath.ClientConfigs.TutorialConfig tutorialConfig)
        {
            var num = 0;
            for (int i = 0; i < tutorialConfig.SlideCount; i++)
            {
                var slideName = tutorialConfig.GetSlideName(i);
                var key = $"TutorialSlide_{slideName}";
                // Counts only slides stored as 1 by TrackTutorialPages, that is, seen with
                // isLookSelf true; slides stored as 0 or absent are skipped.
                if (UnityEngine.PlayerPrefs.GetInt(key, -1) > 0)
                {
                    num++;
                }
            }

            _battleStartData.SeenTutorialsPages = num;
        }

        /// <summary>
        /// Only the two weapon slot ids are renamed; any other id passes through.
        /// </summary>
        private string SlotConverter(string slotId)
        {
            switch (slotId)
            {
                case "primary_weapon":
                    return "weapon_1";
                case "secondary_weapon":
                    return "weapon_2";
                default:
                    return slotId;
            }
        }
    }
}
