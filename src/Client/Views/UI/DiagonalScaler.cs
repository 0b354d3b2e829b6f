/*
 * Each frame keeps a rotated RectTransform centred in its parent and resizes it along its own
 * rotation to span the parent's rect. It also folds the z angle so the element is not turned
 * upside down. Without a parent, it disables itself on enable.
 */
using UnityEngine;

namespace Aftermath.Client.Views.UI
{
    [ExecuteInEditMode]
    public class DiagonalScaler : MonoBehaviour
    {
        RectTransform _parent;
        RectTransform _current;

        void OnEnable()
        {
            if(transform.parent != null)
            {
                _parent = (RectTransform)transform.parent.transform;
                _current = (RectTransform)transform;
            }else
            {
                enabled = false;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if(_parent != null)
            {
                //remove all flip
                var angleDeg = _current.eulerAngles.z;
                // Angles of 270° and above are mirrored, so 300° becomes 60°. This only feeds the
                // size calculation; the transform keeps its angle.
                if (angleDeg >= 270)
                {
                    angleDeg = 360 - angleDeg;
                }
                // Angles from 90° to 270° are clamped to 90° and written back, so a rotation of
                // 180° snaps to 90°.
                if(angleDeg >= 90 && angleDeg <= 270)
                {
                    angleDeg = Mathf.Clamp(angleDeg, -90, 90);
                    _current.eulerAngles = new Vector3(0, 0, angleDeg);
                }
                

                //resize diagonal
                var rad = angleDeg * Mathf.Deg2Rad;
                var rect = _parent.rect;

                // For a parent of 200 by 100 at 0°, tan is 0 and cos is 1. That gives width 100
                // and height 50, doubled into a sizeDelta of (200, 100).
                var height1 = Mathf.Tan(rad) * rect.height * 0.5f;
                var triangleWidth = rect.width * 0.5f + height1;
                var width = Mathf.Cos(rad) * triangleWidth;

                var width1 =  Mathf.Tan(rad) * rect.width * 0.5f;
                var triangleHeight = rect.height * 0.5f + width1;
                var height =  Mathf.Cos(rad) * triangleHeight;

                _current.anchoredPosition = Vector2.zero;
                _current.sizeDelta = new Vector2(width * 2, height * 2);
            }
        }
    }
}
