/*
 * Acts as the hub of a player avatar's visuals, exposing the components other code drives:
 * animation, weapon, aiming, health and shield UI, sounds, effects and hit handling. Most
 * accessors find their component on first read and cache it. The ones that search _avatarUi work
 * only after SetAvatarUi has supplied a UI. Avatars come from the nested Factory, which
 * instantiates the prefab under a shared group and injects services into its hit and invincibility
 * views. They go back through the nested Pool, which detaches the UI and replaces the effects
 * list.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.GamePlay.Views.Aiming;
using Aftermath.Client.GamePlay.Views.DamageViews;
using Aftermath.Client.GamePlay.Views.Grenades;
using Aftermath.Client.GamePlay.Views.Shots;
using Aftermath.Client.GamePlay.Views.SoundsViews;
using Aftermath.Client.GamePlay.Views.UI;
using Aftermath.Client.Views;
using Aftermath.Client.Views.Effects;
using Aftermath.Client.Views.UI;
using UnityEngine;
using Zenject;
using Effect = Aftermath.Client.Views.Effects.Effect;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class AvatarView : EntityView, IAimable, IDamageNumberTarget
    {
        /// <summary>
        /// Caches for the lazy accessors; each stays null until its property is first read.
        /// </summary>
        private CharacterAnimationController _characterAnimationController;
        private CharacterGameplayViewController _characterGameplayViewController;

        /// <summary>
        /// Assigned on the prefab in the editor and returned as they are, without any lookup.
        /// </summary>
        [SerializeField] private DamageView _damageView;
        [SerializeField] private InvincibilityView _invincibilityView;
        [SerializeField] private HealerRadiusView _healerRadiusView;
        [SerializeField] private Effect _tankAllyEffect;
        [SerializeField] private Effect _tankEnemyEffect;

        /// <summary>
        /// Set through SetAvatarUi and cleared to null when the avatar goes back to the pool.
        /// </summary>
        private AvatarUi _avatarUi;
        private ReloadView _reloadView;
        private WeaponSwitchView _weaponSwitchView;
        private AimAssistConeView _aimAssistConeView;
        /// <summary>
        /// Pairs of effect type and effect. A fresh list is made when the avatar is created and
        /// again on every despawn.
        /// </summary>
        private List<KeyValuePair<EffectTypes, IEffect>> _effectsesFx;
        private HealthView _healthView;
        private ShieldView _shieldView;
        private AimingView _aiming;
        private AimableView _aimableView;
        private DirectionView _directionView;
        private CharacterClassIconView _characterClassIconView;
        private CharacterNicknameView _characterNicknameView;
        private InvisibleView _invisibleView;
        private Collider _collider;
        private ReloadSoundView _reloadSoundView;
        private CharacterView _characterView;
        private GrenadeThrowDistanceView _grenadeThrowDistanceView;
        private PlayerSoundListener _playerSoundListener;
        private ShotHittableView _shotHittableView;

        public CharacterAnimationController CharacterAnimationController
        {
            get
            {
                // Unity's bool test is false for both null and destroyed components, so a missing
                // or destroyed child is searched for again on the next read. The true argument
                // lets the search include inactive children.
                if (_characterAnimationController)
                {
                    return _characterAnimationController;
                }

                return _characterAnimationController = GetComponentInChildren<CharacterAnimationController>(true);
            }
        }

        public CharacterGameplayViewController CharacterGameplayViewController
        {
            get
            {
                if (_characterGameplayViewController)
                {
                    return _characterGameplayViewController;
                }

                return _characterGameplayViewController = GetComponentInChildren<CharacterGameplayViewController>(true);
            }
        }

        public Effect TankAllyEffect
        {
            get { return _tankAllyEffect; }
        }

        public Effect TankEnemyEffect
        {
            get { return _tankEnemyEffect; }
        }

        public AvatarUi AvatarUi
        {
            get { return _avatarUi; }
        }

        public Transform ShotFxPoint
        {
            get
            {
                // Read from the controller's weapon view on every access rather than cached.
                return CharacterGameplayViewController.WeaponView.ShotFxPoint;
            }
        }

        public ReloadView ReloadView
        {
            get
            {
                if (_reloadView)
                {
                    return _reloadView;
                }

                // Requires SetAvatarUi first; the search runs over the UI's children, not the
                // avatar's.
                return _reloadView = _avatarUi.GetComponentInChildren<ReloadView>(true);
            }
        }

        public WeaponSwitchView WeaponSwitchView
        {
            get
            {
                if (_weaponSwitchView)
                {
                    return _weaponSwitchView;
                }

                return _weaponSwitchView = _avatarUi.GetComponentInChildren<WeaponSwitchView>(true);
            }
        }

        public AimAssistConeView AimAssistConeView
        {
            get
            {
                if (_aimAssistConeView)
                {
                    return _aimAssistConeView;
                }

                return _aimAssistConeView = GetComponentInChildren<AimAssistConeView>(true);
            }
        }

        /// <summary>
        /// Replaced with a new empty list when the avatar is returned to the pool.
        /// </summary>
        public List<KeyValuePair<EffectTypes, IEffect>> EffectsFx
        {
            // Returns the live list, so entries that callers add show up in GetEffect. A reference
            // kept across a despawn still points at the discarded list.
            get { return _effectsesFx; }
        }

        /// <summary>
        /// Linear search that returns the first entry of the given type, or null when none is
        /// registered. When types repeat, the earlier entry wins.
        /// </summary>
        public IEffect GetEffect(EffectTypes type)
        {
            for (var i = 0; i < _effectsesFx.Count; i++)
            {
                if (_effectsesFx[i].Key == type)
                {
                    return _effectsesFx[i].Value;
                }
            }

            return null;
        }

        public InvincibilityView InvincibilityView
        {
            get { return _invincibilityView; }
        }

        public IDamageView DamageView
        {
            get { return _damageView; }
        }

        public HealthView HealthView
        {
            get
            {
                if (_healthView)
                {
                    return _healthView;
                }

                return _healthView = _avatarUi.GetComponentInChildren<HealthView>(true);
            }
        }

        public ShieldView ShieldView
        {
            get
            {
                if (_shieldView)
                {
                    return _shieldView;
                }

                return _shieldView = _avatarUi.GetComponentInChildren<ShieldView>(true);
            }
        }

        public AimingView Aiming
        {
            get
            {
                if (_aiming)
                {
                    return _aiming;
                }

                if (_aiming)
                {
                    return _aiming;
                }

                return _aiming = GetComponentInChildren<AimingView>(true);
            }
        }

        public AimableView AimableView
        {
            get
            {
                if (_aimableView)
                {
                    return _aimableView;
                }

                return _aimableView = GetComponentInChildren<AimableView>(true);
            }
        }

        public void ToggleHighlight(bool isHighlighted)
        {
            // Forwards to the aimable view, finding it on first use.
            AimableView.ToggleHighlight(isHighlighted);
        }

        public DirectionView DirectionView
        {
            get
            {
                if (_directionView)
                {
                    return _directionView;
                }

                return _directionView = GetComponentInChildren<DirectionView>(true);
            }
        }

        public CharacterClassIconView CharacterClassIconView
        {
            get
            {
                if (_characterClassIconView)
                {
                    return _characterClassIconView;
                }

                return _characterClassIconView = _avatarUi.GetComponentInChildren<CharacterClassIconView>(true);
            }
        }

        public CharacterNicknameView CharacterNicknameView
        {
            get
            {
                if (_characterNicknameView)
                {
                    return _characterNicknameView;
                }

                return _characterNicknameView = _avatarUi.GetComponentInChildren<CharacterNicknameView>(true);
            }
        }

        public InvisibleView InvisibleView
        {
            get
            {
                if (_invisibleView)
                {
                    return _invisibleView;
                }

                return _invisibleView = GetComponentInChildren<InvisibleView>(true);
            }
        }

        public Collider Collider
        {
            get
            {
                if (_collider)
                {
                    return _collider;
                }

                // Looks only on the avatar's root object, not its children, unlike most accessors
                // here.
                return _collider = GetComponent<Collider>();
            }
        }

        public ReloadSoundView ReloadSoundView
        {
            get
            {
                if (_reloadSoundView)
                {
                    return _reloadSoundView;
                }

                return _reloadSoundView = GetComponentInChildren<ReloadSoundView>(true);
            }
        }

        public CharacterView CharacterView
        {
            get
            {
                if (_characterView)
                {
                    return _characterView;
                }

                // BurningEffect reads mounting points through this accessor.
                return _characterView = GetComponentInChildren<CharacterView>(true);
            }
        }

        public GrenadeThrowDistanceView GrenadeThrowDistanceView
        {
            get
            {
                if (_grenadeThrowDistanceView)
                {
                    return _grenadeThrowDistanceView;
                }

                return _grenadeThrowDistanceView = GetComponentInChildren<GrenadeThrowDistanceView>(true);
            }
        }

        public PlayerSoundListener PlayerSoundListener
        {
            get
            {
                if (_playerSoundListener)
                {
                    return _playerSoundListener;
                }

                return _playerSoundListener = GetComponentInChildren<PlayerSoundListener>(true);
            }
        }

        public HealerRadiusView HealerRadiusView
        {
            get { return _healerRadiusView; }
        }

        /// <summary>
        /// Only stores the reference; no lookups run until an accessor is read.
        /// </summary>
        public void SetAvatarUi(AvatarUi avatarUi)
        {
            _avatarUi = avatarUi;
        }

        public bool IsLocalPlayer { get; set; }

        public bool HasInvisibility { get; set; }
        
        public ShotHittableView ShotHittableView
        {
            get
            {
                if (_shotHittableView)
                {
                    return _shotHittableView;
                }

                // Also a root-only lookup; Create wires services into the component found here.
                return _shotHittableView = GetComponent<ShotHittableView>();
            }
        }

        /// <summary>
        /// Reuse pool for avatars; despawn resets per-life state before the base pool handling
        /// runs.
        /// </summary>
        public sealed class Pool : MonoMemoryPool<AvatarView>
        {
            protected override void OnDespawned(AvatarView item)
            {
                // Caches already filled from the old UI are not cleared here, so they keep
                // returning that UI's views while those views exist. Other UI-side lookups need a
                // new SetAvatarUi after the next spawn.
                item.SetAvatarUi(null);
                // Drops effect registrations from the previous use, so GetEffect starts empty on
                // reuse.
                item._effectsesFx = new List<KeyValuePair<EffectTypes, IEffect>>();
                base.OnDespawned(item);
            }
        }

        public sealed class Factory : IFactory<AvatarView>
        {
            private readonly AvatarView _prefab;
            private readonly ITimeManager _timeManager;
            private readonly ShootingHitPools _shootingHitPool;
            private readonly Transform _transformGroup;
            private readonly ShotHittableView.PlayingHitEffectData.Pool _playingHitEffectDataPool;
            private readonly ShotHittableViewManager _hittableViewManager;

            /// <summary>
            /// Dependencies are stored for Create; the only object made here is the group.
            /// </summary>
            public Factory(ITimeManager timeManager, ShootingHitPools shootingHitPool,
                ShotHittableView.PlayingHitEffectData.Pool playingHitEffectDataPool, AvatarView prefab,  ShotHittableViewManager hittableViewManager)
            {
                // Each Factory instance creates its own "Players" object, which parents every
                // avatar it builds.
                _transformGroup = new GameObject("Players").transform;
                _timeManager = timeManager;
                _shootingHitPool = shootingHitPool;
                _playingHitEffectDataPool = playingHitEffectDataPool;
                _prefab = prefab;
                _hittableViewManager = hittableViewManager;
            }

            public AvatarView Create()
            {
                // Instantiated under the group and wired before it is returned. The hit view gets
                // the time manager, hit pools, hit-effect data pool and view manager, and the
                // invincibility view gets the time manager.
                var avatarView = Object.Instantiate(_prefab, _transformGroup);
                var shotHittableView = avatarView.ShotHittableView;
                shotHittableView.TimeManager = _timeManager;
                shotHittableView.ShootingHitPool = _shootingHitPool;
                shotHittableView.PlayingHitEffectDataPool = _playingHitEffectDataPool;
                shotHittableView.ShotHittableViewManager = _hittableViewManager;
                avatarView.InvincibilityView.TimeManager = _timeManager;
                // A fresh list per avatar, so avatars never share effect registrations.
                avatarView._effectsesFx = new List<KeyValuePair<EffectTypes, IEffect>>();
                return avatarView;
            }
        }
    }
}
