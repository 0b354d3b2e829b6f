/*
 * Data for one selectable class: its id, level and experience.
 */
namespace Aftermath.Client.Models
{
    public sealed class CharacterSelectionItemModel
    {
        public string ClassId;

        public int Level;
        public int Experience;
    }
}
