/*
 * Hands out crosshair views and reuses despawned ones before building more: SpawnView pops from
 * the stack or creates through the injected factory, and DespawnView deactivates a view and pushes
 * it back. The active list records which views are currently out.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Aiming
{
    public class CrosshairViewProvider : MonoBehaviour, ICrosshairViewProvider
    {
        private readonly Stack<CrosshairView> _pool = new Stack<CrosshairView>();
        private readonly List<CrosshairView> _activeViews = new List<CrosshairView>();

        [Inject]
        public CrosshairView.Factory CrosshairViewFactory { get; set; }
        
        public CrosshairView SpawnView()
        {
            if (_pool.Count > 0)
            {
                var view = _pool.Pop();
                _activeViews.Add(view);
                view.gameObject.SetActive(true);
                return view;
            }

            // Only newly built views are parented here; pooled views keep the parent they got when
            // first created.
            var newView = CrosshairViewFactory.Create();
            newView.transform.SetParent(transform);
            _activeViews.Add(newView);
            newView.gameObject.SetActive(true);
            return newView;
        }

        public void DespawnView(CrosshairView view)
        {
            // A view not in the active list, such as one despawned twice, is ignored, so the stack
            // never holds it twice.
            if (_activeViews.Contains(view))
            {
                view.gameObject.SetActive(false);
                _activeViews.Remove(view);
                _pool.Push(view);
            }
        }
    }
}
