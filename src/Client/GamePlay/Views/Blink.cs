/*
 * Pulses a CanvasGroup's alpha as a triangle wave, from 1 down to 0 and back, once every
 * 1/_frequency seconds, inside a coroutine that starts each time the component is enabled.
 */
using System.Collections;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class Blink : MonoBehaviour
    {
#pragma warning disable 0649

        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField, Range(1f, 10f)] private float _frequency;

#pragma warning restore 0649

        private void OnEnable()
        {
            StartCoroutine(DoBlink());
        }

        private IEnumerator DoBlink()
        {
            var time = 0f;
            var waitForEndOfFrame = new WaitForEndOfFrame();

            while (true)
            {
                var normalizedTime = time * _frequency;
                // With _frequency 2 the period is 0.5 s; at time 0.125 the normalized time is
                // 0.25, so alpha is |2 × (0.25 − 0.5)| = 0.5.
                _canvasGroup.alpha = Mathf.Abs(2f * (normalizedTime - 0.5f));
                yield return waitForEndOfFrame;
                time = (time + Time.deltaTime) % (1f / _frequency);
            }
        }
    }
}
