/*
 * Places an item into the CharacterModel field that matches its equipment slot id.
 */
using Aftermath.ClientConfigs;

namespace Aftermath.Client.Models.Extensions
{
    public static class CharacterModelExtensions
	{
		public static void SetItem(
			this CharacterModel model,
			string itemSlotId,
			Item item,
			CharacterEquipmentSlotsIds characterEquipmentSlotsIds)
		{
			// Primary and secondary weapon slots share Weapon, so the later call wins. A slot id
			// that matches none leaves the model unchanged.
			if (itemSlotId == characterEquipmentSlotsIds.PrimaryWeapon || itemSlotId == characterEquipmentSlotsIds.SecondaryWeapon)
				model.Weapon = item;
			else if (itemSlotId == characterEquipmentSlotsIds.Helmet)
				model.Helmet = item;
			else if (itemSlotId == characterEquipmentSlotsIds.Gauntlets)
				model.Gauntlets = item;
			else if (itemSlotId == characterEquipmentSlotsIds.Vest)
				model.Vest = item;
			else if (itemSlotId == characterEquipmentSlotsIds.Boots)
				model.Boots = item;
		}
    }
}
