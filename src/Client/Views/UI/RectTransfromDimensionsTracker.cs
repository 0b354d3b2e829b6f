/*
 * Re-raises Unity's rect-resize callback as a serializable UnityEvent, so listeners can be wired
 * in the inspector.
 */
namespace Aftermath.Client.Views.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    /// <summary>
    /// Компонент для реагирования на изменения размера Rect Transfrom.
    /// </summary>
    public sealed class RectTransfromDimensionsTracker : UIBehaviour
    {
        [Serializable]
        public sealed class DimensionsChangeEvent : UnityEvent { }

        #region fieldsValue

        public DimensionsChangeEvent OnDimensionsChange;

        #endregion

        #region methods

        protected override void OnRectTransformDimensionsChange()
        {
            // The base call runs first so that UIBehaviour's own handling finishes before
            // listeners react.
            base.OnRectTransformDimensionsChange();

            OnDimensionsChange.Invoke();
        }

        #endregion
    }
}
