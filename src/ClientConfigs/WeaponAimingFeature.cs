/*
 * Bit flags for aiming aids, combinable with OR; None is 0.
 */
using System;

namespace Aftermath.ClientConfigs
{
[Flags]
public enum WeaponAimingFeature
{
    None = 0,
    Flashlight = 1 << 0,
    Laser = 1 << 1,
    CentralLine = 1 << 2,
    SideLines = 1 << 3
}
}
