/*
 * Interval endpoint kind; Open is the zero default.
 */
namespace Aftermath.Common.WorldState.AI.UtilityAI.Utils {
    public enum IntervalType {
        Open,
        Closed
    }
}
