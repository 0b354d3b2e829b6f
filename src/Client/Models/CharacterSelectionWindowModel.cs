/*
 * Selection window data: slots that each pair a class id with a character, plus a window-level
 * ClassId.
 */
using System.Collections.Generic;

namespace Aftermath.Client.Models
{
    public sealed class CharacterSelectionWindowModel
    {
        public List<SlotInfo> Slots;
        public string ClassId;

        public class SlotInfo
        {
            public string ClassId;
            public Character Character;
        }
    }
}
