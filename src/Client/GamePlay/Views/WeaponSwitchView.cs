/*
 * Shows, hides and fills a progress bar view, and WeaponSwitchEvent is an empty StateEvent type.
 * The view starts hidden from Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class WeaponSwitchEvent : StateEvent
    { }

    public sealed class WeaponSwitchView : MonoBehaviour
    {
        [SerializeField]
        private Image _progressBar;

        private void Awake()
        {
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Clamped to 0..1, so 1.4 fills the bar and -0.2 empties it.
        /// </summary>
        public void SetProgress(float value)
        {
            _progressBar.fillAmount = Mathf.Clamp01(value);
        }
    }
}
