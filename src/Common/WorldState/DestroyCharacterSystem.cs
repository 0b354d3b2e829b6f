/*
 * Handles each DestroyCharacter mark. It first works out the revive delay from the character
 * stats. It then strips every weapon the character owns. Next it removes the character's gameplay
 * components, marks its modifiers for removal, and files a respawn request. Last, it removes the
 * DestroyCharacter mark itself. The order within one mark matters. The stats are read before they
 * are deleted. The weapons are found through their Owner links before those weapons lose their
 * Weapon component. Avatar, position, score and team components are left in place, so the entity
 * can be spawned again.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Takes a dead avatar out of play: its body, movement, stats and weapons go, its modifiers
    /// are marked for removal, and a respawn is requested after the revive time. Avatar, position,
    /// score, team and the remembered weapon slot stay.
    /// </summary>
    public sealed class DestroyCharacterSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.DestroyCharacter);
            foreach (var id in gs.WorldState.DestroyCharacter.ComponentIds)
            {
                var e = gs.WorldState[id];
                // Example: a ReviveTimeSeconds of 2.5 with Hz of 20 gives 50 ticks. Without stats
                // the delay is 0, so the respawn is due on the same tick.
                var reviveTicks = e.CharacterStats != null ? (int) (e.CharacterStats.ReviveTimeSeconds * GameState.Hz) : 0;

                // Weapons are matched by their Owner link, because the character holds no list of
                // its weapons.
                foreach (var weapon in gs.WorldState.Weapon)
                {
                    if (weapon.Value.Owner != null && weapon.Value.Owner.Id == id)
                    {
                        DestroyWeapon(gs.WorldState[weapon.Key]);
                    }
                }

                // Removes the components that make the body act, move, collide or be targeted. An
                // entity only keeps what the list below leaves alone.
                e.DelMovement();
                e.DelPickuper();
                e.DelAssistedAimingUser();
                e.DelGrenadeCooldown();
                e.DelCharacterStats();
                e.DelBeaconInvader();
                e.DelHealable();
                e.DelInvincibility();
                e.DelLastDamageDirection();
                e.DelCurrentWeapon();
                e.DelPhysicsDynamicBody();
                e.DelDynamicCircleCollider();
                e.DelCharacterRotation();
                e.DelRegeneration();
                e.DelShield();
                e.DelShieldRegenerationEvent();
                e.DelHealer();
                e.DelGhost();
                e.DelGhostAbilityLock();
                e.DelInvisible();
                e.DelGrenadeInHand();
                e.DelThrowingGrenade();
                e.DelThrowingGrenadeRequest();
                e.DelChangeWeapon();
                e.DelAiming();
                e.DelCurrentTarget();
                e.DelShootRequest();
                e.DelAimable();
                e.DelAiBattleData();
                // DeleteActiveModifiersSystem picks up this mark and clears the character and
                // weapon modifiers.
                e.AddDeleteActiveModifiers();
                // The arguments are the request time and the tick on which the spawn falls due.
                e.AddRequestAvatarSpawn(gs.Time, gs.Time + reviveTicks);
                deleter.Delete(id);
            }
        }

        /// <summary>
        /// Removes every weapon state component and, last, Weapon itself. After that, owner scans
        /// and modifier checks no longer see it as a weapon. The entity is not deleted here.
        /// </summary>
        private static void DestroyWeapon(Entity weapon)
        {
            weapon.DelWeaponReady();
            weapon.DelWeaponReloading();
            weapon.DelWeaponHolstering();
            weapon.DelWeaponUnholstering();
            weapon.DelWeaponLowering();
            weapon.DelWeaponLowered();
            weapon.DelWeaponRising();
            weapon.DelWeaponGetReady();
            weapon.DelWeaponShooting();
            weapon.DelWeaponDamageCharge();
            weapon.DelWeaponDamageChanging();
            weapon.DelWeaponPowershot();
            weapon.DelWeaponFloatingDamage();
            weapon.DelWeaponDamageReduction();
            weapon.DelWeaponAmmo();
            weapon.DelWeaponHolstered();
            weapon.DelWeaponCustomisation();
            weapon.DelWeaponStats();
            weapon.DelWeapon();
        }
    }
}
