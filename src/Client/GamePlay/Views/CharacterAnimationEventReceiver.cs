/*
 * Connects state machine behaviours on the character's Animator to UnityEvents configured in the
 * inspector. Start finds the weapon switch, grenade switch, generic event and footstep behaviours
 * and subscribes a handler to each. Most handlers only invoke their matching UnityEvent; the
 * grenade switch instead drives the left-hand IK event with a weight of 0 or 1. The public
 * handlers can also be called directly. OnDestroy detaches only the two single switch behaviours.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Views.StateMachine;
using UnityEngine;
using UnityEngine.Events;

namespace Aftermath.Client.GamePlay.Views
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Animator))]
    public sealed class CharacterAnimationEventReceiver : MonoBehaviour
    {
        /// <summary>
        /// LeftHandIkEvent is a concrete subclass so that Unity can serialize a UnityEvent with a
        /// float argument; the parameterless ones are plain subclasses of UnityEvent.
        /// </summary>
        [Serializable]
        private sealed class LeftHandIkEvent : UnityEvent<float> { }

        [Serializable]
        private sealed class WeaponSwitchLaunchedEvent : UnityEvent { }

        [Serializable]
        private sealed class WeaponSwitchFinishedEvent : UnityEvent { }

        [Serializable]
        private sealed class GrenadeShowEvent : UnityEvent { }

        [Serializable]
        private sealed class GrenadeHideEvent : UnityEvent { }

        [Serializable]
        private sealed class WeaponReloadLaunchedEvent : UnityEvent { }

        [Serializable]
        private sealed class WeaponReloadFinishedEvent : UnityEvent { }

        #region inspector-fields

#pragma warning disable 0169, 0414, 0649
        [SerializeField] private UnityEvent _onWalkStarted;
        [SerializeField] private UnityEvent _onWalkFinished;

        [SerializeField] private UnityEvent _onRunStarted;
        [SerializeField] private UnityEvent _onRunFinished;

        [SerializeField] private UnityEvent _onRise;
        [SerializeField] private UnityEvent _onDie;
        [SerializeField] private UnityEvent _onThrowGrenade;
        [SerializeField] private UnityEvent _onStartSwitchToGrenade;
        [SerializeField] private UnityEvent _onStartSwitchFromGrenade;

        [SerializeField] private LeftHandIkEvent _onLeftHandIkEvent;

        [SerializeField] private WeaponSwitchLaunchedEvent _onWeaponSwitchLaunched;
        [SerializeField] private WeaponSwitchFinishedEvent _onWeaponSwitchFinished;

        /// <summary>
        /// These two are raised only through the public OnGrenadeShow and OnGrenadeHide, which are
        /// not subscribed to any behaviour in Start.
        /// </summary>
        [SerializeField] private GrenadeShowEvent _onGrenadeShown;
        [SerializeField] private GrenadeHideEvent _onGrenadeHidden;

        [SerializeField] private WeaponReloadLaunchedEvent _onWeaponReloadLaunched;
        [SerializeField] private WeaponReloadFinishedEvent _onWeaponReloadFinished;
#pragma warning restore 0169, 0414, 0649

        #endregion

        /// <summary>
        /// Kept so that OnDestroy can remove the same handlers Start added.
        /// </summary>
        private WeaponSwitchEvent _switchWeaponEvent;
        private GrenadeSwitchEvent _grenadeSwitchEvent;
        /// <summary>
        /// Built in Start because its entries are bound to this instance's handlers; it is read
        /// only while subscribing.
        /// </summary>
        private Dictionary<CharacterAnimationBehaviour.Event, Action> _eventToActions;

        private void Start()
        {
            // Maps each generic behaviour's EventType to its handler. Every EventType used by a
            // behaviour on this Animator must be a key here, or the lookup in the loop below
            // throws.
            _eventToActions = new Dictionary<CharacterAnimationBehaviour.Event, Action>
            {
                { CharacterAnimationBehaviour.Event.WeaponSwitchLaunched, OnWeaponSwitchLaunched },
                { CharacterAnimationBehaviour.Event.WeaponSwitchFinished, OnWeaponSwitchFinished },
                { CharacterAnimationBehaviour.Event.WeaponReloadLaunched, OnWeaponReloadLaunched },
                { CharacterAnimationBehaviour.Event.WeaponReloadFinished, OnWeaponReloadFinished },
                { CharacterAnimationBehaviour.Event.OnRise, Rise},
                { CharacterAnimationBehaviour.Event.OnDie, Die},
                { CharacterAnimationBehaviour.Event.OnThrowGrenade, OnGrenadeThrow},
                { CharacterAnimationBehaviour.Event.OnStartSwitchToGrenade, OnStartSwitchToGrenade},
                { CharacterAnimationBehaviour.Event.OnStartSwitchFromGrenade, OnStartSwitchFromGrenade},
            };

            var animator = GetComponent<Animator>();

            _switchWeaponEvent = animator.GetBehaviour<WeaponSwitchEvent>();
            // Entering the switch state reports the switch as finished, and leaving it reports the
            // switch as launched.
            _switchWeaponEvent.OnEnter += OnWeaponSwitchFinished;
            _switchWeaponEvent.OnExit += OnWeaponSwitchLaunched;

            _grenadeSwitchEvent = animator.GetBehaviour<GrenadeSwitchEvent>();
            // Entering the grenade switch state sets the left-hand IK weight to 1, and leaving it
            // sets the weight to 0.
            _grenadeSwitchEvent.OnEnter += OnGrenadeSwitchOff;
            _grenadeSwitchEvent.OnExit += OnGrenadeSwitchOn;

            // Every behaviour of this type on the controller is subscribed, so several states can
            // raise the same event.
            var behaviours = animator.GetBehaviours<CharacterAnimationBehaviour>();
            foreach (var behaviour in behaviours)
            {
                behaviour.OnEvent += _eventToActions[behaviour.EventType];
            }

            // Footstep transitions are forwarded to the walk and run UnityEvents.
            var footStepTrigger = animator.GetBehaviour<FootStepTrigger>();
            footStepTrigger.OnWalkStarted += OnWalkStarted;
            footStepTrigger.OnWalkFinished += OnWalkFinidhed;
            footStepTrigger.OnRunStarted += OnRunStarted;
            footStepTrigger.OnRunFinished += OnRunFinidhed;
        }

        private void OnGrenadeSwitchOn()
        {
            OnLeftHandIk(0f);
        }

        private void OnGrenadeSwitchOff()
        {
            OnLeftHandIk(1f);
        }

        public void OnGrenadeShow()
        {
            _onGrenadeShown.Invoke();
        }

        public void OnGrenadeHide()
        {
            _onGrenadeHidden.Invoke();
        }

        public void OnGrenadeThrow()
        {
            _onThrowGrenade.Invoke();
        }

        private void OnStartSwitchFromGrenade()
        {
            _onStartSwitchFromGrenade.Invoke();
        }
        
        private void OnStartSwitchToGrenade()
        {
            _onStartSwitchToGrenade.Invoke();
        }

        public void OnWalkStarted()
        {
            _onWalkStarted.Invoke();
        }

        public void OnWalkFinidhed()
        {
            _onWalkFinished.Invoke();
        }

        public void OnRunStarted()
        {
            _onRunStarted.Invoke();
        }

        public void OnRunFinidhed()
        {
            _onRunFinished.Invoke();
        }

        public void Rise()
        {
            _onRise.Invoke();
        }

        public void Die()
        {
            _onDie.Invoke();
        }

        /// <summary>
        /// Forwards the weight unchanged; the grenade switch handlers call it with 0 or 1.
        /// </summary>
        public void OnLeftHandIk(float weight)
        {
            _onLeftHandIkEvent.Invoke(weight);
        }

        private void OnWeaponSwitchLaunched()
        {
            _onWeaponSwitchLaunched.Invoke();
        }

        private void OnWeaponSwitchFinished()
        {
            _onWeaponSwitchFinished.Invoke();
        }

        private void OnDestroy()
        {
            // The null checks cover the case where Start never ran and the fields were never
            // assigned.
            if (_switchWeaponEvent != null)
            {
                _switchWeaponEvent.OnEnter -= OnWeaponSwitchFinished;
                _switchWeaponEvent.OnExit -= OnWeaponSwitchLaunched;
            }

            if (_grenadeSwitchEvent != null)
            {
                   _grenadeSwitchEvent.OnEnter -= OnGrenadeSwitchOff;
                _grenadeSwitchEvent.OnExit -= OnGrenadeSwitchOn;
            }
        }

        public void OnWeaponReloadLaunched()
        {
            _onWeaponReloadLaunched.Invoke();
        }

        public void OnWeaponReloadFinished()
        {
            _onWeaponReloadFinished.Invoke();
        }
    }
}
