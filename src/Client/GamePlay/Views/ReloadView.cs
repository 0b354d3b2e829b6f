/*
 * Drives a reload progress bar that stays hidden while progress is zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views
{
	public sealed class ReloadView : MonoBehaviour
    {
        [SerializeField]
        private Image _progressBar;

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        public float Progress
        {
            get => _progressBar.fillAmount;
            // The value is clamped to 0..1 first: 1.4 fills the bar, and -0.2 becomes 0, which
            // hides it.
            set
            {
                var progress = Mathf.Clamp01(value);
                gameObject.SetActive(progress > 0f);
                _progressBar.fillAmount = progress;
            }
        }
    }
}
