/*
 * Pools damage number views. SpawnView pops a stored view or creates one through the injected
 * factory, adds it to the active list and activates it. DespawnView deactivates and stores a view
 * only if it is currently active, so a second despawn of the same view is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.DamageViews
{
    public class DamageNumberViewProvider : MonoBehaviour, IDamageNumberViewProvider
    {
        private readonly Stack<DamageNumberView> _pool = new Stack<DamageNumberView>();
        private readonly List<DamageNumberView> _activeViews = new List<DamageNumberView>();

        /// <summary>
        /// Zenject injects this, and it must be set before the first SpawnView that runs with an
        /// empty pool.
        /// </summary>
        [Inject]
        public DamageNumberView.Factory DamageNumberViewFactory { get; set; }

        public DamageNumberView SpawnView()
        {
            if (_pool.Count > 0)
            {
                var product = _pool.Pop();
                _activeViews.Add(product);
                product.gameObject.SetActive(true);

                return product;
            }

            DamageNumberView damageNumberView = DamageNumberViewFactory.Create();
            // Only new views are moved from the factory's group object to this provider; reused
            // views keep their parent.
            damageNumberView.transform.SetParent(transform);
            _activeViews.Add(damageNumberView);

            damageNumberView.gameObject.SetActive(true);

            return damageNumberView;
        }

        public void DespawnView(DamageNumberView view)
        {
            if (_activeViews.Contains(view))
            {
                view.gameObject.SetActive(false);
                _activeViews.Remove(view);
                _pool.Push(view);
            }
        }
    }
}
