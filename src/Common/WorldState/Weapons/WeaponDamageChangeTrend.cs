/*
 * Direction of a weapon damage change; Increasing is the zero default.
 */
namespace Aftermath.Common.WorldState.Weapons {
    public enum WeaponDamageChangeTrend {
        Increasing,
        Decreasing,
        Stay
    }
}
