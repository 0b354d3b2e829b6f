/*
 * State machine switched by state type and ticked with deltaTime; OnStateChanged passes the
 * machine and the new state.
 */
using System;

namespace Aftermath.Common.Utils.StateMachine
{
    public interface IFiniteStateMachine
    {
        IState CurrentState { get; }
        event Action<IFiniteStateMachine, IState> OnStateChanged;
        void SetState<T>() where T : IState;
        void Update(float deltaTime);
    }
}
