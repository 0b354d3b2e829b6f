/*
 * Encodes a TableSet as a bitstream diff against a base TableSet, and decodes such a diff back
 * into a target TableSet. PackDiff walks the sorted entity id arrays of the base (ts1) and the
 * target (ts2) side by side. It writes the deleted base indices and the added ids, then calls each
 * component table's PackDiff in a fixed order and records the bits each one used in Stats.
 * UnpackDiff reads the same header, rebuilds ts2's entity ids by merging, calls the matching
 * UnpackDiff methods in the same order, and clears the tables PackDiff does not write. The
 * per-component Pack methods write fields at fixed widths and write entity references as positions
 * in the entity id array. The fields _entityBits, _delIndices and _addIds are scratch state that
 * each call overwrites, and the Pack methods read the _entityBits set earlier in the same pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState {
	public sealed partial class TableSet {
		public sealed partial class Packer {


			/// <summary>
			/// Stats from this overload are written into the shared dummyStat field rather than
			/// returned to the caller.
			/// </summary>
			public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null) {
				FakePackDiff(ts1, ts2, p, ref dummyStat, stringIntMap);
			}

			/// <summary>
			/// ts1 is never read: the output is the full encoding of ts2 from Pack, so the reader
			/// has to decode it with FakeUnpackDiff or Unpack, not UnpackDiff.
			/// </summary>
			public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null) {
				Pack(ts2, p, ref stats, stringIntMap);
			}

			/// <summary>
			/// Counterpart of FakePackDiff: reads a full ts2 with Unpack and never reads ts1.
			/// </summary>
			public void FakeUnpackDiff(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap = null) {
				Unpack(ts2, p, stringIntMap);
			}

			/// <summary>
			/// Stats from this overload land in the shared dummyStat field.
			/// </summary>
			public void PackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null) {
				PackDiff(ts1, ts2, p, ref dummyStat, stringIntMap);
			}

			/// <summary>
			/// Both ts1._entityIds and ts2._entityIds must be sorted ascending over their first
			/// _entityCount entries, because the merge walk below depends on that order.
			/// </summary>
			public void PackDiff(TableSet ts1, TableSet ts2, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null) {
				// NextId goes first at a full 32 bits, and UnpackDiff reads it first.
				p.PackUInt32(ts2.NextId, 32);
				// Each Stats field starts at minus the current bit count and later has the new
				// count added, which leaves the bits written for that section. For example, a
				// start at 120 and an end at 184 gives 64. The Entities figure leaves out the
				// NextId bits, which were written before this point.
				stats.Entities = -p.BitCount;
				// The width comes from the larger of the two entity counts, so the same width
				// carries the counts, the ts1 indices and the entity references written later by
				// the component Pack methods.
				_entityBits = BitMath.CalcUsedBits((uint) Math.Max(ts1._entityCount, ts2._entityCount));
				// The width travels in a 4-bit field, which holds values from 0 to 15.
				p.PackByte((byte) _entityBits, 4);

				// The scratch lists are reused across calls, so leftovers from the previous diff
				// are dropped here.
				_delIndices.Clear();
				_addIds.Clear();
				int e1 = 0;
				int e2 = 0;

				// Merge of two sorted id lists. Take ts1 [3, 8, 12] and ts2 [3, 5, 12, 20]: 3
				// matches, 5 is added, index 1 (id 8) is deleted, 12 matches, and 20 is added by
				// the tail loop.
				while (e1 < ts1._entityCount && e2 < ts2._entityCount) {
					if (ts1._entityIds[e1] == ts2._entityIds[e2]) {
						e1++;
						e2++;
					} else if (ts1._entityIds[e1] > ts2._entityIds[e2]) {
						_addIds.Add(ts2._entityIds[e2]);
						e2++;
					} else {
						// The ts1 id is smaller, so it is absent from ts2. Its index in ts1 is
						// recorded, not its id, which keeps each value below the entity count.
						_delIndices.Add(e1);
						e1++;
					}
				}

				// Base entities left over after ts2 runs out have all been removed.
				while (e1 < ts1._entityCount) {
					_delIndices.Add(e1);
					e1++;
				}

				// Target entities left over after ts1 runs out are all new.
				while (e2 < ts2._entityCount) {
					_addIds.Add(ts2._entityIds[e2]);
					e2++;
				}

				// Both counts come before either list so the reader knows how many entries of each
				// to read.
				p.PackUInt32((uint) _delIndices.Count, _entityBits);
				p.PackUInt32((uint) _addIds.Count, _entityBits);

				// Deletion indices go out in ascending order, which UnpackDiff checks.
				for (int i = 0; i < _delIndices.Count; i ++) {
					p.PackUInt32((uint) _delIndices[i], _entityBits);
				}

				// Because prevId starts at 0, the first addition's delta is its own id.
				uint prevId = 0;

				for (int i = 0; i < _addIds.Count; i ++) {
					uint id = _addIds[i];
				
					// Additions come out of the merge in ascending order, so consecutive ids
					// usually give a small positive delta.
					uint delta = id - prevId;

					// A delta from 1 to 15 costs 4 bits. Anything else, including an id of 0 in
					// first place, writes the reserved 0 marker followed by the full 32-bit id.
					// For example, adds 5, 7, 40 produce 5 (4 bits), 2 (4 bits), then 0 plus 40
					// (36 bits), because 40 minus 7 is 33.
					if (delta > 0 && delta < 16) {
						p.PackByte((byte) delta, 4);
					} else {
						p.PackByte((byte) 0, 4);
						p.PackUInt32(id, 32);
					}

					prevId = id;
				}

                stats.Entities += p.BitCount;

				// From here each component table's diff is written in a fixed order. UnpackDiff
				// must call the matching methods in the same order, otherwise the reader loses its
				// place in the bitstream.
				stats.ActiveCharacterModifier = -p.BitCount;
				PackDiffActiveCharacterModifier(ts1, ts2, p, stringIntMap);
				stats.ActiveCharacterModifier += p.BitCount;
				stats.ActiveWeaponModifier = -p.BitCount;
				PackDiffActiveWeaponModifier(ts1, ts2, p, stringIntMap);
				stats.ActiveWeaponModifier += p.BitCount;
				stats.Aimable = -p.BitCount;
				PackDiffAimable(ts1, ts2, p, stringIntMap);
				stats.Aimable += p.BitCount;
				stats.Aiming = -p.BitCount;
				PackDiffAiming(ts1, ts2, p, stringIntMap);
				stats.Aiming += p.BitCount;
				stats.AmmoPowerUp = -p.BitCount;
				PackDiffAmmoPowerUp(ts1, ts2, p, stringIntMap);
				stats.AmmoPowerUp += p.BitCount;
				stats.AssistedAimingUser = -p.BitCount;
				PackDiffAssistedAimingUser(ts1, ts2, p, stringIntMap);
				stats.AssistedAimingUser += p.BitCount;
				stats.Avatar = -p.BitCount;
				PackDiffAvatar(ts1, ts2, p, stringIntMap);
				stats.Avatar += p.BitCount;
				stats.BarrierShield = -p.BitCount;
				PackDiffBarrierShield(ts1, ts2, p, stringIntMap);
				stats.BarrierShield += p.BitCount;
				stats.Beacon = -p.BitCount;
				PackDiffBeacon(ts1, ts2, p, stringIntMap);
				stats.Beacon += p.BitCount;
				stats.BeaconInvader = -p.BitCount;
				PackDiffBeaconInvader(ts1, ts2, p, stringIntMap);
				stats.BeaconInvader += p.BitCount;
				stats.ChangeWeapon = -p.BitCount;
				PackDiffChangeWeapon(ts1, ts2, p, stringIntMap);
				stats.ChangeWeapon += p.BitCount;
				stats.CharacterRotation = -p.BitCount;
				PackDiffCharacterRotation(ts1, ts2, p, stringIntMap);
				stats.CharacterRotation += p.BitCount;
				stats.CharacterStats = -p.BitCount;
				PackDiffCharacterStats(ts1, ts2, p, stringIntMap);
				stats.CharacterStats += p.BitCount;
				stats.CurrentTarget = -p.BitCount;
				PackDiffCurrentTarget(ts1, ts2, p, stringIntMap);
				stats.CurrentTarget += p.BitCount;
				stats.CurrentWeapon = -p.BitCount;
				PackDiffCurrentWeapon(ts1, ts2, p, stringIntMap);
				stats.CurrentWeapon += p.BitCount;
				stats.DamageMarker = -p.BitCount;
				PackDiffDamageMarker(ts1, ts2, p, stringIntMap);
				stats.DamageMarker += p.BitCount;
				stats.DamageNumber = -p.BitCount;
				PackDiffDamageNumber(ts1, ts2, p, stringIntMap);
				stats.DamageNumber += p.BitCount;
				stats.DynamicBoxCollider = -p.BitCount;
				PackDiffDynamicBoxCollider(ts1, ts2, p, stringIntMap);
				stats.DynamicBoxCollider += p.BitCount;
				stats.DynamicCircleCollider = -p.BitCount;
				PackDiffDynamicCircleCollider(ts1, ts2, p, stringIntMap);
				stats.DynamicCircleCollider += p.BitCount;
				stats.ExplosiveBarrel = -p.BitCount;
				PackDiffExplosiveBarrel(ts1, ts2, p, stringIntMap);
				stats.ExplosiveBarrel += p.BitCount;
				stats.ExtinguishBurning = -p.BitCount;
				PackDiffExtinguishBurning(ts1, ts2, p, stringIntMap);
				stats.ExtinguishBurning += p.BitCount;
				stats.FloatingMessage = -p.BitCount;
				PackDiffFloatingMessage(ts1, ts2, p, stringIntMap);
				stats.FloatingMessage += p.BitCount;
				stats.Ghost = -p.BitCount;
				PackDiffGhost(ts1, ts2, p, stringIntMap);
				stats.Ghost += p.BitCount;
				stats.GhostAbilityLock = -p.BitCount;
				PackDiffGhostAbilityLock(ts1, ts2, p, stringIntMap);
				stats.GhostAbilityLock += p.BitCount;
				stats.Grenade = -p.BitCount;
				PackDiffGrenade(ts1, ts2, p, stringIntMap);
				stats.Grenade += p.BitCount;
				stats.GrenadeCooldown = -p.BitCount;
				PackDiffGrenadeCooldown(ts1, ts2, p, stringIntMap);
				stats.GrenadeCooldown += p.BitCount;
				stats.GrenadeExplosingTimer = -p.BitCount;
				PackDiffGrenadeExplosingTimer(ts1, ts2, p, stringIntMap);
				stats.GrenadeExplosingTimer += p.BitCount;
				stats.GrenadeInHand = -p.BitCount;
				PackDiffGrenadeInHand(ts1, ts2, p, stringIntMap);
				stats.GrenadeInHand += p.BitCount;
				stats.GrenadeMovement = -p.BitCount;
				PackDiffGrenadeMovement(ts1, ts2, p, stringIntMap);
				stats.GrenadeMovement += p.BitCount;
				stats.GrenadeStats = -p.BitCount;
				PackDiffGrenadeStats(ts1, ts2, p, stringIntMap);
				stats.GrenadeStats += p.BitCount;
				stats.Heal = -p.BitCount;
				PackDiffHeal(ts1, ts2, p, stringIntMap);
				stats.Heal += p.BitCount;
				stats.Healer = -p.BitCount;
				PackDiffHealer(ts1, ts2, p, stringIntMap);
				stats.Healer += p.BitCount;
				stats.HealingPool = -p.BitCount;
				PackDiffHealingPool(ts1, ts2, p, stringIntMap);
				stats.HealingPool += p.BitCount;
				stats.Health = -p.BitCount;
				PackDiffHealth(ts1, ts2, p, stringIntMap);
				stats.Health += p.BitCount;
				stats.HostilityGroup = -p.BitCount;
				PackDiffHostilityGroup(ts1, ts2, p, stringIntMap);
				stats.HostilityGroup += p.BitCount;
				stats.Invincibility = -p.BitCount;
				PackDiffInvincibility(ts1, ts2, p, stringIntMap);
				stats.Invincibility += p.BitCount;
				stats.Invisible = -p.BitCount;
				PackDiffInvisible(ts1, ts2, p, stringIntMap);
				stats.Invisible += p.BitCount;
				stats.Kill = -p.BitCount;
				PackDiffKill(ts1, ts2, p, stringIntMap);
				stats.Kill += p.BitCount;
				stats.LastDamageDirection = -p.BitCount;
				PackDiffLastDamageDirection(ts1, ts2, p, stringIntMap);
				stats.LastDamageDirection += p.BitCount;
				stats.MatchResult = -p.BitCount;
				PackDiffMatchResult(ts1, ts2, p, stringIntMap);
				stats.MatchResult += p.BitCount;
				stats.Movement = -p.BitCount;
				PackDiffMovement(ts1, ts2, p, stringIntMap);
				stats.Movement += p.BitCount;
				stats.MovementExact = -p.BitCount;
				PackDiffMovementExact(ts1, ts2, p, stringIntMap);
				stats.MovementExact += p.BitCount;
				stats.PhysicsDynamicBody = -p.BitCount;
				PackDiffPhysicsDynamicBody(ts1, ts2, p, stringIntMap);
				stats.PhysicsDynamicBody += p.BitCount;
				stats.Pickuper = -p.BitCount;
				PackDiffPickuper(ts1, ts2, p, stringIntMap);
				stats.Pickuper += p.BitCount;
				stats.RequestAvatarSpawn = -p.BitCount;
				PackDiffRequestAvatarSpawn(ts1, ts2, p, stringIntMap);
				stats.RequestAvatarSpawn += p.BitCount;
				stats.RequestSpawnBarrel = -p.BitCount;
				PackDiffRequestSpawnBarrel(ts1, ts2, p, stringIntMap);
				stats.RequestSpawnBarrel += p.BitCount;
				stats.Score = -p.BitCount;
				PackDiffScore(ts1, ts2, p, stringIntMap);
				stats.Score += p.BitCount;
				stats.SelectedWeaponSlot = -p.BitCount;
				PackDiffSelectedWeaponSlot(ts1, ts2, p, stringIntMap);
				stats.SelectedWeaponSlot += p.BitCount;
				stats.Shield = -p.BitCount;
				PackDiffShield(ts1, ts2, p, stringIntMap);
				stats.Shield += p.BitCount;
				stats.ShieldRegenerationEvent = -p.BitCount;
				PackDiffShieldRegenerationEvent(ts1, ts2, p, stringIntMap);
				stats.ShieldRegenerationEvent += p.BitCount;
				stats.Shot = -p.BitCount;
				PackDiffShot(ts1, ts2, p, stringIntMap);
				stats.Shot += p.BitCount;
				stats.StaticBurningEffect = -p.BitCount;
				PackDiffStaticBurningEffect(ts1, ts2, p, stringIntMap);
				stats.StaticBurningEffect += p.BitCount;
				stats.StaticSlowingEffect = -p.BitCount;
				PackDiffStaticSlowingEffect(ts1, ts2, p, stringIntMap);
				stats.StaticSlowingEffect += p.BitCount;
				stats.ThrowingGrenade = -p.BitCount;
				PackDiffThrowingGrenade(ts1, ts2, p, stringIntMap);
				stats.ThrowingGrenade += p.BitCount;
				stats.TimerBurningEffect = -p.BitCount;
				PackDiffTimerBurningEffect(ts1, ts2, p, stringIntMap);
				stats.TimerBurningEffect += p.BitCount;
				stats.TimerSlowingEffect = -p.BitCount;
				PackDiffTimerSlowingEffect(ts1, ts2, p, stringIntMap);
				stats.TimerSlowingEffect += p.BitCount;
				stats.Transform = -p.BitCount;
				PackDiffTransform(ts1, ts2, p, stringIntMap);
				stats.Transform += p.BitCount;
				stats.TransformExact = -p.BitCount;
				PackDiffTransformExact(ts1, ts2, p, stringIntMap);
				stats.TransformExact += p.BitCount;
				stats.Weapon = -p.BitCount;
				PackDiffWeapon(ts1, ts2, p, stringIntMap);
				stats.Weapon += p.BitCount;
				stats.WeaponAmmo = -p.BitCount;
				PackDiffWeaponAmmo(ts1, ts2, p, stringIntMap);
				stats.WeaponAmmo += p.BitCount;
				stats.WeaponDamageChanging = -p.BitCount;
				PackDiffWeaponDamageChanging(ts1, ts2, p, stringIntMap);
				stats.WeaponDamageChanging += p.BitCount;
				stats.WeaponDamageCharge = -p.BitCount;
				PackDiffWeaponDamageCharge(ts1, ts2, p, stringIntMap);
				stats.WeaponDamageCharge += p.BitCount;
				stats.WeaponHolstered = -p.BitCount;
				PackDiffWeaponHolstered(ts1, ts2, p, stringIntMap);
				stats.WeaponHolstered += p.BitCount;
				stats.WeaponHolstering = -p.BitCount;
				PackDiffWeaponHolstering(ts1, ts2, p, stringIntMap);
				stats.WeaponHolstering += p.BitCount;
				stats.WeaponLowered = -p.BitCount;
				PackDiffWeaponLowered(ts1, ts2, p, stringIntMap);
				stats.WeaponLowered += p.BitCount;
				stats.WeaponLowering = -p.BitCount;
				PackDiffWeaponLowering(ts1, ts2, p, stringIntMap);
				stats.WeaponLowering += p.BitCount;
				stats.WeaponPowershot = -p.BitCount;
				PackDiffWeaponPowershot(ts1, ts2, p, stringIntMap);
				stats.WeaponPowershot += p.BitCount;
				stats.WeaponReady = -p.BitCount;
				PackDiffWeaponReady(ts1, ts2, p, stringIntMap);
				stats.WeaponReady += p.BitCount;
				stats.WeaponReloading = -p.BitCount;
				PackDiffWeaponReloading(ts1, ts2, p, stringIntMap);
				stats.WeaponReloading += p.BitCount;
				stats.WeaponRising = -p.BitCount;
				PackDiffWeaponRising(ts1, ts2, p, stringIntMap);
				stats.WeaponRising += p.BitCount;
				stats.WeaponShooting = -p.BitCount;
				PackDiffWeaponShooting(ts1, ts2, p, stringIntMap);
				stats.WeaponShooting += p.BitCount;
				stats.WeaponStats = -p.BitCount;
				PackDiffWeaponStats(ts1, ts2, p, stringIntMap);
				stats.WeaponStats += p.BitCount;
				stats.WeaponUnholstering = -p.BitCount;
				PackDiffWeaponUnholstering(ts1, ts2, p, stringIntMap);
				stats.WeaponUnholstering += p.BitCount;
}

			/// <summary>
			/// Mirrors PackDiff: ts1 is the base the sender diffed against and ts2 receives the
			/// result. The entity id list and NextId of ts2 are rebuilt from ts1 plus the stream.
			/// </summary>
			public void UnpackDiff(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap = null) {
				ts2.NextId = p.UnpackUInt32(32);

				// Reads the width written by PackDiff. It must be set before the counts and
				// indices below, and before the component unpackers that read entity references.
				_entityBits = (int) p.UnpackUInt32(4);

				_addIds.Clear();
				_delIndices.Clear();
				// Deletions and additions are read in the same order PackDiff wrote them.
				int delCount = (int)p.UnpackUInt32(_entityBits);
				int addCount = (int)p.UnpackUInt32(_entityBits);

				// More deletions than base entities cannot come from a matching base, so decoding
				// stops here.
				if (delCount > ts1._entityCount) {
					throw new InvalidOperationException("Entity delete count exceeds base entity count");
				}

				// For example, 3 base entities with 2 additions and 1 deletion give a target of 4
				// entities.
				int newSize = ts1._entityCount + addCount - delCount;

				int prevIndex = -1;

				for (int i = 0; i < delCount; i ++) {
					int index = (int)p.UnpackUInt32(_entityBits);
					// Indices must be strictly increasing and inside ts1, which matches the
					// ascending order the packer emits. Duplicates or reversed entries stop
					// decoding.
					if (index <= prevIndex || index >= ts1._entityCount) {
						throw new InvalidOperationException("Entity delete index out of order or out of range");
					}
					_delIndices.Add(index);
					prevIndex = index;
				}

				uint prevId = 0;

				for (int i = 0; i < addCount; i ++) {
					// A 4-bit value of 0 is the escape marker that says a full 32-bit id follows.
					uint delta = p.UnpackByte(4);
					if (delta > 0) {
						// From here on the variable holds the absolute id, not the difference.
						delta += prevId;
					} else {
						delta = p.UnpackUInt32(32);
					}

					_addIds.Add(delta);

					prevId = delta;
				}

				// Sizes ts2 to the merged count before the loops below write its id array.
				ts2.DiscardAndResizeEntities(newSize);

				int delIndex = 0;
				int addIndex = 0;
				int e2 = 0;

				// Rebuilds the sorted id list. Take ts1 [3, 8, 12], deletion [1] and additions [5,
				// 20]: id 3 is copied, 5 is inserted before 8, 8 is skipped as index 1, 12 is
				// copied, and 20 is appended after the loop, giving [3, 5, 12, 20].
				for (int e1 = 0; e1 < ts1._entityCount; e1 ++) {
					// Additions smaller than the current base id go in first, which keeps the
					// result ascending.
					while (addIndex < addCount && _addIds[addIndex] < ts1._entityIds[e1]) {
						ts2._entityIds[e2++] = _addIds[addIndex++];
					}

					// Deletion indices are ascending, so a single cursor that only moves forward
					// finds each match.
					if (delIndex < delCount && _delIndices[delIndex] == e1) {
						delIndex ++;
					} else {
						ts2._entityIds[e2] = ts1._entityIds[e1];
						e2 ++;
					}
				}

				// Additions larger than every base id are appended at the end.
				while (addIndex < addCount) {
					ts2._entityIds[e2++] = _addIds[addIndex++];
				}

				// Copies the rebuilt ids into the per-entity data so each slot's Id matches its
				// position in _entityIds.
				for (int e = 0; e < ts2._entityCount; e ++) {
					ts2._entityData[e].Id = ts2._entityIds[e];
				}

				// The calls follow exactly the order used in PackDiff.
				UnpackDiffActiveCharacterModifier(ts1, ts2, p, stringIntMap);
				UnpackDiffActiveWeaponModifier(ts1, ts2, p, stringIntMap);
				// Tables that PackDiff never writes are emptied rather than read. Without this,
				// rows from an earlier state would remain in ts2. Clearing reads nothing from the
				// stream, so these calls can sit anywhere among the unpack calls.
				ts2.AiBattleData.Clear();
				UnpackDiffAimable(ts1, ts2, p, stringIntMap);
				UnpackDiffAiming(ts1, ts2, p, stringIntMap);
				UnpackDiffAmmoPowerUp(ts1, ts2, p, stringIntMap);
				ts2.AmmoToAdd.Clear();
				ts2.AssistByKilling.Clear();
				UnpackDiffAssistedAimingUser(ts1, ts2, p, stringIntMap);
				ts2.AssistTracking.Clear();
				UnpackDiffAvatar(ts1, ts2, p, stringIntMap);
				UnpackDiffBarrierShield(ts1, ts2, p, stringIntMap);
				UnpackDiffBeacon(ts1, ts2, p, stringIntMap);
				UnpackDiffBeaconInvader(ts1, ts2, p, stringIntMap);
				ts2.Bot.Clear();
				UnpackDiffChangeWeapon(ts1, ts2, p, stringIntMap);
				UnpackDiffCharacterRotation(ts1, ts2, p, stringIntMap);
				UnpackDiffCharacterStats(ts1, ts2, p, stringIntMap);
				ts2.ClientWeaponChargeProgress.Clear();
				UnpackDiffCurrentTarget(ts1, ts2, p, stringIntMap);
				UnpackDiffCurrentWeapon(ts1, ts2, p, stringIntMap);
				ts2.Damage.Clear();
				ts2.DamageAiInfo.Clear();
				UnpackDiffDamageMarker(ts1, ts2, p, stringIntMap);
				UnpackDiffDamageNumber(ts1, ts2, p, stringIntMap);
				ts2.DeleteActiveModifiers.Clear();
				ts2.DestroyAmmoPowerUp.Clear();
				ts2.DestroyCharacter.Clear();
				ts2.DestroyExplosiveBarrel.Clear();
				UnpackDiffDynamicBoxCollider(ts1, ts2, p, stringIntMap);
				UnpackDiffDynamicCircleCollider(ts1, ts2, p, stringIntMap);
				UnpackDiffExplosiveBarrel(ts1, ts2, p, stringIntMap);
				UnpackDiffExtinguishBurning(ts1, ts2, p, stringIntMap);
				UnpackDiffFloatingMessage(ts1, ts2, p, stringIntMap);
				ts2.GameplayEvent.Clear();
				UnpackDiffGhost(ts1, ts2, p, stringIntMap);
				UnpackDiffGhostAbilityLock(ts1, ts2, p, stringIntMap);
				UnpackDiffGrenade(ts1, ts2, p, stringIntMap);
				ts2.GrenadeCollision.Clear();
				UnpackDiffGrenadeCooldown(ts1, ts2, p, stringIntMap);
				ts2.GrenadeExplosing.Clear();
				UnpackDiffGrenadeExplosingTimer(ts1, ts2, p, stringIntMap);
				UnpackDiffGrenadeInHand(ts1, ts2, p, stringIntMap);
				UnpackDiffGrenadeMovement(ts1, ts2, p, stringIntMap);
				UnpackDiffGrenadeStats(ts1, ts2, p, stringIntMap);
				UnpackDiffHeal(ts1, ts2, p, stringIntMap);
				ts2.Healable.Clear();
				UnpackDiffHealer(ts1, ts2, p, stringIntMap);
				UnpackDiffHealingPool(ts1, ts2, p, stringIntMap);
				UnpackDiffHealth(ts1, ts2, p, stringIntMap);
				UnpackDiffHostilityGroup(ts1, ts2, p, stringIntMap);
				ts2.InsideInSteam.Clear();
				UnpackDiffInvincibility(ts1, ts2, p, stringIntMap);
				UnpackDiffInvisible(ts1, ts2, p, stringIntMap);
				UnpackDiffKill(ts1, ts2, p, stringIntMap);
				UnpackDiffLastDamageDirection(ts1, ts2, p, stringIntMap);
				ts2.LineOfSight.Clear();
				UnpackDiffMatchResult(ts1, ts2, p, stringIntMap);
				UnpackDiffMovement(ts1, ts2, p, stringIntMap);
				UnpackDiffMovementExact(ts1, ts2, p, stringIntMap);
				UnpackDiffPhysicsDynamicBody(ts1, ts2, p, stringIntMap);
				UnpackDiffPickuper(ts1, ts2, p, stringIntMap);
				ts2.Random.Clear();
				ts2.Regeneration.Clear();
				UnpackDiffRequestAvatarSpawn(ts1, ts2, p, stringIntMap);
				ts2.RequestSpawnAmmoPowerUp.Clear();
				UnpackDiffRequestSpawnBarrel(ts1, ts2, p, stringIntMap);
				UnpackDiffScore(ts1, ts2, p, stringIntMap);
				UnpackDiffSelectedWeaponSlot(ts1, ts2, p, stringIntMap);
				ts2.SelectingTarget.Clear();
				UnpackDiffShield(ts1, ts2, p, stringIntMap);
				UnpackDiffShieldRegenerationEvent(ts1, ts2, p, stringIntMap);
				ts2.ShootRequest.Clear();
				UnpackDiffShot(ts1, ts2, p, stringIntMap);
				ts2.ShotDamage.Clear();
				ts2.ShotDamageAfflicted.Clear();
				ts2.ShotTarget.Clear();
				ts2.SpawnAvatar.Clear();
				ts2.SpawnInZone.Clear();
				UnpackDiffStaticBurningEffect(ts1, ts2, p, stringIntMap);
				UnpackDiffStaticSlowingEffect(ts1, ts2, p, stringIntMap);
				UnpackDiffThrowingGrenade(ts1, ts2, p, stringIntMap);
				ts2.ThrowingGrenadeRequest.Clear();
				UnpackDiffTimerBurningEffect(ts1, ts2, p, stringIntMap);
				UnpackDiffTimerSlowingEffect(ts1, ts2, p, stringIntMap);
				UnpackDiffTransform(ts1, ts2, p, stringIntMap);
				UnpackDiffTransformExact(ts1, ts2, p, stringIntMap);
				UnpackDiffWeapon(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponAmmo(ts1, ts2, p, stringIntMap);
				ts2.WeaponCustomisation.Clear();
				UnpackDiffWeaponDamageChanging(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponDamageCharge(ts1, ts2, p, stringIntMap);
				ts2.WeaponDamageReduction.Clear();
				ts2.WeaponFloatingDamage.Clear();
				ts2.WeaponGetReady.Clear();
				UnpackDiffWeaponHolstered(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponHolstering(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponLowered(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponLowering(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponPowershot(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponReady(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponReloading(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponRising(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponShooting(ts1, ts2, p, stringIntMap);
				ts2.WeaponShotLastBullet.Clear();
				UnpackDiffWeaponStats(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponUnholstering(ts1, ts2, p, stringIntMap);
}

			/// <summary>
			/// ModifierId takes 14 bits, so it holds values from 0 to 16383. An entity reference is
			/// written as 0 for null and otherwise as 1 plus the entity's position in ts's sorted
			/// id array, always at _entityBits width.
			/// </summary>
			void PackActiveCharacterModifier(TableSet ts, ActiveCharacterModifier c, BitPacker p, StringIntMap stringIntMap) {
				p.PackUInt32(c.ModifierId, 14);
				if (c.Subject != null) {
					// The position comes from BinarySearch over the first _entityCount ids of ts.
					// For example, an entity whose id sits at position 4 is written as 5, and 0 is
					// left free to mean null.
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Subject.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// Same layout as ActiveCharacterModifier: a 14-bit modifier id, then one entity
			/// reference.
			/// </summary>
			void PackActiveWeaponModifier(TableSet ts, ActiveWeaponModifier c, BitPacker p, StringIntMap stringIntMap) {
				p.PackUInt32(c.ModifierId, 14);
				if (c.Subject != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Subject.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// One bit for the flag, then a 14-bit stats id. A reader must take them in this order.
			/// </summary>
			void PackAmmoPowerUp(TableSet ts, AmmoPowerUp c, BitPacker p, StringIntMap stringIntMap) {
				p.PackBool(c.PickedUpAmmo);
				p.PackUInt32(c.StatsId, 14);
			}
			/// <summary>
			/// Writes five fields in a fixed order: reduction, finish time, lifetime, radius, then
			/// the owner reference.
			/// </summary>
			void PackBarrierShield(TableSet ts, BarrierShield c, BitPacker p, StringIntMap stringIntMap) {
				// The percentage is stored as a whole number of 0.001 steps, with the fractional
				// part dropped by the cast. The width reused here is EntityCountBits.
				p.PackUInt32((uint) (c.BarrierDamageReductionPercent / 0.001f), EntityCountBits);
				// The finish time is cast to an integer and written in 16 bits.
				p.PackUInt32((uint) c.BarrierFinishTime, 16);
				// The lifetime is written as a full float with no quantisation.
				p.PackFloat(c.BarrierLifetime);
				// The radius is shifted up by 50 and then counted in 0.01 steps within 14 bits,
				// which covers -50 up to about 113.83. For example, a radius of 2.5 becomes 52.5
				// after the shift, which is about 5250 steps.
				p.PackUInt32((uint) ((c.BarrierRadius - -50f) / 0.01f), 14);
				if (c.Owner != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Owner.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// Four unsigned fields in a fixed order: capture team, elapsed time (16 bits), stats
			/// id and team, with each of the other three at 14 bits.
			/// </summary>
			void PackBeacon(TableSet ts, Beacon c, BitPacker p, StringIntMap stringIntMap) {
				p.PackUInt32(c.CaptureTeamId, 14);
				p.PackUInt32(c.ElapsedTime, 16);
				p.PackUInt32(c.StatsId, 14);
				p.PackUInt32(c.TeamId, 14);
			}
			/// <summary>
			/// Only the team id is written, at 14 bits.
			/// </summary>
			void PackBeaconInvader(TableSet ts, BeaconInvader c, BitPacker p, StringIntMap stringIntMap) {
				p.PackUInt32(c.TeamId, 14);
			}
			/// <summary>
			/// Two entity references, From then To, each with 0 for null and otherwise 1 plus the
			/// id's position.
			/// </summary>
			void PackChangeWeapon(TableSet ts, ChangeWeapon c, BitPacker p, StringIntMap stringIntMap) {
				if (c.From != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.From.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
				if (c.To != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.To.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// The target angle is written as a full float, with no quantisation.
			/// </summary>
			void PackCharacterRotation(TableSet ts, CharacterRotation c, BitPacker p, StringIntMap stringIntMap) {
				p.PackFloat(c.ToAngle);
			}
			/// <summary>
			/// A single entity reference, with 0 meaning no target.
			/// </summary>
			void PackCurrentTarget(TableSet ts, CurrentTarget c, BitPacker p, StringIntMap stringIntMap) {
				if (c.Target != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Target.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// The trigger enum gets 3 bits, so only its first 8 values fit, and the weapon
			/// reference follows it.
			/// </summary>
			void PackCurrentWeapon(TableSet ts, CurrentWeapon c, BitPacker p, StringIntMap stringIntMap) {
				p.PackUInt32((uint) c.Trigger, 3);
				if (c.Weapon != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Weapon.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// Source then Target, each encoded as 0 for null or 1 plus the id's position.
			/// </summary>
			void PackDamageMarker(TableSet ts, DamageMarker c, BitPacker p, StringIntMap stringIntMap) {
				if (c.Source != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Source.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
				if (c.Target != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Target.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// Creation time takes 16 bits, damage a full 32, progress 7 bits (0 to 127) and the
			/// type enum 3 bits. The Source and Target references follow.
			/// </summary>
			void PackDamageNumber(TableSet ts, DamageNumber c, BitPacker p, StringIntMap stringIntMap) {
				p.PackUInt32(c.CreatedTime, 16);
				p.PackUInt32(c.Damage, 32);
				p.PackUInt32(c.DamageProgress, 7);
				p.PackUInt32((uint) c.DamageType, 3);
				if (c.Source != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Source.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
				if (c.Target != null) {
					p.PackUInt32((uint) (1 + ts._entityIds.BinarySearch(ts._entityCount, c.Target.Id)), _entityBits);
				} else {
					p.PackUInt32(0, _entityBits);
				}
			}
			/// <summary>
			/// Height is stored as a count of 0.01 steps at EntityCountBits width, so 2.5 becomes
			/// about 250. The raycast radius is a full float and the size goes out as a Vector2.
			/// </summary>
			void PackDynamicBoxCollider(TableSet ts, BoxCollider c, BitPacker p, StringIntMap stringIntMap) {
				p.PackUInt32((uint) (c.Height / 0.01f), EntityCountBits);
				p.PackFloat(c.RaycastRadius);
				p.PackVector2(c.Size);
			}
		}
	}
}
