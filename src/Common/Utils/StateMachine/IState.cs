/*
 * State hooks for enter, exit and per-update ticks, each given its machine.
 */
namespace Aftermath.Common.Utils.StateMachine
{
    public interface IState
    {
        void OnEnter(IFiniteStateMachine finiteStateMachine);
        void OnExit(IFiniteStateMachine finiteStateMachine);
        void OnUpdate(IFiniteStateMachine finiteStateMachine, float deltaTime);
    }
}
