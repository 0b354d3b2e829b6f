/*
 * Ties an action to a composite consideration, so that UtilityAi, after scoring options, can
 * execute the winner's action. Clone builds a new Option through the protected copy constructor.
 * That constructor passes the source to the base copy constructor and takes the result of the
 * action's own Clone. SetAction replaces the action afterwards.
 */
using Aftermath.Common.WorldState.AI.Interfaces;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Options
{
    /// <summary>
    /// A composite consideration that carries the action run when it wins.
    /// </summary>
    public class Option : CompositeConsideration, IOption
    {
        public Option(uint id, float weight, IMeasure measure, IAction action) : base(id, weight, measure)
        {
            Action = action;
        }

        protected Option(Option other) : base(other)
        {
            Action = other.Action.Clone();
        }

        public IAction Action { get; private set; }

        public void SetAction(IAction action)
        {
            Action = action;
        }

        public override IConsideration Clone()
        {
            return new Option(this);
        }
    }
}
