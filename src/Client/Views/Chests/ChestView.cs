/*
 * Clickable chest in the 3D scene. Interactive turns on or off the BoxCollider that receives mouse
 * clicks; a click raises ClickAction unless the mouse or an ending touch is over a UI element, and
 * disabling the object raises ResetAction.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Aftermath.Client.Views.Chests
{
    [RequireComponent(typeof(BoxCollider))]
    public sealed class ChestView : MonoBehaviour
    {
        private BoxCollider _boxCollider;
        private bool _interactive;

        public UnityEvent ClickAction = new UnityEvent();
        public UnityEvent ResetAction = new UnityEvent();

        public bool Interactive
        {
            get
            {
                return _interactive;
            }

            set
            {
                _interactive = value;

                // we need it because not every chest inits call OnEnable
                _boxCollider = _boxCollider ?? GetComponent<BoxCollider>();

                _boxCollider.enabled = _interactive;
            }
        }

        private void OnDisable()
        {
            ResetAction.Invoke();
        }

        private void OnMouseUpAsButton()
        {
            // A click that lands on UI is ignored so a control over the chest does not also raise
            // ClickAction.
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            // The parameterless IsPointerOverGameObject refers to the mouse pointer, so ending
            // touches are checked by their finger id.
            for (var i = 0; i < Input.touchCount; i++)
            {
                var touch = Input.GetTouch(i);

                if (touch.phase == TouchPhase.Ended && EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    return;
            }

            ClickAction.Invoke();
        }
    }
}
