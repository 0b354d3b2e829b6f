/*
 * Serializes replicated component values, and the differences between two table snapshots, into a
 * BitPacker. Each single-component Pack method writes its fields in a fixed order, using one of
 * four forms: full width, the low 16 bits of a tick, an offset-and-step quantized integer, or a
 * compact entity reference. Each PackDiff method walks the base and target tables together in key
 * order and collects deletions, additions and updates into the Packer's shared _addIds,
 * _delIndices and _updIndices lists. It then writes a header, the index lists and, for tables that
 * carry values, the changed component values from the target. Those three lists are cleared and
 * refilled by every diff, so one diff must finish before the next starts on the same Packer.
 */
using System.Collections.Generic;

using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState {
    public sealed partial class TableSet {
        /// <summary>
        /// Writes one replicated snapshot, or the per-table difference between two snapshots, into
        /// a BitPacker. Field order and bit widths here form the wire format, so any change must be
        /// matched on the reading side.
        /// </summary>
        public sealed partial class Packer {

            /// <summary>
            /// Height and radius use the same 0.01 grid and the same EntityCountBits width, so
            /// their largest value depends on that width rather than on a fixed constant.
            /// </summary>
            void PackDynamicCircleCollider(TableSet ts, CircleCollider c, BitPacker p, StringIntMap stringIntMap) {
                // Quantized in steps of 0.01 and truncated toward zero, so a radius of 0.257 is
                // written as 25. A negative value turns into a large uint when cast.
                p.PackUInt32((uint)(c.Height / 0.01f), EntityCountBits);
                p.PackUInt32((uint)(c.Radius / 0.01f), EntityCountBits);
            }

            /// <summary>
            /// The target is written as a raw 32-bit id, not as a position in the entity array, so
            /// this field does not depend on where the target sits in ts.
            /// </summary>
            void PackExtinguishBurning(TableSet ts, ExtinguishBurning c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32(c.TargetId, 32);
            }

            void PackFloatingMessage(TableSet ts, FloatingMessage c, BitPacker p, StringIntMap stringIntMap) {
                if (c.Owner != null) {
                    // An entity reference is written as 1 plus its position in the sorted entity
                    // id array, which leaves 0 free for a null reference. With ids {4, 9, 17}, an
                    // owner with id 9 is written as 2.
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Owner.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }

                // Four bits hold only 0 to 15, so Type values must stay in that range.
                p.PackUInt32((uint)c.Type, 4);
            }

            void PackGhost(TableSet ts, Ghost c, BitPacker p, StringIntMap stringIntMap) {
                // Only the low 16 bits of a tick value are kept. The reader must rebuild the full
                // value from its own nearby time.
                p.PackUInt32((uint)c.InvisibilityEndTime, 16);
                p.PackBool(c.IsInHidingZone);
            }

            /// <summary>
            /// Same 16-bit truncated tick form as PackGhost.
            /// </summary>
            void PackGhostAbilityLock(TableSet ts, GhostAbilityLock c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32((uint)c.EndTime, 16);
            }

            /// <summary>
            /// Only the owner reference is written, so a grenade with no owner costs just a zero of
            /// _entityBits bits.
            /// </summary>
            void PackGrenade(TableSet ts, Grenade c, BitPacker p, StringIntMap stringIntMap) {
                if (c.Owner != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Owner.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }
            }

            void PackGrenadeCooldown(TableSet ts, GrenadeCooldown c, BitPacker p, StringIntMap stringIntMap) {
                // Low 16 bits of the cooldown end tick, like the other end times.
                p.PackUInt32((uint)c.EndTime, 16);
            }

            void PackGrenadeExplosingTimer(TableSet ts, GrenadeExplosingTimer c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32((uint)c.StartTime, 16);
            }

            /// <summary>
            /// Height is the only field and goes through PackFloat with no quantization.
            /// </summary>
            void PackGrenadeMovement(TableSet ts, GrenadeMovement c, BitPacker p, StringIntMap stringIntMap) {
                p.PackFloat(c.Height);
            }

            /// <summary>
            /// Mixes several encodings in a fixed order: a 0.001-step reduction, full floats for
            /// times and lifetimes, 32-bit damage and heal amounts, and the offset 14-bit grid for
            /// the radius. Moving any line changes the wire format.
            /// </summary>
            void PackGrenadeStats(TableSet ts, GrenadeStats c, BitPacker p, StringIntMap stringIntMap) {
                // Quantized in steps of 0.001 with no offset, so 0.2574 is written as 257 and the
                // reader gets back 0.257. The range starts at 0.
                p.PackUInt32((uint)(c.GrenadeBarrierDamageReduction / 0.001f), EntityCountBits);
                p.PackFloat(c.GrenadeBarrierLifetime);
                p.PackBool(c.GrenadeBarrierMode);
                p.PackBool(c.GrenadeContactExplosingMode);
                p.PackBool(c.GrenadeExplosingDamageMode);
                // Max and min damage are written as full 32-bit unsigned values, max first.
                p.PackUInt32(c.GrenadeExplosingMaxDamage, 32);
                p.PackUInt32(c.GrenadeExplosingMinDamage, 32);
                // Offset by +50 and quantized in steps of 0.01 into 14 bits, which covers values
                // from -50 up to about 113.83. A radius of 3.5 is written as (3.5 + 50) / 0.01 =
                // 5350.
                p.PackUInt32((uint)((c.GrenadeExplosingRadius - -50f) / 0.01f), 14);
                p.PackFloat(c.GrenadeExplosingTime);
                p.PackFloat(c.GrenadeHealLifetime);
                p.PackBool(c.GrenadeHealMode);
                p.PackUInt32(c.GrenadeHealStrength, 32);
            }

            /// <summary>
            /// A null target is written as 0, so the reader can tell a heal with no target from a
            /// heal on the first entity, which is written as 1.
            /// </summary>
            void PackHeal(TableSet ts, Heal c, BitPacker p, StringIntMap stringIntMap) {
                if (c.Target != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Target.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }
            }

            void PackHealer(TableSet ts, Healer c, BitPacker p, StringIntMap stringIntMap) {
                // Written as a full float, unlike HealingPool's radius, which uses the 14-bit
                // grid.
                p.PackFloat(c.HealRadius);
                // Only the low 16 bits of the start tick are kept.
                p.PackUInt32((uint)c.StartHealTick, 16);
            }

            /// <summary>
            /// Writes finish tick, lifetime, rate and radius before the owner, and the reader must
            /// take them in this same order.
            /// </summary>
            void PackHealingPool(TableSet ts, HealingPool c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32((uint)c.HealingFinishTime, 16);
                p.PackFloat(c.HealingLifetime);
                p.PackUInt32(c.HealingPerSecond, 32);
                // Same -50 offset, 0.01-step, 14-bit grid as the grenade radius, so a radius of
                // 4.257 is written as 5425.
                p.PackUInt32((uint)((c.HealingRadius - -50f) / 0.01f), 14);
                if (c.Owner != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Owner.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }
            }

            void PackHealth(TableSet ts, Health c, BitPacker p, StringIntMap stringIntMap) {
                // Seven bits hold 0 to 127, which is enough for a percentage from 0 to 100.
                p.PackUInt32((uint)c.DisplayPercent, 7);
            }

            void PackHostilityGroup(TableSet ts, HostilityGroup c, BitPacker p, StringIntMap stringIntMap) {
                // Two bits hold only 0 to 3, so at most four hostility layers can be sent.
                p.PackUInt32((uint)c.HostilityLayer, 2);
            }

            /// <summary>
            /// Wire order is the grenade flag, then the Medium, Source and Target references, then
            /// the weapon instance id. Each null reference costs only a zero of _entityBits bits.
            /// </summary>
            void PackKill(TableSet ts, Kill c, BitPacker p, StringIntMap stringIntMap) {
                p.PackBool(c.Grenade);
                if (c.Medium != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Medium.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }

                if (c.Source != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Source.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }

                if (c.Target != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Target.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }

                // The weapon instance is sent as a raw 32-bit id, not as an entity reference.
                p.PackUInt32(c.WeaponInstanceId, 32);
            }

            void PackLastDamageDirection(TableSet ts, LastDamageDirection c, BitPacker p, StringIntMap stringIntMap) {
                // Offset by +50 and quantized in steps of 0.001 into 17 bits, which gives a range
                // of about -50 to 81.07. A component of 0.5 is written as 50500.
                p.PackUInt32((uint)((c.LastDamageDirectionVector.x - -50f) / 0.001f), 17);
                p.PackUInt32((uint)((c.LastDamageDirectionVector.y - -50f) / 0.001f), 17);
            }

            void PackMovement(TableSet ts, Movement c, BitPacker p, StringIntMap stringIntMap) {
                // Offset by +15 and quantized in steps of 0.5 into 6 bits, which gives 64 steps
                // from -15 to 16.5. A velocity of -2.3 is written as 25, so the reader gets back
                // -2.5.
                p.PackUInt32((uint)((c.Velocity.x - -15f) / 0.5f), 6);
                p.PackUInt32((uint)((c.Velocity.y - -15f) / 0.5f), 6);
            }

            /// <summary>
            /// Full-precision velocity, in place of the 6-bit, 0.5-step grid that PackMovement
            /// uses.
            /// </summary>
            void PackMovementExact(TableSet ts, MovementExact c, BitPacker p, StringIntMap stringIntMap) {
                p.PackVector2(c.Velocity);
            }

            void PackPhysicsDynamicBody(TableSet ts, PhysicsDynamicBody c, BitPacker p, StringIntMap stringIntMap) {
                // Two bits, so only collision layers 0 to 3 fit.
                p.PackUInt32((uint)c.CollisionLayer, 2);
            }

            void PackRequestAvatarSpawn(TableSet ts, RequestAvatarSpawn c, BitPacker p, StringIntMap stringIntMap) {
                // Both ticks keep just their low 16 bits, request time first.
                p.PackUInt32((uint)c.RequestTime, 16);
                p.PackUInt32((uint)c.Time, 16);
            }

            void PackRequestSpawnBarrel(TableSet ts, RequestSpawnBarrel c, BitPacker p, StringIntMap stringIntMap) {
                // Fourteen bits hold stats ids 0 to 16383.
                p.PackUInt32(c.BarrelStatsId, 14);
                p.PackUInt32((uint)c.Time, 16);
            }

            /// <summary>
            /// Assists, deaths and kills are each written at EntityCountBits width, in that order.
            /// </summary>
            void PackScore(TableSet ts, Score c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32(c.Assists, EntityCountBits);
                p.PackUInt32(c.Deaths, EntityCountBits);
                p.PackUInt32(c.Kills, EntityCountBits);
            }

            void PackSelectedWeaponSlot(TableSet ts, SelectedWeaponSlot c, BitPacker p, StringIntMap stringIntMap) {
                // Two bits hold slot numbers 0 to 3.
                p.PackUInt32((uint)c.Current, 2);
            }

            void PackShield(TableSet ts, Shield c, BitPacker p, StringIntMap stringIntMap) {
                // Same 7-bit percentage as PackHealth.
                p.PackUInt32((uint)c.DisplayPercent, 7);
            }

            void PackShieldRegenerationEvent(TableSet ts, ShieldRegenerationEvent c, BitPacker p, StringIntMap stringIntMap) {
                // Keeps the low 16 bits, like the other tick fields.
                p.PackUInt32(c.StartTime, 16);
            }

            /// <summary>
            /// The shooter is sent as a raw 32-bit id, while the target goes through the entity
            /// array as a reference. The shot tick keeps its low 16 bits.
            /// </summary>
            void PackShot(TableSet ts, Shot c, BitPacker p, StringIntMap stringIntMap) {
                p.PackBool(c.IsShooting);
                p.PackUInt32(c.ShooterId, 32);
                p.PackUInt32((uint)c.ShotTime, 16);
                if (c.Target != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Target.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }
            }

            void PackStaticBurningEffect(TableSet ts, StaticBurningEffect c, BitPacker p, StringIntMap stringIntMap) {
                // Both ids are raw 32-bit values, not entity references, target first.
                p.PackUInt32(c.TargetId, 32);
                p.PackUInt32(c.WeaponId, 32);
            }

            void PackStaticSlowingEffect(TableSet ts, StaticSlowingEffect c, BitPacker p, StringIntMap stringIntMap) {
                // Target id as raw 32 bits, then the slowing value as a full float.
                p.PackUInt32(c.TargetId, 32);
                p.PackFloat(c.Value);
            }

            void PackTimerBurningEffect(TableSet ts, TimerBurningEffect c, BitPacker p, StringIntMap stringIntMap) {
                // Written signed at the full 32 bits, unlike the 16-bit truncated tick fields
                // elsewhere.
                p.PackSInt32(c.FinishTime, 32);
                p.PackSInt32(c.StartTime, 32);
            }

            void PackTimerSlowingEffect(TableSet ts, TimerSlowingEffect c, BitPacker p, StringIntMap stringIntMap) {
                // Same full 32-bit signed timing as PackTimerBurningEffect, finish before start.
                p.PackSInt32(c.FinishTime, 32);
                p.PackSInt32(c.StartTime, 32);
            }

            /// <summary>
            /// The angle uses the EntityCountBits width while each position axis uses 14 bits, so
            /// angle precision and position range are set separately.
            /// </summary>
            void PackTransform(TableSet ts, Transform c, BitPacker p, StringIntMap stringIntMap) {
                // The angle is offset by +pi and quantized in steps of 0.01, so -pi is written as
                // 0 and pi as about 628.
                p.PackUInt32((uint)((c.Angle - -3.1415927f) / 0.01f), EntityCountBits);
                // Same 14-bit, 0.01-step, -50 offset grid as the other positions. Coordinates
                // outside about -50 to 113.83 do not survive the round trip.
                p.PackUInt32((uint)((c.Position.x - -50f) / 0.01f), 14);
                // A y of 12.345 is written as 6234, which the reader turns back into 12.34.
                p.PackUInt32((uint)((c.Position.y - -50f) / 0.01f), 14);
            }

            /// <summary>
            /// Unquantized counterpart of PackTransform: full-float angle, then full position.
            /// </summary>
            void PackTransformExact(TableSet ts, TransformExact c, BitPacker p, StringIntMap stringIntMap) {
                p.PackFloat(c.Angle);
                p.PackVector2(c.Position);
            }

            void PackWeapon(TableSet ts, Weapon c, BitPacker p, StringIntMap stringIntMap) {
                // Item instance id keeps only 14 bits, so ids 0 to 16383 round-trip.
                p.PackUInt32(c.ItemInstanceId, 14);
                if (c.Owner != null) {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Owner.Id)), _entityBits);
                }
                else {
                    p.PackUInt32(0u, _entityBits);
                }

                // Two bits hold slot numbers 0 to 3.
                p.PackUInt32((uint)c.Slot, 2);
            }

            void PackWeaponAmmo(TableSet ts, WeaponAmmo c, BitPacker p, StringIntMap stringIntMap) {
                // Shifted by one so that -1 is written as 0. Any value below -1 turns into a large
                // uint when cast.
                p.PackUInt32((uint)(c.AmmoInClip - -1), EntityCountBits);
                p.PackUInt32((uint)(c.AmmoInReserve - -1), EntityCountBits);
                // The last shot tick keeps its low 16 bits.
                p.PackUInt32((uint)c.LastShotTime, 16);
            }

            /// <summary>
            /// Multiplier is a full float. Trend has two bits, so only values 0 to 3 fit.
            /// </summary>
            void PackWeaponDamageChanging(TableSet ts, WeaponDamageChanging c, BitPacker p, StringIntMap stringIntMap) {
                p.PackFloat(c.Multiplier);
                p.PackUInt32((uint)c.Time, 16);
                p.PackUInt32((uint)c.Trend, 2);
            }

            void PackWeaponHolstering(TableSet ts, WeaponHolstering c, BitPacker p, StringIntMap stringIntMap) {
                // Holstering, lowering, reloading, rising and unholstering each write only a
                // 16-bit finish tick, so they share one reader layout.
                p.PackUInt32((uint)c.FinishTime, 16);
            }

            void PackWeaponLowering(TableSet ts, WeaponLowering c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32((uint)c.FinishTime, 16);
            }

            void PackWeaponReloading(TableSet ts, WeaponReloading c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32((uint)c.FinishTime, 16);
            }

            void PackWeaponRising(TableSet ts, WeaponRising c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32((uint)c.FinishTime, 16);
            }

            void PackWeaponShooting(TableSet ts, WeaponShooting c, BitPacker p, StringIntMap stringIntMap) {
                // The burst counter uses the EntityCountBits width.
                p.PackUInt32((uint)c.BurstBulletCounter, EntityCountBits);
            }

            void PackWeaponUnholstering(TableSet ts, WeaponUnholstering c, BitPacker p, StringIntMap stringIntMap) {
                p.PackUInt32((uint)c.FinishTime, 16);
            }

            /// <summary>
            /// Compares the ActiveCharacterModifier table of ts1 (the base) with that of ts2 (the
            /// target) and writes deletions, additions and updates. Both tables must be enumerated
            /// in ascending key order for this merge walk to work.
            /// </summary>
            void PackDiffActiveCharacterModifier(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
                // These three lists are Packer fields shared by every PackDiff method, so they are
                // emptied here before this table's merge walk refills them.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                // Worked example: ts1 keys {3, 5, 8} and ts2 keys {5, 6, 8}, with only key 8
                // changed. Key 3 is below 5, so index 0 is deleted. 5 matches unchanged. 6 is
                // below 8, so id 6 is added. 8 matches and differs, so ts1 index 2 is updated.
                // Result: deletions [0], additions [6], updates [2].
                using (var en1 = ts1.ActiveCharacterModifier.GetEnumerator())
                using (var en2 = ts2.ActiveCharacterModifier.GetEnumerator()) {
                    // i1 is the position in ts1's key order, and it is the value recorded for
                    // deletions and updates.
                    var i1 = 0;
                    var i2 = 0;
                    // The flags are true once an enumerator has no more entries.
                    var f1 = en1.MoveNext() == false;
                    var f2 = en2.MoveNext() == false;
                    while (f1 == false && f2 == false) {
                        var e1 = en1.Current;
                        var e2 = en2.Current;
                        // Matching keys mean the entity is in both tables. Only DifferForPack
                        // decides whether its value is sent.
                        if (e1.Key == e2.Key) {
                            if (Aftermath.Common.WorldState.ActiveCharacterModifier.DifferForPack(e1.Value, e2.Value)) {
                                // Updates are recorded as indices into ts1's table. Deletions are
                                // recorded the same way.
                                _updIndices.Add(i1);
                            }

                            ++i1;
                            f1 = en1.MoveNext() == false;
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else if (e1.Key > e2.Key) {
                            // A smaller ts2 key means ts1 has already passed it, so it is new in
                            // ts2. Only ts2 advances.
                            _addIds.Add(e2.Key);
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else {
                            // A smaller ts1 key is absent from ts2, so that ts1 position is a
                            // deletion. Only ts1 advances.
                            _delIndices.Add(i1);
                            ++i1;
                            f1 = en1.MoveNext() == false;
                        }
                    }

                    // Entries still left in ts1 after ts2 runs out are all deletions. Entries
                    // still left in ts2 are all additions.
                    while (f1 == false) {
                        _delIndices.Add(i1);
                        ++i1;
                        f1 = en1.MoveNext() == false;
                    }

                    while (f2 == false) {
                        _addIds.Add(en2.Current.Key);
                        ++i2;
                        f2 = en2.MoveNext() == false;
                    }
                }

                // If nothing changed, a single 0 bit stands for the whole table.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                // A second flag bit lets an update-only diff skip the two count fields.
                if (_delIndices.Count + _addIds.Count == 0) {
                    p.PackByte(0, 1);
                }
                else {
                    p.PackByte(1, 1);
                    // Counts use _entityBits, the same width as the entity positions that follow.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                // The update count is always written once the changed bit is 1, even when it is
                // zero.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                // If ts2's table is empty, only the counts are written. The index lists and values
                // are left out.
                if (ts2.ActiveCharacterModifier.Count == 0)
                    return;

                // Deletion positions come out ascending, because i1 only grows during the walk.
                for (var i = 0; i < _delIndices.Count; ++i) {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; ++i) {
                    // Additions are written as positions in ts2's entity id array, without the +1
                    // null offset that is used for references.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                // Update positions are ts1 positions as well, also ascending.
                for (var i = 0; i < _updIndices.Count; ++i) {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // Writes the component values in ts2's order. For each ts1 entry, additions with
                // smaller keys come first, then deleted entries are skipped without moving the ts2
                // enumerator. Updated entries are written, and unchanged ones are stepped past.
                // This matches the merge order used above.
                using (var en = ts2.ActiveCharacterModifier.ComponentValues.GetEnumerator()) {
                    // en steps through ts2's values and must follow ts2's key order, because each
                    // MoveNext pairs it with the next ts2 key in the merge.
                    var i1 = 0; // add index
                    var i2 = 0; // upd index
                    var i3 = 0; // del index
                    var j = 0;
                    // i is the current ts1 position that the deletion and update lists are
                    // compared against. Both lists are ascending, so one cursor each is enough.
                    var i = 0;
                    // This first MoveNext has its result ignored, because the header already
                    // returned early when ts2's table was empty.
                    en.MoveNext();
                    // Continuing the example: at key 3, index 0 is deleted and en stays on 5. At
                    // key 5 nothing changed, so en moves to 6. At key 8, addition 6 is below 8, so
                    // 6 is written and en moves to 8. Then index 2 is an update and 8 is written.
                    // The values sent are those of 6 and 8.
                    foreach (var e in ts1.ActiveCharacterModifier) {
                        for (; i1 < _addIds.Count && _addIds[i1] < e.Key; ++i1) {
                            PackActiveCharacterModifier(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            ++j;
                        }

                        // A deleted ts1 entry has no value in ts2, so en is not moved here.
                        if (i3 < _delIndices.Count && _delIndices[i3] == i) {
                            ++i3;
                            ++i;
                            continue;
                        }

                        if (i2 < _updIndices.Count && _updIndices[i2] == i) {
                            PackActiveCharacterModifier(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            ++j;
                            ++i2;
                            ++i;
                            continue;
                        }

                        // An unchanged entry exists in ts2 too, so en must still step past its
                        // value to stay aligned.
                        en.MoveNext();
                        ++j;
                        ++i;
                    }

                    // Additions with keys above every ts1 key follow the last ts1 entry.
                    for (; i1 < _addIds.Count; ++i1) {
                        PackActiveCharacterModifier(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        ++j;
                    }
                }
            }

            /// <summary>
            /// Same diff layout as PackDiffActiveCharacterModifier, applied to the
            /// ActiveWeaponModifier table.
            /// </summary>
            void PackDiffActiveWeaponModifier(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
                // Repeats the character modifier diff step for step.
                // ActiveWeaponModifier.DifferForPack decides updates, and PackActiveWeaponModifier
                // writes the values.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var en1 = ts1.ActiveWeaponModifier.GetEnumerator())
                using (var en2 = ts2.ActiveWeaponModifier.GetEnumerator()) {
                    var i1 = 0;
                    var i2 = 0;
                    var f1 = en1.MoveNext() == false;
                    var f2 = en2.MoveNext() == false;
                    while (f1 == false && f2 == false) {
                        var e1 = en1.Current;
                        var e2 = en2.Current;
                        if (e1.Key == e2.Key) {
                            if (Aftermath.Common.WorldState.ActiveWeaponModifier.DifferForPack(e1.Value, e2.Value)) {
                                _updIndices.Add(i1);
                            }

                            ++i1;
                            f1 = en1.MoveNext() == false;
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else if (e1.Key > e2.Key) {
                            _addIds.Add(e2.Key);
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else {
                            _delIndices.Add(i1);
                            ++i1;
                            f1 = en1.MoveNext() == false;
                        }
                    }

                    while (f1 == false) {
                        _delIndices.Add(i1);
                        ++i1;
                        f1 = en1.MoveNext() == false;
                    }

                    while (f2 == false) {
                        _addIds.Add(en2.Current.Key);
                        ++i2;
                        f2 = en2.MoveNext() == false;
                    }
                }

                // A table with no changes still costs one bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0) {
                    p.PackByte(0, 1);
                }
                else {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                // When ts2 has no entries, every ts1 entry was recorded as a deletion, so the
                // deletion count alone covers positions 0 to count minus 1.
                if (ts2.ActiveWeaponModifier.Count == 0)
                    return;

                for (var i = 0; i < _delIndices.Count; ++i) {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; ++i) {
                    // Additions are sent as positions in ts2's entity array rather than as ids,
                    // which lets them fit in _entityBits.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; ++i) {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // Values are written only for additions and updates, in ts2 order, matching the
                // index lists above.
                using (var en = ts2.ActiveWeaponModifier.ComponentValues.GetEnumerator()) {
                    var i1 = 0; // add index
                    var i2 = 0; // upd index
                    var i3 = 0; // del index
                    var j = 0;
                    var i = 0;
                    en.MoveNext();
                    foreach (var e in ts1.ActiveWeaponModifier) {
                        for (; i1 < _addIds.Count && _addIds[i1] < e.Key; ++i1) {
                            PackActiveWeaponModifier(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            ++j;
                        }

                        if (i3 < _delIndices.Count && _delIndices[i3] == i) {
                            ++i3;
                            ++i;
                            continue;
                        }

                        if (i2 < _updIndices.Count && _updIndices[i2] == i) {
                            PackActiveWeaponModifier(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            ++j;
                            ++i2;
                            ++i;
                            continue;
                        }

                        en.MoveNext();
                        ++j;
                        ++i;
                    }

                    // Additions above the largest ts1 key are written here, or every addition when
                    // ts1 is empty.
                    for (; i1 < _addIds.Count; ++i1) {
                        PackActiveWeaponModifier(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        ++j;
                    }
                }
            }

            /// <summary>
            /// Same header and index layout as the other diffs, but no component values are written
            /// after the indices. The Aimable table's diff is made only of membership and update
            /// positions.
            /// </summary>
            void PackDiffAimable(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
                // Same shared lists and merge walk as the modifier diffs, with
                // Aimable.DifferForPack choosing updates.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var en1 = ts1.Aimable.GetEnumerator())
                using (var en2 = ts2.Aimable.GetEnumerator()) {
                    var i1 = 0;
                    var i2 = 0;
                    var f1 = en1.MoveNext() == false;
                    var f2 = en2.MoveNext() == false;
                    while (f1 == false && f2 == false) {
                        var e1 = en1.Current;
                        var e2 = en2.Current;
                        if (e1.Key == e2.Key) {
                            if (Aftermath.Common.WorldState.Aimable.DifferForPack(e1.Value, e2.Value)) {
                                _updIndices.Add(i1);
                            }

                            ++i1;
                            f1 = en1.MoveNext() == false;
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else if (e1.Key > e2.Key) {
                            _addIds.Add(e2.Key);
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else {
                            _delIndices.Add(i1);
                            ++i1;
                            f1 = en1.MoveNext() == false;
                        }
                    }

                    while (f1 == false) {
                        _delIndices.Add(i1);
                        ++i1;
                        f1 = en1.MoveNext() == false;
                    }

                    while (f2 == false) {
                        _addIds.Add(en2.Current.Key);
                        ++i2;
                        f2 = en2.MoveNext() == false;
                    }
                }

                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                // With only updates, the second bit is 0 and the deletion and addition counts are
                // not written.
                if (_delIndices.Count + _addIds.Count == 0) {
                    p.PackByte(0, 1);
                }
                else {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                if (ts2.Aimable.Count == 0)
                    return;

                for (var i = 0; i < _delIndices.Count; ++i) {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                // Added entries are identified by their position in ts2's entity array, the same
                // form the valued diffs use.
                for (var i = 0; i < _addIds.Count; ++i) {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; ++i) {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }

            /// <summary>
            /// Same as PackDiffAimable for the Aiming table. Only the counts and indices are
            /// written, never any component values.
            /// </summary>
            void PackDiffAiming(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
                // Same merge walk as PackDiffAimable, over the Aiming table, with
                // Aiming.DifferForPack choosing updates.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var en1 = ts1.Aiming.GetEnumerator())
                using (var en2 = ts2.Aiming.GetEnumerator()) {
                    var i1 = 0;
                    var i2 = 0;
                    var f1 = en1.MoveNext() == false;
                    var f2 = en2.MoveNext() == false;
                    while (f1 == false && f2 == false) {
                        var e1 = en1.Current;
                        var e2 = en2.Current;
                        if (e1.Key == e2.Key) {
                            if (Aftermath.Common.WorldState.Aiming.DifferForPack(e1.Value, e2.Value)) {
                                _updIndices.Add(i1);
                            }

                            ++i1;
                            f1 = en1.MoveNext() == false;
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else if (e1.Key > e2.Key) {
                            _addIds.Add(e2.Key);
                            ++i2;
                            f2 = en2.MoveNext() == false;
                        }
                        else {
                            _delIndices.Add(i1);
                            ++i1;
                            f1 = en1.MoveNext() == false;
                        }
                    }

                    while (f1 == false) {
                        _delIndices.Add(i1);
                        ++i1;
                        f1 = en1.MoveNext() == false;
                    }

                    while (f2 == false) {
                        _addIds.Add(en2.Current.Key);
                        ++i2;
                        f2 = en2.MoveNext() == false;
                    }
                }

                // In the smallest non-empty case, one updated entry writes bit 1, bit 0, an update
                // count of 1 and that ts1 position, with no deletion or addition counts.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0) {
                    p.PackByte(0, 1);
                }
                else {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                if (ts2.Aiming.Count == 0)
                    return;

                for (var i = 0; i < _delIndices.Count; ++i) {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; ++i) {
                    // Each addition is written as its position in ts2's entity array at
                    // _entityBits width.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; ++i) {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }
        }
    }
}
