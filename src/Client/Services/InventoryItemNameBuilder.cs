/*
 * Builds an item's display name by localizing each name part's text ID in order and joining the
 * results with no separator. For example, parts that localize to "Iron " and "Axe" give "Iron
 * Axe".
 */
using System.Text;
using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Services
{
    public sealed class InventoryItemNameBuilder
    {
        private readonly ILocalizationService _localizationService;

        public InventoryItemNameBuilder(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public string GetName(Item item)
        {
            var sb = new StringBuilder();
            foreach (var namePart in item.Visuals.Name.Parts)
            {
                sb.Append(_localizationService.GetString(namePart.TextId));
            }
            return sb.ToString();
        }
    }
}
