// Stand-in for the game engine's UnityEngine.RectTransform: a UI rectangle laid out by anchors, pivot and size
// (no registry serves the engine).
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        internal override void TakeOver(Transform old)
        {
            base.TakeOver(old);
            if (old is RectTransform r) CopyLayout(r);
        }

        internal void CopyLayout(RectTransform from)
        {
            _anchorMin = from._anchorMin;
            _anchorMax = from._anchorMax;
            _sizeDelta = from._sizeDelta;
            _pivot = from._pivot;
        }

        private Vector2 ParentSize
        {
            get
            {
                var p = parent as RectTransform;
                return p != null ? p.rect.size : Vector2.zero;
            }
        }

        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; Changed(); } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; Changed(); } }
        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; Changed(); } }
        public Vector2 pivot { get { return _pivot; } set { _pivot = value; Changed(); } }

        // The anchored position is the pivot's offset from the anchor reference point (the anchors' pivot-weighted point).
        private Vector2 AnchorReference
        {
            get
            {
                var ps = ParentSize;
                var p = parent as RectTransform;
                var parentPivot = p != null ? p.pivot : new Vector2(0.5f, 0.5f);
                var anchor = new Vector2(Mathf.LerpUnclamped(_anchorMin.x, _anchorMax.x, _pivot.x), Mathf.LerpUnclamped(_anchorMin.y, _anchorMax.y, _pivot.y));
                return Vector2.Scale(anchor - parentPivot, ps);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set
            {
                var p = value + AnchorReference;
                localPosition = new Vector3(p.x, p.y, localPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                var size = Vector2.Scale(ParentSize, _anchorMax - _anchorMin) + _sizeDelta;
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                var offset = value - offsetMin;
                _sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                var offset = value - offsetMax;
                _sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, _pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var sd = _sizeDelta;
            sd[i] = size - ParentSize[i] * (_anchorMax[i] - _anchorMin[i]);
            sizeDelta = sd;
        }

        /// <summary>
        /// A null array or one shorter than four throws here, where Unity logs an error and returns
        /// without writing any corners; GetWorldCorners inherits this through its call.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            var m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
        }

        private void Changed()
        {
            hasChanged = true;
            if (gameObject != null) gameObject.SendMessage("OnRectTransformDimensionsChange", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
