/*
 * Writes SetActive into the animator bool named TriggerName when the state is entered, exited or
 * both, as chosen by SetOnEnter and SetOnExit.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class StateMachineTrigger : StateMachineBehaviour
    {
        /// <summary>
        /// Must name a bool parameter, since the value is written with SetBool.
        /// </summary>
        public string TriggerName;

        public bool SetActive;

        public bool SetOnEnter;

        public bool SetOnExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (SetOnEnter)
            {
                animator.SetBool(TriggerName, SetActive);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            if (SetOnExit)
            {
                animator.SetBool(TriggerName, SetActive);
            }
        }
    }
}
