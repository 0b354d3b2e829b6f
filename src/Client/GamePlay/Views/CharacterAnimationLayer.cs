/*
 * Holds the Animator layer names that CharacterAnimationController uses as keys in its
 * layer-to-context map; each value must match a layer in the controller.
 */
namespace Aftermath.Client.GamePlay.Views
{
    public sealed class CharacterAnimationLayer
    {
        public const string WeaponIdle = "WeaponIdle";
        public const string WeaponShoot = "WeaponShoot";
        public const string WeaponReloading = "WeaponReloading";
        public const string WeaponSwitch = "WeaponSwitch";
        public const string Grenade = "Grenade";
        public const string Lobby = "Lobby";
    }
}
