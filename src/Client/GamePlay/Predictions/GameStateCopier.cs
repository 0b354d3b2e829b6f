/*
 * Brings the local avatar's state in a target GameState into line with a source GameState.
 * CopyPlayerEntities first takes the clock, input, rule book and id counters from the source, then
 * runs AliveCopier or DeadCopier depending on the avatar's state in the target. Single components
 * on the avatar are mirrored by presence: copied when the source has them, removed when only the
 * target has them. Avatar-owned weapons, shots and modifiers are cleaned up in the target through
 * deferred deleters, committed, and then copied from the source. CopyWorldHealth is a separate
 * entry point that syncs Health for the whole world.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Predictions
{
    /// <summary>
    /// Copies the local avatar's predicted entities into a copy of a snapshot, so the accepted
    /// server world keeps the avatar's own prediction.
    /// </summary>
    public sealed class GameStateCopier : IGameStateCopier
    {
        /// <summary>
        /// Returns without changes when either state or either WorldState is null. The header
        /// fields are copied before the avatar branch, because CopyMovementEffects later compares
        /// effect timers against to.Time.
        /// </summary>
        public void CopyPlayerEntities(GameState from, GameState to, uint avatarId)
        {
            if (from == null || to == null || from.WorldState == null || to.WorldState == null)
            {
                return;
            }

            to.Time = from.Time;
            to.Input.Input = from.Input.Input;
            to.RuleBook = from.RuleBook;
            // Copying the three NextId counters makes `to` continue id allocation from where
            // `from` stands. This matters because weapon, shot and modifier entities from `from`
            // are created in `to` under their existing ids.
            to.WorldState.NextId = from.WorldState.NextId;
            to.Input.NextId = from.Input.NextId;
            to.RuleBook.NextId = from.RuleBook.NextId;

            // The avatar's entity is created in `to` by id before anything reads
            // to.WorldState[avatarId] below.
            to.WorldState.CreateEntity(avatarId);
            // Alive or dead is decided from the avatar as it stands in `to`, not as it stands in
            // `from`.
            if (to.WorldState[avatarId].IsDead())
            {
                DeadCopier(from, to, avatarId);
            }
            else
            {
                AliveCopier(from, to, avatarId);
            }
        }

        /// <summary>
        /// Copies Avatar, Transform and AssistedAimingUser outright. It then syncs the avatar's
        /// weapons and shots, its optional single components, its modifiers, all ammo power-ups and
        /// its targeting state, and finally drops expired slowing effects.
        /// </summary>
        private void AliveCopier(GameState from, GameState to, uint avatarId)
        {
            Avatar.Copy(from.WorldState, to.WorldState, avatarId);
            Transform.Copy(from.WorldState, to.WorldState, avatarId);
            AssistedAimingUser.Copy(from.WorldState, to.WorldState, avatarId);

            CopyWeapons(from, to, avatarId);
            CopyCurrentWeapon(from, to, avatarId);
            CopyMovement(from, to, avatarId);
            CopyPhysicsBody(from, to, avatarId);
            CopyAiming(from, to, avatarId);
            CopyChangeWeapon(from, to, avatarId);
            CopyCharacterRotation(from, to, avatarId);
            CopyGrenadeInHand(from, to, avatarId);
            CopyThrowingGrenade(from, to, avatarId);
            CopyGrenadeCooldown(from, to, avatarId);

            CopyCharacterModifiers(from, to, avatarId);

            CopyAmmoPowerUps(from, to);

            CopySelectingTarget(from, to, avatarId);
            CopyCurrentTarget(from, to, avatarId);

            CopyMovementEffects(from, to, avatarId);
        }

        /// <summary>
        /// A dead avatar takes only Avatar, Transform and grenade cooldown from `from`. Its
        /// weapons, shots, modifiers, aiming and movement stay as `to` already has them.
        /// </summary>
        private void DeadCopier(GameState from, GameState to, uint avatarId)
        {
            Avatar.Copy(from.WorldState, to.WorldState, avatarId);
            Transform.Copy(from.WorldState, to.WorldState, avatarId);
            CopyGrenadeCooldown(from, to, avatarId);
        }

        /// <summary>
        /// Walks every Health entry in `from`, not just the avatar's, and copies Health only where
        /// `to` also has a Health component for that id. Health is therefore never added to or
        /// removed from any entity in `to`.
        /// </summary>
        public void CopyWorldHealth(GameState from, GameState to, uint avatarId)
        {
            if (from == null || to == null || from.WorldState == null || to.WorldState == null)
            {
                return;
            }

            foreach (var assignableHealth in from.WorldState.Health)
            {
                if (to.WorldState.Health[assignableHealth.Key] != null &&
                    from.WorldState.Health[assignableHealth.Key] != null)
                {
                    Health.Copy(from.WorldState, to.WorldState, assignableHealth.Key);
                }
            }
        }

        /// <summary>
        /// Queues deletion of the id's component from the target table when the source table lacks
        /// it. Nothing is queued when the target also lacks it or when the source still has it.
        /// </summary>
        private static void DeleteNotExistedComponents<TCmp>(Table<TCmp> from, Table<TCmp> to, uint id, DeferredDeleter deleter)
            where TCmp : IComponent, new()
        {
            if (to[id] != null && from[id] == null)
            {
                deleter.Delete(id);
            }
        }

        /// <summary>
        /// Works in two passes over the avatar's weapons. First, any weapon state component that
        /// `to` has but `from` lacks is queued for deletion and committed. Then every weapon in
        /// `from` is created in `to` if missing and its present components are copied. A weapon
        /// that exists only in `to` loses all eleven state components but keeps its Weapon
        /// component.
        /// </summary>
        private static void CopyWeapons(GameState from, GameState to, uint avatarId)
        {
            var ammoDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponAmmo);
            var holsteredDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponHolstered);
            var readyDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponReady);
            var shootingDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponShooting);
            var reloadingDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponReloading);
            var holsteringDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponHolstering);
            var unholsteringDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponUnholstering);
            var loweringDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponLowering);
            var loweredDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponLowered);
            var risingDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponRising);
            var damageChangingDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.WeaponDamageChanging);

            foreach (var toWeapon in to.WorldState.Weapon)
            {
                if (toWeapon.Value.Owner.Id != avatarId) continue;

                DeleteNotExistedComponents(from.WorldState.WeaponAmmo, to.WorldState.WeaponAmmo, toWeapon.Key, ammoDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponHolstered, to.WorldState.WeaponHolstered, toWeapon.Key, holsteredDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponReady, to.WorldState.WeaponReady, toWeapon.Key, readyDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponShooting, to.WorldState.WeaponShooting, toWeapon.Key, shootingDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponReloading, to.WorldState.WeaponReloading, toWeapon.Key, reloadingDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponHolstering, to.WorldState.WeaponHolstering, toWeapon.Key, holsteringDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponUnholstering, to.WorldState.WeaponUnholstering, toWeapon.Key, unholsteringDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponLowering, to.WorldState.WeaponLowering, toWeapon.Key, loweringDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponLowered, to.WorldState.WeaponLowered, toWeapon.Key, loweredDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponRising, to.WorldState.WeaponRising, toWeapon.Key, risingDeleter);
                DeleteNotExistedComponents(from.WorldState.WeaponDamageChanging, to.WorldState.WeaponDamageChanging, toWeapon.Key, damageChangingDeleter);
            }

            // The pool-level Commit runs once for all eleven deleters obtained above, so every
            // removal lands before the copy loop starts.
            to.Pools.Deferred.Commit();

            foreach (var fromWeapon in from.WorldState.Weapon)
            {
                if (fromWeapon.Value.Owner.Id != avatarId) continue;

                // A weapon that exists only in `from` gets an entity with the same id in `to`
                // before its components are copied.
                if (to.WorldState[fromWeapon.Key] == null)
                {
                    to.WorldState.CreateEntity(fromWeapon.Key);
                }

                Weapon.Copy(from.WorldState, to.WorldState, fromWeapon.Key);

                // Each state component is copied only when present in `from`; the absent ones were
                // already deleted in the first pass. After both passes, each of the eleven tables
                // matches `from` for this weapon.
                if (from.WorldState.WeaponAmmo[fromWeapon.Key] != null)
                {
                    WeaponAmmo.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponHolstered[fromWeapon.Key] != null)
                {
                    WeaponHolstered.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponReady[fromWeapon.Key] != null)
                {
                    WeaponReady.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponShooting[fromWeapon.Key] != null)
                {
                    WeaponShooting.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponReloading[fromWeapon.Key] != null)
                {
                    WeaponReloading.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponHolstering[fromWeapon.Key] != null)
                {
                    WeaponHolstering.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponUnholstering[fromWeapon.Key] != null)
                {
                    WeaponUnholstering.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponLowering[fromWeapon.Key] != null)
                {
                    WeaponLowering.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponRising[fromWeapon.Key] != null)
                {
                    WeaponRising.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponLowered[fromWeapon.Key] != null)
                {
                    WeaponLowered.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
                if (from.WorldState.WeaponDamageChanging[fromWeapon.Key] != null)
                {
                    WeaponDamageChanging.Copy(from.WorldState, to.WorldState, fromWeapon.Key);
                }
            }

            CopyShots(from, to, avatarId);
        }

        /// <summary>
        /// Replaces every shot by the avatar rather than merging. For example, if `to` holds the
        /// avatar's shots 40 and 41 and `from` holds 41 and 42, then 40 and 41 are deleted and 41
        /// and 42 are copied in.
        /// </summary>
        private static void CopyShots(GameState from, GameState to, uint avatarId)
        {
            var deleter = to.Pools.Deferred.GetDeleter(to.WorldState.Shot);

            foreach (var toShot in to.WorldState.Shot)
            {
                if (toShot.Value.ShooterId == avatarId)
                {
                    deleter.Delete(toShot.Key);
                }
            }

            // The queued deletes are applied here, before copying, so a shot id present in both
            // states ends up with the Shot from `from` and is not removed by a pending delete.
            deleter.Commit();

            foreach (var fromShot in from.WorldState.Shot)
            {
                if (fromShot.Value.ShooterId != avatarId) continue;

                if (to.WorldState[fromShot.Key] == null)
                {
                    to.WorldState.CreateEntity(fromShot.Key);
                }
                Shot.Copy(from.WorldState, to.WorldState, fromShot.Key);
            }
        }

        /// <summary>
        /// Mirrors one component by presence: it copies when `from` has it, deletes it from `to`
        /// when only `to` has it, and does nothing when neither has it. The helpers that follow use
        /// the same pattern, each for its own avatar component.
        /// </summary>
        private static void CopyAiming(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].Aiming != null)
            {
                Aiming.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].Aiming != null)
            {
                to.WorldState[avatarId].DelAiming();
            }
        }

        private static void CopySelectingTarget(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].SelectingTarget != null)
            {
                SelectingTarget.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].SelectingTarget != null)
            {
                to.WorldState[avatarId].DelSelectingTarget();
            }
        }

        private static void CopyChangeWeapon(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].ChangeWeapon != null)
            {
                ChangeWeapon.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].ChangeWeapon != null)
            {
                to.WorldState[avatarId].DelChangeWeapon();
            }
        }

        private static void CopyCharacterRotation(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].CharacterRotation != null)
            {
                CharacterRotation.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].CharacterRotation != null)
            {
                to.WorldState[avatarId].DelCharacterRotation();
            }
        }

        private static void CopyCurrentWeapon(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].CurrentWeapon != null)
            {
                CurrentWeapon.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].CurrentWeapon != null)
            {
                to.WorldState[avatarId].DelCurrentWeapon();
            }
        }

        private static void CopyMovement(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].Movement != null)
            {
                Movement.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].Movement != null)
            {
                to.WorldState[avatarId].DelMovement();
            }
        }

        private static void CopyPhysicsBody(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].PhysicsDynamicBody != null)
            {
                PhysicsDynamicBody.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].PhysicsDynamicBody != null)
            {
                to.WorldState[avatarId].DelPhysicsDynamicBody();
            }
        }

        private void CopyGrenadeInHand(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].GrenadeInHand != null)
            {
                GrenadeInHand.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].GrenadeInHand != null)
            {
                to.WorldState[avatarId].DelGrenadeInHand();
            }
        }

        private void CopyThrowingGrenade(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].ThrowingGrenade != null)
            {
                ThrowingGrenade.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].ThrowingGrenade != null)
            {
                to.WorldState[avatarId].DelThrowingGrenade();
            }
        }

        /// <summary>
        /// Also called by DeadCopier, so the grenade cooldown follows `from` even when the avatar
        /// is dead in `to`.
        /// </summary>
        private void CopyGrenadeCooldown(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].GrenadeCooldown != null)
            {
                GrenadeCooldown.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].GrenadeCooldown != null)
            {
                to.WorldState[avatarId].DelGrenadeCooldown();
            }
        }

        private void CopyCurrentTarget(GameState from, GameState to, uint avatarId)
        {
            if (from.WorldState[avatarId].CurrentTarget != null)
            {
                CurrentTarget.Copy(from.WorldState, to.WorldState, avatarId);
            }
            else if (to.WorldState[avatarId].CurrentTarget != null)
            {
                to.WorldState[avatarId].DelCurrentTarget();
            }
        }

        /// <summary>
        /// Works like CopyShots, but the avatar is matched by Subject.Id. Every modifier on the
        /// avatar in `to` is deleted and committed, and then each modifier in `from` on the avatar
        /// is recreated under its own id.
        /// </summary>
        private static void CopyCharacterModifiers(GameState from, GameState to, uint avatarId)
        {
            var deleter = to.Pools.Deferred.GetDeleter(to.WorldState.ActiveCharacterModifier);

            foreach (var toModifier in to.WorldState.ActiveCharacterModifier)
            {
                if (toModifier.Value.Subject.Id == avatarId)
                {
                    deleter.Delete(toModifier.Key);
                }
            }

            // Committing before the copy loop keeps a modifier id present in both states from
            // being removed after its copy.
            deleter.Commit();

            foreach (var fromModifier in from.WorldState.ActiveCharacterModifier)
            {
                if (fromModifier.Value.Subject.Id != avatarId) continue;

                if (to.WorldState[fromModifier.Key] == null)
                {
                    to.WorldState.CreateEntity(fromModifier.Key);
                }

                ActiveCharacterModifier.Copy(from.WorldState, to.WorldState, fromModifier.Key);
            }
        }

        /// <summary>
        /// Not filtered by avatar: it copies AmmoPowerUp for every power-up whose entity already
        /// exists in `to`. Power-ups found only in `from` are skipped rather than created, and
        /// nothing is deleted.
        /// </summary>
        private static void CopyAmmoPowerUps(GameState from, GameState to)
        {
            foreach (var fromPowerUp in from.WorldState.AmmoPowerUp)
            {
                // Skipping here, instead of calling CreateEntity as the other loops do, means this
                // helper never adds entities to `to`.
                if (to.WorldState[fromPowerUp.Key] == null) continue;

                AmmoPowerUp.Copy(from.WorldState, to.WorldState, fromPowerUp.Key);
            }
        }

        /// <summary>
        /// Copies nothing from `from`. It only removes slowing effects in `to` that target the
        /// avatar and whose timer has run out by to.Time, which was already set from from.Time.
        /// Both the static and the timer component are deleted on the same key.
        /// </summary>
        private static void CopyMovementEffects(GameState from, GameState to, uint avatarId)
        {
            var staticDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.StaticSlowingEffect);
            var timerDeleter = to.Pools.Deferred.GetDeleter(to.WorldState.TimerSlowingEffect);

            foreach (var toEffect in to.WorldState.StaticSlowingEffect)
            {
                var timerEffect = to.WorldState[toEffect.Key].TimerSlowingEffect;
                // For example, with to.Time = 500, an effect with FinishTime 500 is removed and
                // one with 501 stays. An effect that has no TimerSlowingEffect is never removed
                // here.
                if(toEffect.Value.TargetId == avatarId && timerEffect != null && (timerEffect.FinishTime <= to.Time))
                {
                    staticDeleter.Delete(toEffect.Key);
                    timerDeleter.Delete(toEffect.Key);
                }
            }
            // Both deleters are committed only after the loop ends, so the StaticSlowingEffect
            // table is not changed while it is being enumerated.
            staticDeleter.Commit();
            timerDeleter.Commit();
        }
    }
}
