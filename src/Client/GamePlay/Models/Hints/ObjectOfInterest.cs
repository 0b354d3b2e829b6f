/*
 * Bit flags for world objects a hint may track. Each value is a power of two, so flags combine;
 * for example, Ally|Enemy is 3.
 */
using System;

namespace Aftermath.Client.GamePlay.Models.Hints
{
    [Serializable]
    [Flags]
    public enum ObjectOfInterest
    {
        None = 0,
        Ally = 1,
        Enemy = 2,
        Barrel = 4,
        PrimaryAmmo = 8,
        SecondaryAmmo = 16,
        Barrier = 32,
        HealingPool = 64,
        StreamVent = 128,
        Self = 256
    }
}
