/*
 * Extension on LootBoxesModel whose IsInventoryFull returns true without reading the model.
 */
using Aftermath.ClientConfigs;

namespace Aftermath.Client.Models.Extensions
{
    public static class LootBoxesModelExtensions
    {
        public static bool IsInventoryFull(this LootBoxesModel model)
        {
            return true;
        }
    }
}
