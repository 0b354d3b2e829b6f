/*
 * Decides, for each consideration and measure, whether a composite keeps going or stops.
 */
namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces {
    public interface ILimitCompositeConsider {
        bool CanContinue(IMeasure measure, IConsideration consideration);
        bool CanBreak(IMeasure measure, IConsideration consideration);
    }
}
