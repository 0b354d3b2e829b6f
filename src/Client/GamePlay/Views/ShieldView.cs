/*
 * Shows a shield strength bar that starts hidden and is shown or hidden only when its active state
 * would change.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Aftermath.Client.GamePlay.Views
{
	public sealed class ShieldView : MonoBehaviour
    {
        [SerializeField] private Image _strangthBar;
        private float _oldValue;

		private void Awake()
        {
			Hide();
		}

		public void Show()
        {
			if (!gameObject.activeSelf)
            {
				gameObject.SetActive(true);
			}
		}

		public void Hide()
        {
			if (gameObject.activeSelf)
            {
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Changes of 0.01 or less from the last applied value are ignored: after 0.50, a call with
		/// 0.505 is skipped but 0.52 is drawn. The stored value is the unclamped one.
		/// </summary>
		public void SetStrangth(float value)
        {
		    if (Mathf.Abs(_oldValue - value) > 0.01f)
            {
		        _strangthBar.fillAmount = Mathf.Clamp01(value);
		        _oldValue = value;
            }
		}
	}
}
