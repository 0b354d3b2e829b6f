/*
 * Damage categories; Normal is the zero default.
 */
namespace Aftermath.Common.WorldState.DamageSystems {
    public enum DamageType {
        Normal,
        BarrierReducted,
        AllyDamaged,
        Burning,
        Accurate
    }
}
