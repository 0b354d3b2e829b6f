/*
 * Finds an equipment slot on a character by its id; First throws InvalidOperationException when no
 * slot matches.
 */
using System.Linq;

namespace Aftermath.Client.Core.Utilities
{
	public static class CharacterExtensions
	{
		public static Equipment.Types.Slot GetSlotById(this Character character, string slotId)
		{
			return character.Equipment.Slots.First(s => s.Id.Value == slotId);
		}
	}
}
