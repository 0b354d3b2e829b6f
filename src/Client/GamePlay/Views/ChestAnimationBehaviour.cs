/*
 * Same trigger pattern as CharacterAnimationBehaviour, but with a two-value Event enum: OnTrigger
 * ignores its arguments and raises a payload-free OnEvent, and the serialized EventType tells
 * listeners which one it was.
 */
using System;

using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Views.StateMachine;

using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class ChestAnimationBehaviour : NodeTrigger
    {
        public enum Event
        {
            Appearance,
            Opening
        }

        [SerializeField]
        private Event _event;

        public Event EventType
        {
            get
            {
                return _event;
            }
        }

        public event Action OnEvent;

        /// <summary>
        /// Every call raises OnEvent unconditionally, whatever trigger type the base class passes
        /// in.
        /// </summary>
        protected override void OnTrigger(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, TriggerType tirggerEvent)
        {
            OnEvent.SafeInvoke();
        }
    }
}
