namespace Aftermath.Client.Views.UI
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Преобразователь события тн чистого C# в событие Unity.
    /// </summary>
    public sealed class ToUnityEventConverter : MonoBehaviour
    {
        /// <summary>
        /// Класс, отвечающий за необходимые обработчики событий
        /// </summary>
        public class Event : UnityEngine.Events.UnityEvent { }

        /// <summary>
        /// Public with SerializeField so it is editable in the inspector and reachable from code.
        /// </summary>
        [SerializeField]
        public Event OnEvent = new Event();

        /// <summary>
        /// Метод обработчика события, которое конвертируется в событие Unity.
        /// </summary>
        public void EventHandler()
        {
            OnEvent.Invoke();
        }
    }
}
