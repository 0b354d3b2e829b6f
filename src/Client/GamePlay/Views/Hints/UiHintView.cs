/*
 * Positions this hint view at the anchor for a given hint. Setting CurrentHintId looks up that
 * hint's point data from the injected provider, makes its parent the active CurrentParent, and
 * copies parent, anchored position and anchors into the rect adapter. A null or empty id only
 * clears CurrentParent and leaves the rect where it is. The parent captured in Awake is treated as
 * the home parent and is never deactivated by the CurrentParent setter.
 */
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Providers.Hints;
using Assets.Aftermath.Code.Client.Views.UI;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Hints
{
    public class UiHintView : MonoBehaviour
    {
        [Inject]
        public IHintUiPointDataProvider PointDataProvider;
        
        private Transform _currentParent;
        private Transform _defaultParent;
        [SerializeField]
        private RectTransformAdapter _rectTransformAdapter;

        protected void Awake()
        {
            // Recorded so the CurrentParent setter can skip hiding the view's original parent.
            _defaultParent = this.transform.parent;
            // Replaces whatever adapter was assigned in the inspector with the one found on this
            // same object.
            _rectTransformAdapter = GetComponent<RectTransformAdapter>();
        }

        public Transform CurrentParent
        {
            get{ return _currentParent; }
            set
            {
                // The old parent is hidden only when it exists, is not the home parent and differs
                // from the new value, so setting the same parent twice keeps it active.
                if (_currentParent != null && _currentParent != _defaultParent && _currentParent != value)
                {
                    _currentParent.gameObject.SetActive(false);
                }

                _currentParent = value;
                if (_currentParent != null)
                {
                    _currentParent.gameObject.SetActive(true);
                }
            }
        }

        public string CurrentHintId
        {
			set { SetRectTransformData(value); }
        }

        private void SetRectTransformData(string hintId)
        {
            if (string.IsNullOrEmpty(hintId))
            {
                CurrentParent = null;
                return;
            }

            // PointDataProvider must already be injected before the first non-empty id arrives.
            var uiHintViewData = PointDataProvider.Get(hintId);
            // Done before reparenting the rect so the old anchor is hidden and the new one
            // activated first.
            CurrentParent = uiHintViewData.Parent;
            _rectTransformAdapter.Parent = uiHintViewData.Parent;
            _rectTransformAdapter.AnchoredPosition = uiHintViewData.Position;
            _rectTransformAdapter.AnchorMax = uiHintViewData.AnchorMax;
            _rectTransformAdapter.AnchorMin = uiHintViewData.AnchorMin;
        }
    }
}
