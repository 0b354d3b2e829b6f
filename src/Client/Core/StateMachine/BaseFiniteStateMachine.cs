/*
 * A finite state machine that stores one instance per concrete state type and switches between
 * them by type. SetState exits the current state, enters the new one and then raises
 * OnStateChanged; Update forwards the frame time to the current state. A state must be set before
 * the first Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Core.Utilities;
using Aftermath.Common.Utils.StateMachine;

namespace Aftermath.Client.Core.StateMachine
{
    public sealed class BaseFiniteStateMachine : IFiniteStateMachine
    {
        public IState CurrentState { get; private set; }

        public event Action<IFiniteStateMachine, IState> OnStateChanged;

        private readonly Dictionary<Type, IState> _states;

        public BaseFiniteStateMachine(List<IState> states)
        {
            // Keys are runtime types, so two states of the same class make ToDictionary throw
            // ArgumentException.
            _states = states.ToDictionary(pair => pair.GetType(), pair => pair);
        }

        public void SetState<T>() where T : IState
        {
            // The lookup is by exact type, so T must be the concrete class of a registered state;
            // an interface or base type throws KeyNotFoundException.
            var state = _states[typeof(T)];
            
            SetState(state);
        }

        public void Update(float deltaTime)
        {
            // Throws NullReferenceException when no state has been set yet.
            CurrentState.OnUpdate(this, deltaTime);
        }

        private void SetState(IState state)
        {
            // Only the very first transition has no state to exit.
            if (CurrentState != null)
            {
                CurrentState.OnExit(this);
            }

            CurrentState = state;
            // Setting the state already current still calls its OnExit and then OnEnter.
            CurrentState.OnEnter(this);
            
            // The event fires after OnEnter, so handlers see the new state already entered.
            OnStateChanged.SafeInvoke(this, CurrentState);
        }
    }
}
