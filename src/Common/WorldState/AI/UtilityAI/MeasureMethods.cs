/*
 * Measure kinds named by IMeasure.Type; DefaultWeight is the zero default.
 */
namespace Aftermath.Common.WorldState.AI.UtilityAI {
    public enum MeasureMethods {
        DefaultWeight,
        Multiply,
        MaxWeight
    }
}
