using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Considerations
{
    /// <summary>
    /// Stops a multiplying composite at the first zero, since nothing after it can raise the
    /// product; the later considerations are then not scored (nor do they draw random numbers).
    /// </summary>
    public class ZeroBreakLimit : ILimitCompositeConsider
    {
        public bool CanContinue(IMeasure measure, IConsideration consideration)
        {
            return true;
        }

        public bool CanBreak(IMeasure measure, IConsideration consideration)
        {
            return measure.Type == MeasureMethods.Multiply && consideration.Utility.Value <= 0f;
        }
    }
}
