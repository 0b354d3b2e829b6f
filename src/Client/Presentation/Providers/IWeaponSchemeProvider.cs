using Aftermath.Client.Views.UI.Components.Weapons;

using Aftermath.Common.Utils;

namespace Aftermath.Client.Presentation.Providers
{
    /// <summary>
    /// Gives the weapon scheme of an item.
    /// </summary>
    public interface IWeaponSchemeProvider : IProvider<Item, WeaponScheme>
    {
    }
}
