/*
 * Pooled healing area effect whose particles are scaled to a radius and whose lifetime is driven
 * by animator triggers. The Factory picks the high or low quality prefab by VFX quality and
 * parents copies under one group object. Awake caches each scalable particle system's original
 * start size or shape radius and subscribes to both animation end notifiers. Play scales from
 * those cached values and fires the start trigger, and Stop fires the end trigger. When an
 * animation reports its end, StopEffects stops the effects and returns the view to its pool.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.Effects;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.HealingPool
{
    public class HealingPoolView : EntityView
    {
        public sealed class Factory : IFactory<HealingPoolView>
        {
            private readonly Transform _group;
            private readonly IProvider<VfxQualityType> _vfxQualityProvider;
            private readonly GrenadesConfig _grenadesConfig;
            
            public Factory(IProvider<VfxQualityType> vfxQualityProvider, GrenadesConfig grenadesConfig)
            {
                _vfxQualityProvider = vfxQualityProvider;
                _grenadesConfig = grenadesConfig;
                _group = new GameObject("HealingPools").transform;
            }
            
            public HealingPoolView Create()
            {
                // Only VfxQualityType.Hight picks the high quality prefab.
                HealingPoolView prefab = _vfxQualityProvider.Get() == VfxQualityType.Hight
                    ? _grenadesConfig.HighQualityGrenadeConfig.HealingPoolView
                    : _grenadesConfig.LowQualityGrenadeConfig.HealingPoolView;
                return Instantiate(prefab, _group);
            }
        }
        
        public sealed class Pool : MonoMemoryPool<HealingPoolView> { }
        
        [SerializeField] private CompositeEffect _allyEffect;
        [SerializeField] private CompositeEffect _enemyEffect;
        [SerializeField] private ParticleEffect[] _scalableSizeEffects;
        [SerializeField] private ParticleEffect[] _scalableShapeEffects;
        [SerializeField] private Animator _allyAnimator;
        [SerializeField] private Animator _enemyAnimator;
        [SerializeField] private AnimationEndNotifier _allyAnimationEndNotifier;
        [SerializeField] private AnimationEndNotifier _enemyAnimationEndNotifier;

        [SerializeField] private string _startTriggerName = "FX_Start";
        [SerializeField] private string _endTriggerName = "FX_End";
        
        /// <summary>
        /// Original values are read once in Awake, so scaling in Play always starts from the
        /// prefab's values and repeated use of a pooled view doesn't compound the scale.
        /// </summary>
        private readonly Dictionary<ParticleEffect, float> _startSizeChached = new Dictionary<ParticleEffect, float>();
        private readonly Dictionary<ParticleEffect, float> _radiusCached = new Dictionary<ParticleEffect, float>();

        private Pool _pool;

        private void Awake()
        {
            _allyEffect.Stop();
            _enemyEffect.Stop();
            for (var i = 0; i < _scalableSizeEffects.Length; i++)
            {
                // Add throws on a duplicate key, so each effect may appear only once in each
                // array.
                _startSizeChached.Add(_scalableSizeEffects[i], _scalableSizeEffects[i].ParticleSystem.main.startSizeMultiplier);
            }
            for (var i = 0; i < _scalableShapeEffects.Length; i++)
            {
                _radiusCached.Add(_scalableShapeEffects[i], _scalableShapeEffects[i].ParticleSystem.shape.radius);
            }
            // Subscribed once for the view's lifetime; either notifier reporting an animation end
            // runs StopEffects.
            _allyAnimationEndNotifier.OnAnimationEnd += StopEffects;
            _enemyAnimationEndNotifier.OnAnimationEnd += StopEffects;
        }
        
        /// <summary>
        /// radiusSize multiplies the cached values: a cached start size of 2 with radiusSize 3
        /// becomes 6.
        /// </summary>
        public void Play(float radiusSize, bool isAlly, Pool pool)
        {
            _pool = pool;
            CompositeEffect compositeEffect;
            Animator animator;
            if (isAlly)
            {
                compositeEffect = _allyEffect;
                animator = _allyAnimator;
                _enemyEffect.Stop();
                _enemyEffect.gameObject.SetActive(false);
            }
            else
            {
                compositeEffect = _enemyEffect;
                animator = _enemyAnimator;
                _allyEffect.Stop();
                _allyEffect.gameObject.SetActive(false);
            }
            compositeEffect.gameObject.SetActive(true);
            compositeEffect.ForEach<ParticleEffect>( effect =>
            {
                // Effects in the size cache get a scaled start size. Any other ParticleEffect
                // under the composite is looked up in the radius cache, which throws if the effect
                // is in neither array.
                if (_startSizeChached.TryGetValue(effect, out var size))
                {
                    var main = effect.ParticleSystem.main;
                    main.startSizeMultiplier = size * radiusSize;
                    // One particle is emitted at once with the new setting.
                    effect.ParticleSystem.Emit(1);
                }
                else
                {
                    var shape = effect.ParticleSystem.shape;
                    shape.radius = _radiusCached[effect] * radiusSize;
                    effect.ParticleSystem.Emit(1);
                }
            });
            // Clearing both triggers first drops any left from earlier use, such as a pending end
            // trigger, before the start trigger is set.
            animator.ResetTrigger(_startTriggerName);
            animator.ResetTrigger(_endTriggerName);
            compositeEffect.Play();
            animator.SetTrigger(_startTriggerName);
        }

        /// <summary>
        /// Fires the end animation on both animators; the effects stop and the view is released
        /// only when an animation end notifier fires.
        /// </summary>
        public void Stop()
        {
            _allyAnimator.SetTrigger(_endTriggerName);
            _enemyAnimator.SetTrigger(_endTriggerName);
        }

        private void StopEffects()
        {
            _allyEffect.Stop();
            _enemyEffect.Stop();
            
            // Without a pool (Play never called with one), the view just deactivates itself.
            if (_pool != null)
            {
                _pool.Despawn(this);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
