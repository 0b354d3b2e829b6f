namespace Aftermath.Common.WorldState
{
    using System;
    using System.Collections.Generic;
    using Aftermath.Common.ECS;
    using Aftermath.Common.Extensions;

    /// <summary>
    /// Trims one world state in place into the view a single client is sent. The instance is reused
    /// and overwrites its own fields on every call.
    /// </summary>
    public sealed class Personaliser
    {
        private uint _avatarId;

        private readonly List<uint> _weaponIds = new List<uint>();
        private readonly List<uint> _timerEffects = new List<uint>();

        private readonly Func<uint, bool> _avatarIdPredicate;
        private readonly Func<uint, ActiveCharacterModifier, bool> _activeCharacterModifierPredicate;
        private readonly Func<uint, bool> _weaponPredicate;
        private readonly Func<uint, Shot, bool> _shotPredicate;

        private readonly Func<uint, DamageMarker, bool> _damageMarkerPredicate;
        private readonly Func<uint, CurrentTarget, bool> _currentTargetPredicate;
        private readonly Func<uint, FloatingMessage, bool> _floatingMessageOwnerAvatarIdPredicate;
        private readonly Func<uint, DamageNumber, bool> _damageNumberPredicate;
        private readonly Func<uint, bool> _timerEffectPredicate;

        public Personaliser()
        {
            // Keeps components only where the key is the avatar, and deletes every other one.
            _avatarIdPredicate = id => id != _avatarId;
            _activeCharacterModifierPredicate = (id, mod) => mod.Subject.Id != _avatarId;
            _weaponPredicate = id => !_weaponIds.Contains(id);
            _damageMarkerPredicate = (id, dm) => dm.Target.Id != _avatarId;
               // Unlike the others, this removes the avatar's own shots and keeps the shots of
               // everyone else.
               _shotPredicate = (id, shot) => shot.ShooterId == _avatarId;
            // This removes the avatar's own CurrentTarget and keeps the others.
            _currentTargetPredicate = (id, currentTarget) => id == _avatarId;
            _floatingMessageOwnerAvatarIdPredicate = (id, msg) => msg.Owner.Id != _avatarId;
            _damageNumberPredicate = (id, dn) => dn.Source.Id != _avatarId;
            _timerEffectPredicate = id => !_timerEffects.Contains(id);
        }

        /// <summary>
        /// Changes worldState in place, so the caller has to pass a copy for each client.
        /// </summary>
        public void Personalise(uint clientId, int time, TableSet worldState)
        {
            _avatarId = clientId;

            _weaponIds.Clear();
            foreach (var weapon in worldState.Weapon)
            {
                if (weapon.Value.Owner.Id == _avatarId)
                {
                    _weaponIds.Add(weapon.Key);
                }
            }

            _timerEffects.Clear();
            foreach (var effect in worldState.StaticSlowingEffect)
            {
                if (effect.Value.TargetId == _avatarId)
                {
                    _timerEffects.Add(effect.Key);
                }
            }
            foreach (var effect in worldState.StaticBurningEffect)
            {
                if (effect.Value.TargetId == _avatarId)
                {
                    _timerEffects.Add(effect.Key);
                }
            }

            //Transform
            var avatar = worldState[_avatarId];
            var transform = avatar.Transform;
            // The exact transform goes into a separate component and the shared one is zeroed. The
            // avatar's position is kept only in TransformExact.
            if (transform != null)
            {
                avatar.AddTransformExact(transform.Position, transform.Angle);
                transform.Position = Volatile.Vector2.zero;
                transform.Angle = 0;
            }

            var movement = avatar.Movement;
            if (movement != null)
            {
                avatar.AddMovementExact(movement.Velocity);
                movement.Velocity = Volatile.Vector2.zero;
            }

            worldState.CharacterStats.Delete(_avatarIdPredicate);
            worldState.ActiveCharacterModifier.Delete(_activeCharacterModifierPredicate);
            worldState.Aiming.Delete(_avatarIdPredicate);
            worldState.AssistedAimingUser.Delete(_avatarIdPredicate);
            worldState.CharacterRotation.Delete(_avatarIdPredicate);
            worldState.Pickuper.Delete(_avatarIdPredicate);
            worldState.RequestAvatarSpawn.Delete(_avatarIdPredicate);
            worldState.SelectedWeaponSlot.Delete(_avatarIdPredicate);
            worldState.FloatingMessage.Delete(_floatingMessageOwnerAvatarIdPredicate);
            worldState.DamageMarker.Delete(_damageMarkerPredicate);
            worldState.CurrentTarget.Delete(_currentTargetPredicate);
            worldState.WeaponAmmo.Delete(_weaponPredicate);
            worldState.Shot.Delete(_shotPredicate);

            //Stealth mode is over
            foreach (var ghost in worldState.Ghost)
            {
                if (ghost.Key == _avatarId)
                {
                    continue;
                }

                ghost.Value.InvisibilityEndTime = 0;
            }

            //Disable grenade
            foreach (var activeGrenadeComponent in worldState.GhostAbilityLock)
            {
                if (activeGrenadeComponent.Key == _avatarId)
                {
                    continue;
                }

                activeGrenadeComponent.Value.EndTime = 0;
            }

            // Shot data for weapons and timer effects is kept only for this client's weapons and
            // for effects on its avatar.
            worldState.DamageNumber.Delete(_damageNumberPredicate);
            worldState.WeaponPowershot.Delete(_weaponPredicate);
            worldState.WeaponDamageCharge.Delete(_weaponPredicate);
            worldState.TimerSlowingEffect.Delete(_timerEffectPredicate);
            worldState.TimerBurningEffect.Delete(_timerEffectPredicate);
        }
    }
}
