/*
 * Per-avatar UI holder that exposes two timer views and a mounting point for floating messages,
 * and points the required ScreenTargetUi at a world Transform. Pool clears that target when an
 * instance is returned. Factory creates instances under a child canvas group that it adds to the
 * scene UI canvas.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Views.Shots;
using System;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.UI
{
    [RequireComponent(typeof(ScreenTargetUi))]
    public sealed class AvatarUi : MonoBehaviour
    {
        [SerializeField]
        private YouWasNoticedView _ghostAbilityLockedTimer;

        [SerializeField]
        private YouWasNoticedView _invisibilityEndTimer;

        [SerializeField]
        private Transform _floatingMessageMountingPoint;

        /// <summary>
        /// Cached in Awake, so SetTarget must not run before Awake; RequireComponent makes sure the
        /// component exists.
        /// </summary>
        private ScreenTargetUi _screenTargetUi;

        public YouWasNoticedView GhostAbilityLockedTimer
        {
            get
            {
                return _ghostAbilityLockedTimer;
            }
        }

        public YouWasNoticedView InvisibilityEndTimer
        {
            get
            {
                return _invisibilityEndTimer;
            }
        }

        public Transform FloatingMessageMountingPoint
        {
            get
            {
                return _floatingMessageMountingPoint;
            }
        }

        private void Awake()
        {
            _screenTargetUi = GetComponent<ScreenTargetUi>();
        }

        public void SetTarget(Transform target)
        {
            _screenTargetUi.Target = target;
        }

        /// <summary>
        /// Setting the target to null before the base despawn stops a pooled instance from tracking
        /// the avatar it last served.
        /// </summary>
        public sealed class Pool : MonoMemoryPool<AvatarUi>
        {
            protected override void OnDespawned(AvatarUi item)
            {
                item.SetTarget(null);
                base.OnDespawned(item);
            }
        }

        public sealed class Factory : IFactory<AvatarUi>
        {
            private readonly AvatarUi _prefab;
            private readonly ITimeManager _timeManager;
            private readonly ShootingHitPools _shootingHitPool;
            private readonly Transform _transformGroup;
            private readonly ShotHittableView.PlayingHitEffectData.Pool _playingHitEffectDataPool;
            private readonly ShotHittableViewManager _hittableViewManager;

            /// <summary>
            /// Each Factory creates its own "AvatarUI" canvas object, so building more than one
            /// factory adds more groups. SetAsFirstSibling puts the group first among the scene
            /// canvas children, so later siblings draw over the avatar UI.
            /// </summary>
            public Factory(AvatarUi prefab, GamePlaySceneUi gamePlaySceneUi)
            {
                var go = new GameObject("AvatarUI");
                go.AddComponent<Canvas>();
                go.transform.SetParent(gamePlaySceneUi.Canvas.transform);
                go.transform.SetAsFirstSibling();
                _transformGroup = go.transform;

                _prefab = prefab;
            }

            public AvatarUi Create()
            {
                // Instances are parented under the group created in the constructor.
                var ui = UnityEngine.Object.Instantiate(_prefab, _transformGroup);
                return ui;
            }
        }
    }
}
