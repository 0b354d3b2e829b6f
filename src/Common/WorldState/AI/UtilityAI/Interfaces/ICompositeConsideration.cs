/*
 * Consideration made of others: AddConsideration adds one and returns a bool, Measure is the
 * combining method, and LimitCompositeConsider decides whether to continue or break.
 */
namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces
{
    public interface ICompositeConsideration : IConsideration, IClone<IConsideration>
    {
        IMeasure Measure {
            get;
            set;
        }

        ILimitCompositeConsider LimitCompositeConsider {
            get;
            set;
        }

        bool AddConsideration(IConsideration consideration);
    }
}
