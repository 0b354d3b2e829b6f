/*
 * Copies the contents of another TableSet, ts2, into this instance one table at a time. Each
 * private method handles a single table. It first calls CopyIds on this instance's table, passing
 * ts2's matching table. For tables whose values need copying, it then walks both ComponentValues
 * sequences in step and hands each pair to a two-argument overload of the same name. Other tables,
 * such as Bot or Healable, stop after CopyIds. The step-by-step walk pairs values by position, so
 * CopyIds has to run before the enumerator over this table is created.
 */
using System.Collections.Generic;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        #region CopyAll

        /// <summary>
        /// Brings this table's ids in line with ts2's, then pairs this table's values with ts2's
        /// values by position and copies each pair.
        /// </summary>
        private void CopyAssistByKilling(TableSet ts2)
        {
            // This runs before GetEnumerator on the next line, so the enumerator sees the table
            // after its id set has changed. Creating it first would walk the old contents.
            AssistByKilling.CopyIds(ts2.AssistByKilling);

            // A manual enumerator over this table lets the foreach below drive ts2's values while
            // this side advances one step per iteration. The using block disposes it even if a
            // per-value copy throws.
            using (IEnumerator<Aftermath.Common.WorldState.AssistByKilling> it1 = AssistByKilling.ComponentValues.GetEnumerator())
            {
                // The loop count comes from ts2 alone. With 3 values in ts2 it runs 3 times and
                // visits positions 0, 1 and 2 on both sides. With 0 values, nothing past CopyIds
                // runs.
                foreach (Aftermath.Common.WorldState.AssistByKilling ws2 in ts2.AssistByKilling.ComponentValues)
                {
                    // MoveNext's return value is not checked. The pairing therefore relies on this
                    // table holding at least as many values as ts2 after CopyIds, in the same
                    // order.
                    it1.MoveNext();
                    // The arguments are two values rather than a TableSet, so the call goes to the
                    // per-value overload, not back into this method. This table's value comes
                    // first and ts2's second.
                    CopyAssistByKilling(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Only ids are copied for this table. No per-value overload is called, so nothing beyond
        /// CopyIds touches its values.
        /// </summary>
        private void CopyAssistedAimingUser(TableSet ts2)
        {
            AssistedAimingUser.CopyIds(ts2.AssistedAimingUser);
        }

        /// <summary>
        /// Uses the same id-then-value order as CopyAssistByKilling. Reversing it would pair values
        /// against this table's old contents.
        /// </summary>
        private void CopyAssistTracking(TableSet ts2)
        {
            AssistTracking.CopyIds(ts2.AssistTracking);

            using (IEnumerator<Aftermath.Common.WorldState.AssistTracking> it1 = AssistTracking.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.AssistTracking ws2 in ts2.AssistTracking.ComponentValues)
                {
                    it1.MoveNext();
                    CopyAssistTracking(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Each Avatar value in ts2 is matched with the Avatar at the same position here.
        /// Positions, not ids, decide the pairing.
        /// </summary>
        private void CopyAvatar(TableSet ts2)
        {
            Avatar.CopyIds(ts2.Avatar);

            using (IEnumerator<Aftermath.Common.WorldState.Avatar> it1 = Avatar.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Avatar ws2 in ts2.Avatar.ComponentValues)
                {
                    it1.MoveNext();
                    CopyAvatar(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// If ts2 holds 2 BarrierShield values, the enumerator over this table advances twice and
        /// exactly two pairs are copied.
        /// </summary>
        private void CopyBarrierShield(TableSet ts2)
        {
            BarrierShield.CopyIds(ts2.BarrierShield);

            using (IEnumerator<Aftermath.Common.WorldState.BarrierShield> it1 = BarrierShield.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.BarrierShield ws2 in ts2.BarrierShield.ComponentValues)
                {
                    it1.MoveNext();
                    CopyBarrierShield(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// CopyIds comes first, so the count and order of Beacon values here match ts2's before the
        /// pairing starts.
        /// </summary>
        private void CopyBeacon(TableSet ts2)
        {
            Beacon.CopyIds(ts2.Beacon);

            using (IEnumerator<Aftermath.Common.WorldState.Beacon> it1 = Beacon.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Beacon ws2 in ts2.Beacon.ComponentValues)
                {
                    it1.MoveNext();
                    CopyBeacon(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The per-value overload receives this table's BeaconInvader first and ts2's second, the
        /// same argument order used throughout this region.
        /// </summary>
        private void CopyBeaconInvader(TableSet ts2)
        {
            BeaconInvader.CopyIds(ts2.BeaconInvader);

            using (IEnumerator<Aftermath.Common.WorldState.BeaconInvader> it1 = BeaconInvader.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.BeaconInvader ws2 in ts2.BeaconInvader.ComponentValues)
                {
                    it1.MoveNext();
                    CopyBeaconInvader(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Bot is an id-only table here. Its copy ends with CopyIds.
        /// </summary>
        private void CopyBot(TableSet ts2)
        {
            Bot.CopyIds(ts2.Bot);
        }

        /// <summary>
        /// The ChangeWeapon values are paired in step. An empty table in ts2 leaves this one with
        /// whatever CopyIds produced and no value copies.
        /// </summary>
        private void CopyChangeWeapon(TableSet ts2)
        {
            ChangeWeapon.CopyIds(ts2.ChangeWeapon);

            using (IEnumerator<Aftermath.Common.WorldState.ChangeWeapon> it1 = ChangeWeapon.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ChangeWeapon ws2 in ts2.ChangeWeapon.ComponentValues)
                {
                    it1.MoveNext();
                    CopyChangeWeapon(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The loop over ts2's CharacterRotation values sets how many times the enumerator over
        /// this table moves.
        /// </summary>
        private void CopyCharacterRotation(TableSet ts2)
        {
            CharacterRotation.CopyIds(ts2.CharacterRotation);

            using (IEnumerator<Aftermath.Common.WorldState.CharacterRotation> it1 = CharacterRotation.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.CharacterRotation ws2 in ts2.CharacterRotation.ComponentValues)
                {
                    it1.MoveNext();
                    CopyCharacterRotation(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// CharacterStats follows the two-phase pattern: align the ids, then copy each value into
        /// its partner at the same position.
        /// </summary>
        private void CopyCharacterStats(TableSet ts2)
        {
            CharacterStats.CopyIds(ts2.CharacterStats);

            using (IEnumerator<Aftermath.Common.WorldState.CharacterStats> it1 = CharacterStats.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.CharacterStats ws2 in ts2.CharacterStats.ComponentValues)
                {
                    it1.MoveNext();
                    CopyCharacterStats(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The per-value step for ClientWeaponChargeProgress depends on both tables enumerating in
        /// the same order after CopyIds.
        /// </summary>
        private void CopyClientWeaponChargeProgress(TableSet ts2)
        {
            ClientWeaponChargeProgress.CopyIds(ts2.ClientWeaponChargeProgress);

            using (IEnumerator<Aftermath.Common.WorldState.ClientWeaponChargeProgress> it1 = ClientWeaponChargeProgress.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ClientWeaponChargeProgress ws2 in ts2.ClientWeaponChargeProgress.ComponentValues)
                {
                    it1.MoveNext();
                    CopyClientWeaponChargeProgress(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// For CurrentTarget, one value here is paired with one value in ts2 for each position in
        /// ts2's sequence.
        /// </summary>
        private void CopyCurrentTarget(TableSet ts2)
        {
            CurrentTarget.CopyIds(ts2.CurrentTarget);

            using (IEnumerator<Aftermath.Common.WorldState.CurrentTarget> it1 = CurrentTarget.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.CurrentTarget ws2 in ts2.CurrentTarget.ComponentValues)
                {
                    it1.MoveNext();
                    CopyCurrentTarget(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// CurrentWeapon values are copied pair by pair after the ids. The enumerator is disposed
        /// when the using block ends.
        /// </summary>
        private void CopyCurrentWeapon(TableSet ts2)
        {
            CurrentWeapon.CopyIds(ts2.CurrentWeapon);

            using (IEnumerator<Aftermath.Common.WorldState.CurrentWeapon> it1 = CurrentWeapon.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.CurrentWeapon ws2 in ts2.CurrentWeapon.ComponentValues)
                {
                    it1.MoveNext();
                    CopyCurrentWeapon(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Damage uses the same lockstep walk. Three Damage values in ts2 lead to three calls to
        /// the per-value overload.
        /// </summary>
        private void CopyDamage(TableSet ts2)
        {
            Damage.CopyIds(ts2.Damage);

            using (IEnumerator<Aftermath.Common.WorldState.Damage> it1 = Damage.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Damage ws2 in ts2.Damage.ComponentValues)
                {
                    it1.MoveNext();
                    CopyDamage(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The DamageAiInfo pairs are made by position, so this table's value at position n
        /// receives ts2's value at position n.
        /// </summary>
        private void CopyDamageAiInfo(TableSet ts2)
        {
            DamageAiInfo.CopyIds(ts2.DamageAiInfo);

            using (IEnumerator<Aftermath.Common.WorldState.DamageAiInfo> it1 = DamageAiInfo.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.DamageAiInfo ws2 in ts2.DamageAiInfo.ComponentValues)
                {
                    it1.MoveNext();
                    CopyDamageAiInfo(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The DamageMarker ids are aligned first. Only then is the enumerator opened on this
        /// table.
        /// </summary>
        private void CopyDamageMarker(TableSet ts2)
        {
            DamageMarker.CopyIds(ts2.DamageMarker);

            using (IEnumerator<Aftermath.Common.WorldState.DamageMarker> it1 = DamageMarker.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.DamageMarker ws2 in ts2.DamageMarker.ComponentValues)
                {
                    it1.MoveNext();
                    CopyDamageMarker(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// DamageNumber values are copied through the overload that takes two DamageNumber
        /// arguments.
        /// </summary>
        private void CopyDamageNumber(TableSet ts2)
        {
            DamageNumber.CopyIds(ts2.DamageNumber);

            using (IEnumerator<Aftermath.Common.WorldState.DamageNumber> it1 = DamageNumber.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.DamageNumber ws2 in ts2.DamageNumber.ComponentValues)
                {
                    it1.MoveNext();
                    CopyDamageNumber(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table holds only ids, so a single CopyIds call finishes it.
        /// </summary>
        private void CopyDeleteActiveModifiers(TableSet ts2)
        {
            DeleteActiveModifiers.CopyIds(ts2.DeleteActiveModifiers);
        }

        /// <summary>
        /// Only the id set is carried over here. The method has no loop.
        /// </summary>
        private void CopyDestroyAmmoPowerUp(TableSet ts2)
        {
            DestroyAmmoPowerUp.CopyIds(ts2.DestroyAmmoPowerUp);
        }

        /// <summary>
        /// The copy is id-only, like the other Destroy tables in this region.
        /// </summary>
        private void CopyDestroyCharacter(TableSet ts2)
        {
            DestroyCharacter.CopyIds(ts2.DestroyCharacter);
        }

        /// <summary>
        /// This table needs no per-value copy, so CopyIds is the whole method.
        /// </summary>
        private void CopyDestroyExplosiveBarrel(TableSet ts2)
        {
            DestroyExplosiveBarrel.CopyIds(ts2.DestroyExplosiveBarrel);
        }

        /// <summary>
        /// The values of this table are Aftermath.Common.WorldState.BoxCollider rather than a type of
        /// their own. The table name and the value type differ, so the per-value overload takes
        /// BoxCollider arguments.
        /// </summary>
        private void CopyDynamicBoxCollider(TableSet ts2)
        {
            // The ids must be aligned before the BoxCollider enumerator below is created.
            DynamicBoxCollider.CopyIds(ts2.DynamicBoxCollider);

            // The element type is BoxCollider, not a type named after the table, so both the
            // enumerator and the loop variable use it.
            using (IEnumerator<Aftermath.Common.WorldState.BoxCollider> it1 = DynamicBoxCollider.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.BoxCollider ws2 in ts2.DynamicBoxCollider.ComponentValues)
                {
                    it1.MoveNext();
                    // The overload is chosen by its two BoxCollider arguments while keeping the
                    // table's name.
                    CopyDynamicBoxCollider(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The values are Aftermath.Common.WorldState.CircleCollider. Ids are copied first, then the
        /// values are paired by position.
        /// </summary>
        private void CopyDynamicCircleCollider(TableSet ts2)
        {
            // The collider ids come first, as in CopyDynamicBoxCollider.
            DynamicCircleCollider.CopyIds(ts2.DynamicCircleCollider);

            using (IEnumerator<Aftermath.Common.WorldState.CircleCollider> it1 = DynamicCircleCollider.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.CircleCollider ws2 in ts2.DynamicCircleCollider.ComponentValues)
                {
                    it1.MoveNext();
                    // This resolves to the overload that takes two CircleCollider values, one from
                    // each table at the same position.
                    CopyDynamicCircleCollider(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table is id-only. It contrasts with CopyDestroyExplosiveBarrel only in which table
        /// it touches.
        /// </summary>
        private void CopyExplosiveBarrel(TableSet ts2)
        {
            ExplosiveBarrel.CopyIds(ts2.ExplosiveBarrel);
        }

        /// <summary>
        /// ExtinguishBurning values are copied pairwise after CopyIds sets up matching positions.
        /// </summary>
        private void CopyExtinguishBurning(TableSet ts2)
        {
            ExtinguishBurning.CopyIds(ts2.ExtinguishBurning);

            using (IEnumerator<Aftermath.Common.WorldState.ExtinguishBurning> it1 = ExtinguishBurning.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ExtinguishBurning ws2 in ts2.ExtinguishBurning.ComponentValues)
                {
                    it1.MoveNext();
                    CopyExtinguishBurning(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// FloatingMessage follows the same order: ids, then one overload call per value in ts2.
        /// </summary>
        private void CopyFloatingMessage(TableSet ts2)
        {
            FloatingMessage.CopyIds(ts2.FloatingMessage);

            using (IEnumerator<Aftermath.Common.WorldState.FloatingMessage> it1 = FloatingMessage.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.FloatingMessage ws2 in ts2.FloatingMessage.ComponentValues)
                {
                    it1.MoveNext();
                    CopyFloatingMessage(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The number of GameplayEvent copies equals the number of values ts2 enumerates. This
        /// table's extra values, if any, are left unvisited by the loop.
        /// </summary>
        private void CopyGameplayEvent(TableSet ts2)
        {
            GameplayEvent.CopyIds(ts2.GameplayEvent);

            using (IEnumerator<Aftermath.Common.WorldState.GameplayEvent> it1 = GameplayEvent.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GameplayEvent ws2 in ts2.GameplayEvent.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGameplayEvent(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Ghost values are walked in step. MoveNext on this side is called exactly once per ts2
        /// value.
        /// </summary>
        private void CopyGhost(TableSet ts2)
        {
            Ghost.CopyIds(ts2.Ghost);

            using (IEnumerator<Aftermath.Common.WorldState.Ghost> it1 = Ghost.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Ghost ws2 in ts2.Ghost.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGhost(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// GhostAbilityLock pairs rely on CopyIds leaving both tables in the same order.
        /// </summary>
        private void CopyGhostAbilityLock(TableSet ts2)
        {
            GhostAbilityLock.CopyIds(ts2.GhostAbilityLock);

            using (IEnumerator<Aftermath.Common.WorldState.GhostAbilityLock> it1 = GhostAbilityLock.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GhostAbilityLock ws2 in ts2.GhostAbilityLock.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGhostAbilityLock(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// The Grenade table copies its ids, then each Grenade value through the two-argument
        /// overload.
        /// </summary>
        private void CopyGrenade(TableSet ts2)
        {
            Grenade.CopyIds(ts2.Grenade);

            using (IEnumerator<Aftermath.Common.WorldState.Grenade> it1 = Grenade.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Grenade ws2 in ts2.Grenade.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenade(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// GrenadeCollision uses the same lockstep pairing, with ts2 driving the loop.
        /// </summary>
        private void CopyGrenadeCollision(TableSet ts2)
        {
            GrenadeCollision.CopyIds(ts2.GrenadeCollision);

            using (IEnumerator<Aftermath.Common.WorldState.GrenadeCollision> it1 = GrenadeCollision.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GrenadeCollision ws2 in ts2.GrenadeCollision.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenadeCollision(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// For GrenadeCooldown, position n here is filled from position n in ts2.
        /// </summary>
        private void CopyGrenadeCooldown(TableSet ts2)
        {
            GrenadeCooldown.CopyIds(ts2.GrenadeCooldown);

            using (IEnumerator<Aftermath.Common.WorldState.GrenadeCooldown> it1 = GrenadeCooldown.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GrenadeCooldown ws2 in ts2.GrenadeCooldown.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenadeCooldown(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// GrenadeExplosing values are copied after the ids. An empty source sequence means no
        /// overload call.
        /// </summary>
        private void CopyGrenadeExplosing(TableSet ts2)
        {
            GrenadeExplosing.CopyIds(ts2.GrenadeExplosing);

            using (IEnumerator<Aftermath.Common.WorldState.GrenadeExplosing> it1 = GrenadeExplosing.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GrenadeExplosing ws2 in ts2.GrenadeExplosing.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenadeExplosing(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// GrenadeExplosingTimer follows the ids-then-values order required by the enumerator.
        /// </summary>
        private void CopyGrenadeExplosingTimer(TableSet ts2)
        {
            GrenadeExplosingTimer.CopyIds(ts2.GrenadeExplosingTimer);

            using (IEnumerator<Aftermath.Common.WorldState.GrenadeExplosingTimer> it1 = GrenadeExplosingTimer.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GrenadeExplosingTimer ws2 in ts2.GrenadeExplosingTimer.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenadeExplosingTimer(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Each GrenadeInHand value in ts2 is matched with the value at the same position here.
        /// </summary>
        private void CopyGrenadeInHand(TableSet ts2)
        {
            GrenadeInHand.CopyIds(ts2.GrenadeInHand);

            using (IEnumerator<Aftermath.Common.WorldState.GrenadeInHand> it1 = GrenadeInHand.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GrenadeInHand ws2 in ts2.GrenadeInHand.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenadeInHand(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// GrenadeMovement is copied pair by pair. The enumerator's using block ends the walk
        /// cleanly.
        /// </summary>
        private void CopyGrenadeMovement(TableSet ts2)
        {
            GrenadeMovement.CopyIds(ts2.GrenadeMovement);

            using (IEnumerator<Aftermath.Common.WorldState.GrenadeMovement> it1 = GrenadeMovement.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GrenadeMovement ws2 in ts2.GrenadeMovement.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenadeMovement(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// GrenadeStats values go through the overload taking two GrenadeStats arguments.
        /// </summary>
        private void CopyGrenadeStats(TableSet ts2)
        {
            GrenadeStats.CopyIds(ts2.GrenadeStats);

            using (IEnumerator<Aftermath.Common.WorldState.GrenadeStats> it1 = GrenadeStats.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.GrenadeStats ws2 in ts2.GrenadeStats.ComponentValues)
                {
                    it1.MoveNext();
                    CopyGrenadeStats(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Heal values are aligned by id and then copied pairwise.
        /// </summary>
        private void CopyHeal(TableSet ts2)
        {
            Heal.CopyIds(ts2.Heal);

            using (IEnumerator<Aftermath.Common.WorldState.Heal> it1 = Heal.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Heal ws2 in ts2.Heal.ComponentValues)
                {
                    it1.MoveNext();
                    CopyHeal(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table is id-only, so its values are not touched.
        /// </summary>
        private void CopyHealable(TableSet ts2)
        {
            Healable.CopyIds(ts2.Healable);
        }

        /// <summary>
        /// Healer values are copied after CopyIds, one overload call per value in ts2.
        /// </summary>
        private void CopyHealer(TableSet ts2)
        {
            Healer.CopyIds(ts2.Healer);

            using (IEnumerator<Aftermath.Common.WorldState.Healer> it1 = Healer.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Healer ws2 in ts2.Healer.ComponentValues)
                {
                    it1.MoveNext();
                    CopyHealer(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// HealingPool pairs are formed by walking both sequences together.
        /// </summary>
        private void CopyHealingPool(TableSet ts2)
        {
            HealingPool.CopyIds(ts2.HealingPool);

            using (IEnumerator<Aftermath.Common.WorldState.HealingPool> it1 = HealingPool.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.HealingPool ws2 in ts2.HealingPool.ComponentValues)
                {
                    it1.MoveNext();
                    CopyHealingPool(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Health values follow the same pattern. Two values in ts2 produce two per-value copies.
        /// </summary>
        private void CopyHealth(TableSet ts2)
        {
            Health.CopyIds(ts2.Health);

            using (IEnumerator<Aftermath.Common.WorldState.Health> it1 = Health.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Health ws2 in ts2.Health.ComponentValues)
                {
                    it1.MoveNext();
                    CopyHealth(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// HostilityGroup relies on matching order after CopyIds so each value lands on its
        /// partner.
        /// </summary>
        private void CopyHostilityGroup(TableSet ts2)
        {
            HostilityGroup.CopyIds(ts2.HostilityGroup);

            using (IEnumerator<Aftermath.Common.WorldState.HostilityGroup> it1 = HostilityGroup.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.HostilityGroup ws2 in ts2.HostilityGroup.ComponentValues)
                {
                    it1.MoveNext();
                    CopyHostilityGroup(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Only ids are copied for this table.
        /// </summary>
        private void CopyInsideInSteam(TableSet ts2)
        {
            InsideInSteam.CopyIds(ts2.InsideInSteam);
        }

        /// <summary>
        /// Invincibility values are copied pairwise once ids agree.
        /// </summary>
        private void CopyInvincibility(TableSet ts2)
        {
            Invincibility.CopyIds(ts2.Invincibility);

            using (IEnumerator<Aftermath.Common.WorldState.Invincibility> it1 = Invincibility.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Invincibility ws2 in ts2.Invincibility.ComponentValues)
                {
                    it1.MoveNext();
                    CopyInvincibility(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table is id-only, so it has no enumerator and no loop.
        /// </summary>
        private void CopyInvisible(TableSet ts2)
        {
            Invisible.CopyIds(ts2.Invisible);
        }

        /// <summary>
        /// Kill values are paired by position after the ids are aligned.
        /// </summary>
        private void CopyKill(TableSet ts2)
        {
            Kill.CopyIds(ts2.Kill);

            using (IEnumerator<Aftermath.Common.WorldState.Kill> it1 = Kill.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Kill ws2 in ts2.Kill.ComponentValues)
                {
                    it1.MoveNext();
                    CopyKill(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// LastDamageDirection uses the lockstep walk, with ts2's sequence setting the count.
        /// </summary>
        private void CopyLastDamageDirection(TableSet ts2)
        {
            LastDamageDirection.CopyIds(ts2.LastDamageDirection);

            using (IEnumerator<Aftermath.Common.WorldState.LastDamageDirection> it1 = LastDamageDirection.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.LastDamageDirection ws2 in ts2.LastDamageDirection.ComponentValues)
                {
                    it1.MoveNext();
                    CopyLastDamageDirection(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// LineOfSight values are copied one pair at a time through the two-argument overload.
        /// </summary>
        private void CopyLineOfSight(TableSet ts2)
        {
            LineOfSight.CopyIds(ts2.LineOfSight);

            using (IEnumerator<Aftermath.Common.WorldState.LineOfSight> it1 = LineOfSight.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.LineOfSight ws2 in ts2.LineOfSight.ComponentValues)
                {
                    it1.MoveNext();
                    CopyLineOfSight(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table carries ids only, so CopyIds is its entire copy.
        /// </summary>
        private void CopyMatchResult(TableSet ts2)
        {
            MatchResult.CopyIds(ts2.MatchResult);
        }

        /// <summary>
        /// Movement values are paired by position after CopyIds.
        /// </summary>
        private void CopyMovement(TableSet ts2)
        {
            Movement.CopyIds(ts2.Movement);

            using (IEnumerator<Aftermath.Common.WorldState.Movement> it1 = Movement.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Movement ws2 in ts2.Movement.ComponentValues)
                {
                    it1.MoveNext();
                    CopyMovement(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// MovementExact has its own table and overload, separate from Movement, and uses the same
        /// two-phase copy.
        /// </summary>
        private void CopyMovementExact(TableSet ts2)
        {
            MovementExact.CopyIds(ts2.MovementExact);

            using (IEnumerator<Aftermath.Common.WorldState.MovementExact> it1 = MovementExact.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.MovementExact ws2 in ts2.MovementExact.ComponentValues)
                {
                    it1.MoveNext();
                    CopyMovementExact(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// PhysicsDynamicBody values are walked in step with ts2's and copied pairwise.
        /// </summary>
        private void CopyPhysicsDynamicBody(TableSet ts2)
        {
            PhysicsDynamicBody.CopyIds(ts2.PhysicsDynamicBody);

            using (IEnumerator<Aftermath.Common.WorldState.PhysicsDynamicBody> it1 = PhysicsDynamicBody.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.PhysicsDynamicBody ws2 in ts2.PhysicsDynamicBody.ComponentValues)
                {
                    it1.MoveNext();
                    CopyPhysicsDynamicBody(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table is id-only here.
        /// </summary>
        private void CopyPickuper(TableSet ts2)
        {
            Pickuper.CopyIds(ts2.Pickuper);
        }

        /// <summary>
        /// The table named Random uses the fully qualified Aftermath.Common.WorldState.Random type.
        /// Its values are copied pairwise like the others.
        /// </summary>
        private void CopyRandom(TableSet ts2)
        {
            Random.CopyIds(ts2.Random);

            using (IEnumerator<Aftermath.Common.WorldState.Random> it1 = Random.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Random ws2 in ts2.Random.ComponentValues)
                {
                    it1.MoveNext();
                    CopyRandom(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Only ids are copied for this table, with no per-value step.
        /// </summary>
        private void CopyRegeneration(TableSet ts2)
        {
            Regeneration.CopyIds(ts2.Regeneration);
        }

        /// <summary>
        /// RequestAvatarSpawn values are copied after the ids, one call per value in ts2.
        /// </summary>
        private void CopyRequestAvatarSpawn(TableSet ts2)
        {
            RequestAvatarSpawn.CopyIds(ts2.RequestAvatarSpawn);

            using (IEnumerator<Aftermath.Common.WorldState.RequestAvatarSpawn> it1 = RequestAvatarSpawn.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.RequestAvatarSpawn ws2 in ts2.RequestAvatarSpawn.ComponentValues)
                {
                    it1.MoveNext();
                    CopyRequestAvatarSpawn(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// RequestSpawnAmmoPowerUp pairs come from walking both tables together.
        /// </summary>
        private void CopyRequestSpawnAmmoPowerUp(TableSet ts2)
        {
            RequestSpawnAmmoPowerUp.CopyIds(ts2.RequestSpawnAmmoPowerUp);

            using (IEnumerator<Aftermath.Common.WorldState.RequestSpawnAmmoPowerUp> it1 = RequestSpawnAmmoPowerUp.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.RequestSpawnAmmoPowerUp ws2 in ts2.RequestSpawnAmmoPowerUp.ComponentValues)
                {
                    it1.MoveNext();
                    CopyRequestSpawnAmmoPowerUp(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// RequestSpawnBarrel follows the ids-then-values order.
        /// </summary>
        private void CopyRequestSpawnBarrel(TableSet ts2)
        {
            RequestSpawnBarrel.CopyIds(ts2.RequestSpawnBarrel);

            using (IEnumerator<Aftermath.Common.WorldState.RequestSpawnBarrel> it1 = RequestSpawnBarrel.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.RequestSpawnBarrel ws2 in ts2.RequestSpawnBarrel.ComponentValues)
                {
                    it1.MoveNext();
                    CopyRequestSpawnBarrel(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Score values are matched by position. The overload receives this table's Score first.
        /// </summary>
        private void CopyScore(TableSet ts2)
        {
            Score.CopyIds(ts2.Score);

            using (IEnumerator<Aftermath.Common.WorldState.Score> it1 = Score.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Score ws2 in ts2.Score.ComponentValues)
                {
                    it1.MoveNext();
                    CopyScore(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// SelectedWeaponSlot values are copied pairwise after CopyIds.
        /// </summary>
        private void CopySelectedWeaponSlot(TableSet ts2)
        {
            SelectedWeaponSlot.CopyIds(ts2.SelectedWeaponSlot);

            using (IEnumerator<Aftermath.Common.WorldState.SelectedWeaponSlot> it1 = SelectedWeaponSlot.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.SelectedWeaponSlot ws2 in ts2.SelectedWeaponSlot.ComponentValues)
                {
                    it1.MoveNext();
                    CopySelectedWeaponSlot(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table is id-only, so it has no loop.
        /// </summary>
        private void CopySelectingTarget(TableSet ts2)
        {
            SelectingTarget.CopyIds(ts2.SelectingTarget);
        }

        /// <summary>
        /// Shield values are paired and copied once the ids match ts2's.
        /// </summary>
        private void CopyShield(TableSet ts2)
        {
            Shield.CopyIds(ts2.Shield);

            using (IEnumerator<Aftermath.Common.WorldState.Shield> it1 = Shield.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Shield ws2 in ts2.Shield.ComponentValues)
                {
                    it1.MoveNext();
                    CopyShield(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// ShieldRegenerationEvent uses the same lockstep walk.
        /// </summary>
        private void CopyShieldRegenerationEvent(TableSet ts2)
        {
            ShieldRegenerationEvent.CopyIds(ts2.ShieldRegenerationEvent);

            using (IEnumerator<Aftermath.Common.WorldState.ShieldRegenerationEvent> it1 = ShieldRegenerationEvent.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ShieldRegenerationEvent ws2 in ts2.ShieldRegenerationEvent.ComponentValues)
                {
                    it1.MoveNext();
                    CopyShieldRegenerationEvent(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Only ids are carried over for this table.
        /// </summary>
        private void CopyShootRequest(TableSet ts2)
        {
            ShootRequest.CopyIds(ts2.ShootRequest);
        }

        /// <summary>
        /// Shot values are copied pairwise, with ts2 driving the loop count.
        /// </summary>
        private void CopyShot(TableSet ts2)
        {
            Shot.CopyIds(ts2.Shot);

            using (IEnumerator<Aftermath.Common.WorldState.Shot> it1 = Shot.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.Shot ws2 in ts2.Shot.ComponentValues)
                {
                    it1.MoveNext();
                    CopyShot(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// ShotDamage values follow the two-phase copy.
        /// </summary>
        private void CopyShotDamage(TableSet ts2)
        {
            ShotDamage.CopyIds(ts2.ShotDamage);

            using (IEnumerator<Aftermath.Common.WorldState.ShotDamage> it1 = ShotDamage.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ShotDamage ws2 in ts2.ShotDamage.ComponentValues)
                {
                    it1.MoveNext();
                    CopyShotDamage(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// ShotDamageAfflicted pairs depend on both tables sharing order after CopyIds.
        /// </summary>
        private void CopyShotDamageAfflicted(TableSet ts2)
        {
            ShotDamageAfflicted.CopyIds(ts2.ShotDamageAfflicted);

            using (IEnumerator<Aftermath.Common.WorldState.ShotDamageAfflicted> it1 = ShotDamageAfflicted.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ShotDamageAfflicted ws2 in ts2.ShotDamageAfflicted.ComponentValues)
                {
                    it1.MoveNext();
                    CopyShotDamageAfflicted(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// ShotTarget values are copied one position at a time.
        /// </summary>
        private void CopyShotTarget(TableSet ts2)
        {
            ShotTarget.CopyIds(ts2.ShotTarget);

            using (IEnumerator<Aftermath.Common.WorldState.ShotTarget> it1 = ShotTarget.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ShotTarget ws2 in ts2.ShotTarget.ComponentValues)
                {
                    it1.MoveNext();
                    CopyShotTarget(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// This table copies ids only.
        /// </summary>
        private void CopySpawnAvatar(TableSet ts2)
        {
            SpawnAvatar.CopyIds(ts2.SpawnAvatar);
        }

        /// <summary>
        /// SpawnInZone values are paired by position and copied through their overload.
        /// </summary>
        private void CopySpawnInZone(TableSet ts2)
        {
            SpawnInZone.CopyIds(ts2.SpawnInZone);

            using (IEnumerator<Aftermath.Common.WorldState.SpawnInZone> it1 = SpawnInZone.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.SpawnInZone ws2 in ts2.SpawnInZone.ComponentValues)
                {
                    it1.MoveNext();
                    CopySpawnInZone(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// StaticBurningEffect follows ids-then-values, like every value-bearing table here.
        /// </summary>
        private void CopyStaticBurningEffect(TableSet ts2)
        {
            StaticBurningEffect.CopyIds(ts2.StaticBurningEffect);

            using (IEnumerator<Aftermath.Common.WorldState.StaticBurningEffect> it1 = StaticBurningEffect.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.StaticBurningEffect ws2 in ts2.StaticBurningEffect.ComponentValues)
                {
                    it1.MoveNext();
                    CopyStaticBurningEffect(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// StaticSlowingEffect values are walked in step and copied pairwise.
        /// </summary>
        private void CopyStaticSlowingEffect(TableSet ts2)
        {
            StaticSlowingEffect.CopyIds(ts2.StaticSlowingEffect);

            using (IEnumerator<Aftermath.Common.WorldState.StaticSlowingEffect> it1 = StaticSlowingEffect.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.StaticSlowingEffect ws2 in ts2.StaticSlowingEffect.ComponentValues)
                {
                    it1.MoveNext();
                    CopyStaticSlowingEffect(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// ThrowingGrenade values are copied after the ids, separately from the id-only
        /// ThrowingGrenadeRequest table.
        /// </summary>
        private void CopyThrowingGrenade(TableSet ts2)
        {
            ThrowingGrenade.CopyIds(ts2.ThrowingGrenade);

            using (IEnumerator<Aftermath.Common.WorldState.ThrowingGrenade> it1 = ThrowingGrenade.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.ThrowingGrenade ws2 in ts2.ThrowingGrenade.ComponentValues)
                {
                    it1.MoveNext();
                    CopyThrowingGrenade(it1.Current, ws2);
                }
            }
        }

        /// <summary>
        /// Only ids are copied for this request table.
        /// </summary>
        private void CopyThrowingGrenadeRequest(TableSet ts2)
        {
            ThrowingGrenadeRequest.CopyIds(ts2.ThrowingGrenadeRequest);
        }

        /// <summary>
        /// TimerBurningEffect is the last value-bearing table in the region and uses the same
        /// lockstep pairing.
        /// </summary>
        private void CopyTimerBurningEffect(TableSet ts2)
        {
            TimerBurningEffect.CopyIds(ts2.TimerBurningEffect);

            using (IEnumerator<Aftermath.Common.WorldState.TimerBurningEffect> it1 = TimerBurningEffect.ComponentValues.GetEnumerator())
            {
                foreach (Aftermath.Common.WorldState.TimerBurningEffect ws2 in ts2.TimerBurningEffect.ComponentValues)
                {
                    it1.MoveNext();
                    CopyTimerBurningEffect(it1.Current, ws2);
                }
            }
        }
        #endregion
    }
}
