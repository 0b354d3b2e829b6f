/*
 * Keeps one direction marker per damage source id. ShowDamage either extends the hide time of an
 * id already shown or takes a marker from the pool, creating one from the prefab when the pool is
 * empty. It records the show and hide times and makes sure a single coroutine is running. Each
 * frame that coroutine returns expired markers to the pool and sets each remaining marker's target
 * alpha. It ends when no markers are left, and disabling the component returns every marker to the
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Aftermath.Client.Views
{
    public sealed class DamageView : MonoBehaviour, IDamageView
    {
        /// <summary>
        /// Seconds a marker stays up after its latest hit; repeated hits from the same id restart
        /// this span.
        /// </summary>
        [SerializeField] private float _damageDirectionViewLifeTime;
        [SerializeField] private GameObject _damageDirectionViewOriginal;

        private Coroutine _coroutine;

        private readonly List<DamageDirectionViewInfo> _infos = new List<DamageDirectionViewInfo>();
        /// <summary>
        /// Pool of hidden markers, used as a stack from its end.
        /// </summary>
        private readonly List<IDamageDirectionView> _cache = new List<IDamageDirectionView>();

        #region MonoBehaviour
        private void OnDisable()
        {
            // Deactivating the object halts the coroutine, so markers are returned and the handle
            // dropped here, letting the next ShowDamage start a fresh one.
            _infos.ForEach(info => ReleaseView(info.View));
            _infos.Clear();
            _coroutine = null;
        }
        #endregion

        private IDamageDirectionView GetView()
        {
            if (_cache.Count == 0)
            {
                // New markers are parented under this view and returned without a Show call; only
                // pooled ones are shown again.
                var go = Object.Instantiate(_damageDirectionViewOriginal, transform, false);
                return go.GetComponent<IDamageDirectionView>();
            }

            // Taking the last element keeps RemoveAt from shifting the list.
            var lastIndex = _cache.Count - 1;
            var view = _cache[lastIndex];
            view.Show();
            _cache.RemoveAt(lastIndex);
            return view;
        }

        private void ReleaseView(IDamageDirectionView view)
        {
            view.Hide();
            _cache.Add(view);
        }

        private IEnumerator UpdateViewsTransparency()
        {
            System.Action<DamageDirectionViewInfo> updateTransparency = (info) =>
            {
                var time = Time.time;
                var showTime = info.ShowTime;
                var hideTime = info.HideTime;
                // Full alpha only between show plus appear time and hide minus fade time. Example:
                // shown at 10, lifetime 2, appear 0.3, fade 0.5 gives target 1 from 10.3 to 11.5
                // and 0 otherwise. The marker's own fade therefore ends near 12, when it is
                // released.
                var alpha = (time >= showTime + info.View.AppearTime && time <= hideTime - info.View.FadeTime) ? 1 : 0;
                info.View.SetTransparency(alpha);
            };

            System.Predicate<DamageDirectionViewInfo> isOutdated = (info) =>
            {
                // Releasing inside the predicate hides and pools a marker in the same pass that
                // drops its entry.
                var outdated = Time.time > info.HideTime;
                if (outdated)
                {
                    ReleaseView(info.View);
                }
                return outdated;
            };

            var waitForEndOfFrame = new WaitForEndOfFrame();
            while (_infos.Count != 0)
            {
                // Expired entries go first, so transparency is only set on markers still in use.
                _infos.RemoveAll(isOutdated);
                _infos.ForEach(updateTransparency);
                yield return waitForEndOfFrame;
            }

            _coroutine = null;
        }

        public void ShowDamage(uint id, Vector3 direction)
        {
            var info = _infos.Find(i => i.Id == id);

            if (info != null)
            {
                // Only the hide time moves; the show time stays, so a marker already shown remains
                // fully visible instead of fading in again.
                info.HideTime = Time.time + _damageDirectionViewLifeTime;
            }
            else
            {
                info = new DamageDirectionViewInfo
                {
                    Id = id,
                    View = GetView(),
                    ShowTime = Time.time,
                    HideTime = Time.time + _damageDirectionViewLifeTime
                };

                _infos.Add(info);

                // One coroutine serves all markers; it clears this handle when the list empties.
                if (_coroutine == null)
                {
                    _coroutine = StartCoroutine(UpdateViewsTransparency());
                }
            }

            // The direction is updated for both new and refreshed markers, so it always follows
            // the latest hit.
            var view = info.View;
            view.SetDirection(direction);
        }

        private class DamageDirectionViewInfo
        {
            public uint Id;
            public IDamageDirectionView View;
            public float ShowTime;
            public float HideTime;
        }
    }
}
