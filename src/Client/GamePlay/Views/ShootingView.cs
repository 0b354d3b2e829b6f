/*
 * A shot's visual effect, built as a CompositeEffect. It pushes per-shot settings (collision
 * layer, target, sub-effect placement, progress) down to its child effects through the inherited
 * ForEach or through cached lists. It also exposes the values that ShotHittableView reads when its
 * particles hit something: WeaponId, IsLoopHit, RateTime and IsOwnerPlayer. The IShootingView
 * members forward to the inherited CompositeEffect members.
 */
using Aftermath.Client.Views.Effects;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class ShootingView : CompositeEffect, IShootingView
    {
        /// <summary>
        /// Named transforms that SetPositionAndRotation can move by id; several entries may share
        /// one id.
        /// </summary>
        [SerializeField]
        private ShootingSubEffect[] _shootingSubEffects;
        [SerializeField]
        private ShotType _shotType;
        [SerializeField]
        private LayerMask _allyMask;
        [SerializeField]
        private LayerMask _enemyMask;
        [SerializeField]
        private bool _aoe;

        /// <summary>
        /// Read by ShotHittableView.OnParticleCollision as the autoStop flag for hit effects this
        /// shot produces.
        /// </summary>
        public bool IsLoopHit;
        private LayerMask _currentMask;

        /// <summary>
        /// Seconds a looping hit effect survives after its last collision event, because
        /// ShotHittableView passes it as autostopTime. With 0.25, a hit at t=3.0 with no further
        /// hits is despawned on the first tick after t=3.25.
        /// </summary>
        public float RateTime = 0.25f;

        private readonly List<IProgressEffect> _progressEffects = new List<IProgressEffect>();

        public ShotType ShotType { get { return _shotType; } }
        public string WeaponId { get; set; }
        public Transform CurrentTarget { get; private set; }
        public int ShotTime { get; set; }

        public uint WeaponEntityId { get; set; }

        public bool Aoe { get { return _aoe; } }

        public bool IsOwnerPlayer { get; set; }

        /// <summary>
        /// Passing true also gathers components on inactive children, so effects that start
        /// disabled still receive SetProgress.
        /// </summary>
        private void Awake()
        {
            _progressEffects.AddRange(GetComponentsInChildren<IProgressEffect>(true));
        }

        /// <summary>
        /// _currentMask is assigned first because the per-effect callback reads it rather than
        /// taking it as a parameter.
        /// </summary>
        public void InitLayer(bool isAlly)
        {
            _currentMask = isAlly ? _allyMask : _enemyMask;

            ForEach<ICollidableEffect>(InitLayer);
        }

        private void InitLayer(ICollidableEffect effect)
        {
            effect.CollisionMask = _currentMask;
        }

        /// <summary>
        /// Every entry with a matching id is moved, not just the first; an id with no entry does
        /// nothing.
        /// </summary>
        public void SetPositionAndRotation(ShootingSubEffectId id, Vector3 p, Quaternion r)
        {
            for (int i = 0; i < _shootingSubEffects.Length; ++i)
            {
                if (_shootingSubEffects[i].Id == id)
                {
                    _shootingSubEffects[i].Transform.SetPositionAndRotation(p, r);
                }
            }
        }

        /// <summary>
        /// CurrentTarget is stored before ForEach runs, since the callback copies it into each
        /// effect's parameters.
        /// </summary>
        public void SetTarget(Transform target)
        {
            CurrentTarget = target;
            ForEach<IShotEffect>(SetTarget);
        }

        private void SetTarget(IShotEffect effect)
        {
            effect.Parameters.Target = CurrentTarget;
        }

        public void HardStop()
        {
            ForEach<ParticleEffect>(HardStop);
        }

        /// <summary>
        /// Passing true includes child particle systems, and StopEmittingAndClear removes live
        /// particles at once instead of letting them finish.
        /// </summary>
        private void HardStop(ParticleEffect effect)
        {
            effect.ParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }

        private void RestartParticle(ParticleEffect effect)
        {
            effect.ParticleSystem.Play();
        }

        public void RestartParticles()
        {
            ForEach<ParticleEffect>(RestartParticle);
        }

        /// <summary>
        /// Writes the same value into every IProgressEffect collected in Awake; the range of
        /// progress is not checked here.
        /// </summary>
        public void SetProgress(float progress)
        {
            for (int effectIndex = 0; effectIndex < _progressEffects.Count; effectIndex++)
            {
                _progressEffects[effectIndex].Progerss = progress;
            }
        }

        #region IShootingView implementation

        bool IShootingView.IsPlaying()
        {
            return IsPlaying;
        }

        void IShootingView.Play()
        {
            Play();
        }

        void IShootingView.Stop()
        {
            Stop();
        }

        void IShootingView.SetTarget(Transform target)
        {
            SetTarget(target);
        }

        Transform IEntityView.Transform
        {
            get
            {
                return transform;
            }
        }

        GameObject IEntityView.GameObject
        {
            get
            {
                return gameObject;
            }
        }

        #endregion

        /// <summary>
        /// Inspector pairing of an id with the transform SetPositionAndRotation moves.
        /// </summary>
        [Serializable]
        private struct ShootingSubEffect
        {
            public ShootingSubEffectId Id;
            public Transform Transform;
        }
    }
}
