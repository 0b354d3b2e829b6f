/*
 * On each callback chosen by the inherited Trigger flags, sets one configured animator layer to a
 * configured weight.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.StateMachine 
{
    public sealed class SetLayerWeightTrigger : NodeTrigger
    {
        [SerializeField]
        private int _layerIndex;

        [SerializeField]
        private float _layerWaight;

        /// <summary>
        /// Uses the serialized _layerIndex, not the layer of the state that owns this behaviour.
        /// </summary>
        protected override void OnTrigger(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, TriggerType tirggerEvent)
        {
            animator.SetLayerWeight(_layerIndex, _layerWaight);
        }
    }
}
