// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.HorizontalScrollSnap: a scroll view
// that snaps to pages, one page per child of its content. Nothing is drawn; UpdateLayout recounts
// the pages and keeps the current page in range.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        /// <summary>
        /// The object whose children are the pages; this object's first child when not set.
        /// </summary>
        public Transform Content;

        public int StartingScreen;

        public int CurrentPage { get; private set; }

        public int PageCount { get; private set; }

        private void Awake()
        {
            CurrentPage = StartingScreen;
            UpdateLayout();
        }

        public void UpdateLayout()
        {
            var content = Content != null ? Content : (transform.childCount > 0 ? transform.GetChild(0) : null);
            var pages = 0;
            if (content != null)
            {
                for (var i = 0; i < content.childCount; i++)
                {
                    if (content.GetChild(i).gameObject.activeSelf)
                    {
                        pages++;
                    }
                }
            }
            PageCount = pages;
            CurrentPage = pages == 0 ? 0 : Mathf.Clamp(CurrentPage, 0, pages - 1);
        }
    }
}
