/*
 * Consider takes a context; the consideration exposes an id, a Utility, a weight and settable
 * inversion, and clones itself.
 */
namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces
{
    public interface IConsideration : IClone<IConsideration> {
        uint Identifier { get; }
        Utility Utility { get; }
        float Weight { get; }
        bool IsInverted { get; set; }
        void Consider(IContext context);
    }
}
