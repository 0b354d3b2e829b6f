/*
 * Shows a bad-network indicator at once and hides it only after a serialized delay, by activating
 * and deactivating its own GameObject. Setting Visible back to true before the delay ends cancels
 * the pending hide.
 */
using System.Collections;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public class BadNetworkView : MonoBehaviour
    {
        private bool _visible;
        private Coroutine _coroutine;

        [SerializeField] private float _hideDelay;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Repeated sets to the same value do nothing, so a hide that is already scheduled
                // is not restarted.
                if (_visible != value)
                {
                    _visible = value;
                    if (_visible)
                    {
                        Show();
                        if (_coroutine != null)
                        {
                            StopCoroutine(_coroutine);
                            _coroutine = null;
                        }
                    }
                    else
                    {
                        _coroutine = StartCoroutine(DeferredHide(_hideDelay));
                    }
                }
            }
        }

        private void Start()
        {
            // Starts hidden, unless Visible was already set true before Start ran.
            if (!_visible)
            {
                Hide();
            }
        }

        private void OnDisable()
        {
            // Deactivating the object stops its coroutines, including the one that called Hide, so
            // the stale handle is cleared here.
            _coroutine = null;
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private IEnumerator DeferredHide(float delay)
        {
            yield return new WaitForSeconds(delay);
            Hide();
        }
    }
}
