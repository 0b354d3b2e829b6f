/*
 * Weapon perk bit flags, one bit each from 1 to 32, so an item can hold several perks.
 */
using System;
using Aftermath.Common.WorldState.DamageSystems;
using Aftermath.Common.WorldState.Weapons;
using Volatile;

namespace Aftermath.Common.WorldState.Weapons {
    [Flags]
    public enum ItemPerks {
        Burning = 0b1,
        Charging = 0b10,
        PreciseAiming = 0b100,
        Powershot = 0b1000,
        Shrapnel = 0b1_0000,
        Slowing = 0b10_0000
    }
}
