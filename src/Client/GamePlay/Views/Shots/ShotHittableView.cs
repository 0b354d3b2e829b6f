/*
 * Sits on an object that shots can hit and shows hit effects on it. Particle collisions from a
 * ShootingView's particles, or explicit loop-hit calls, reach PlayHitEffect. PlayHitEffect chooses
 * placement and playback strategies by the current HittableType, takes an effect from
 * ShootingHitPools, parents it to this object and records it in _playingEffects.
 * ShotHittableViewManager calls UpdateEffects every tick to return finished or timed-out effects
 * to the pool, and OnDisable returns all of them at once. Each pool return unparents the effect
 * first, so the pooled instance no longer sits under this object's transform.
 */
using System.Collections.Generic;

using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.Effects;

using UnityEngine;

using Zenject;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public sealed class ShotHittableView : MonoBehaviour
    {
        [SerializeField]
        private HittableType _hittableType;

        [Inject]
        public ShootingHitPools ShootingHitPool;
        [Inject]
        public PlayingHitEffectData.Pool PlayingHitEffectDataPool;
        [Inject]
        public ITimeManager TimeManager;
        [Inject]
        public ShotHittableViewManager ShotHittableViewManager;

        /// <summary>
        /// Passed to the play strategy; only the tank shield strategy uses it, to pick the ally or
        /// enemy variant.
        /// </summary>
        public bool IsAlly;

        /// <summary>
        /// Filled in Awake; each lookup uses the indexer, so a HittableType outside the four mapped
        /// values throws KeyNotFoundException.
        /// </summary>
        private Dictionary<HittableType, IShootingHitPositionStrategy> _shootingHitPositionStrategies = new Dictionary<HittableType, IShootingHitPositionStrategy>();
        private Dictionary<HittableType, IPlayHitEffectStrategy> _playHitEffectStrategies = new Dictionary<HittableType, IPlayHitEffectStrategy>();

        /// <summary>
        /// Reused buffer for GetCollisionEvents, so each particle collision avoids allocating a new
        /// list.
        /// </summary>
        private readonly List<ParticleCollisionEvent> _collisionEvents = new List<ParticleCollisionEvent>();
        private readonly List<PlayingHitEffectData> _playingEffects = new List<PlayingHitEffectData>();

        /// <summary>
        /// Changing the type while an effect is playing is what UpdateLoopHitEffectPosition detects
        /// as a mismatch and answers by respawning the effect.
        /// </summary>
        public HittableType HittableType
        {
            get
            {
                return _hittableType;
            }
            set
            {
                _hittableType = value;
            }
        }

        /// <summary>
        /// Tank shields get centre placement and ally-aware playback; the other three types share
        /// the default strategies.
        /// </summary>
        private void Awake()
        {
            var defaultStrategy = new ShootingHitPositionDefaultStrategy();

            var tankStrategy = new ShootingHitCenterPositionStrategy();

            _shootingHitPositionStrategies = new Dictionary<HittableType, IShootingHitPositionStrategy>
            {
                {HittableType.Barrel, defaultStrategy},
                {HittableType.Character, defaultStrategy},
                {HittableType.StaticGeometry, defaultStrategy},
                {HittableType.TankShield, tankStrategy}
            };

            var defaultPlayHitEffectStrategy = new PlayHitEffectDefaultStrategy();

            var tankPlayHitEffectStrategy = new PlayHitEffectTankStrategy();

            _playHitEffectStrategies = new Dictionary<HittableType, IPlayHitEffectStrategy>
            {
                {HittableType.Barrel, defaultPlayHitEffectStrategy},
                {HittableType.Character, defaultPlayHitEffectStrategy},
                {HittableType.StaticGeometry, defaultPlayHitEffectStrategy},
                {HittableType.TankShield, tankPlayHitEffectStrategy}
            };
        }

        /// <summary>
        /// At most one loop effect per shooting view: any existing entry for the view, whatever its
        /// type, makes this a no-op. New loop effects are not auto-stopped, so they stay until
        /// StopLoopHitEffect, OnDisable, or the effect stops playing.
        /// </summary>
        public void PlayLoopHitEffect(ShootingView view, Vector3 position, Vector3 normal)
        {
            bool isExisted = false;

            for (int i = 0; i < _playingEffects.Count; ++i)
            {
                if (_playingEffects[i].ShootingView == view)
                {
                    isExisted = true;
                    break;
                }
            }

            if (isExisted)
            {
                return;
            }

            PlayHitEffect(view.WeaponId, position, normal, view, false);
        }

        public void UpdateLoopHitEffectPosition(ShootingView view, Vector3 position, Vector3 normal)
        {
            Vector3 finalPosition;
            Quaternion rotation;

            // The position is computed once with the current type's strategy and then applied to
            // every matching entry.
            _shootingHitPositionStrategies[HittableType].GetPosition(position, normal, transform.position, out finalPosition, out rotation);

            for (int i = 0; i < _playingEffects.Count; ++i)
            {
                var data = _playingEffects[i];

                if (data.ShootingView == view)
                {
                    // When the stored type still matches, the effect is only moved, and the loop
                    // continues in case the view owns more entries.
                    if (data.HittableType == HittableType)
                    {
                        data.Effect.transform.SetPositionAndRotation(finalPosition, rotation);
                    }
                    else
                    {
                        // When the type changed, the old effect goes back to the bucket it was
                        // spawned from, and a new one is spawned for the current type.
                        var releaseData = data;

                        _playingEffects[i].Effect.Stop();

                        releaseData.Effect.transform.SetParent(null);
                        ShootingHitPool.Despawn(releaseData.WeaponId, releaseData.HittableType, releaseData.Effect);

                        // break follows RemoveAt, so the shifted list is not walked further.
                        _playingEffects.RemoveAt(i);

                        PlayHitEffect(view.WeaponId, position, normal, view);

                        break;
                    }
                }
            }

            // Characters and barrels also trigger the rendering pipeline's damage-hit effect on
            // every position update.
            if (_hittableType == HittableType.Character || _hittableType == HittableType.Barrel)
            {
                Assets.Aftermath.Code.Graphics.RenderingPipeline.ActiveRenderingPipeline.StartDamageHitEffect(gameObject, view.IsOwnerPlayer);
            }
        }

        /// <summary>
        /// Only the first entry for the view is stopped and returned to the pool.
        /// </summary>
        public void StopLoopHitEffect(ShootingView view)
        {
            for (int i = 0; i < _playingEffects.Count; ++i)
            {
                var data = _playingEffects[i];

                if (_playingEffects[i].ShootingView == view)
                {
                    data.Effect.Stop();

                    data.Effect.transform.SetParent(null);
                    ShootingHitPool.Despawn(data.WeaponId, data.HittableType, data.Effect);

                    _playingEffects.RemoveAt(i);

                    break;
                }
            }
        }

        /// <summary>
        /// With autoStop true, a repeat hit from the same view on the same type reuses the existing
        /// entry: it refreshes the timestamp and moves the effect instead of spawning another. A
        /// continuous stream therefore shows one effect that dies autostopTime after the last hit.
        /// With autoStop false, every call spawns a new entry.
        /// </summary>
        public void PlayHitEffect(string weaponId, Vector3 position, Vector3 normal, ShootingView view, bool autoStop = false, float autostopTime = 0f)
        {
            bool needInstantiate = true;

            Vector3 finalPosition;
            Quaternion rotation;

            // The placement strategy is chosen by the current type, and the transform's world
            // position is passed for the centre strategy.
            _shootingHitPositionStrategies[HittableType].GetPosition(position, normal, transform.position, out finalPosition, out rotation);

            if (autoStop)
            {
                PlayingHitEffectData data = null;

                for (int i = 0; i < _playingEffects.Count; ++i)
                {
                    if (_playingEffects[i].ShootingView == view && _playingEffects[i].HittableType == HittableType)
                    {
                        data = _playingEffects[i];
                        break;
                    }
                }

                if (data != null)
                {
                    needInstantiate = false;

                    data.LastRecivedEventTime = TimeManager.RealTimeSinceStartup;

                    data.Effect.transform.SetPositionAndRotation(finalPosition, rotation);
                }
            }

            if (needInstantiate)
            {
                var effect = ShootingHitPool.Spawn(weaponId, _hittableType);

                // Parented before positioning, so the effect follows this object while
                // SetPositionAndRotation still takes world coordinates.
                effect.transform.SetParent(transform);
                effect.transform.SetPositionAndRotation(finalPosition, rotation);

                _playHitEffectStrategies[HittableType].Play(IsAlly, effect);

                // The tracking record comes from a Zenject memory pool rather than new.
                var newData = PlayingHitEffectDataPool.Spawn();

                newData.WeaponId = weaponId;
                newData.HittableType = _hittableType;
                newData.Effect = effect;
                newData.AutoStopEffect = autoStop;
                newData.ShootingView = view;
                // Timestamps use the same RealTimeSinceStartup clock the manager passes to
                // UpdateEffects, so the two are comparable.
                newData.LastRecivedEventTime = TimeManager.RealTimeSinceStartup;
                newData.Duration = autostopTime;

                _playingEffects.Add(newData);
            }

            if (_hittableType == HittableType.Character || _hittableType == HittableType.Barrel)
            {
                Assets.Aftermath.Code.Graphics.RenderingPipeline.ActiveRenderingPipeline.StartDamageHitEffect(gameObject, view.IsOwnerPlayer);
            }
        }

        /// <summary>
        /// other is the particle system's object; GetComponentInParent finds the ShootingView above
        /// it, and particles with no ShootingView are ignored.
        /// </summary>
        private void OnParticleCollision(GameObject other)
        {
            var shootingView = other.GetComponentInParent<ShootingView>();

            if (shootingView == null)
            {
                return;
            }

            var particleSystem = other.GetComponent<ParticleSystem>();

            var isLoopHit = shootingView.IsLoopHit;

            // Fills the buffer only with collisions against this object.
            particleSystem.GetCollisionEvents(gameObject, _collisionEvents);

            for (int i = 0; i < _collisionEvents.Count; ++i)
            {
                // Events without a collider component are skipped and produce no effect.
                if (_collisionEvents[i].colliderComponent == null)
                {
                    continue;
                }

                Vector3 position = _collisionEvents[i].intersection;
                Vector3 normal = _collisionEvents[i].normal;

                // Every collision event calls PlayHitEffect; when IsLoopHit is set, repeated
                // events merge into the existing entry, and RateTime becomes its timeout.
                PlayHitEffect(shootingView.WeaponId, position, normal, shootingView, isLoopHit, shootingView.RateTime);
            }
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip the next entry. An auto-stop entry with
        /// LastRecivedEventTime 5.0 and Duration 0.25 is despawned at time 5.3 but kept at 5.2
        /// while it is still playing.
        /// </summary>
        public void UpdateEffects(float time)
        {
            for (int i = _playingEffects.Count - 1; i >= 0; --i)
            {
                var data = _playingEffects[i];

                if (data.AutoStopEffect)
                {
                    if (!data.Effect.IsPlaying || (time > data.LastRecivedEventTime + data.Duration))
                    {
                        data.Effect.transform.SetParent(null);
                        ShootingHitPool.Despawn(data.WeaponId, data.HittableType, data.Effect);
                        _playingEffects.RemoveAt(i);
                        // continue stops the generic not-playing check below from despawning the
                        // same entry a second time.
                        continue;
                    }
                }

                // Entries that are not auto-stopped leave only when their effect finishes on its
                // own.
                if (!data.Effect.IsPlaying)
                {
                    data.Effect.transform.SetParent(null);
                    ShootingHitPool.Despawn(data.WeaponId, data.HittableType, data.Effect);

                    _playingEffects.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Registration puts this view in the manager's tick list; OnDestroy takes it out.
        /// </summary>
        private void Start()
        {
            ShotHittableViewManager.RegisterView(this);
        }

        private void OnDestroy()
        {
            ShotHittableViewManager.RemoveView(this);
        }

        /// <summary>
        /// Returns every tracked effect to the pool and empties the list, so a disabled view that
        /// stays registered has nothing left to update. Entries whose Effect compares equal to null
        /// are skipped.
        /// </summary>
        private void OnDisable()
        {
            for (int i = 0; i < _playingEffects.Count; ++i)
            {
                var data = _playingEffects[i];

                if (data.Effect != null)
                {
                    data.Effect.transform.SetParent(null);
                    ShootingHitPool.Despawn(data.WeaponId, data.HittableType, data.Effect);
                }
            }

            _playingEffects.Clear();
        }

        /// <summary>
        /// Tracking record for one playing hit effect: the pool bucket it came from, its owner
        /// view, and its auto-stop timing.
        /// </summary>
        public class PlayingHitEffectData
        {
            public string WeaponId;
            public HittableType HittableType;
            public Effect Effect = null;
            public ShootingView ShootingView;
            public bool AutoStopEffect;
            public float LastRecivedEventTime;
            public float Duration;
            
            public class Pool : MemoryPool<PlayingHitEffectData>
            {
            }
        }
    }
}
