/*
 * Checks the sibling InputField at the end of every frame and raises OnTextChanged whenever its
 * text differs from the last value seen. This includes text changed from code.
 */
namespace Aftermath.Client.Views.UI
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    /// <summary>
    /// Компонент для отслеживания изменения текста в текстовом поле.
    /// </summary>
    [RequireComponent(typeof(InputField))]
    public sealed class TextChangingTracker : MonoBehaviour
    {
        #region fields

        public UnityEvent OnTextChanged;

        private InputField _inputField;

        #endregion fields

        #region MonoBehaviour callbacks

        private void Awake()
        {
            _inputField = GetComponent<InputField>();
        }

        private void OnEnable()
        {
            StartCoroutine(TextChangingTracking());
        }

        #endregion MonoBehaviour callbacks

        private IEnumerator TextChangingTracking()
        {
            // The baseline is taken when tracking starts, so text changed while the object was
            // inactive does not raise the event on re-enable.
            var text = _inputField.text;
            var waitForEndOfFrame = new WaitForEndOfFrame();
            while (true)
            {
                yield return waitForEndOfFrame;

                if (text != _inputField.text)
                {
                    text = _inputField.text;
                    if (OnTextChanged != null)
                    {
                        OnTextChanged.Invoke();
                    }
                }
            }
        }
    }
}
