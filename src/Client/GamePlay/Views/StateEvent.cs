/*
 * Animator state behaviour that turns Unity's OnStateEnter and OnStateExit callbacks into OnEnter
 * and OnExit notifications, raised through SafeInvoke. The animator, state info and layer are not
 * passed on to listeners.
 */
using System;

using Aftermath.Client.Core.Utilities;

using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public class StateEvent : StateMachineBehaviour
    {
        public event Action OnEnter;
        public event Action OnExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            OnEnter.SafeInvoke();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            OnExit.SafeInvoke();
        }
    }
}
