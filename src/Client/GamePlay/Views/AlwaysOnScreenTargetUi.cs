/*
 * Keeps a screen-target element fully inside its parent rectangle by clamping its local position
 * every frame, after the base class has placed it.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class AlwaysOnScreenTargetUi : ScreenTargetUi
    {
        private RectTransform _parent;

        protected override void Start()
        {
            base.Start();
            _parent = Transform.parent as RectTransform;
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            ClampToParent(Transform, _parent);
        }

        private void ClampToParent(RectTransform t, RectTransform parent)
        {
            var pos = t.localPosition;
            // Example: parent rect (-500,-300)-(500,300) and own rect (-20,-20)-(20,20) give an x
            // range of -480..480, so x 600 clamps to 480.
            var min = parent.rect.min - t.rect.min;
            var max = parent.rect.max - t.rect.max;
            pos = new Vector2(Mathf.Clamp(pos.x, min.x, max.x), Mathf.Clamp(pos.y, min.y, max.y));
            t.localPosition = pos;
        }
    }
}
