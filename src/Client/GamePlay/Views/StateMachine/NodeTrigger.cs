/*
 * Base animator-state behaviour that calls the overridable OnTrigger from the enter, update and
 * exit callbacks selected by the Trigger flags. The base OnTrigger does nothing, so subclasses
 * supply the action.
 */
using Aftermath.Client.Core.Common;
using System;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.StateMachine
{
    public class NodeTrigger : StateMachineBehaviour
    {
        /// <summary>
        /// A flag set, so several callbacks can be chosen at once; for example, OnEnter combined
        /// with OnExit fires on both.
        /// </summary>
        [EnumFlag("Trigger")]
        public TriggerType Trigger;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex)
        {
            if (CheckTrigger(TriggerType.OnEnter))
            {
                OnTrigger(animator, stateInfo, layerIndex, TriggerType.OnUpdate);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex)
        {
            if (CheckTrigger(TriggerType.OnExit))
            {
                OnTrigger(animator, stateInfo, layerIndex, TriggerType.OnUpdate);
            }
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex)
        {
            if (CheckTrigger(TriggerType.OnUpdate))
            {
                OnTrigger(animator, stateInfo, layerIndex, TriggerType.OnUpdate);
            }
        }

        protected virtual void OnTrigger(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex, TriggerType tirggerEvent)
        { }

        /// <summary>
        /// True when the given bit is set in Trigger; with no flags set, no callback fires.
        /// </summary>
        private Boolean CheckTrigger(TriggerType type)
        {
            return (Trigger & type) != 0;
        }
    }
}
