/*
 * Countdown label that shows the whole seconds remaining and hides itself when time runs out, when
 * deactivated, or on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class YouWasNoticedView : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        private const float Epsilon = 0.00001f;

        public void Activate(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void SetTime(float time)
        {
            if (time > 0f)
            {
                gameObject.SetActive(true);

                // Epsilon stops float noise from rounding up: 3.000001 still shows 3, while 2.1
                // shows 3.
                _text.text = Mathf.CeilToInt(time - Epsilon).ToString();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        private void Awake()
        {
            Activate(false);
        }
    }
}
