/*
 * Shows one pooled floating damage number over a target on screen. Show stores the target and the
 * provider, rewrites the label only when the value changes, and then SetData finds the config
 * entry for the damage type, applies its color and plays one of its animations picked at random.
 * When an animation in the serialized list finishes, HideView hands the view back to the provider
 * and raises OnDamageNumberHide. Reset puts back the scale and the anchored positions captured in
 * Awake and clears the target. The nested Factory clones the prefab under one group object and
 * gives each animation the time manager.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Common.WorldState.DamageSystems;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Random = UnityEngine.Random;

namespace Aftermath.Client.GamePlay.Views.DamageViews
{
    public sealed class DamageNumberView : MonoBehaviour
    {
        [SerializeField]
        private Text _numbersLabel;

        [SerializeField]
        private DamageViewData[] _damageViewDatas;

        /// <summary>
        /// Awake hooks HideView to OnFinish of each animation in this list and Factory gives each
        /// one the time manager, so an animation referenced only from a DamageViewData entry gets
        /// neither.
        /// </summary>
        [SerializeField]
        private List<DamageNumberAnimation> _damageNumberAnimations;

        public float AccumulativeFrequency = 1f;

        /// <summary>
        /// Stays null until the first Show, and HideView does nothing while it is null.
        /// </summary>
        private IDamageNumberViewProvider _pool;

        private RectTransform _rectTransform;
        private RectTransform _labelRectTransform;
        private ScreenTargetUi _screenTargetUi;

        /// <summary>
        /// Last value written to the label, so a repeated Show with the same damage skips ToString
        /// and the text rebuild; starting at -1 means the first Show with any other value writes
        /// the label.
        /// </summary>
        private int _oldDamage = -1;
        /// <summary>
        /// Last color applied to the label, so the label color is only written when the chosen
        /// entry's color differs from it.
        /// </summary>
        private Color _oldColor = Color.black;

        /// <summary>
        /// Captured in Awake before any animation moves the view, so Reset can return a pooled
        /// instance to its prefab layout.
        /// </summary>
        private Vector2 _startAnchoredPosition = Vector2.zero;
        private Vector2 _startAnchoredLabelPosition = Vector2.zero;

        public List<DamageNumberAnimation> DamageNumberAnimations
        {
            get { return _damageNumberAnimations; }
        }

        public event Action<DamageNumberView> OnDamageNumberHide;

        /// <summary>
        /// Runs once per instance, so the OnFinish handlers are added once and do not pile up
        /// across pooled reuses.
        /// </summary>
        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _labelRectTransform = _numbersLabel.GetComponent<RectTransform>();
            _screenTargetUi = GetComponent<ScreenTargetUi>();

            _startAnchoredPosition = _rectTransform.anchoredPosition;
            _startAnchoredLabelPosition = _labelRectTransform.anchoredPosition;

            for (int i = 0; i < _damageNumberAnimations.Count; i++)
            {
                _damageNumberAnimations[i].OnFinish += HideView;
            }
        }

        /// <summary>
        /// A progress of zero turns the animation multipliers off, and any other value turns them
        /// on and is passed to the animation.
        /// </summary>
        public void Show(int damage,
                         IDamageNumberViewProvider pool,
                         DamageType damageType,
                         Transform target,
                         float progress)
        {
            _screenTargetUi.Target = target;

            _pool = pool;

            if (_oldDamage != damage)
            {
                _numbersLabel.text = damage.ToString();
                _oldDamage = damage;
            }

            SetData(damageType, progress);
        }

        /// <summary>
        /// Does a linear search and keeps the first entry whose type matches.
        /// </summary>
        private void SetData(DamageType damageType, float progress)
        {
            DamageViewData damageViewData = new DamageViewData();

            for (var i = 0; i < _damageViewDatas.Length; i++)
            {
                if (_damageViewDatas[i].DamageType == damageType)
                {
                    damageViewData = _damageViewDatas[i];

                    break;
                }
            }

            // With no matching entry the local keeps its default value, so the label color stays
            // as it was and no animation is started here.
            if (damageViewData.Equals(default(DamageViewData)))
            {
                return;
            }

            // Only the magnitude counts, so 0.5 and -0.3 both enable the multipliers and 0
            // disables them.
            bool hasChargingProgress = Math.Abs(progress) > float.Epsilon;

            if (damageViewData.Color != _oldColor)
            {
                _numbersLabel.color = damageViewData.Color;
                _oldColor = damageViewData.Color;
            }

            // The integer Random.Range excludes its upper bound, so an entry with 3 animations
            // picks index 0, 1 or 2 with equal chance.
            DamageNumberAnimation damageNumberAnimation = damageViewData.DamageNumberAnimation[Random.Range(0, damageViewData.DamageNumberAnimation.Length)];

            // Both values are set before Play so the animation starts with this charging progress.
            damageNumberAnimation.MultiplerProgress = progress;
            damageNumberAnimation.UseMultiplers = hasChargingProgress;
            damageNumberAnimation.Play();
        }

        /// <summary>
        /// Called through OnFinish. The view is despawned before listeners are told, so a handler
        /// already sees it back in the pool.
        /// </summary>
        public void HideView()
        {
            if (_pool != null)
            {
                _pool.DespawnView(this);
                OnDamageNumberHide.SafeInvoke(this);
            }
        }

        /// <summary>
        /// Creates one group object per factory instance, and every clone made by Create is
        /// parented under it.
        /// </summary>
        public sealed class Factory : IFactory<DamageNumberView>
        {
            private readonly DamageNumberView _prefab;
            private readonly Transform _transformGroup;

            private readonly ITimeManager _timeManager;

            public Factory(DamageNumberView prefab, ITimeManager timeManager)
            {
                var transformGroup = new GameObject("DamageNubmersPool");
                _transformGroup = transformGroup.transform;

                _prefab = prefab;
                _timeManager = timeManager;
            }

            public DamageNumberView Create()
            {
                DamageNumberView level = UnityEngine.Object.Instantiate(_prefab, _transformGroup);

                // The nested class can reach the clone's private list, so each animation gets the
                // time manager before the view is first shown.
                for (int i = 0; i < level._damageNumberAnimations.Count; i++)
                {
                    level._damageNumberAnimations[i].TimeManager = _timeManager;
                }

                return level;
            }
        }

        /// <summary>
        /// Undoes the scale and position changes that animations leave on the view and on its
        /// label, and detaches it from its target.
        /// </summary>
        public void Reset()
        {
            transform.localScale = Vector3.one;
            _numbersLabel.transform.localScale = Vector3.one;

            _labelRectTransform.anchoredPosition = _startAnchoredLabelPosition;
            _rectTransform.anchoredPosition = _startAnchoredPosition;

            _screenTargetUi.Target = null;
        }

        /// <summary>
        /// Configures one damage type: the label color to use and the animations to pick from at
        /// random.
        /// </summary>
        [Serializable]
        public struct DamageViewData
        {
            public DamageType DamageType;
            public Color Color;
            public DamageNumberAnimation[] DamageNumberAnimation;
            public bool UseCharging;
        }
    }
}
