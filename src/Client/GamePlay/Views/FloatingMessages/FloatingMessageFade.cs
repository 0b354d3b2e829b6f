/*
 * Fades the message's canvas group in and then out over the message's lifetime, starting a new
 * fade coroutine each time it is enabled.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.FloatingMessages
{
    [RequireComponent(typeof(FloatingMessageView))]
    public sealed class FloatingMessageFade : MonoBehaviour
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;
            
        [SerializeField]
        private float _fadeTimeInSeconds;
        
        private FloatingMessageView _floatingMessageView;

        private FloatingMessageView FloatingMessageView
        {
            get
            {
                return _floatingMessageView ?? (_floatingMessageView = GetComponent<FloatingMessageView>());
            }
        }

        private void OnEnable()
        {
            StartCoroutine(Fade(FloatingMessageView.LifeTimeInSeconds, _fadeTimeInSeconds));
        }

        private IEnumerator Fade(float lifeTime, float fadeTime)
        {
            // Caps the fade at half the lifetime so fade-in and fade-out cannot overlap: a
            // lifetime of 2 with a fade of 1.5 uses 1.
            fadeTime = Math.Min(fadeTime, lifeTime / 2f);

            var waitForEndOfFrame = new WaitForEndOfFrame();

            float elapsed = 0f;
            while (elapsed < lifeTime)
            {
                // Gives the time to the nearer end of the lifetime. With a lifetime of 4, at 0.5 s
                // the factor is 0.5, so a 1 s fade gives alpha 0.5, and from 1 s to 3 s the alpha
                // is 1.
                float factor = lifeTime / 2f - Math.Abs(elapsed - lifeTime / 2f);
                _canvasGroup.alpha = factor < fadeTime ? factor / fadeTime : 1f;
                // Waits for the frame to end before adding that frame's delta, so the first alpha
                // written is for elapsed 0.
                yield return waitForEndOfFrame;
                elapsed += Time.deltaTime;
            }
        }
    }
}
