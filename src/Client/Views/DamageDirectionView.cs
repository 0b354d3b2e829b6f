/*
 * Draws one damage-direction marker whose mesh alpha eases toward a target value. SetTransparency
 * clamps the target and restarts a coroutine that interpolates _sourceAlpha toward it over
 * AppearTime when rising or FadeTime when falling. Every Update writes _sourceAlpha into the
 * material and turns the object to face the last direction set. Hide deactivates the object, which
 * ends the coroutine, so OnDisable drops the handle and jumps the alpha to its target.
 */
using System.Collections;
using UnityEngine;

namespace Aftermath.Client.Views
{
    public sealed class DamageDirectionView : MonoBehaviour, IDamageDirectionView
    {
        [SerializeField] private float _appearTime;
        [SerializeField] private float _fadeTime;
        [SerializeField] private MeshRenderer _meshRenderer;

        private Vector3 _direction;
        /// <summary>
        /// Alpha the running fade is heading for, always in 0..1 after SetTransparency's clamp.
        /// </summary>
        private float _targetAlpha;
        /// <summary>
        /// Alpha shown right now; the fade coroutine advances it and Update copies it to the
        /// material.
        /// </summary>
        private float _sourceAlpha;
        private Coroutine _coroutine;

        public float AppearTime => _appearTime;
        public float FadeTime => _fadeTime;

        private void Start()
        {
            UpdateTransparency(_sourceAlpha);
        }

        private void Update()
        {
            // Alpha is written every frame rather than only when it changes, so the material
            // follows the coroutine with no extra signalling.
            UpdateTransparency(_sourceAlpha); 
            transform.rotation = Quaternion.LookRotation(_direction, Vector3.up);
        }

        private void OnDisable()
        {
            // Without clearing the handle, LaunchFade would see a stale coroutine after
            // reactivation and never start a new fade.
            _coroutine = null;
            _sourceAlpha = _targetAlpha;
        }

        private void LaunchFade()
        {
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(UpdateTransparency());
            }
        }

        private void CancelFade()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }

        private IEnumerator UpdateTransparency()
        {
            // Start and end values are captured once, so later changes to the fields only take
            // effect through a restart by SetTransparency.
            var sourceAlpha = _sourceAlpha;
            var targetAlpha = _targetAlpha;
            var delta = targetAlpha - sourceAlpha; 
            // This is just the sign of delta: going 0 to 1 gives delta 1 and uses _appearTime,
            // going 1 to 0 gives -1 and uses _fadeTime, and zero counts as appearing.
            var duration = Mathf.Abs(delta) * delta >= 0 ? _appearTime : _fadeTime;
            var elapsed = 0f;
            var waitForEndOfFrame = new WaitForEndOfFrame();
            // The inclusive test plus Clamp01 makes the last step land exactly on the target; with
            // duration 0 the loop runs once, elapsed/0 is infinity and clamps to 1.
            while (elapsed <= duration)
            {
                yield return waitForEndOfFrame;
                elapsed += Time.deltaTime;
                _sourceAlpha = Mathf.Lerp(sourceAlpha, targetAlpha, Mathf.Clamp01(elapsed / duration));
            }
            _coroutine = null;
        }

        private void UpdateTransparency(float a)
        {
            // Reading .material gives this renderer its own material instance, so changing alpha
            // does not touch other markers sharing the asset.
            var color = _meshRenderer.material.color;
            color.a = a;
            _meshRenderer.material.color = color;
        }

        public void SetDirection(Vector3 direction)
        {
            _direction = direction;
        }

        public void SetTransparency(float a)
        {
            a = Mathf.Clamp01(a);
            // An unchanged target leaves the running fade alone, so the per-frame calls from
            // DamageView do not keep restarting it.
            if (_targetAlpha != a)
            {
                _targetAlpha = a;
                // Cancelling before launching makes the new fade start from the alpha reached so
                // far, because LaunchFade does nothing while a handle is held.
                CancelFade();
                LaunchFade();
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
