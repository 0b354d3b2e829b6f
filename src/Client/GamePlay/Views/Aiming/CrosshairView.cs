/*
 * Crosshair UI element handed out by a pool. Show points its ScreenTargetUiImproved at a target
 * and remembers the pool; Hide returns the element to that pool and raises OnHide; Reset restores
 * the starting scale, anchored position and empty target. The nested Factory instantiates
 * crosshairs under a shared parent object.
 */
using System;
using Aftermath.Client.Core.Utilities;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Aiming
{
    public class CrosshairView : MonoBehaviour
    {
        public event Action<CrosshairView> OnHide;

        private ICrosshairViewProvider _pool;
        
        private RectTransform _rectTransform;
        private Vector2 _startAnchoredPosition = Vector2.zero;
        private ScreenTargetUiImproved _screenTargetUi;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _screenTargetUi = GetComponent<ScreenTargetUiImproved>();
            // Recorded once so Reset can put the element back where it started.
            _startAnchoredPosition = _rectTransform.anchoredPosition;
        }

        public void Show(ICrosshairViewProvider pool, Transform target)
        {
            _screenTargetUi.Target = target;
            _pool = pool;
        }
        
        public void Hide()
        {
            // Calling Hide before any Show does nothing: nothing is despawned and no event is
            // raised.
            if(_pool==null)
            { 
                return;
            }

            _pool.DespawnView(this);
            OnHide.SafeInvoke(this);
        }

        public void Reset()
        {
            transform.localScale = Vector3.one;
            _rectTransform.anchoredPosition = _startAnchoredPosition;
            _screenTargetUi.Target = null;
        }

        public sealed class Factory : IFactory<CrosshairView>
        {
            private readonly CrosshairView _prefab;
            private readonly Transform _transformGroup;

            public Factory(CrosshairView prefab)
            {
                // Each factory creates one "CrosshairsPool" object that parents every crosshair it
                // makes.
                var objectGroup = new GameObject("CrosshairsPool");
                _transformGroup = objectGroup.transform;
                _prefab = prefab;
            }

            public CrosshairView Create()
            {
                var view = Instantiate(_prefab, _transformGroup);
                return view;
            }
        }
    }
}
