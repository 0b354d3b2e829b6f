/*
 * Data for the chest opening window: loot boxes, two chest ids, a drop result and a character.
 */
namespace Aftermath.Client.Models
{
    public sealed class ChestOpeningWindowModel
    {
        public LootboxesInfo Lootboxes;

        public string ChestToOpen, ChestToShow;

        public DropResult Drop;

        public Character Character;
    }
}
