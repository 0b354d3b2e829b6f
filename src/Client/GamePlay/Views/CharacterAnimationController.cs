/*
 * Translates gameplay state into Animator parameters and layer weights for a character, and steps
 * a LimbIK solver by hand. Movement calls set target strafe factors, and Update eases the live
 * factors toward them each frame. Reload, weapon switch, grenade, death, revive and level-up calls
 * set bools and speed floats. The string constants must match the parameter names in the Animator
 * controller. The weapon switch and reload flags, the grenade events and the left-hand IK weight
 * come back in through public callbacks, not by reading the Animator.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using RootMotion.FinalIK;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(LimbIK))]
    public sealed class CharacterAnimationController : MonoBehaviour
    {
        private const string HidingWeaponSpeed = "HidingWeaponSpeed";
        private const string ShowingWeaponSpeed = "ShowingWeaponSpeed";
        private const string SwitchWeapon = "SwitchWeapon";
        private const string IsReload = "IsReload";
        private const string ReloadSpeed = "ReloadSpeed";
        private const string Vertical = "Vertical";
        private const string Horizontal = "Horizontal";
        private const string IsStopLu = "IsStopLU";
        private const string InputMagnitude = "InputMagnitude";
        private const string IsStopRu = "IsStopRU";
        private const string IsDead = "IsDead";
        private const string IsRevive = "Revive";
        private const string LaunchGrenade = "LaunchGrenade";
        private const string GrenadeInHand = "GrenadeInHand";
        private const string GrenadeThrowingSpeed = "GrenadeThrowingSpeed";
        private const string WeaponNumber = "WeaponNumber";
        private const string DeathDirectionX = "DeathDirectionX";
        private const string DeathDirectionY = "DeathDirectionY";

        /// <summary>
        /// Blend-tree value used for full run speed. With _runSpeed 5 it makes the speed multiplier
        /// 0.9 / 5 = 0.18.
        /// </summary>
        private const float RunSpeedAnimatorMaxValue = 0.9f;

        /// <summary>
        /// Clip lengths at playback speed 1. Each is divided by the requested time to get a
        /// playback speed.
        /// </summary>
        [SerializeField] private float _defaultReloadTime = 2.167f;
        [SerializeField] private float _defaultHideWeaponTime = 1.8f;
        [SerializeField] private float _defaultShowingTime = 1.8f;
        /// <summary>
        /// Reload times, and summed hide-plus-show times, at or below this value are not animated.
        /// </summary>
        [SerializeField] private float _animationEnableTreshold = 0.1f;
        [SerializeField] private float _switchWeaponBlendPercent = 0.8f;
        [SerializeField] private float _runSpeed = 5f;
        [SerializeField] private float _strafeVertFactorChangeSpeed = 2.5f;
        [SerializeField] private float _strafeHorzFactorChangeSpeed = 2.5f;

        [SerializeField] private LimbIK _controllerIk;
        /// <summary>
        /// Maps each Animator layer name to the context that turns it on. ApplyAnimationContext
        /// gives weight 1 to layers whose context matches and weight 0 to the rest, so Default
        /// enables the five weapon and grenade layers, and Lobby enables only the Lobby layer.
        /// </summary>
        private readonly Dictionary<string, CharacterAnimationContext> _layers = new Dictionary<string, CharacterAnimationContext>
        {
            { CharacterAnimationLayer.WeaponIdle, CharacterAnimationContext.Default },
            { CharacterAnimationLayer.WeaponShoot, CharacterAnimationContext.Default },
            { CharacterAnimationLayer.WeaponReloading, CharacterAnimationContext.Default },
            { CharacterAnimationLayer.WeaponSwitch, CharacterAnimationContext.Default },
            { CharacterAnimationLayer.Grenade, CharacterAnimationContext.Default },
            { CharacterAnimationLayer.Lobby, CharacterAnimationContext.Lobby },
        };
        

        private bool _weaponSwitch;
        private bool _weaponReload;

        private Animator _animator;
        private float _normalizeSpeedMultipler;
        private CharacterAnimationContext _context;
        private Vector2 _velocity;
        private Vector2 _direction;
        private float _targetVertFactor;
        private float _targetHorzFactor;
        private float _vertFactor;
        private float _horzFactor;

        public event Action GrenadeShown;
        public event Action GrenadeHidden;
        

        private Animator Animator
        {
            get { return _animator ?? (_animator = GetComponent<Animator>()); }
        }

        public CharacterAnimationContext AnimationContext { get { return _context; } }

        private void Awake()
        {
            _normalizeSpeedMultipler = RunSpeedAnimatorMaxValue / _runSpeed;
            // The IK component is disabled so it does not solve on its own. LateUpdate steps its
            // solver instead, after the Animator has posed the frame.
            _controllerIk.enabled = false;
        }

        private void OnEnable()
        {
            ApplyAnimationContext(_context);
        }

        private void LateUpdate()
        {
            _controllerIk.solver.Update();
        }

        public void Update()
        {
            // Moves each factor toward its target by at most speed × deltaTime, without
            // overshooting. Going from 0 toward 0.9 at 2.5 per second with 0.02 s frames, it rises
            // 0.05 a frame and arrives after 18 frames.
            _vertFactor = _targetVertFactor < _vertFactor
                ? Mathf.Max(_targetVertFactor, _vertFactor - Time.deltaTime * _strafeVertFactorChangeSpeed)
                : Mathf.Min(_targetVertFactor,
                    _vertFactor + Time.deltaTime * _strafeVertFactorChangeSpeed);
            _horzFactor = _targetHorzFactor < _horzFactor
                ? Mathf.Max(_targetHorzFactor, _horzFactor - Time.deltaTime * _strafeHorzFactorChangeSpeed)
                : Mathf.Min(_targetHorzFactor,
                    _horzFactor + Time.deltaTime * _strafeHorzFactorChangeSpeed);

            SetFloat(Vertical, _vertFactor);
            SetFloat(Horizontal, _horzFactor);
        }

        public void OnMovementChangeState(Vector2 velocity, Vector2 direction)
        {
            // Repeated identical input is ignored, so the stop flags and targets are not rewritten
            // on every call.
            if (_velocity == velocity && _direction == direction)
            {
                return;
            }

            _velocity = velocity;
            _direction = direction;

            var magnitude = _velocity.magnitude;
            // Standing still: the targets go to zero so Update eases the strafe blend back to
            // idle, and both stop flags are raised.
            if (magnitude <= 0f)
            {
                _targetVertFactor = 0f;
                _targetHorzFactor = 0f;

                SetFloat(InputMagnitude, 0f);
                SetBool(IsStopRu, true);
                SetBool(IsStopLu, true);

                return;
            }

            SetBool(IsStopRu, false);
            SetBool(IsStopLu, false);
            SetFloat(InputMagnitude, 1f);

            // Only the local copy is normalized; _velocity keeps the raw vector for the next
            // equality check.
            velocity = velocity.normalized;
            // dot is the share of motion along the facing direction and cross is its sideways
            // share. Facing (0,1) while moving (4,0) gives dot 0 and cross 1.
            var dot = Vector2.Dot(velocity, direction);
            var cross = direction.y * velocity.x - direction.x * velocity.y;

            // The signed speed is clamped to ±_runSpeed and then scaled. Moving 4 units forward
            // gives 0.18 × 4 = 0.72, and anything beyond 5 caps at 0.9.
            _targetVertFactor = _normalizeSpeedMultipler * Mathf.Clamp(dot * magnitude, -_runSpeed, _runSpeed);
            _targetHorzFactor = _normalizeSpeedMultipler * Mathf.Clamp(cross * magnitude, -_runSpeed, _runSpeed);
        }

        public void StartReload(float reloadTime)
        {
            // A reload that is already playing is not restarted. A reloadTime of 1.0835 gives a
            // speed of 2.167 / 1.0835 = 2, twice the clip rate.
            if (!Animator.GetBool(IsReload) && reloadTime > _animationEnableTreshold)
            {
                var reloadSpeed = _defaultReloadTime / reloadTime;
                SetFloat(ReloadSpeed, reloadSpeed);
                SetBool(IsReload, true);
            }
        }

        public void StopReload()
        {
            SetBool(IsReload, false);
        }

        public void MakeShoot()
        {
            SetBool("IsShoot", true);
        }

        public void SetWeapon(int weaponNumber)
        {
            SetFloat(WeaponNumber, weaponNumber);
        }

        public void StartSwitchWeapon(float hideWeaponTime, float showWeaponTime)
        {
            if (!Animator.GetBool(SwitchWeapon) && hideWeaponTime + showWeaponTime > _animationEnableTreshold)
            {
                var clipSpeedHideWeapon = _defaultHideWeaponTime / hideWeaponTime;
                var clipSpeedShowWeapon = _defaultShowingTime / showWeaponTime;

                // Both speeds are scaled by the blend percent; a hide time of 0.9 gives 1.8 / 0.9
                // × 0.8 = 1.6.
                SetFloat(HidingWeaponSpeed, clipSpeedHideWeapon * _switchWeaponBlendPercent);
                SetFloat(ShowingWeaponSpeed, clipSpeedShowWeapon * _switchWeaponBlendPercent);

                SetBool(SwitchWeapon, true);
            }
        }

        public void StopSwitchWeapon()
        {
            SetBool(SwitchWeapon, false);
        }

        public void Die(Vector2 direction)
        {
            // Once the character is dead, later calls keep the first death direction.
            if (Animator.GetBool(IsDead))
            {
                return;
            }

            var x = 0f;
            var y = 0f;

            var absX = Mathf.Abs(direction.x);
            var absY = Mathf.Abs(direction.y);

            // Snaps the hit direction to its dominant axis as a unit step, so (−0.3, 0.7) becomes
            // (0, 1). Ties go to the vertical axis, and a zero vector leaves (0, 0).
            if (absX > Mathf.Epsilon || absY > Mathf.Epsilon)
            {
                if (absX > absY)
                {
                    x = direction.x < 0f ? -1 : 1;
                    y = 0f;
                }
                // Vertical axis dominates.
                else
                {
                    x = 0f;
                    y = direction.y < 0f ? -1 : 1;
                }
            }

            SetFloat(DeathDirectionX, x);
            SetFloat(DeathDirectionY, y);

            // Death and revive are kept exclusive: Die clears Revive here, and Revive clears
            // IsDead.
            SetBool(IsRevive, false);
            SetBool(IsDead, true);
        }

        public void Revive()
        {
            SetBool(IsDead, false);
            SetBool(IsRevive, true);
        }

        public void LevelUp()
        {
            SetBool("LevelUp", true);
        }

        public void SetAnimationContext(CharacterAnimationContext context)
        {
            if (_context != context)
            {
                _context = context;

                // While the object is inactive only the field changes. OnEnable applies the
                // context later, so a context set before enabling still takes effect.
                if (gameObject.activeInHierarchy)
                {
                    ApplyAnimationContext(_context);
                }
            }
        }

        private void SetBool(string flagName, bool val)
        {
            Animator.SetBool(flagName, val);
        }

        private void SetFloat(string flagName, float val)
        {
            Animator.SetFloat(flagName, val);
        }

        /// <summary>
        /// These flags change only through the OnWeaponSwitch and OnWeaponRealod callbacks below,
        /// never from Animator parameters.
        /// </summary>
        public bool IsWeaponSwitch()
        {
            return _weaponSwitch;
        }

        public bool IsWeaponReload()
        {
            return _weaponReload;
        }

        public void OnWeaponSwitchLaunched()
        {
            OnWeaponSwicthStateChanged(true);
        }

        public void OnWeaponSwitchFinished()
        {
            OnWeaponSwicthStateChanged(false);
        }

        public void OnGrenadeShown()
        {
            GrenadeShown.SafeInvoke();
        }

        public void OnGrenadeHidden()
        {
            GrenadeHidden.SafeInvoke();
        }

        public void PickGrenade()
        {
            SetBool(GrenadeInHand, true);
        }

        public void CancelGrenade()
        {
            SetBool(GrenadeInHand, false);
            SetBool(LaunchGrenade, false);
        }

        public void ThrowGrenade(float speed)
        {
            SetFloat(GrenadeThrowingSpeed, speed);
            SetBool(LaunchGrenade, true);
        }

        public void OnWeaponRealodLaunched()
        {
            OnWeaponRealodStateChanged(true);
        }

        public void OnWeaponRealodFinished()
        {
            OnWeaponRealodStateChanged(false);
        }

        public void OnLeftHandIkWeightChanged(float weight)
        {
            // Position and rotation weights move together, so 1 pins the left hand fully to the IK
            // target and 0 releases it.
            _controllerIk.solver.IKPositionWeight = weight;
            _controllerIk.solver.IKRotationWeight = weight;
        }

        private void OnWeaponSwicthStateChanged(bool state)
        {
            _weaponSwitch = state;
        }

        private void OnDestroy()
        {
            // Drops all subscribers so that none are called or held after destruction.
            GrenadeShown = null;
            GrenadeHidden = null;
        }

        private void OnWeaponRealodStateChanged(bool state)
        {
            _weaponReload = state;
        }

        private void ApplyAnimationContext(CharacterAnimationContext context)
        {
            foreach (var layerName in _layers.Keys)
            {
                var layerIndex = Animator.GetLayerIndex(layerName);
                Animator.SetLayerWeight(layerIndex, _layers[layerName] == context ? 1 : 0);
            }
        }
        
    }
}
