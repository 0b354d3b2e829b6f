/*
 * Serialises every component table of a TableSet into a BitPacker as one fixed-order bit stream,
 * and records in a Stats struct how many bits each section used. The entity id list is written
 * first, delta-coded, and its length sets the width used for every table count and entity slot
 * after it. Each table then writes a one-bit presence flag, a count, and for each entry the key's
 * slot in the sorted id list followed by the component's fields, either quantised or at full
 * width. Entity references inside components reuse the same slot lookup, shifted by one so that
 * zero can stand for null. The Stats fields are filled by the same subtract-then-add pattern
 * around every section, so they are only complete once Pack returns.
 */
using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Writes the whole table set as one bit stream. The order is fixed: NextId, the entity
            /// id list, then every component table in the sequence below. A reader must consume
            /// fields in exactly this order and with the same widths, because nothing in the stream
            /// marks where a field starts. Each stats field ends up holding the number of bits its
            /// section took.
            /// </summary>
            public void Pack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
            {
                // NextId goes first at the full 32 bits, so it is written even when there are no
                // entities.
                p.PackUInt32(ts.NextId, 32);

                // Stats are measured by starting at minus the current bit count and adding the bit
                // count back after the section. The result is the section's size in bits, whatever
                // was written before it.
                stats.Entities = -p.BitCount;
                // The entity count uses the fixed EntityCountBits width. Every later count and
                // slot uses the narrower entityCountBits derived from this count.
                p.PackUInt32((uint)ts._entityCount, EntityCountBits);
                // Ids are delta-coded against the previous id, starting from zero. This only
                // produces small deltas when _entityIds is in ascending order, which BinarySearch
                // below also relies on.
                uint lastId = 0;
                // Only the first _entityCount entries of _entityIds are written, and every
                // BinarySearch below is passed the same count. Entries past that count therefore
                // play no part in the stream or in any slot number.
                for (var i = 0; i < ts._entityCount; ++i)
                {
                    // The loop index i is exactly the slot number that later tables write for this
                    // entity. The order of this list fixes every key and reference slot in the
                    // rest of the stream.
                    uint id = ts._entityIds[i];
                    // This is uint subtraction. If an id were smaller than the previous one, the
                    // difference would wrap to a huge value and fall into the escape path below.
                    // The stream stays decodable, but it costs 36 bits.
                    uint distance = id - lastId;
                    // Deltas of 1 to 15 fit the 4-bit code. For example, ids 3, 5, 40 give deltas
                    // 3 and 2 (4 bits each), then an escape for 40.
                    if (distance > 0 && distance < 16)
                    {
                        // Because distance is below 16 on this branch, the byte cast keeps the
                        // whole value and 4 bits hold it. Ten ids spaced one to fifteen apart,
                        // after an escaped first id, cost 36 + 9 * 4 = 72 bits instead of ten full
                        // 32-bit ids.
                        p.PackByte((byte)distance, 4);
                    }
                    else
                    {
                        // A 4-bit zero is the escape marker, followed by the absolute id in 32
                        // bits. A real delta of zero, such as a first id of 0 or a repeated id,
                        // also takes this path, so zero never has to mean "same id".
                        p.PackByte(0, 4);
                        // An escaped entry costs 36 bits in all. Ids 0 and 1 show both paths: 0
                        // has delta 0 and is escaped, then 1 has delta 1 and takes 4 bits, so the
                        // pair costs 40 bits.
                        p.PackUInt32(id, 32);
                    }
                    // The next delta is measured from this id, including when the id was written
                    // absolutely.
                    lastId = id;
                }
                // With ids 3, 5 and 40, this field ends as EntityCountBits + 4 + 4 + 36: the
                // count, two short deltas and one escape. NextId was written before the
                // measurement started and is counted in no stats field.
                stats.Entities += p.BitCount;
                // This is the bit width of the entity count. Every table count and every slot
                // index below is written with it. The rule holds as long as no table has more
                // entries than there are entities and every slot is below the entity count.
                int entityCountBits = BitMath.CalcUsedBits((uint)ts._entityCount);

                // An empty table always leaves exactly 1 in its stats field, because only the
                // presence bit is written for it. A reader has to test that bit before it tries to
                // read a count.
                stats.ActiveCharacterModifier = -p.BitCount;
                // A single 0 bit marks an empty table. A non-empty table costs a 1 bit plus its
                // count. Every table below follows the same header scheme.
                if (ts.ActiveCharacterModifier.Count == 0) p.PackByte(0, 1);
                else
                {
                    // A non-empty table pays the flag bit plus entityCountBits for the count. An
                    // empty one saves the count entirely.
                    p.PackByte(1, 1);
                    // The table count cannot exceed the entity count, since each key is an entity,
                    // so it fits in entityCountBits.
                    p.PackUInt32((uint)ts.ActiveCharacterModifier.Count, entityCountBits);
                    // Entries go out in the table's own enumeration order. Each entry starts with
                    // its key slot, so the entity is identified by that slot rather than by where
                    // the entry sits among its neighbours.
                    foreach (var kv in ts.ActiveCharacterModifier)
                    {
                        {
                            // Keys are sent as their position in the sorted id list rather than as
                            // 32-bit ids. The key must be present in _entityIds for the slot to be
                            // a valid non-negative index.
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            // With sorted ids 3, 5 and 40, a key of 40 is found at slot 2 and is
                            // written as 2 in entityCountBits bits, instead of 32 bits for the raw
                            // id. Keys use the plain slot with no +1 shift, because every entry
                            // has a key and there is no null case to encode.
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        // The braces around the key lookup end that slot variable's scope. This is
                        // what lets each reference lookup below declare its own slot.
                        ActiveCharacterModifier value = kv.Value;
                        // Modifier ids are written in 14 bits, which limits them to 0..16383.
                        p.PackUInt32(value.ModifierId, 14);
                        // Optional entity references are written as slot + 1, so that 0 can mean
                        // null. For example, a subject at slot 4 is written as 5, and no subject
                        // is written as 0.
                        if (value.Subject != null)
                        {
                            // The referenced entity must be one of the listed ids so that the
                            // reader can map the slot back to it.
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Subject.Id);
                            // Because of the +1 shift, the largest value written here is
                            // _entityCount itself, the same number entityCountBits was derived
                            // from. With ids 3, 5 and 40, a subject with id 40 sits at slot 2 and
                            // is written as 3.
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                // Suppose entityCountBits is 5 and the table holds two entries. This field then
                // ends as 1 + 5 + 2 * (5 + 14 + 5) = 54: the flag, the count, and then key slot,
                // modifier id and subject for each entry.
                stats.ActiveCharacterModifier += p.BitCount;
                // Each section's field starts right after the previous one closes. Consecutive
                // stats fields therefore cover adjacent, non-overlapping stretches of the stream.
                stats.ActiveWeaponModifier = -p.BitCount;
                // The emptiness test looks at Count alone. A table whose entries all hold default
                // values is still written in full.
                if (ts.ActiveWeaponModifier.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    // This has the same layout as ActiveCharacterModifier: key slot, a 14-bit
                    // modifier id, and an optional subject as slot + 1.
                    p.PackUInt32((uint)ts.ActiveWeaponModifier.Count, entityCountBits);
                    foreach (var kv in ts.ActiveWeaponModifier)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        ActiveWeaponModifier value = kv.Value;
                        // Per entry this section costs entityCountBits for the key, these 14 bits,
                        // and entityCountBits for the subject, exactly as ActiveCharacterModifier
                        // does.
                        p.PackUInt32(value.ModifierId, 14);
                        if (value.Subject != null)
                        {
                            // The subject is resolved against the same id list as the keys. The
                            // written slot only has meaning together with this stream's own entity
                            // list.
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Subject.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                // For n entries this field ends as 1 + entityCountBits + n * (2 * entityCountBits
                // + 14). It is 1 when the table is empty.
                stats.ActiveWeaponModifier += p.BitCount;
                // A table with no fields still costs entityCountBits per entry. With
                // entityCountBits at 5 and three aimable entities, this field ends as 1 + 5 + 3 *
                // 5 = 21.
                stats.Aimable = -p.BitCount;
                if (ts.Aimable.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Aimable.Count, entityCountBits);
                    // Aimable carries no fields, so the key slot alone records that the entity has
                    // the component.
                    foreach (var kv in ts.Aimable)
                    {
                        {
                            // The key slot is the entire per-entry payload here. Each extra entity
                            // in this table adds exactly entityCountBits bits to the stream.
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Aimable value = kv.Value;
                    }
                }
                stats.Aimable += p.BitCount;
                // Aiming costs the same as Aimable: one bit if empty, otherwise 1 +
                // entityCountBits * (n + 1) for n entries.
                stats.Aiming = -p.BitCount;
                if (ts.Aiming.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Aiming.Count, entityCountBits);
                    // Aiming is a tag component, so only the key slot is written.
                    foreach (var kv in ts.Aiming)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Aiming value = kv.Value;
                    }
                }
                stats.Aiming += p.BitCount;
                // Each entry costs its key slot plus 15 field bits: one for PickedUpAmmo and 14
                // for StatsId. Two entries with entityCountBits at 5 give 1 + 5 + 2 * 20 = 46.
                stats.AmmoPowerUp = -p.BitCount;
                if (ts.AmmoPowerUp.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.AmmoPowerUp.Count, entityCountBits);
                    foreach (var kv in ts.AmmoPowerUp)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        AmmoPowerUp value = kv.Value;
                        // PackBool takes one bit, and the 14-bit StatsId follows it.
                        p.PackBool(value.PickedUpAmmo);
                        // StatsId is unscaled, so ids 0..16383 are carried exactly, and a reader
                        // takes it straight after the flag bit.
                        p.PackUInt32(value.StatsId, 14);
                    }
                }
                stats.AmmoPowerUp += p.BitCount;
                // As in the other tables without fields, the only information here is which slots
                // appear. The count tells the reader how many slots follow.
                stats.AssistedAimingUser = -p.BitCount;
                if (ts.AssistedAimingUser.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.AssistedAimingUser.Count, entityCountBits);
                    // AssistedAimingUser is a tag table, so only the key slot is written.
                    foreach (var kv in ts.AssistedAimingUser)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        AssistedAimingUser value = kv.Value;
                    }
                }
                stats.AssistedAimingUser += p.BitCount;
                // Every key is a listed entity, so this table can hold at most _entityCount
                // entries. At that maximum it costs 1 + entityCountBits * (_entityCount + 1) bits.
                stats.Avatar = -p.BitCount;
                if (ts.Avatar.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Avatar.Count, entityCountBits);
                    // Avatar is a tag table, so only the key slot is written.
                    foreach (var kv in ts.Avatar)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Avatar value = kv.Value;
                    }
                }
                stats.Avatar += p.BitCount;
                // Each entry writes the reduction, the finish time, the lifetime, the radius and
                // the owner reference, in that order. A reader has to take them in this sequence,
                // because the widths differ from field to field.
                stats.BarrierShield = -p.BitCount;
                if (ts.BarrierShield.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.BarrierShield.Count, entityCountBits);
                    foreach (var kv in ts.BarrierShield)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        // Only the reduction and the radius lose precision to quantisation. The
                        // lifetime between them keeps its float value.
                        BarrierShield value = kv.Value;
                        // The reduction is quantised in steps of 0.001. For example, 0.25 becomes
                        // 250, which is written with the EntityCountBits width.
                        p.PackUInt32((uint)(value.BarrierDamageReductionPercent / 0.001f), EntityCountBits);
                        // Times are written in 16 bits, so they are expected to lie within
                        // 0..65535 after the cast.
                        p.PackUInt32((uint)value.BarrierFinishTime, 16);
                        // The lifetime stays a full float, unlike the quantised radius next to it.
                        p.PackFloat(value.BarrierLifetime);
                        // The radius is offset by 50 and quantised in 0.01 steps into 14 bits.
                        // This covers -50 up to about 113.83. For example, a radius of 2 becomes
                        // (2 + 50) / 0.01 = 5200. The float-to-uint cast truncates toward zero.
                        p.PackUInt32((uint)((value.BarrierRadius - -50f) / 0.01f), 14);
                        // Owner is optional and uses the slot + 1 convention, with 0 meaning no
                        // owner.
                        if (value.Owner != null)
                        {
                            // With ids 3, 5 and 40, an owner with id 5 sits at slot 1 and is
                            // written as 2. A barrier with no owner writes 0, and costs the same
                            // entityCountBits bits either way.
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Owner.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                // Per entry this adds entityCountBits for the key, EntityCountBits for the
                // reduction, 16 for the finish time, the float, 14 for the radius and
                // entityCountBits for the owner.
                stats.BarrierShield += p.BitCount;
                // Beacon entries carry no entity references. Their four integer fields total 14 +
                // 16 + 14 + 14 = 58 bits after the key slot.
                stats.Beacon = -p.BitCount;
                if (ts.Beacon.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Beacon.Count, entityCountBits);
                    foreach (var kv in ts.Beacon)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Beacon value = kv.Value;
                        // Team and stats ids are 14 bits each (0..16383). ElapsedTime is 16 bits.
                        p.PackUInt32(value.CaptureTeamId, 14);
                        // ElapsedTime sits between the two id fields, so it is the second field a
                        // reader consumes, not the last.
                        p.PackUInt32(value.ElapsedTime, 16);
                        p.PackUInt32(value.StatsId, 14);
                        // CaptureTeamId and TeamId share the 14-bit width, so either field holds
                        // team ids in the same 0..16383 range.
                        p.PackUInt32(value.TeamId, 14);
                    }
                }
                stats.Beacon += p.BitCount;
                // Each invader entry is its key slot followed by a 14-bit team id, the same width
                // Beacon uses for its team fields.
                stats.BeaconInvader = -p.BitCount;
                if (ts.BeaconInvader.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.BeaconInvader.Count, entityCountBits);
                    foreach (var kv in ts.BeaconInvader)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        BeaconInvader value = kv.Value;
                        p.PackUInt32(value.TeamId, 14);
                    }
                }
                stats.BeaconInvader += p.BitCount;
                // Each entry is three values of entityCountBits width: the key slot, then From and
                // then To. With entityCountBits at 5, one entry costs 15 bits.
                stats.ChangeWeapon = -p.BitCount;
                if (ts.ChangeWeapon.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.ChangeWeapon.Count, entityCountBits);
                    // Both From and To are optional references, each written as slot + 1 with 0
                    // for null. The order From, then To, must match the reader.
                    foreach (var kv in ts.ChangeWeapon)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        ChangeWeapon value = kv.Value;
                        if (value.From != null)
                        {
                            // A weapon change with From at slot 0 and To at slot 2 is written as 1
                            // and then 3. A change that starts from nothing writes 0 first.
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.From.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        if (value.To != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.To.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.ChangeWeapon += p.BitCount;
                // Only ToAngle is written for each entry, so an entry costs its key slot plus
                // whatever PackFloat uses.
                stats.CharacterRotation = -p.BitCount;
                if (ts.CharacterRotation.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.CharacterRotation.Count, entityCountBits);
                    foreach (var kv in ts.CharacterRotation)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        CharacterRotation value = kv.Value;
                        // The angle is written as a full float, not quantised like
                        // Transform.Angle.
                        p.PackFloat(value.ToAngle);
                    }
                }
                stats.CharacterRotation += p.BitCount;
                // The key slot is the only thing this table carries, and a reader recovers the
                // entity from that slot alone.
                stats.CharacterStats = -p.BitCount;
                if (ts.CharacterStats.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.CharacterStats.Count, entityCountBits);
                    // CharacterStats is a tag table, so only the key slot is written.
                    foreach (var kv in ts.CharacterStats)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        CharacterStats value = kv.Value;
                    }
                }
                stats.CharacterStats += p.BitCount;
                // Each entry is the key slot and one reference, two values of entityCountBits
                // width per entry. An entity with no target still sends the 0 placeholder.
                stats.CurrentTarget = -p.BitCount;
                if (ts.CurrentTarget.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.CurrentTarget.Count, entityCountBits);
                    foreach (var kv in ts.CurrentTarget)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        CurrentTarget value = kv.Value;
                        // A target with id 3, the first listed id, is at slot 0 and is therefore
                        // written as 1. The shift is what leaves 0 free to mean no target.
                        if (value.Target != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Target.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.CurrentTarget += p.BitCount;
                // Trigger is written before the weapon reference. After each key slot, a reader
                // takes 3 bits and then entityCountBits.
                stats.CurrentWeapon = -p.BitCount;
                if (ts.CurrentWeapon.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.CurrentWeapon.Count, entityCountBits);
                    foreach (var kv in ts.CurrentWeapon)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        CurrentWeapon value = kv.Value;
                        // Trigger takes 3 bits, so its numeric value must stay within 0..7.
                        p.PackUInt32((uint)value.Trigger, 3);
                        // The weapon is looked up in the same id list as the keys, so it is
                        // referenced by slot like any other entity.
                        if (value.Weapon != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Weapon.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.CurrentWeapon += p.BitCount;
                // DamageMarker entries hold two references and no other fields: the key slot,
                // Source and Target, each entityCountBits wide.
                stats.DamageMarker = -p.BitCount;
                if (ts.DamageMarker.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.DamageMarker.Count, entityCountBits);
                    foreach (var kv in ts.DamageMarker)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        DamageMarker value = kv.Value;
                        // Source is written before Target. Each is slot + 1, with 0 for none.
                        if (value.Source != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Source.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        if (value.Target != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Target.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.DamageMarker += p.BitCount;
                // Per entry the fixed-width fields take 16 + 32 + 7 + 3 = 58 bits. The key slot
                // and the two references add entityCountBits each.
                stats.DamageNumber = -p.BitCount;
                if (ts.DamageNumber.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.DamageNumber.Count, entityCountBits);
                    foreach (var kv in ts.DamageNumber)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        DamageNumber value = kv.Value;
                        // CreatedTime goes first at 16 bits, so only values 0..65535 can be
                        // represented in it.
                        p.PackUInt32(value.CreatedTime, 16);
                        // Damage keeps all 32 bits. DamageProgress has 7 bits (0..127) and
                        // DamageType has 3 bits (0..7).
                        p.PackUInt32(value.Damage, 32);
                        // DamageProgress is a plain integer with no scaling, so a reader gets it
                        // back exactly whenever it lies within the 7-bit range.
                        p.PackUInt32(value.DamageProgress, 7);
                        // DamageType is cast to uint before packing, so its numeric value is what
                        // travels.
                        p.PackUInt32((uint)value.DamageType, 3);
                        // Source comes before Target, the same order DamageMarker uses, with 0
                        // standing for a missing entity.
                        if (value.Source != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Source.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        if (value.Target != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Target.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.DamageNumber += p.BitCount;
                // The box collider writes its height quantised, its raycast radius as a float and
                // its size as a Vector2, in that order.
                stats.DynamicBoxCollider = -p.BitCount;
                if (ts.DynamicBoxCollider.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.DynamicBoxCollider.Count, entityCountBits);
                    foreach (var kv in ts.DynamicBoxCollider)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        // The table is keyed as DynamicBoxCollider, but its values are
                        // BoxCollider.
                        BoxCollider value = kv.Value;
                        // The height is quantised in 0.01 steps with no offset, so only
                        // non-negative heights map cleanly. For example, 1.5 becomes 150.
                        p.PackUInt32((uint)(value.Height / 0.01f), EntityCountBits);
                        // RaycastRadius keeps full float precision, unlike the 0.01-step height
                        // written just before it.
                        p.PackFloat(value.RaycastRadius);
                        // The box size is written as a full Vector2.
                        p.PackVector2(value.Size);
                    }
                }
                stats.DynamicBoxCollider += p.BitCount;
                // A circle collider costs its key slot plus two integers of EntityCountBits width.
                // Unlike the box collider, it writes no float.
                stats.DynamicCircleCollider = -p.BitCount;
                if (ts.DynamicCircleCollider.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.DynamicCircleCollider.Count, entityCountBits);
                    foreach (var kv in ts.DynamicCircleCollider)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        CircleCollider value = kv.Value;
                        // Height and radius are both in 0.01 steps with no offset. For example, a
                        // radius of 0.35 becomes 35. The cast truncates, so 0.349 becomes 34.
                        p.PackUInt32((uint)(value.Height / 0.01f), EntityCountBits);
                        // Radius uses the same 0.01 step and no offset as Height, so a radius of
                        // 1.2 is written as about 120.
                        p.PackUInt32((uint)(value.Radius / 0.01f), EntityCountBits);
                    }
                }
                stats.DynamicCircleCollider += p.BitCount;
                // An explosive barrel entry is just its key slot. With entityCountBits at 5 and
                // four barrels, the section costs 1 + 5 + 4 * 5 = 26 bits.
                stats.ExplosiveBarrel = -p.BitCount;
                if (ts.ExplosiveBarrel.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.ExplosiveBarrel.Count, entityCountBits);
                    // ExplosiveBarrel is a tag table, so only the key slot is written.
                    foreach (var kv in ts.ExplosiveBarrel)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        ExplosiveBarrel value = kv.Value;
                    }
                }
                stats.ExplosiveBarrel += p.BitCount;
                // Each entry costs the key slot plus a fixed 32 bits, because the target is sent
                // as a raw id rather than a slot.
                stats.ExtinguishBurning = -p.BitCount;
                if (ts.ExtinguishBurning.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.ExtinguishBurning.Count, entityCountBits);
                    foreach (var kv in ts.ExtinguishBurning)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        ExtinguishBurning value = kv.Value;
                        // TargetId is a raw 32-bit id, not a slot, so it does not have to be in
                        // the entity list.
                        p.PackUInt32(value.TargetId, 32);
                    }
                }
                stats.ExtinguishBurning += p.BitCount;
                // Here the reference comes before the enum field, the reverse of CurrentWeapon's
                // order. The reader must follow the order of each section separately.
                stats.FloatingMessage = -p.BitCount;
                if (ts.FloatingMessage.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.FloatingMessage.Count, entityCountBits);
                    foreach (var kv in ts.FloatingMessage)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        FloatingMessage value = kv.Value;
                        if (value.Owner != null)
                        {
                            // An owner at slot 2 is written as 3, and the 4-bit type follows. A
                            // message without an owner writes 0 and still continues with its type.
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Owner.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        // Type takes 4 bits (0..15) and is written after the owner reference.
                        p.PackUInt32((uint)value.Type, 4);
                    }
                }
                stats.FloatingMessage += p.BitCount;
                // Each ghost entry is its key slot, a 16-bit end time and one flag bit, so 17
                // field bits per entry.
                stats.Ghost = -p.BitCount;
                if (ts.Ghost.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Ghost.Count, entityCountBits);
                    foreach (var kv in ts.Ghost)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Ghost value = kv.Value;
                        // The end time is cast to uint and packed into 16 bits, so only values
                        // 0..65535 fit.
                        p.PackUInt32((uint)value.InvisibilityEndTime, 16);
                        // The hiding-zone flag is one bit, written after the 16-bit end time.
                        p.PackBool(value.IsInHidingZone);
                    }
                }
                stats.Ghost += p.BitCount;
                // A lock entry is its key slot and a 16-bit EndTime, so 16 field bits per entry.
                stats.GhostAbilityLock = -p.BitCount;
                if (ts.GhostAbilityLock.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.GhostAbilityLock.Count, entityCountBits);
                    foreach (var kv in ts.GhostAbilityLock)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        GhostAbilityLock value = kv.Value;
                        p.PackUInt32((uint)value.EndTime, 16);
                    }
                }
                stats.GhostAbilityLock += p.BitCount;
                // A grenade entry holds only an owner reference after its key slot, two values of
                // entityCountBits width per entry.
                stats.Grenade = -p.BitCount;
                if (ts.Grenade.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Grenade.Count, entityCountBits);
                    foreach (var kv in ts.Grenade)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Grenade value = kv.Value;
                        // Owner is optional and uses the slot + 1 convention, with 0 meaning no
                        // owner.
                        if (value.Owner != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Owner.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.Grenade += p.BitCount;
                // The cooldown has the same per-entry cost as the explosion timer that follows:
                // key slot plus 16 bits.
                stats.GrenadeCooldown = -p.BitCount;
                if (ts.GrenadeCooldown.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.GrenadeCooldown.Count, entityCountBits);
                    foreach (var kv in ts.GrenadeCooldown)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        GrenadeCooldown value = kv.Value;
                        p.PackUInt32((uint)value.EndTime, 16);
                    }
                }
                stats.GrenadeCooldown += p.BitCount;
                // StartTime is the only field here and shares the 16-bit width with the other time
                // fields in this method.
                stats.GrenadeExplosingTimer = -p.BitCount;
                if (ts.GrenadeExplosingTimer.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.GrenadeExplosingTimer.Count, entityCountBits);
                    foreach (var kv in ts.GrenadeExplosingTimer)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        GrenadeExplosingTimer value = kv.Value;
                        p.PackUInt32((uint)value.StartTime, 16);
                    }
                }
                stats.GrenadeExplosingTimer += p.BitCount;
                // Holding a grenade is recorded only by presence in this table. The entry carries
                // no reference to a grenade entity.
                stats.GrenadeInHand = -p.BitCount;
                if (ts.GrenadeInHand.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.GrenadeInHand.Count, entityCountBits);
                    // GrenadeInHand is a tag table, so only the key slot is written.
                    foreach (var kv in ts.GrenadeInHand)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        GrenadeInHand value = kv.Value;
                    }
                }
                stats.GrenadeInHand += p.BitCount;
                // Only the height is sent for each entry, and it stays a full float.
                stats.GrenadeMovement = -p.BitCount;
                if (ts.GrenadeMovement.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.GrenadeMovement.Count, entityCountBits);
                    foreach (var kv in ts.GrenadeMovement)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        GrenadeMovement value = kv.Value;
                        p.PackFloat(value.Height);
                    }
                }
                stats.GrenadeMovement += p.BitCount;
                // GrenadeStats has the longest per-entry layout in this method: twelve fields,
                // namely two quantised values, three floats, four single-bit flags and three
                // 32-bit integers.
                stats.GrenadeStats = -p.BitCount;
                if (ts.GrenadeStats.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.GrenadeStats.Count, entityCountBits);
                    foreach (var kv in ts.GrenadeStats)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        GrenadeStats value = kv.Value;
                        // The order of these fields is the wire format. The reduction uses 0.001
                        // steps, the radius is offset by 50 in 0.01 steps into 14 bits, and damage
                        // and heal strengths keep 32 bits.
                        p.PackUInt32((uint)(value.GrenadeBarrierDamageReduction / 0.001f), EntityCountBits);
                        p.PackFloat(value.GrenadeBarrierLifetime);
                        // The barrier, contact and damage mode flags are written back to back as
                        // single bits, between the barrier lifetime and the damage values.
                        p.PackBool(value.GrenadeBarrierMode);
                        p.PackBool(value.GrenadeContactExplosingMode);
                        p.PackBool(value.GrenadeExplosingDamageMode);
                        // Max damage comes before min damage. Both are 32 bits wide, so swapping
                        // them on one side would not change the stream's length, and the lengths
                        // would still line up.
                        p.PackUInt32(value.GrenadeExplosingMaxDamage, 32);
                        p.PackUInt32(value.GrenadeExplosingMinDamage, 32);
                        // The explosion radius uses the same offset-and-step mapping as
                        // BarrierRadius, so a radius of 3 is written as about 5300.
                        p.PackUInt32((uint)((value.GrenadeExplosingRadius - -50f) / 0.01f), 14);
                        p.PackFloat(value.GrenadeExplosingTime);
                        p.PackFloat(value.GrenadeHealLifetime);
                        // The heal flag sits after both float times and before the 32-bit heal
                        // strength that ends the entry.
                        p.PackBool(value.GrenadeHealMode);
                        p.PackUInt32(value.GrenadeHealStrength, 32);
                    }
                }
                stats.GrenadeStats += p.BitCount;
                // A heal entry carries only its target reference, written as 0 when no target is
                // set.
                stats.Heal = -p.BitCount;
                if (ts.Heal.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Heal.Count, entityCountBits);
                    foreach (var kv in ts.Heal)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Heal value = kv.Value;
                        if (value.Target != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Target.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.Heal += p.BitCount;
                // Each healer writes its radius as a float followed by a 16-bit start tick.
                stats.Healer = -p.BitCount;
                if (ts.Healer.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Healer.Count, entityCountBits);
                    foreach (var kv in ts.Healer)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Healer value = kv.Value;
                        // HealRadius is a full float here, while HealingPool's radius is
                        // quantised.
                        p.PackFloat(value.HealRadius);
                        // StartHealTick shares the 16-bit width used for the other time fields in
                        // this method.
                        p.PackUInt32((uint)value.StartHealTick, 16);
                    }
                }
                stats.Healer += p.BitCount;
                // A pool writes finish time, lifetime, per-second amount, radius and owner, in
                // that order. Only the radius is offset and quantised.
                stats.HealingPool = -p.BitCount;
                if (ts.HealingPool.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.HealingPool.Count, entityCountBits);
                    foreach (var kv in ts.HealingPool)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        HealingPool value = kv.Value;
                        p.PackUInt32((uint)value.HealingFinishTime, 16);
                        p.PackFloat(value.HealingLifetime);
                        // HealingPerSecond is written at the full 32-bit width with no scaling.
                        p.PackUInt32(value.HealingPerSecond, 32);
                        // Same mapping as BarrierRadius. For example, 4.5 becomes 5450.
                        p.PackUInt32((uint)((value.HealingRadius - -50f) / 0.01f), 14);
                        if (value.Owner != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Owner.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.HealingPool += p.BitCount;
                // Health sends only the display percentage, 7 bits per entry after the key slot.
                stats.Health = -p.BitCount;
                if (ts.Health.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Health.Count, entityCountBits);
                    foreach (var kv in ts.Health)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Health value = kv.Value;
                        // DisplayPercent takes 7 bits (0..127), which covers 0..100.
                        p.PackUInt32((uint)value.DisplayPercent, 7);
                    }
                }
                stats.Health += p.BitCount;
                // Per entry this is the key slot and 2 bits. It ties with PhysicsDynamicBody and
                // SelectedWeaponSlot for the smallest entry among tables that carry a field.
                stats.HostilityGroup = -p.BitCount;
                if (ts.HostilityGroup.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.HostilityGroup.Count, entityCountBits);
                    foreach (var kv in ts.HostilityGroup)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        HostilityGroup value = kv.Value;
                        // HostilityLayer takes 2 bits, so only four values are representable.
                        p.PackUInt32((uint)value.HostilityLayer, 2);
                    }
                }
                stats.HostilityGroup += p.BitCount;
                // Invincibility and Invisible cost the same: one bit if empty, otherwise 1 +
                // entityCountBits * (n + 1) for n entries.
                stats.Invincibility = -p.BitCount;
                if (ts.Invincibility.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Invincibility.Count, entityCountBits);
                    // Invincibility is a tag table, so only the key slot is written.
                    foreach (var kv in ts.Invincibility)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Invincibility value = kv.Value;
                    }
                }
                stats.Invincibility += p.BitCount;
                // Being in this table is the whole state. Entities that are not listed cost
                // nothing here.
                stats.Invisible = -p.BitCount;
                if (ts.Invisible.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Invisible.Count, entityCountBits);
                    // Invisible is a tag table, so only the key slot is written.
                    foreach (var kv in ts.Invisible)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Invisible value = kv.Value;
                    }
                }
                stats.Invisible += p.BitCount;
                // A kill entry writes one flag bit, three references and a 32-bit weapon instance
                // id. Counting the key slot, it costs 33 + 4 * entityCountBits bits.
                stats.Kill = -p.BitCount;
                if (ts.Kill.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Kill.Count, entityCountBits);
                    foreach (var kv in ts.Kill)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Kill value = kv.Value;
                        // The grenade flag comes first. Medium, Source and Target each follow as
                        // slot + 1, and the weapon instance id comes last at 32 bits.
                        p.PackBool(value.Grenade);
                        // Medium, Source and Target each have their own null test, so any of them
                        // can be absent independently. Each absent one is written as 0 and still
                        // takes entityCountBits bits.
                        if (value.Medium != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Medium.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        if (value.Source != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Source.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        if (value.Target != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Target.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        // WeaponInstanceId is written at the full 32 bits, unlike
                        // Weapon.ItemInstanceId, which is limited to 14.
                        p.PackUInt32(value.WeaponInstanceId, 32);
                    }
                }
                stats.Kill += p.BitCount;
                // The direction is split into x and y, each quantised on its own into 17 bits, so
                // an entry costs 34 bits after the key slot.
                stats.LastDamageDirection = -p.BitCount;
                if (ts.LastDamageDirection.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.LastDamageDirection.Count, entityCountBits);
                    foreach (var kv in ts.LastDamageDirection)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        LastDamageDirection value = kv.Value;
                        // Each component is offset by 50 and quantised in 0.001 steps into 17 bits
                        // (0..131071). This covers -50 up to about 81.07. For example, 0.5 becomes
                        // 50500.
                        p.PackUInt32((uint)((value.LastDamageDirectionVector.x - -50f) / 0.001f), 17);
                        // The y component uses the same mapping as x, so a value of -1 is written
                        // as about 49000.
                        p.PackUInt32((uint)((value.LastDamageDirectionVector.y - -50f) / 0.001f), 17);
                    }
                }
                stats.LastDamageDirection += p.BitCount;
                // A match result entry is only its key slot.
                stats.MatchResult = -p.BitCount;
                if (ts.MatchResult.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.MatchResult.Count, entityCountBits);
                    // MatchResult is a tag table, so only the key slot is written.
                    foreach (var kv in ts.MatchResult)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        MatchResult value = kv.Value;
                    }
                }
                stats.MatchResult += p.BitCount;
                // Movement spends 12 bits per entry on velocity, well under the full Vector2 that
                // MovementExact sends.
                stats.Movement = -p.BitCount;
                if (ts.Movement.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Movement.Count, entityCountBits);
                    foreach (var kv in ts.Movement)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Movement value = kv.Value;
                        // Velocity is offset by 15 and quantised in 0.5 steps into 6 bits (0..63).
                        // This covers -15 up to 16.5. For example, 3 becomes (3 + 15) / 0.5 = 36,
                        // and 3.4 also becomes 36.
                        p.PackUInt32((uint)((value.Velocity.x - -15f) / 0.5f), 6);
                        // y uses the same mapping as x: -15 becomes 0, 0 becomes 30, and 16.5
                        // becomes 63, the largest value 6 bits hold.
                        p.PackUInt32((uint)((value.Velocity.y - -15f) / 0.5f), 6);
                    }
                }
                stats.Movement += p.BitCount;
                // MovementExact is a separate table from Movement. An entity in both is written
                // once in each section.
                stats.MovementExact = -p.BitCount;
                if (ts.MovementExact.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.MovementExact.Count, entityCountBits);
                    foreach (var kv in ts.MovementExact)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        MovementExact value = kv.Value;
                        // MovementExact sends the unquantised Vector2, for entities that need full
                        // precision instead of Movement's 0.5 steps.
                        p.PackVector2(value.Velocity);
                    }
                }
                stats.MovementExact += p.BitCount;
                // Each body entry is its key slot and a 2-bit layer, so four layer values are
                // possible.
                stats.PhysicsDynamicBody = -p.BitCount;
                if (ts.PhysicsDynamicBody.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.PhysicsDynamicBody.Count, entityCountBits);
                    foreach (var kv in ts.PhysicsDynamicBody)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        PhysicsDynamicBody value = kv.Value;
                        // CollisionLayer takes 2 bits.
                        p.PackUInt32((uint)value.CollisionLayer, 2);
                    }
                }
                stats.PhysicsDynamicBody += p.BitCount;
                // Pickuper entries carry only the key slot.
                stats.Pickuper = -p.BitCount;
                if (ts.Pickuper.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Pickuper.Count, entityCountBits);
                    // Pickuper is a tag table, so only the key slot is written.
                    foreach (var kv in ts.Pickuper)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Pickuper value = kv.Value;
                    }
                }
                stats.Pickuper += p.BitCount;
                // Each spawn request costs its key slot plus 32 bits for its two 16-bit times.
                stats.RequestAvatarSpawn = -p.BitCount;
                if (ts.RequestAvatarSpawn.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.RequestAvatarSpawn.Count, entityCountBits);
                    foreach (var kv in ts.RequestAvatarSpawn)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        RequestAvatarSpawn value = kv.Value;
                        // Both times take 16 bits each, in the order RequestTime and then Time.
                        p.PackUInt32((uint)value.RequestTime, 16);
                        p.PackUInt32((uint)value.Time, 16);
                    }
                }
                stats.RequestAvatarSpawn += p.BitCount;
                // The barrel request writes its 14-bit stats id and then a 16-bit time, 30 bits
                // per entry after the key slot.
                stats.RequestSpawnBarrel = -p.BitCount;
                if (ts.RequestSpawnBarrel.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.RequestSpawnBarrel.Count, entityCountBits);
                    foreach (var kv in ts.RequestSpawnBarrel)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        RequestSpawnBarrel value = kv.Value;
                        p.PackUInt32(value.BarrelStatsId, 14);
                        p.PackUInt32((uint)value.Time, 16);
                    }
                }
                stats.RequestSpawnBarrel += p.BitCount;
                // The three counters are written unscaled, in the fixed EntityCountBits width
                // rather than the entityCountBits derived from the entity count.
                stats.Score = -p.BitCount;
                if (ts.Score.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Score.Count, entityCountBits);
                    foreach (var kv in ts.Score)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Score value = kv.Value;
                        // Assists, deaths and kills each use the EntityCountBits width.
                        p.PackUInt32(value.Assists, EntityCountBits);
                        p.PackUInt32(value.Deaths, EntityCountBits);
                        p.PackUInt32(value.Kills, EntityCountBits);
                    }
                }
                stats.Score += p.BitCount;
                // Only the selected slot number is sent for each entry, in 2 bits.
                stats.SelectedWeaponSlot = -p.BitCount;
                if (ts.SelectedWeaponSlot.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.SelectedWeaponSlot.Count, entityCountBits);
                    foreach (var kv in ts.SelectedWeaponSlot)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        SelectedWeaponSlot value = kv.Value;
                        // Current takes 2 bits, which allows slot values 0..3.
                        p.PackUInt32((uint)value.Current, 2);
                    }
                }
                stats.SelectedWeaponSlot += p.BitCount;
                // Shield mirrors Health: a 7-bit display percentage per entry after the key slot.
                stats.Shield = -p.BitCount;
                if (ts.Shield.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Shield.Count, entityCountBits);
                    foreach (var kv in ts.Shield)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Shield value = kv.Value;
                        p.PackUInt32((uint)value.DisplayPercent, 7);
                    }
                }
                stats.Shield += p.BitCount;
                // A regeneration event is its key slot plus a 16-bit start time.
                stats.ShieldRegenerationEvent = -p.BitCount;
                if (ts.ShieldRegenerationEvent.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.ShieldRegenerationEvent.Count, entityCountBits);
                    foreach (var kv in ts.ShieldRegenerationEvent)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        ShieldRegenerationEvent value = kv.Value;
                        // StartTime is 16 bits, so it is expected to fit 0..65535.
                        p.PackUInt32(value.StartTime, 16);
                    }
                }
                stats.ShieldRegenerationEvent += p.BitCount;
                // A shot entry writes the shooting flag, the raw shooter id, the shot time and the
                // target reference, in that order. That is 1 + 32 + 16 bits, plus two values of
                // entityCountBits width counting the key slot.
                stats.Shot = -p.BitCount;
                if (ts.Shot.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Shot.Count, entityCountBits);
                    foreach (var kv in ts.Shot)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Shot value = kv.Value;
                        p.PackBool(value.IsShooting);
                        // ShooterId is a raw 32-bit id. Target, in contrast, is an entity slot + 1
                        // with 0 for none.
                        p.PackUInt32(value.ShooterId, 32);
                        // ShotTime sits between the two identity fields, so it is the third item a
                        // reader takes in each entry.
                        p.PackUInt32((uint)value.ShotTime, 16);
                        if (value.Target != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Target.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                    }
                }
                stats.Shot += p.BitCount;
                // Both ids are written at full width, independent of the entity list, so each
                // entry costs the key slot plus 64 bits.
                stats.StaticBurningEffect = -p.BitCount;
                if (ts.StaticBurningEffect.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.StaticBurningEffect.Count, entityCountBits);
                    foreach (var kv in ts.StaticBurningEffect)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        StaticBurningEffect value = kv.Value;
                        // Both ids are raw 32-bit values, not slots.
                        p.PackUInt32(value.TargetId, 32);
                        p.PackUInt32(value.WeaponId, 32);
                    }
                }
                stats.StaticBurningEffect += p.BitCount;
                // The slowing entry pairs a raw 32-bit target id with a float value.
                stats.StaticSlowingEffect = -p.BitCount;
                if (ts.StaticSlowingEffect.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.StaticSlowingEffect.Count, entityCountBits);
                    foreach (var kv in ts.StaticSlowingEffect)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        StaticSlowingEffect value = kv.Value;
                        p.PackUInt32(value.TargetId, 32);
                        // The slowing value is a full float.
                        p.PackFloat(value.Value);
                    }
                }
                stats.StaticSlowingEffect += p.BitCount;
                // ThrowingGrenade carries only presence, like GrenadeInHand.
                stats.ThrowingGrenade = -p.BitCount;
                if (ts.ThrowingGrenade.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.ThrowingGrenade.Count, entityCountBits);
                    // ThrowingGrenade is a tag table, so only the key slot is written.
                    foreach (var kv in ts.ThrowingGrenade)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        ThrowingGrenade value = kv.Value;
                    }
                }
                stats.ThrowingGrenade += p.BitCount;
                // Each burning timer writes FinishTime before StartTime, 64 bits per entry after
                // the key slot.
                stats.TimerBurningEffect = -p.BitCount;
                if (ts.TimerBurningEffect.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.TimerBurningEffect.Count, entityCountBits);
                    foreach (var kv in ts.TimerBurningEffect)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        TimerBurningEffect value = kv.Value;
                        // These times are signed 32-bit values, unlike the 16-bit unsigned times
                        // elsewhere, so negative times survive.
                        p.PackSInt32(value.FinishTime, 32);
                        p.PackSInt32(value.StartTime, 32);
                    }
                }
                stats.TimerBurningEffect += p.BitCount;
                // The slowing timer uses the same two signed 32-bit fields, in the same
                // finish-then-start order, as the burning timer.
                stats.TimerSlowingEffect = -p.BitCount;
                if (ts.TimerSlowingEffect.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.TimerSlowingEffect.Count, entityCountBits);
                    foreach (var kv in ts.TimerSlowingEffect)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        TimerSlowingEffect value = kv.Value;
                        p.PackSInt32(value.FinishTime, 32);
                        p.PackSInt32(value.StartTime, 32);
                    }
                }
                stats.TimerSlowingEffect += p.BitCount;
                // Transform quantises both angle and position. TransformExact keeps them as full
                // floats instead.
                stats.Transform = -p.BitCount;
                if (ts.Transform.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Transform.Count, entityCountBits);
                    foreach (var kv in ts.Transform)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Transform value = kv.Value;
                        // The angle is offset by π and quantised in 0.01 steps. An angle of 0
                        // becomes 314, and π becomes about 628. It uses the EntityCountBits width.
                        p.PackUInt32((uint)((value.Angle - -3.1415927f) / 0.01f), EntityCountBits);
                        // Position is offset by 50 and quantised in 0.01 steps into 14 bits. This
                        // covers -50 up to about 113.83. For example, x = 12.34 becomes 6234.
                        p.PackUInt32((uint)((value.Position.x - -50f) / 0.01f), 14);
                        // y uses the same mapping as x: -50 becomes 0, and 0 becomes about 5000,
                        // within the 0..16383 that 14 bits hold.
                        p.PackUInt32((uint)((value.Position.y - -50f) / 0.01f), 14);
                    }
                }
                stats.Transform += p.BitCount;
                // As with MovementExact, an entity listed in both Transform and TransformExact is
                // written twice, once in each section.
                stats.TransformExact = -p.BitCount;
                if (ts.TransformExact.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.TransformExact.Count, entityCountBits);
                    foreach (var kv in ts.TransformExact)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        TransformExact value = kv.Value;
                        // TransformExact sends a full float angle and a full Vector2 position,
                        // with no range limit.
                        p.PackFloat(value.Angle);
                        // The position follows the angle, so a reader takes a float and then a
                        // Vector2 for each entry.
                        p.PackVector2(value.Position);
                    }
                }
                stats.TransformExact += p.BitCount;
                // Each weapon writes a 14-bit item instance id, an owner reference and a 2-bit
                // slot after its key slot.
                stats.Weapon = -p.BitCount;
                if (ts.Weapon.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.Weapon.Count, entityCountBits);
                    foreach (var kv in ts.Weapon)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        Weapon value = kv.Value;
                        // ItemInstanceId is limited to 14 bits. The owner reference follows, then
                        // Slot in 2 bits.
                        p.PackUInt32(value.ItemInstanceId, 14);
                        if (value.Owner != null)
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, value.Owner.Id);
                            p.PackUInt32((uint)(slot + 1), entityCountBits);
                        }
                        else p.PackUInt32(0, entityCountBits);
                        // Slot takes 2 bits, so values 0..3 fit, the same width SelectedWeaponSlot
                        // uses for Current.
                        p.PackUInt32((uint)value.Slot, 2);
                    }
                }
                stats.Weapon += p.BitCount;
                // Both ammo counts share the +1 shift and the EntityCountBits width, and the last
                // shot time follows in 16 bits.
                stats.WeaponAmmo = -p.BitCount;
                if (ts.WeaponAmmo.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponAmmo.Count, entityCountBits);
                    foreach (var kv in ts.WeaponAmmo)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponAmmo value = kv.Value;
                        // Ammo counts are shifted up by one so that -1 is written as 0. For
                        // example, 30 rounds is written as 31.
                        p.PackUInt32((uint)(value.AmmoInClip - -1), EntityCountBits);
                        // A reserve of 0 is written as 1 and a reserve of -1 as 0, so subtracting
                        // one recovers the count.
                        p.PackUInt32((uint)(value.AmmoInReserve - -1), EntityCountBits);
                        p.PackUInt32((uint)value.LastShotTime, 16);
                    }
                }
                stats.WeaponAmmo += p.BitCount;
                // The multiplier is a float, so this entry's size depends on PackFloat, plus 18
                // bits for time and trend.
                stats.WeaponDamageChanging = -p.BitCount;
                if (ts.WeaponDamageChanging.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponDamageChanging.Count, entityCountBits);
                    foreach (var kv in ts.WeaponDamageChanging)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponDamageChanging value = kv.Value;
                        // The multiplier is a full float, Time is 16 bits, and Trend is 2 bits.
                        p.PackFloat(value.Multiplier);
                        p.PackUInt32((uint)value.Time, 16);
                        // Trend comes after the 16-bit Time, and only values 0..3 fit its 2 bits.
                        p.PackUInt32((uint)value.Trend, 2);
                    }
                }
                stats.WeaponDamageChanging += p.BitCount;
                // WeaponDamageCharge and WeaponHolstered have no fields, so each entry is just its
                // key slot.
                stats.WeaponDamageCharge = -p.BitCount;
                if (ts.WeaponDamageCharge.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponDamageCharge.Count, entityCountBits);
                    // WeaponDamageCharge is a tag table, so only the key slot is written.
                    foreach (var kv in ts.WeaponDamageCharge)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponDamageCharge value = kv.Value;
                    }
                }
                stats.WeaponDamageCharge += p.BitCount;
                stats.WeaponHolstered = -p.BitCount;
                if (ts.WeaponHolstered.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponHolstered.Count, entityCountBits);
                    // WeaponHolstered is a tag table, so only the key slot is written.
                    foreach (var kv in ts.WeaponHolstered)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponHolstered value = kv.Value;
                    }
                }
                stats.WeaponHolstered += p.BitCount;
                // Holstering, Lowering, Reloading, Rising and Unholstering share one layout: the
                // key slot plus a 16-bit FinishTime.
                stats.WeaponHolstering = -p.BitCount;
                if (ts.WeaponHolstering.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponHolstering.Count, entityCountBits);
                    foreach (var kv in ts.WeaponHolstering)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponHolstering value = kv.Value;
                        p.PackUInt32((uint)value.FinishTime, 16);
                    }
                }
                stats.WeaponHolstering += p.BitCount;
                // WeaponLowered carries no fields, unlike WeaponLowering, which adds a finish
                // time.
                stats.WeaponLowered = -p.BitCount;
                if (ts.WeaponLowered.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponLowered.Count, entityCountBits);
                    // WeaponLowered is a tag table, so only the key slot is written.
                    foreach (var kv in ts.WeaponLowered)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponLowered value = kv.Value;
                    }
                }
                stats.WeaponLowered += p.BitCount;
                stats.WeaponLowering = -p.BitCount;
                if (ts.WeaponLowering.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponLowering.Count, entityCountBits);
                    foreach (var kv in ts.WeaponLowering)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponLowering value = kv.Value;
                        p.PackUInt32((uint)value.FinishTime, 16);
                    }
                }
                stats.WeaponLowering += p.BitCount;
                // A powershot entry is only its key slot.
                stats.WeaponPowershot = -p.BitCount;
                if (ts.WeaponPowershot.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponPowershot.Count, entityCountBits);
                    // WeaponPowershot is a tag table, so only the key slot is written.
                    foreach (var kv in ts.WeaponPowershot)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponPowershot value = kv.Value;
                    }
                }
                stats.WeaponPowershot += p.BitCount;
                // WeaponReady entries are only key slots.
                stats.WeaponReady = -p.BitCount;
                if (ts.WeaponReady.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponReady.Count, entityCountBits);
                    // WeaponReady is a tag table, so only the key slot is written.
                    foreach (var kv in ts.WeaponReady)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponReady value = kv.Value;
                    }
                }
                stats.WeaponReady += p.BitCount;
                // Reloading writes one 16-bit FinishTime per entry.
                stats.WeaponReloading = -p.BitCount;
                if (ts.WeaponReloading.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponReloading.Count, entityCountBits);
                    foreach (var kv in ts.WeaponReloading)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponReloading value = kv.Value;
                        p.PackUInt32((uint)value.FinishTime, 16);
                    }
                }
                stats.WeaponReloading += p.BitCount;
                stats.WeaponRising = -p.BitCount;
                if (ts.WeaponRising.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponRising.Count, entityCountBits);
                    foreach (var kv in ts.WeaponRising)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponRising value = kv.Value;
                        p.PackUInt32((uint)value.FinishTime, 16);
                    }
                }
                stats.WeaponRising += p.BitCount;
                // The burst counter is the only field and is written unscaled.
                stats.WeaponShooting = -p.BitCount;
                if (ts.WeaponShooting.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponShooting.Count, entityCountBits);
                    foreach (var kv in ts.WeaponShooting)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponShooting value = kv.Value;
                        // The burst counter uses the EntityCountBits width.
                        p.PackUInt32((uint)value.BurstBulletCounter, EntityCountBits);
                    }
                }
                stats.WeaponShooting += p.BitCount;
                // A WeaponStats entry is only its key slot.
                stats.WeaponStats = -p.BitCount;
                if (ts.WeaponStats.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponStats.Count, entityCountBits);
                    // WeaponStats is a tag table, so only the key slot is written.
                    foreach (var kv in ts.WeaponStats)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponStats value = kv.Value;
                    }
                }
                stats.WeaponStats += p.BitCount;
                // With entityCountBits at 5 and one unholstering weapon, this section costs 1 + 5
                // + 5 + 16 = 27 bits.
                stats.WeaponUnholstering = -p.BitCount;
                if (ts.WeaponUnholstering.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)ts.WeaponUnholstering.Count, entityCountBits);
                    foreach (var kv in ts.WeaponUnholstering)
                    {
                        {
                            int slot = ts._entityIds.BinarySearch(ts._entityCount, kv.Key);
                            p.PackUInt32((uint)slot, entityCountBits);
                        }
                        WeaponUnholstering value = kv.Value;
                        // This is the last table. Any table added later has to be appended in the
                        // same position on the reading side.
                        p.PackUInt32((uint)value.FinishTime, 16);
                    }
                }
                // Every section has now been written. The sum of all stats fields plus 32 for
                // NextId equals the bits this call added to p.
                stats.WeaponUnholstering += p.BitCount;
            }
        }
    }
}
