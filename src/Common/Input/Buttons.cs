/*
 * Input buttons as one-bit flags, so several can be held in one value.
 */
using System;

namespace Aftermath.Common.Input {
    [Flags]
    public enum Buttons {
        DefaultWeapon = 1,
        PrimaryWeapon = 2,
        SecondaryWeapon = 4,
        Grenade = 8,
        Shoot = 16,
        ThrowingGrenade = 32
    }
}
