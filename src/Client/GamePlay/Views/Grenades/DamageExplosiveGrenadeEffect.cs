/*
 * Grenade explosion effect sized by the blast radius. Awake stores each scalable particle system's
 * original start size multiplier and shape radius. Play multiplies those by the radius, remembers
 * the pool and starts the composite effect. Update waits for the effect to stop and then despawns
 * it into that pool once. The Factory instantiates the high- or low-quality prefab from the
 * grenade config according to the VFX quality at creation time.
 */
using System.Collections.Generic;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using Aftermath.Client.Views.Effects;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Grenades
{
    public class DamageExplosiveGrenadeEffect : CompositeEffect
    {
        private Pool _currentPool;

        private bool _isPlayingStart;

        [SerializeField]
        private ParticleEffect[] _scalableSizeEffects;

        [SerializeField]
        private ParticleEffect[] _scalableShapeEffects;

        /// <summary>
        /// Index for index with the serialized arrays. It is filled in Awake and must not change
        /// size afterwards, because Play reads it by the same index.
        /// </summary>
        private readonly List<float> _startSizeChached = new List<float>();
        private readonly List<float> _shapeRadiusChached = new List<float>();
        
        
        private void Awake()
        {
            for (int i = 0; i < _scalableSizeEffects.Length; i++)
            {
                _startSizeChached.Add(_scalableSizeEffects[i].ParticleSystem.main.startSizeMultiplier);
            }
            for (int i = 0; i < _scalableShapeEffects.Length; i++)
            {
                _shapeRadiusChached.Add(_scalableShapeEffects[i].ParticleSystem.shape.radius);
            }
        }

        public void Play(float radius, Pool sourcePool)
        {
            _currentPool = sourcePool;
            _isPlayingStart = true;
            for (int i = 0; i < _scalableSizeEffects.Length; i++)
            {
                var mainModule = _scalableSizeEffects[i].ParticleSystem.main;

                // Scales from the stored original rather than the current value, so repeated plays
                // do not compound: an original of 0.5 with radius 4 gives 2 every time.
                mainModule.startSizeMultiplier = _startSizeChached[i] * radius;
            }
            for (int i = 0; i < _scalableShapeEffects.Length; i++)
            {
                // Particle module structs write through to their particle system, so setting
                // radius on this local copy changes the effect.
                var mainModule = _scalableShapeEffects[i].ParticleSystem.shape;

                mainModule.radius = _shapeRadiusChached[i] * radius;
            }
            // Called after sizing so particles emitted at start already use the scaled values.
            base.Play();
        }

        private void Update()
        {
            // The flag blocks a despawn before the first Play and any repeated despawn after the
            // effect ends.
            if (_isPlayingStart && !IsPlaying)
            {
                _isPlayingStart = false;
                _currentPool.Despawn(this);
            }
        }

        public sealed class Factory : IFactory<DamageExplosiveGrenadeEffect>
        {
            private readonly Transform _groupTransform;
            private readonly GrenadesConfig _grenadesConfig;
            private readonly IProvider<VfxQualityType> _vfqQualityProvider;

            public Factory(GrenadesConfig grenadesConfig, IProvider<VfxQualityType> vfqQualityProvider)
            {
                _grenadesConfig = grenadesConfig;
                _vfqQualityProvider = vfqQualityProvider;
                _groupTransform = new GameObject("GrenadeDamageExplosiveEffects").transform;
            }

            public DamageExplosiveGrenadeEffect Create()
            {
                // Quality is read only when an instance is created, so pooled instances keep the
                // quality they were made with.
                var damageExplosiveGrenadeEffect = _vfqQualityProvider.Get() == VfxQualityType.Hight
                    ? _grenadesConfig.HighQualityGrenadeConfig.DamageExplosiveGrenadeEffect
                    : _grenadesConfig.LowQualityGrenadeConfig.DamageExplosiveGrenadeEffect;
                
                DamageExplosiveGrenadeEffect grenadeDamageExplosiveEffect =
                    UnityEngine.Object.Instantiate(damageExplosiveGrenadeEffect, _groupTransform);

                return grenadeDamageExplosiveEffect;
            }
        }

        public sealed class Pool : MonoMemoryPool<DamageExplosiveGrenadeEffect>
        {
        }
    }
}
