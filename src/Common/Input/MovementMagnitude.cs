/*
 * Movement input levels; Stop is the zero default.
 */
namespace Aftermath.Common.Input {
    public enum MovementMagnitude {
        Stop,
        Walk,
        Run
    }
}
