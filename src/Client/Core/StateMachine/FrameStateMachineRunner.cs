/*
 * Advances a state machine once per frame: Zenject calls Tick on each frame, and the frame's
 * Time.deltaTime is passed to the machine's Update.
 */
using Aftermath.Common.Utils.StateMachine;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Core.StateMachine
{
    public class FrameStateMachineRunner : ITickable
    {
        private readonly IFiniteStateMachine _finiteStateMachine;

        public FrameStateMachineRunner(IFiniteStateMachine finiteStateMachine)
        {
            _finiteStateMachine = finiteStateMachine;
        }

        public void Tick()
        {
            // With BaseFiniteStateMachine, a state must already be set before the first tick.
            _finiteStateMachine.Update(Time.deltaTime);
        }
    }
}
