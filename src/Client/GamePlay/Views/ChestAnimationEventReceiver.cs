/*
 * Relays the Animator's chest behaviours to two inspector UnityEvents, one for appearance and one
 * for opening. Awake builds the event-to-handler map once. Each enable fetches the behaviours and
 * subscribes them, and each disable unsubscribes them and drops the array.
 */
using System;
using System.Collections.Generic;
using ModestTree;
using UnityEngine;
using UnityEngine.Events;

namespace Aftermath.Client.GamePlay.Views
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Animator))]
    public sealed class ChestAnimationEventReceiver : MonoBehaviour
    {
        #region inspector-fields

#pragma warning disable 0169, 0414, 0649
        [SerializeField] private UnityEvent _onChestAppearance;
        [SerializeField] private UnityEvent _onChestOpening;
#pragma warning restore 0169, 0414, 0649

        #endregion

        private Animator _animator;
        private Dictionary<ChestAnimationBehaviour.Event, Action> _eventToActions;
        private ChestAnimationBehaviour[] _behaviours;

        private void Awake()
        {
            _animator = GetComponent<Animator>();

            // The lambdas are created once, here, so OnDisable removes the same delegate instances
            // that OnEnable added; building them per call would leave the old ones attached.
            _eventToActions = new Dictionary<ChestAnimationBehaviour.Event, Action>
            {
                { ChestAnimationBehaviour.Event.Appearance, () => Raise(_onChestAppearance) },
                { ChestAnimationBehaviour.Event.Opening, () => Raise(_onChestOpening) },
            };
        }

        private void OnEnable()
        {
            _behaviours = _animator.GetBehaviours<ChestAnimationBehaviour>();
            // Each behaviour's EventType must be a key in the map, or the lookup throws.
            _behaviours.ForEach(i => i.OnEvent += _eventToActions[i.EventType]);
        }

        private void OnDisable()
        {
            _behaviours.ForEach(i => i.OnEvent -= _eventToActions[i.EventType]);
            _behaviours = null;
        }

        private static void Raise(UnityEvent unityEvent)
        {
            unityEvent.Invoke();
        }
    }
}
