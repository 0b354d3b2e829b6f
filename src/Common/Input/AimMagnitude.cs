/*
 * Two-state aim input; Off is the zero default.
 */
namespace Aftermath.Common.Input {
    public enum AimMagnitude {
        Off,
        On
    }
}
