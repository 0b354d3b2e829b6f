namespace Assets.Aftermath.Code.Client.Views.UI
{
    using UnityEngine;

    /// <summary>
    /// Компонент для работы с прямоугольником View в JS.
    /// <notice>
    /// Компонент является вспомогательным, для связывания компонентов JS и View.
    /// </notice>
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class RectTransformAdapter : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; the properties below must not be used before Awake has run.
        /// </summary>
        private RectTransform _cached;

        /// <summary>
        /// Получить или установить родительский трансформ.
        /// </summary>
        public Transform Parent
        {
            get
            {
                return _cached.parent;
            }
            set
            {
                // A null parent is ignored, so this adapter can never detach the transform from
                // its parent.
                if (value == null)
                {
                    return;
                }

                // Assigning parent directly keeps the world position, unlike SetParent with
                // worldPositionStays false.
                _cached.parent = value;
            }
        }

        /// <summary>
        /// Получить или установить точку привязки.
        /// </summary>
        public Vector2 AnchoredPosition
        {
            get
            {
                return _cached.anchoredPosition;
            }
            set
            {
                _cached.anchoredPosition = value;
            }
        }

        /// <summary>
        /// Получить или установить минимальную точку привязки.
        /// </summary>
        public Vector2 AnchorMin
        {
            get
            {
                return _cached.anchorMin;
            }
            set
            {
                _cached.anchorMin = value;
            }
        }

        /// <summary>
        /// Получить или установить максимальню точку привязки.
        /// </summary>
        public Vector2 AnchorMax
        {
            get
            {
                return _cached.anchorMax;
            }
            set
            {
                _cached.anchorMax = value;
            }
        }

        /// <summary>
        /// Protected so a derived component can override or call it; Unity still invokes it as the
        /// Awake message.
        /// </summary>
        protected void Awake()
        {
            _cached = GetComponent<RectTransform>();
        }
    }
}
