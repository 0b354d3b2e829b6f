namespace Aftermath.Client.Views.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Преобразователь события изменения скролл объекта <see cref="UnityEngine.UI.ScrollRect.onValueChanged"/> в событие Unity.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public sealed class ScrollValueChangedEventConverter : MonoBehaviour
    {
        /// <summary>
        /// Событие изменеия скролла.
        /// </summary>
        public UnityEngine.Events.UnityEvent ScrollValueChangedAction;

        /// <summary>
        /// Обработчик события <see cref="UnityEngine.UI.ScrollRect.onValueChanged"/>.
        /// </summary>
        public void OnValueChanged(Vector2 position)
        {
            // The scroll position is dropped; listeners only learn that the scroll changed.
            ScrollValueChangedAction.Invoke();
        }
    }
}
