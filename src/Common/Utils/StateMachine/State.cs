/*
 * Base state for a finite state machine. OnEnter stores the entering machine in
 * CurrentFiniteStateMachine, OnExit sets it back to null, and OnUpdate does nothing.
 */
namespace Aftermath.Common.Utils.StateMachine
{
    public class State : IState
    {
        protected IFiniteStateMachine CurrentFiniteStateMachine;

        public State()
        {
        }

        /// <summary>
        /// Overrides that skip the base call leave CurrentFiniteStateMachine unset while the state
        /// is active.
        /// </summary>
        public virtual void OnEnter(IFiniteStateMachine finiteStateMachine)
        {
            CurrentFiniteStateMachine = finiteStateMachine;
        }

        public virtual void OnExit(IFiniteStateMachine finiteStateMachine)
        {
            CurrentFiniteStateMachine = null;
        }

        public virtual void OnUpdate(IFiniteStateMachine finiteStateMachine, float deltaTime)
        {
        }
    }
}
