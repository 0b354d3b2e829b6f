/*
 * Stat change levels; the default 0 is LowIncrease, not NoChanges.
 */
namespace Aftermath.ClientConfigs {
    public enum StatValueChangeLevel {
        LowIncrease,
        LowDecrease,
        HighIncrease,
        HighDecrease,
        NoChanges
    }
}
