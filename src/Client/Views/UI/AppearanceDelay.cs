/*
 * Each time the object is enabled, hides _content, waits DelayInSeconds of scaled time, then shows
 * the content and invokes _appearanceAction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Aftermath.Client.Views.UI
{
    public sealed class AppearanceDelay : MonoBehaviour
    {
        [SerializeField]
        private GameObject _content;

        [SerializeField]
        private UnityEvent _appearanceAction;

        public float DelayInSeconds { get; set; }

        private void OnEnable()
        {
            // DelayInSeconds is not serialized and defaults to 0, so it must be set before the
            // object is enabled to affect that activation.
            StartCoroutine(Waiting(DelayInSeconds));
        }

        private IEnumerator Waiting(float seconds)
        {
            _content.SetActive(false);
            yield return new WaitForSeconds(seconds);
            _content.SetActive(true);
            _appearanceAction.Invoke();
        }
    }
}
