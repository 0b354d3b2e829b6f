/*
 * Plays the serialized sound effect when OnEnter runs and stops it when OnExit runs. On destroy,
 * both handlers are detached from the held state event.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Hud
{
    public class StartMatchCountdownSound : MonoBehaviour
    {
        [SerializeField] 
        private Animator _animator;
        
        [SerializeField] 
        private SoundEffect _soundEffect;
        
        private StateEvent _stateEvent;

        private void Awake()
        {
        }
        
        private void OnExit()
        {
            _soundEffect.Stop();
        }

        private void OnEnter()
        {
            _soundEffect.Play();
        }

        private void OnDestroy()
        {
            // The state event may never have been assigned, so unsubscribing is skipped when it is
            // null.
            if (_stateEvent != null)
            {
                _stateEvent.OnEnter -= OnEnter;
                _stateEvent.OnExit -= OnExit;
            }
        }
    }
}
