/*
 * Kinds of gameplay event for floating messages, from kills and ammo pickups to grenade results;
 * Kill is the zero default.
 */
namespace Aftermath.Common.WorldState.FloatingMessages {
    public enum GameplayEventType {
        Kill,
        PistolKill,
        BarrelKill,
        Assist,
        Suicide,
        PrimaryAmmoPickup,
        SecondaryAmmoPickup,
        PassiveHealingUsage,
        DamageAbsorption,
        InvisibilityActivation,
        GrenadeThrow,
        GrenadeEfficiency,
        GrenadeKill
    }
}
