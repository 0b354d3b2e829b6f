// Stand-in for the UI Extensions library's UnityEngine.UI.Extensions.HorizontalScrollSnap (no registry serves it):
// lays the scroll content's children out side by side, one page each, and snaps to a page.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(ScrollRect))]
    public class HorizontalScrollSnap : UIBehaviour
    {
        [SerializeField]
        private int StartingScreen;

        private int _currentPage;

        public int ChildObjectsCount { get; private set; }

        protected override void Start()
        {
            base.Start();
            UpdateLayout();
            GoToScreen(StartingScreen);
        }

        public void UpdateLayout()
        {
            var scroll = GetComponent<ScrollRect>();
            var content = scroll != null ? scroll.content : null;
            if (content == null) return;
            var viewport = transform as RectTransform;
            float width = viewport != null ? viewport.rect.width : 0f;
            ChildObjectsCount = content.childCount;
            for (int i = 0; i < content.childCount; i++)
            {
                var child = content.GetChild(i) as RectTransform;
                if (child == null) continue;
                child.anchorMin = child.anchorMax = new Vector2(0f, 0.5f);
                child.pivot = new Vector2(0.5f, 0.5f);
                child.anchoredPosition = new Vector2(width * (i + 0.5f), 0f);
            }
            content.sizeDelta = new Vector2(width * ChildObjectsCount, content.sizeDelta.y);
            GoToScreen(_currentPage);
        }

        public void GoToScreen(int screenIndex)
        {
            var scroll = GetComponent<ScrollRect>();
            _currentPage = ChildObjectsCount == 0 ? 0 : Mathf.Clamp(screenIndex, 0, ChildObjectsCount - 1);
            if (scroll != null && ChildObjectsCount > 1) scroll.horizontalNormalizedPosition = (float)_currentPage / (ChildObjectsCount - 1);
        }
    }
}
