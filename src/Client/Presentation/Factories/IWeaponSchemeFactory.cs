/*
 * Contract that turns an Item into a WeaponScheme from the weapons UI components.
 */
using Aftermath.Client.Views.UI.Components.Weapons;

namespace Aftermath.Client.Presentation.Factories {
    public interface IWeaponSchemeFactory {
        WeaponScheme CreateWeaponScheme(Item item);
    }
}
