/*
 * Pairs a character with one item, for scrap inventory display.
 */
namespace Aftermath.Client.Models
{
    public sealed class ScrapInventoryItemModel
    {
        public Character Character;
        public Item Item;
    }
}
