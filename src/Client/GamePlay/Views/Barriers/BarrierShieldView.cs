/*
 * Shows a barrier shield sized to a radius, in an ally or an enemy variant. Awake records each
 * particle child's base start size and the end effects' base shape radius, so every Play scales
 * from those values instead of compounding. Play picks one variant, turns the other off, scales
 * and emits its particles, and fires the start trigger. Stop fires the end trigger on both
 * animators. When an end animation reports completion, StopEffects returns the view to its pool or
 * deactivates it.
 */
using System.Collections.Generic;
using Aftermath.Client.Views.Effects;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Barriers
{
    public class BarrierShieldView : EntityView
    {
        [SerializeField] private CompositeEffect _allyEffect;
        [SerializeField] private CompositeEffect _enemyEffect;
        [SerializeField] private Animator _allyAnimator;
        [SerializeField] private Animator _enemyAnimator;

        [SerializeField] private Views.HealingPool.AnimationEndNotifier _allyAnimationEndNotifier;
        [SerializeField] private Views.HealingPool.AnimationEndNotifier _enemyAnimationEndNotifier;
        [SerializeField] private List<ParticleEffect> _scalableEndEffects;

        /// <summary>
        /// Holds the pool passed to the latest Play. When it is null, the view is deactivated
        /// instead of despawned.
        /// </summary>
        private Pool _pool;

        [SerializeField] private string _startTriggerName = "FX_Start";
        [SerializeField] private string _endTriggerName = "FX_End";


        private readonly Dictionary<ParticleEffect, float> _startSizeChached =
            new Dictionary<ParticleEffect, float>();

        private readonly Dictionary<ParticleEffect, float> _startRadiusCached =
            new Dictionary<ParticleEffect, float>();


        /// <summary>
        /// Lets InitCachedSizes run once, whether Awake or Play reaches it first.
        /// </summary>
        private bool _isInited = false;

        void Awake()
        {
            InitCachedSizes();
            // Either animator finishing its end animation ends the barrier.
            _allyAnimationEndNotifier.OnAnimationEnd += StopEffects;
            _enemyAnimationEndNotifier.OnAnimationEnd += StopEffects;
        }

        void InitCachedSizes()
        {
            if (_isInited)
            {
                return;
            }

            _isInited = true;

            _allyEffect.Stop();
            _enemyEffect.Stop();

            for (var i = 0; i < _allyEffect.ChildEffects.Count; i++)
            {
                var allyEffect = _allyEffect.ChildEffects[i] as ParticleEffect;
                if (allyEffect != null)
                {
                    // Dictionary.Add throws on a repeated key, so each particle effect may appear
                    // only once across the ally, enemy and end-effect lists.
                    _startSizeChached.Add(allyEffect, allyEffect.ParticleSystem.main.startSizeMultiplier);
                }
            }

            for (var i = 0; i < _enemyEffect.ChildEffects.Count; i++)
            {
                var enemyEffect = _enemyEffect.ChildEffects[i] as ParticleEffect;
                if (enemyEffect != null)
                {
                    _startSizeChached.Add(enemyEffect, enemyEffect.ParticleSystem.main.startSizeMultiplier);
                }
            }

            for (var i = 0; i < _scalableEndEffects.Count; i++)
            {
                _startSizeChached.Add(_scalableEndEffects[i], _scalableEndEffects[i].ParticleSystem.main.startSizeMultiplier);
                _startRadiusCached.Add(_scalableEndEffects[i], _scalableEndEffects[i].ParticleSystem.shape.radius);
            }
        }

        public void Play(float radius, bool isAlly, Pool pool)
        {
            InitCachedSizes();

            _pool = pool;

            CompositeEffect effectToPlay;
            Animator barrierAnimator;

            if (isAlly)
            {
                effectToPlay = _allyEffect;
                _enemyEffect.Stop();
                _enemyEffect.gameObject.SetActive(false);
                barrierAnimator = _allyAnimator;
            }
            else
            {
                effectToPlay = _enemyEffect;
                _allyEffect.Stop();
                _allyEffect.gameObject.SetActive(false);
                barrierAnimator = _enemyAnimator;
            }

            effectToPlay.gameObject.SetActive(true);
            effectToPlay.ForEach<ParticleEffect>(effect =>
            {
                var main = effect.ParticleSystem.main;
                // Example: a cached multiplier of 0.5 with radius 3 gives 1.5. A later Play with
                // radius 2 gives 1.0, not 3.0, because scaling always starts from the cached
                // value.
                main.startSizeMultiplier = _startSizeChached[effect] * radius;
                // Each child emits one particle right away, besides being played below.
                effect.ParticleSystem.Emit(1);
            });

            // End effects are scaled now, including their shape radius, so they already match the
            // size when the barrier ends.
            for (var i = 0; i < _scalableEndEffects.Count; i++)
            {
                var effect = _scalableEndEffects[i];
                var main = effect.ParticleSystem.main;
                var shape = effect.ParticleSystem.shape;
                main.startSizeMultiplier = _startSizeChached[effect] * radius;
                shape.radius = _startRadiusCached[effect] * radius;
            }

            // Clearing both triggers first keeps a trigger left over from an earlier Play or Stop
            // from firing during this start.
            barrierAnimator.ResetTrigger(_startTriggerName);
            barrierAnimator.ResetTrigger(_endTriggerName);
            effectToPlay.Play();
            barrierAnimator.SetTrigger(_startTriggerName);
        }

        public void Stop()
        {
            // Only sets the end triggers; the effects stop and the view is released later, in
            // StopEffects.
            _allyAnimator.SetTrigger(_endTriggerName);
            _enemyAnimator.SetTrigger(_endTriggerName);
        }

        private void StopEffects()
        {
            _allyEffect.Stop();
            _enemyEffect.Stop();
            if (_pool != null)
            {
                _pool.Despawn(this);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public sealed class Factory : IFactory<BarrierShieldView>
        {
            private readonly Transform _group;
            private readonly IProvider<VfxQualityType> _vfxQualityProvider;
            private readonly GrenadesConfig _grenadesConfig;

            public Factory(IProvider<VfxQualityType> vfxQualityProvider, GrenadesConfig grenadesConfig)
            {
                _vfxQualityProvider = vfxQualityProvider;
                _grenadesConfig = grenadesConfig;
                // Each factory creates one "Barriers" object, which parents every barrier it
                // builds.
                _group = new GameObject("Barriers").transform;
            }

            public BarrierShieldView Create()
            {
                // The prefab is chosen by VFX quality on every Create: Hight uses the high-quality
                // grenade config, and any other value uses the low-quality one.
                var barrierShieldView = _vfxQualityProvider.Get() == VfxQualityType.Hight
                    ? _grenadesConfig.HighQualityGrenadeConfig.BarrierShieldView
                    : _grenadesConfig.LowQualityGrenadeConfig.BarrierShieldView;
                return Object.Instantiate(barrierShieldView, _group);
            }
        }

        /// <summary>
        /// Adds nothing to the base memory pool; StopEffects despawns into it.
        /// </summary>
        public sealed class Pool : MonoMemoryPool<BarrierShieldView>
        {
        }
    }
}
