/*
 * Wraps a CanvasGroup so that its alpha, interactability and raycast blocking can be set through
 * plain properties.
 */
using UnityEngine;

namespace Aftermath.Client.Views.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupHelper : MonoBehaviour
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;

        protected void Awake()
        {
            // Keeps a group assigned in the inspector. Otherwise it takes the CanvasGroup on this
            // object, which RequireComponent ensures is present.
            _canvasGroup = _canvasGroup ?? GetComponent<CanvasGroup>();
        }

        public float Alpha
        {
            get { return _canvasGroup.alpha; }
            set { _canvasGroup.alpha = value; }
        }

        public bool Interactable
        {
            get { return _canvasGroup.interactable; }
            set { _canvasGroup.interactable = value; }
        }

        public bool BlockRaycasts
        {
            get { return _canvasGroup.blocksRaycasts; }
            set { _canvasGroup.blocksRaycasts = value; }
        }
    }
}
