/*
 * Two Unity animation-driven classes sit on top of NodeTrigger: a nested Event enum chosen in the
 * inspector, and an OnEvent notification raised through SafeInvoke whenever the base class calls
 * OnTrigger. The handler receives no arguments, so EventType is the only way for a listener to
 * tell which configured event fired.
 */
using System;

using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Views.StateMachine;

using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class CharacterAnimationBehaviour : NodeTrigger
    {
        /// <summary>
        /// Values the inspector can assign to a trigger; the class itself never branches on them.
        /// </summary>
        public enum Event
        {
            WeaponSwitchLaunched,
            WeaponSwitchFinished,
            WeaponReloadLaunched,
            WeaponReloadFinished,
            OnDie,
            OnRise,
            OnThrowGrenade,
            OnStartSwitchToGrenade,
            OnStartSwitchFromGrenade,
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
        /// The animator, state info, layer and trigger type are all ignored, so every trigger
        /// reaches subscribers the same way.
        /// </summary>
        protected override void OnTrigger(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, TriggerType tirggerEvent)
        {
            OnEvent.SafeInvoke();
        }
    }
}
