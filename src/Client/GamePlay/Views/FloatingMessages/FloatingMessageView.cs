/*
 * Each time it is enabled, waits its lifetime and then detaches from its parent and deactivates.
 * Every disable raises OnRelease, whether it comes from that timeout, from Hide or from a parent
 * being deactivated.
 */
using System;
using System.Collections;
using Aftermath.Client.Core.Utilities;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.FloatingMessages
{
    /// <inheritdoc cref="IFloatingMessage" />
    public class FloatingMessageView : MonoBehaviour, IFloatingMessage
    {
        [SerializeField]
        private float _lifeTimeInSeconds;

        /// <inheritdoc cref="IFloatingMessage.OnRelease" />
        public event Action<FloatingMessageView> OnRelease;

        /// <inheritdoc cref="IFloatingMessage.LifeTimeInSeconds" />
        public float LifeTimeInSeconds
        {
            get { return _lifeTimeInSeconds; }
        }

        /// <inheritdoc cref="IFloatingMessage.Type" />
        public Common.WorldState.FloatingMessages.GameplayEventType Type { get; set; }

        private void OnEnable()
        {
            StartCoroutine(Waiting(_lifeTimeInSeconds));
        }

        private void OnDisable()
        {
            Release();
        }

        /// <summary>
        /// WaitForSeconds uses scaled time. A disable before it ends stops the coroutine, so
        /// OnTimeElapsed is skipped.
        /// </summary>
        private IEnumerator Waiting(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            OnTimeElapsed();
        }

        private void OnTimeElapsed()
        {
            // Moves the message to the scene root, keeping its local position values instead of
            // its world position, before it deactivates.
            transform.SetParent(null, false);
            Hide();
        }

        private void Release()
        {
            OnRelease.SafeInvoke(this);
        }

        /// <inheritdoc cref="IFloatingMessage.Show" />
        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <inheritdoc cref="IFloatingMessage.Hide" />
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
