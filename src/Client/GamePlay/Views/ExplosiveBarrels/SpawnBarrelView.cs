/*
 * Plays a barrel's respawn animation. UpdateSpawnTime is fed the remaining time, and once that
 * reaches _spawnTime it records the start and plays the mark and spawn effects once per cycle.
 * LateUpdate waits until _teleportationTime remains, then shows the model and the indicator,
 * caches their shared materials and starts the teleportation effect. After that it maps elapsed
 * time onto the curves each frame to drive transparency, fresnel and render order on per-renderer
 * material copies. HideSpawnBarrelView stops all of it, restores the shared materials and clears
 * the timers, and the pool calls it on every spawn.
 */
using System;
using Aftermath.Client.Views.Effects;
using Assets.Aftermath.Code.Graphics;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.ExplosiveBarrels
{
    [ExecuteInEditMode]
    public sealed class SpawnBarrelView : EntityView
    {
        [SerializeField]
        private AnimationCurve _barrelTransparency = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

        [SerializeField]
        private AnimationCurve _barrelFresnel = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));

        [SerializeField]
        private Color _barrelFresnelColor = Color.white;

        [SerializeField]
        private float _spawnTime = 3f;

        [SerializeField]
        private float _teleportationTime = 1.5f;

        [SerializeField]
        private Teleportation _teleportationEffect;

        [SerializeField]
        private MeshRenderer _barrelModel;

        [SerializeField]
        private MeshRenderer _barrelIndicator;

        [SerializeField]
        private ParticleSystem _spawnMarkEffect;

        [SerializeField]
        private Effect _spawnEffect;

        private float? _animationStartTime;
        private float? _teleportationStartTime;

        private float _clipDuration; // animation duration
        private float _clipStartTime; // time of the first key frame

        private float _clipEndTime; // time of the last key frame

        private Material _cachedBarrelMaterial;
        private Material _cachedIndicatorMaterial;
        private ParticleSystemRenderer _spawnMarkEffectRenderer;


        /// <summary>
        /// With _spawnTime 3, a value of 5 does nothing and 2.9 starts the animation. The null
        /// check keeps later calls from restarting it until HideSpawnBarrelView clears the start
        /// time.
        /// </summary>
        public void UpdateSpawnTime(float leftTimeToRespawn)
        {
            if (leftTimeToRespawn <= _spawnTime && _animationStartTime == null)
            {
                _animationStartTime = Time.time;
                _spawnMarkEffect.Play();
                _spawnEffect.Play();
            }
        }

        public void HideSpawnBarrelView()
        {
            // Skips a renderer with no cached shared material, as on the first call from Awake.
            // Otherwise it puts the shared asset back and destroys the per-renderer copy made by
            // .material.
            Action<MeshRenderer, Material> restoreRendererMaterial = (meshRenderer, sharedMaterial) => {
                if (!sharedMaterial)
                    return;
                var material = meshRenderer.material;
                meshRenderer.material = null;
                meshRenderer.sharedMaterial = sharedMaterial;
                Destroy(material);
            };
            
            _spawnMarkEffect.Stop();
            _teleportationEffect.Stop();
            _barrelModel.enabled = false;
            _barrelIndicator.enabled = false;

            restoreRendererMaterial(_barrelModel, _cachedBarrelMaterial);
            restoreRendererMaterial(_barrelIndicator, _cachedIndicatorMaterial);

            _animationStartTime = null;
            _teleportationStartTime = null;
        }

        private void Awake()
        {
            // Starts hidden. Because no materials are cached yet, the restore steps are skipped.
            HideSpawnBarrelView();
        }

        private void LateUpdate()
        {
            if (_animationStartTime != null)
            {
                // Starts the teleport once only _teleportationTime is left: with 3 and 1.5 it
                // begins 1.5 s after the animation starts.
                if (_teleportationStartTime == null && Time.time - _animationStartTime.Value >= _spawnTime - _teleportationTime)
                {
                    _teleportationStartTime = Time.time;

                    // The clip spans from the earliest first key to the latest last key across
                    // both curves and the teleport effect. With the default curves and an effect
                    // clip of 0 to 1 it runs from 0 to 1.
                    _clipStartTime = Mathf.Min(_barrelTransparency.GetStartTime(), _barrelFresnel.GetStartTime());
                    _clipStartTime = Mathf.Min(_clipStartTime, _teleportationEffect.ClipStartTime);

                    _clipEndTime = Mathf.Max(_barrelTransparency.GetEndTime(), _barrelFresnel.GetEndTime());
                    _clipEndTime = Mathf.Max(_clipEndTime, _teleportationEffect.ClipEndTime);

                    _clipDuration = _clipEndTime - _clipStartTime;

                    _barrelModel.enabled = true;
                    _barrelIndicator.enabled = true;
                    // Cached before any .material access in this cycle, so these are the shared
                    // assets that HideSpawnBarrelView restores.
                    _cachedBarrelMaterial = _barrelModel.sharedMaterial;
                    _cachedIndicatorMaterial = _barrelIndicator.sharedMaterial;

                    if (!_teleportationEffect.IsPlaying)
                    {
                        // Stretches the effect over the teleport time so it lasts as long as the
                        // curve playback.
                        _teleportationEffect.EffectTime = _teleportationTime;
                        _teleportationEffect.Play();
                    }
                }

                if (_teleportationStartTime != null)
                {
                    // Maps real time onto clip time. With a clip of 1 and a teleport time of 1.5,
                    // k is about 0.667, so 0.75 s in gives clip time 0.5 plus the clip start. With
                    // default wrap modes the curves hold their last values after the end, and this
                    // keeps running each frame until the view is hidden.
                    float k = _clipDuration / _teleportationTime;
                    float time = (Time.time - _teleportationStartTime.Value) * k + _clipStartTime;

                    float transparency = Mathf.Clamp01(_barrelTransparency.Evaluate(time));
                    // A value below 1 puts the materials into transparent mode, and 1 keeps them
                    // opaque.
                    MaterialUtils.EnableTransparency(_barrelModel.material, transparency < 1f);
                    MaterialUtils.EnableTransparency(_barrelIndicator.material, transparency < 1f);

                    float fresnel = Mathf.Clamp01(_barrelFresnel.Evaluate(time));
                    MaterialUtils.EnableFresnel(_barrelModel.material, true);
                    MaterialUtils.EnableFresnel(_barrelIndicator.material, true);

                    MaterialUtils.SetTransparency(_barrelModel.material, transparency);
                    MaterialUtils.SetTransparency(_barrelIndicator.material, transparency);
                    MaterialUtils.SetFresnel(_barrelModel.material, fresnel, 1f, _barrelFresnelColor);
                    MaterialUtils.SetFresnel(_barrelIndicator.material, fresnel, 1f, _barrelFresnelColor);
                    
                    if (_spawnMarkEffect)
                    {
                        if (!_spawnMarkEffectRenderer)
                            _spawnMarkEffectRenderer = _spawnMarkEffect.GetComponent<ParticleSystemRenderer>();
                        if (_spawnMarkEffectRenderer)
                        {
                            // Orders the queues so the model, then the indicator, then the
                            // teleport effect are drawn after the spawn mark.
                            _barrelModel.material.renderQueue = _spawnMarkEffectRenderer.sharedMaterial.renderQueue + 1;
                            _barrelIndicator.material.renderQueue = _spawnMarkEffectRenderer.sharedMaterial.renderQueue + 2;
                            _teleportationEffect.Material.renderQueue = _spawnMarkEffectRenderer.sharedMaterial.renderQueue + 3;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one group object for all barrels this factory makes.
        /// </summary>
        public sealed class Factory : IFactory<SpawnBarrelView>
        {
            private readonly SpawnBarrelView _prefab;
            private readonly Transform _transformGroup;

            public Factory(SpawnBarrelView prefab)
            {
                var transformGroup = new GameObject("SpawBarrelViews");

                _prefab = prefab;
                _transformGroup = transformGroup.transform;
            }

            public SpawnBarrelView Create()
            {
                SpawnBarrelView level = UnityEngine.Object.Instantiate(_prefab, _transformGroup);

                return level;
            }
        }

        public sealed class Pool : MonoMemoryPool<SpawnBarrelView>
        {
            /// <summary>
            /// Resets a reused instance so timers and materials left from its last use are cleared
            /// before it is shown.
            /// </summary>
            protected override void OnSpawned(SpawnBarrelView item)
            {
                base.OnSpawned(item);
                item.HideSpawnBarrelView();
            }
        }
    }
}
