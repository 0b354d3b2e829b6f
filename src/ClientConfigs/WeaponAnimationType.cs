/*
 * Weapon animation style; Pistol is the default zero value.
 */
namespace Aftermath.ClientConfigs
{
public enum WeaponAnimationType
{
    Pistol,
    Rifle
}
}
