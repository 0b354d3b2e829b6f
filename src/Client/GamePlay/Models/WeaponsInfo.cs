/*
 * Bundles the default, primary and secondary weapon models with the grenade model. The constructor
 * sets all four, and the private setters keep those references fixed afterwards, though each
 * referenced model stays mutable.
 */
namespace Aftermath.Client.GamePlay.Models
{
    public sealed class WeaponsInfo
    {
        public WeaponsInfo(WeaponModel defaultWeapon,
            WeaponModel primary,
            WeaponModel secondary,
            GrenadeModel grenade)
        {
            DefaultWeapon = defaultWeapon;
            PrimaryWeapon = primary;
            SecondaryWeapon = secondary;
            Grenade = grenade;
        }

        public WeaponModel DefaultWeapon { get; private set; }
        public WeaponModel PrimaryWeapon { get; private set; }
        public WeaponModel SecondaryWeapon { get; private set; }
        public GrenadeModel Grenade { get; private set; }
    }
}
