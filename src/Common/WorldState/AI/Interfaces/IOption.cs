/*
 * A consideration that also carries an IAction, which SetAction can replace, and that clones as a
 * consideration.
 */
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Interfaces
{
    public interface IOption : UtilityAI.Interfaces.IConsideration, IClone<UtilityAI.Interfaces.IConsideration>
    {
        IAction Action { get; }
        void SetAction(IAction action);
    }
}
