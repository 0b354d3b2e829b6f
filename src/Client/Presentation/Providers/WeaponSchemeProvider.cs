using System.Collections.Generic;

using Aftermath.Client.Presentation.Factories;
using Aftermath.Client.Views.UI.Components.Weapons;

using Aftermath.Common.Utils;

namespace Aftermath.Client.Presentation.Providers
{
    /// <summary>
    /// Caches weapon schemes by item id and builds each one once through the factory. Entries are
    /// never removed.
    /// </summary>
    public sealed class WeaponSchemeProvider : IWeaponSchemeProvider
    {
        private readonly IWeaponSchemeFactory _weaponSchemeFactory;
        private readonly Dictionary<string, WeaponScheme> _weaponSchemes = new Dictionary<string, WeaponScheme>();

        public WeaponSchemeProvider(IWeaponSchemeFactory weaponSchemeFactory)
        {
            _weaponSchemeFactory = weaponSchemeFactory;
        }

        WeaponScheme IProvider<Item, WeaponScheme>.Get(Item item)
        {
            WeaponScheme weaponScheme;
            // A cache hit returns the stored scheme even when the item's visuals have changed
            // since it was built, because only the id is compared.
            if (!_weaponSchemes.TryGetValue(item.Id.Value, out weaponScheme))
                _weaponSchemes[item.Id.Value] = weaponScheme = _weaponSchemeFactory.CreateWeaponScheme(item);
            return weaponScheme;
        }
    }
}
