/*
 * Makes this table set a full copy of another one, so two world states can be swapped or restored.
 * Copy first takes the id counter and the entity list from the source, then calls a per-component
 * copy for each component table, passing the same source. The entity list is resized before any
 * component table is copied, and the component calls share no values with each other here.
 */
using System;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        /// <summary>
        /// Overwrites this instance's state with that of ts2, leaving ts2 untouched; ts2 is read
        /// only through its fields and the per-component copy methods.
        /// </summary>
        public void Copy(TableSet ts2)
        {
            // Copying into itself would be a no-op in effect, but the steps below resize this
            // set's own entity storage before reading the source, which would also be the storage
            // being read.
            if (this == ts2) return;
            // Taking the source's counter keeps ids issued after the copy in step with those
            // issued by ts2.
            NextId = ts2.NextId;

            // Sizes the local entity storage to exactly the source's count, so the indices 0 to
            // count minus one used below are valid here.
            DiscardAndResizeEntities(ts2._entityCount);
            // Each entity record gets the id at the same index, so index i refers to the same
            // entity in both sets.
            for (var i = 0; i < ts2._entityCount; ++i)
                _entityData[i].Id = ts2._entityIds[i];
            // The length is in bytes, four per id; with 3 entities, 12 bytes are copied starting
            // at offset 0 in both arrays.
            Buffer.BlockCopy(ts2._entityIds, 0, _entityIds, 0, ts2._entityCount * 4);

            // From here on, each component table is copied by its own method, after the entity
            // list already matches the source.
            CopyActiveCharacterModifier(ts2);
            CopyActiveWeaponModifier(ts2);
            CopyAiBattleData(ts2);
            CopyAimable(ts2);
            CopyAiming(ts2);
            CopyAmmoPowerUp(ts2);
            CopyAmmoToAdd(ts2);
            CopyAssistByKilling(ts2);
            CopyAssistedAimingUser(ts2);
            CopyAssistTracking(ts2);
            CopyAvatar(ts2);
            CopyBarrierShield(ts2);
            CopyBeacon(ts2);
            CopyBeaconInvader(ts2);
            CopyBot(ts2);
            CopyChangeWeapon(ts2);
            CopyCharacterRotation(ts2);
            CopyCharacterStats(ts2);
            CopyClientWeaponChargeProgress(ts2);
            CopyCurrentTarget(ts2);
            CopyCurrentWeapon(ts2);
            CopyDamage(ts2);
            CopyDamageAiInfo(ts2);
            CopyDamageMarker(ts2);
            CopyDamageNumber(ts2);
            CopyDeleteActiveModifiers(ts2);
            CopyDestroyAmmoPowerUp(ts2);
            CopyDestroyCharacter(ts2);
            CopyDestroyExplosiveBarrel(ts2);
            CopyDynamicBoxCollider(ts2);
            CopyDynamicCircleCollider(ts2);
            CopyExplosiveBarrel(ts2);
            CopyExtinguishBurning(ts2);
            CopyFloatingMessage(ts2);
            CopyGameplayEvent(ts2);
            CopyGhost(ts2);
            CopyGhostAbilityLock(ts2);
            CopyGrenade(ts2);
            CopyGrenadeCollision(ts2);
            CopyGrenadeCooldown(ts2);
            CopyGrenadeExplosing(ts2);
            CopyGrenadeExplosingTimer(ts2);
            CopyGrenadeInHand(ts2);
            CopyGrenadeMovement(ts2);
            CopyGrenadeStats(ts2);
            CopyHeal(ts2);
            CopyHealable(ts2);
            CopyHealer(ts2);
            CopyHealingPool(ts2);
            CopyHealth(ts2);
            CopyHostilityGroup(ts2);
            CopyInsideInSteam(ts2);
            CopyInvincibility(ts2);
            CopyInvisible(ts2);
            CopyKill(ts2);
            CopyLastDamageDirection(ts2);
            CopyLineOfSight(ts2);
            CopyMatchResult(ts2);
            CopyMovement(ts2);
            CopyMovementExact(ts2);
            CopyPhysicsDynamicBody(ts2);
            CopyPickuper(ts2);
            CopyRandom(ts2);
            CopyRegeneration(ts2);
            CopyRequestAvatarSpawn(ts2);
            CopyRequestSpawnAmmoPowerUp(ts2);
            CopyRequestSpawnBarrel(ts2);
            CopyScore(ts2);
            CopySelectedWeaponSlot(ts2);
            CopySelectingTarget(ts2);
            CopyShield(ts2);
            CopyShieldRegenerationEvent(ts2);
            CopyShootRequest(ts2);
            CopyShot(ts2);
            CopyShotDamage(ts2);
            CopyShotDamageAfflicted(ts2);
            CopyShotTarget(ts2);
            CopySpawnAvatar(ts2);
            CopySpawnInZone(ts2);
            CopyStaticBurningEffect(ts2);
            CopyStaticSlowingEffect(ts2);
            CopyThrowingGrenade(ts2);
            CopyThrowingGrenadeRequest(ts2);
            CopyTimerBurningEffect(ts2);
            CopyTimerSlowingEffect(ts2);
            CopyTransform(ts2);
            CopyTransformExact(ts2);
            CopyWeapon(ts2);
            CopyWeaponAmmo(ts2);
            CopyWeaponCustomisation(ts2);
            CopyWeaponDamageChanging(ts2);
            CopyWeaponDamageCharge(ts2);
            CopyWeaponDamageReduction(ts2);
            CopyWeaponFloatingDamage(ts2);
            CopyWeaponGetReady(ts2);
            CopyWeaponHolstered(ts2);
            CopyWeaponHolstering(ts2);
            CopyWeaponLowered(ts2);
            CopyWeaponLowering(ts2);
            CopyWeaponPowershot(ts2);
            CopyWeaponReady(ts2);
            CopyWeaponReloading(ts2);
            CopyWeaponRising(ts2);
            CopyWeaponShooting(ts2);
            CopyWeaponShotLastBullet(ts2);
            CopyWeaponStats(ts2);
            // This is the final component copy; once it returns, every table listed above has been
            // taken from ts2.
            CopyWeaponUnholstering(ts2);
        }
    }
}
