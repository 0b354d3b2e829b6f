/*
 * Refreshes the sibling HorizontalScrollSnap's layout one frame after UpdaetScroll is called, so
 * changes made in the current frame are applied first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI.Extensions;


namespace Aftermath.Client.Views.UI
{
    [RequireComponent(typeof(HorizontalScrollSnap))]
    public sealed class HorizontalScrollUpdater : MonoBehaviour
    {
        private HorizontalScrollSnap _horizontalScrollSnap;

        protected HorizontalScrollSnap HorizontalScrollSnap
        {
            get { return _horizontalScrollSnap ?? (_horizontalScrollSnap = GetComponent<HorizontalScrollSnap>()); }
        }

        public void UpdaetScroll()
        {
            // Coroutines cannot start on inactive objects, so calls made while inactive are
            // ignored, not queued.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(UpdateSnap());                
            }
        }

        private IEnumerator UpdateSnap()
        {
            // Waits one frame before calling UpdateLayout.
            yield return null;
            HorizontalScrollSnap.UpdateLayout();
        }
    }
}
