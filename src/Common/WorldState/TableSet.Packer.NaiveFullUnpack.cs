/*
 * Rebuilds the complete state of a TableSet from one bit stream by reading NextId, the entity id
 * list and then every component table in a fixed sequence. Tables come in alphabetical order of
 * their names, and so do the fields inside each record. Each table block has the same shape: a
 * one-bit presence flag, a count biased by one in EntityCountBits bits, and per record a 32-bit
 * owning entity id followed by the fields. Entity references inside records are 32-bit ids
 * resolved through the TableSet indexer. The unpacker's read position is the only cursor, so the
 * order of calls is the format.
 */
using System;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            #region Public Methods
            /// <summary>
            /// Rebuilds the whole table set from a full snapshot: the entity list first, then every
            /// component table in a fixed order. The stream carries no field tags or table names,
            /// so the read order here is the wire format. Any table or field added, removed or
            /// reordered must be changed identically on the packing side, or every later value is
            /// read from the wrong bit position.
            /// </summary>
            public void NaiveFullUnpack(TableSet ts, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap = null)
            {
                // NextId is read before the entity list and always takes a full 32 bits.
                ts.NextId = p.UnpackUInt32(32);
                // The entity count uses EntityCountBits rather than a fixed width, so it can hold
                // at most 2^EntityCountBits - 1. Unlike the component tables it carries no
                // presence bit and no +1 bias, so a count of zero is valid and yields an empty
                // entity list.
                int count = (int)p.UnpackUInt32(EntityCountBits);
                // Existing entity data is discarded before the ids are written, so nothing from
                // the previous state survives past this point. The arrays must be sized to count
                // before the loop indexes them.
                ts.DiscardAndResizeEntities(count);
                // Ids are copied in stream order, so the entity at stream position i lands in slot
                // i of both arrays. As a worked size, with EntityCountBits = 10 and three
                // entities, the header costs 32 + 10 bits and the ids another 3 × 32 bits, for 138
                // bits in total before the first table's presence flag is read.
                for (int i = 0; i < count; i++)
                {
                    // Each id is a raw 32-bit value. It is stored in both the per-entity data and
                    // the parallel id array at the same index, and the two arrays must stay in
                    // step.
                    uint entity = p.UnpackUInt32(32);
                    ts._entityData[i].Id = entity;
                    ts._entityIds[i] = entity;
                }
                // Every component table starts with a one-bit presence flag. Zero means the table
                // is empty and no further bits are read for it. Any other value means a biased
                // count and that many records follow.
                if (p.UnpackByte(1) == 0)
                {
                    // The absent branch reads nothing beyond the flag and calls Clear. An empty
                    // table therefore costs exactly one bit, and the very next read is already the
                    // following table's presence flag. Every block below repeats this two-way
                    // shape, so a table with one record costs 1 + EntityCountBits bits before its
                    // records start.
                    ts.ActiveCharacterModifier.Clear();
                }
                else
                {
                    // The count is sent as count - 1, because the empty case is already covered by
                    // the presence bit. A stored 0 therefore means one record, and the largest
                    // count is 2^EntityCountBits. For example, with EntityCountBits = 10, a stored
                    // value of 1023 gives 1024 records.
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    // Resizing discards the table's previous contents, so every slot from 0 to
                    // count - 1 must be filled by SetAtIndex below.
                    ts.ActiveCharacterModifier.DestructiveResize(count);
                    // From here on, count holds this table's size. The entity count read earlier
                    // is only needed by the entity loop, which has finished, so the same local is
                    // reused by every table block. Records are filled in the order they arrive, so
                    // slot i of the table holds the i-th record in the stream. Each
                    // ActiveCharacterModifier record is 96 bits: the owner id, ModifierId and the
                    // Subject reference.
                    for (int i = 0; i < count; i++)
                    {
                        // Each record begins with the 32-bit id of the entity that owns the
                        // component, and SetAtIndex binds slot i to it. The fields then follow in
                        // the order assigned below.
                        uint entityIndex = p.UnpackUInt32(32);
                        // This local is declared in every record loop so all blocks share one
                        // shape. It is only used in tables that carry entity references.
                        uint reference;
                        ActiveCharacterModifier item = ts.ActiveCharacterModifier.SetAtIndex(i, entityIndex);
                        // ModifierId is stored as a plain number. Only Subject, read next, goes
                        // through the reference path.
                        item.ModifierId = p.UnpackUInt32(32);
                        // An entity reference is written as a 32-bit id, with 0 reserved to mean
                        // "no entity". Ids are therefore expected to be non-zero.
                        reference = p.UnpackUInt32(32);
                        // Both branches follow the same 32-bit read, so the stream position after
                        // this record is the same whether or not the reference is set. Worked
                        // case: a stored 0 gives Subject = null, while a stored 17 gives Subject =
                        // ts[17].
                        if (reference == 0)
                        {
                            item.Subject = null;
                        }
                        else
                        {
                            // The reference is resolved through the table set's indexer against
                            // the entity list restored above. This is why the entity list has to
                            // be unpacked before any component table.
                            item.Subject = ts[reference];
                        }
                    }
                }
                // ActiveWeaponModifier repeats the ActiveCharacterModifier layout exactly: owner
                // id, ModifierId, then the Subject reference. With EntityCountBits = 10 and two
                // records, the block costs 1 + 10 + 2 × 96 = 203 bits.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ActiveWeaponModifier.Clear();
                }
                else
                {
                    // The +1 is applied after the cast, so a stored value of 0 resizes the table
                    // to one slot and the loop below runs once.
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ActiveWeaponModifier.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        ActiveWeaponModifier item = ts.ActiveWeaponModifier.SetAtIndex(i, entityIndex);
                        item.ModifierId = p.UnpackUInt32(32);
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Subject = null;
                        }
                        else
                        {
                            item.Subject = ts[reference];
                        }
                    }
                }
                // Aimable has no fields, so each record is just the 32-bit owner id. Five Aimable
                // records with EntityCountBits = 10 take 1 + 10 + 5 × 32 = 171 bits.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Aimable.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Aimable.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // Aimable records have no payload beyond the entity id; the component's
                        // presence is the only data.
                        Aimable item = ts.Aimable.SetAtIndex(i, entityIndex);
                    }
                }
                // Aiming fields are read as ClientTime, Direction, WorldTime, the alphabetical
                // order of their names. Direction sits between the two times, so the width
                // consumed inside UnpackVector2 decides where WorldTime starts.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Aiming.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Aiming.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Aiming item = ts.Aiming.SetAtIndex(i, entityIndex);
                        // ClientTime and WorldTime are unsigned 32-bit values, while most other
                        // times in this stream are read as signed.
                        item.ClientTime = p.UnpackUInt32(32);
                        // A Vector2 is read with the unpacker's own encoding, and its bit width is
                        // set there rather than here.
                        item.Direction = p.UnpackVector2();
                        // WorldTime is read only after the vector has been consumed. Moving this
                        // read above Direction would pair each value with the wrong field, and
                        // nothing here would notice.
                        item.WorldTime = p.UnpackUInt32(32);
                    }
                }
                // AmmoPowerUp reads the bool before StatsId, so the 32-bit StatsId starts at
                // whatever offset UnpackBool leaves behind. The fixed-width part of a record is 64
                // bits: the owner id plus StatsId.
                if (p.UnpackByte(1) == 0)
                {
                    ts.AmmoPowerUp.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.AmmoPowerUp.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        AmmoPowerUp item = ts.AmmoPowerUp.SetAtIndex(i, entityIndex);
                        // Bools are read through UnpackBool, not UnpackByte(1), so their width is
                        // whatever that method uses.
                        item.PickedUpAmmo = p.UnpackBool();
                        // StatsId is kept as a number. Nothing in this method looks it up or
                        // resolves it.
                        item.StatsId = p.UnpackUInt32(32);
                    }
                }
                // AssistedAimingUser blocks consist of the flag, the count and one 32-bit id per
                // record. Only the set of owning entities is restored.
                if (p.UnpackByte(1) == 0)
                {
                    ts.AssistedAimingUser.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.AssistedAimingUser.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // AssistedAimingUser records carry only the entity id.
                        AssistedAimingUser item = ts.AssistedAimingUser.SetAtIndex(i, entityIndex);
                    }
                }
                // Avatar records are 96 bits: the owner id and two signed 32-bit times,
                // DeltaTimeWithClient then LastInputTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Avatar.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Avatar.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Avatar item = ts.Avatar.SetAtIndex(i, entityIndex);
                        // Both avatar times are read as signed 32-bit values, so negative deltas
                        // survive the round trip.
                        item.DeltaTimeWithClient = p.UnpackSInt32(32);
                        item.LastInputTime = p.UnpackSInt32(32);
                    }
                }
                // BarrierShield mixes floats, a signed time and an unsigned counter before the
                // Owner reference. Its fixed-width part is 32 (owner id) + 32 (finish time) + 32
                // (blocked damage) + 32 (Owner) = 128 bits, plus three floats whose width is set
                // by UnpackFloat.
                if (p.UnpackByte(1) == 0)
                {
                    ts.BarrierShield.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.BarrierShield.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        BarrierShield item = ts.BarrierShield.SetAtIndex(i, entityIndex);
                        // The four barrier floats, the blocked-damage counter and then the owner
                        // reference must be read in exactly this order.
                        item.BarrierDamageReductionPercent = p.UnpackFloat();
                        // BarrierFinishTime is read as signed, while BlockedDamageByBarrier three
                        // reads later is unsigned. Swapping the two calls would reinterpret the
                        // same 32 bits under the other sign rule.
                        item.BarrierFinishTime = p.UnpackSInt32(32);
                        item.BarrierLifetime = p.UnpackFloat();
                        item.BarrierRadius = p.UnpackFloat();
                        item.BlockedDamageByBarrier = p.UnpackUInt32(32);
                        // The Owner reference is the last field of the record, so the next
                        // record's owner id follows straight after it.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Owner = null;
                        }
                        else
                        {
                            item.Owner = ts[reference];
                        }
                    }
                }
                // Beacon records are 160 bits wide: the owner id and four unsigned 32-bit fields.
                // All four are stored as numbers, and none passes through ts[...].
                if (p.UnpackByte(1) == 0)
                {
                    ts.Beacon.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Beacon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Beacon item = ts.Beacon.SetAtIndex(i, entityIndex);
                        // Team and capture-team ids are plain 32-bit integers, not entity
                        // references, so they are not resolved through the indexer.
                        item.CaptureTeamId = p.UnpackUInt32(32);
                        item.ElapsedTime = p.UnpackUInt32(32);
                        item.StatsId = p.UnpackUInt32(32);
                        item.TeamId = p.UnpackUInt32(32);
                    }
                }
                // BeaconInvader records are 64 bits: the owner id plus TeamId.
                if (p.UnpackByte(1) == 0)
                {
                    ts.BeaconInvader.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.BeaconInvader.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        BeaconInvader item = ts.BeaconInvader.SetAtIndex(i, entityIndex);
                        // This TeamId is a plain number, like the Beacon team fields, not an
                        // entity reference.
                        item.TeamId = p.UnpackUInt32(32);
                    }
                }
                // ChangeWeapon holds two references and nothing else, so each record is 96 bits:
                // the owner id, From and To.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ChangeWeapon.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ChangeWeapon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        ChangeWeapon item = ts.ChangeWeapon.SetAtIndex(i, entityIndex);
                        // From and To are two references read back to back, each with 0 meaning
                        // none. Their order is part of the format.
                        reference = p.UnpackUInt32(32);
                        // From and To are resolved independently. For example, stored values 0 and
                        // 9 give From = null and To = ts[9].
                        if (reference == 0)
                        {
                            item.From = null;
                        }
                        else
                        {
                            item.From = ts[reference];
                        }
                        // The shared reference local is overwritten here. From has already been
                        // assigned from the previous value, so that value is no longer needed.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.To = null;
                        }
                        else
                        {
                            item.To = ts[reference];
                        }
                    }
                }
                // CharacterRotation records hold the owner id and one float, ToAngle.
                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterRotation.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CharacterRotation.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        CharacterRotation item = ts.CharacterRotation.SetAtIndex(i, entityIndex);
                        // Only the target angle is carried for a rotation.
                        item.ToAngle = p.UnpackFloat();
                    }
                }
                // CharacterStats fields follow alphabetical name order: 21 floats, 5 bools and 5
                // unsigned 32-bit values. The fixed-width part is 32 (owner id) + 5 × 32 = 192
                // bits per record. The float and bool widths come from UnpackFloat and UnpackBool.
                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterStats.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CharacterStats.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        CharacterStats item = ts.CharacterStats.SetAtIndex(i, entityIndex);
                        // CharacterStats carries 31 fields in this exact sequence, mixing floats,
                        // bools and 32-bit integers. Because nothing in the stream marks field
                        // boundaries, inserting or moving one field here shifts every bit that
                        // follows in the snapshot.
                        item.ExitFromInvisibilityTime = p.UnpackFloat();
                        item.GrenadeBarrierDamageReduction = p.UnpackFloat();
                        item.GrenadeBarrierLifetime = p.UnpackFloat();
                        // GrenadeBarrierMode and GrenadeContactExplosingMode are adjacent bools. A
                        // third bool, GrenadeExplosingDamageMode, follows after one float.
                        item.GrenadeBarrierMode = p.UnpackBool();
                        item.GrenadeContactExplosingMode = p.UnpackBool();
                        item.GrenadeCooldownTime = p.UnpackFloat();
                        item.GrenadeExplosingDamageMode = p.UnpackBool();
                        // Damage amounts are unsigned 32-bit values.
                        item.GrenadeExplosingMaxDamage = p.UnpackUInt32(32);
                        item.GrenadeExplosingMinDamage = p.UnpackUInt32(32);
                        item.GrenadeExplosingRadius = p.UnpackFloat();
                        item.GrenadeExplosingTime = p.UnpackFloat();
                        item.GrenadeHealLifetime = p.UnpackFloat();
                        item.GrenadeHealMode = p.UnpackBool();
                        // GrenadeHealStrength is the third unsigned value in this record, after
                        // the two explosion damage bounds.
                        item.GrenadeHealStrength = p.UnpackUInt32(32);
                        item.GrenadeThrowingTime = p.UnpackFloat();
                        item.HealRadius = p.UnpackFloat();
                        item.HealSpeed = p.UnpackFloat();
                        item.InvisibilityCooldownTime = p.UnpackFloat();
                        // Invisible is the last of the five bools in this record. Everything after
                        // it is either a float or an unsigned value.
                        item.Invisible = p.UnpackBool();
                        // Max health and max shield are unsigned here, whereas Health.Hp and
                        // Shield.Ap below are read as signed.
                        item.MaxHealth = p.UnpackUInt32(32);
                        item.MaxShield = p.UnpackUInt32(32);
                        item.RegenerationDelay = p.UnpackFloat();
                        item.RegenerationSpeed = p.UnpackFloat();
                        item.ReviveTimeSeconds = p.UnpackFloat();
                        item.RunSpeed = p.UnpackFloat();
                        item.ShieldGainAssist = p.UnpackFloat();
                        item.ShieldGainKill = p.UnpackFloat();
                        item.SwitchFromGrenadeTime = p.UnpackFloat();
                        item.SwitchToGrenadeTime = p.UnpackFloat();
                        item.TurnSpeed = p.UnpackFloat();
                        item.WalkSpeed = p.UnpackFloat();
                    }
                }
                // CurrentTarget reads CloseCombat, FinishTime and Target in name order. The Target
                // reference costs 32 bits whether it resolves to an entity or to null.
                if (p.UnpackByte(1) == 0)
                {
                    ts.CurrentTarget.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CurrentTarget.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        CurrentTarget item = ts.CurrentTarget.SetAtIndex(i, entityIndex);
                        // The bool comes first, then the signed finish time, then the target
                        // reference.
                        item.CloseCombat = p.UnpackBool();
                        item.FinishTime = p.UnpackSInt32(32);
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Target = null;
                        }
                        else
                        {
                            item.Target = ts[reference];
                        }
                    }
                }
                // CurrentWeapon records are 96 bits: the owner id, the 32-bit trigger state and
                // the Weapon reference.
                if (p.UnpackByte(1) == 0)
                {
                    ts.CurrentWeapon.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CurrentWeapon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        CurrentWeapon item = ts.CurrentWeapon.SetAtIndex(i, entityIndex);
                        // The trigger state travels as a full 32-bit integer and is cast to the
                        // enum without a range check, so an unknown value is kept as is.
                        item.Trigger = (TriggerState)p.UnpackUInt32(32);
                        // Weapon here is a resolved entity reference. Numeric weapon ids elsewhere
                        // in this method, such as WeaponInstanceId and WeaponId, stay plain
                        // numbers.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Weapon = null;
                        }
                        else
                        {
                            item.Weapon = ts[reference];
                        }
                    }
                }
                // DamageMarker records are 128 bits: the owner id, two references and one signed
                // time.
                if (p.UnpackByte(1) == 0)
                {
                    ts.DamageMarker.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DamageMarker.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        DamageMarker item = ts.DamageMarker.SetAtIndex(i, entityIndex);
                        // Source is read before Target, and the signed Time comes last.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Source = null;
                        }
                        else
                        {
                            item.Source = ts[reference];
                        }
                        // Target is read from the 32 bits directly after Source. A record whose
                        // Source is null still carries a full 32-bit zero for it, so Target's
                        // position never moves.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Target = null;
                        }
                        else
                        {
                            item.Target = ts[reference];
                        }
                        // Time is the last field. The next read is either the next record's owner
                        // id or, after the final record, the DamageNumber presence flag.
                        item.Time = p.UnpackSInt32(32);
                    }
                }
                // DamageNumber records are 224 bits: the owner id, three unsigned counters, the
                // 32-bit damage type and two references (32 + 96 + 32 + 64).
                if (p.UnpackByte(1) == 0)
                {
                    ts.DamageNumber.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DamageNumber.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        DamageNumber item = ts.DamageNumber.SetAtIndex(i, entityIndex);
                        // The three counters come first, then the damage-type enum as 32 bits,
                        // then the Source and Target references.
                        item.CreatedTime = p.UnpackUInt32(32);
                        item.Damage = p.UnpackUInt32(32);
                        item.DamageProgress = p.UnpackUInt32(32);
                        // The damage type is cast straight from 32 bits, so values outside the
                        // enum are not rejected here.
                        item.DamageType = (Aftermath.Common.WorldState.DamageSystems.DamageType)p.UnpackUInt32(32);
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Source = null;
                        }
                        else
                        {
                            item.Source = ts[reference];
                        }
                        // Target is resolved independently of Source, so one may be null while the
                        // other points at an entity.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Target = null;
                        }
                        else
                        {
                            item.Target = ts[reference];
                        }
                    }
                }
                // Height, RaycastRadius and Size are read in name order: two floats, then a
                // vector.
                if (p.UnpackByte(1) == 0)
                {
                    ts.DynamicBoxCollider.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DynamicBoxCollider.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // The DynamicBoxCollider table holds BoxCollider items. The table name and
                        // the item type differ, and both must match the packing side.
                        BoxCollider item = ts.DynamicBoxCollider.SetAtIndex(i, entityIndex);
                        item.Height = p.UnpackFloat();
                        item.RaycastRadius = p.UnpackFloat();
                        // Size is the only non-scalar here, and its width is whatever
                        // UnpackVector2 consumes.
                        item.Size = p.UnpackVector2();
                    }
                }
                // CircleCollider items carry two floats, Height then Radius, after the owner id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.DynamicCircleCollider.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DynamicCircleCollider.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // The DynamicCircleCollider table holds CircleCollider items.
                        CircleCollider item = ts.DynamicCircleCollider.SetAtIndex(i, entityIndex);
                        item.Height = p.UnpackFloat();
                        item.Radius = p.UnpackFloat();
                    }
                }
                // ExplosiveBarrel blocks carry no payload: one flag, the count, and then 32 bits
                // per barrel.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ExplosiveBarrel.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ExplosiveBarrel.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // ExplosiveBarrel records carry only the entity id.
                        ExplosiveBarrel item = ts.ExplosiveBarrel.SetAtIndex(i, entityIndex);
                    }
                }
                // ExtinguishBurning reads a bool and then a 32-bit TargetId after the owner id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ExtinguishBurning.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ExtinguishBurning.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        ExtinguishBurning item = ts.ExtinguishBurning.SetAtIndex(i, entityIndex);
                        // TargetId is a plain 32-bit id. Unlike the reference fields it is not
                        // resolved, so 0 is stored as it is.
                        item.DeleteOnThisTick = p.UnpackBool();
                        item.TargetId = p.UnpackUInt32(32);
                    }
                }
                // FloatingMessage records are 128 bits: the owner id, the Owner reference, the
                // signed Time and the 32-bit Type. Owner comes first simply because its name sorts
                // before Time and Type.
                if (p.UnpackByte(1) == 0)
                {
                    ts.FloatingMessage.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.FloatingMessage.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        FloatingMessage item = ts.FloatingMessage.SetAtIndex(i, entityIndex);
                        // Here the owner reference comes before the time and type. This differs
                        // from tables that put the reference last.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Owner = null;
                        }
                        else
                        {
                            item.Owner = ts[reference];
                        }
                        // Time is signed, like most other time fields in this snapshot.
                        item.Time = p.UnpackSInt32(32);
                        // The event type is cast from 32 bits to the enum without validation.
                        item.Type = (Aftermath.Common.WorldState.FloatingMessages.GameplayEventType)p.UnpackUInt32(32);
                    }
                }
                // Ghost records carry a signed end time and a bool after the owner id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Ghost.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Ghost.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Ghost item = ts.Ghost.SetAtIndex(i, entityIndex);
                        // The end time is signed, followed by a single bool.
                        item.InvisibilityEndTime = p.UnpackSInt32(32);
                        item.IsInHidingZone = p.UnpackBool();
                    }
                }
                // GhostAbilityLock records are 64 bits: the owner id and EndTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.GhostAbilityLock.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GhostAbilityLock.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        GhostAbilityLock item = ts.GhostAbilityLock.SetAtIndex(i, entityIndex);
                        // Only the signed end time is carried.
                        item.EndTime = p.UnpackSInt32(32);
                    }
                }
                // Grenade records are 64 bits: the owner id and the Owner reference. These are two
                // separate values. The first is passed to SetAtIndex, and the second is resolved
                // and stored in Owner.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Grenade.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Grenade.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Grenade item = ts.Grenade.SetAtIndex(i, entityIndex);
                        // A grenade carries nothing but its owner reference.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Owner = null;
                        }
                        else
                        {
                            item.Owner = ts[reference];
                        }
                    }
                }
                // GrenadeCooldown has the same layout as GhostAbilityLock, one signed EndTime, but
                // it is its own block with its own flag and count.
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeCooldown.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeCooldown.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        GrenadeCooldown item = ts.GrenadeCooldown.SetAtIndex(i, entityIndex);
                        // Only the signed end time is carried.
                        item.EndTime = p.UnpackSInt32(32);
                    }
                }
                // GrenadeExplosingTimer holds one signed StartTime per record, for 64 bits with
                // the owner id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeExplosingTimer.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeExplosingTimer.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        GrenadeExplosingTimer item = ts.GrenadeExplosingTimer.SetAtIndex(i, entityIndex);
                        // Only the signed start time is carried.
                        item.StartTime = p.UnpackSInt32(32);
                    }
                }
                // GrenadeInHand fields come in name order: AimMagnitudeCompressed, Angle, then the
                // bool.
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeInHand.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeInHand.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        GrenadeInHand item = ts.GrenadeInHand.SetAtIndex(i, entityIndex);
                        // Two floats, then the bool, in this order.
                        item.AimMagnitudeCompressed = p.UnpackFloat();
                        item.Angle = p.UnpackFloat();
                        item.GrenadeInCanceArea = p.UnpackBool();
                    }
                }
                // GrenadeMovement reads Height, Velocity and VerticalVelocity in name order, so
                // the vector sits between the two floats.
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeMovement.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeMovement.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        GrenadeMovement item = ts.GrenadeMovement.SetAtIndex(i, entityIndex);
                        // The height float, the planar Vector2 velocity and then the vertical
                        // float. Vertical motion is kept apart from the 2D vector.
                        item.Height = p.UnpackFloat();
                        item.Velocity = p.UnpackVector2();
                        item.VerticalVelocity = p.UnpackFloat();
                    }
                }
                // GrenadeStats has 12 fields: 5 floats, 4 bools and 3 unsigned values, all in
                // alphabetical order. Its fixed-width part is 32 (owner id) + 3 × 32 = 128 bits.
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeStats.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeStats.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        GrenadeStats item = ts.GrenadeStats.SetAtIndex(i, entityIndex);
                        // GrenadeStats repeats a subset of the CharacterStats grenade fields, but
                        // without cooldown or throwing time. It has its own field order, so it
                        // cannot share a reader with CharacterStats.
                        item.GrenadeBarrierDamageReduction = p.UnpackFloat();
                        item.GrenadeBarrierLifetime = p.UnpackFloat();
                        item.GrenadeBarrierMode = p.UnpackBool();
                        item.GrenadeContactExplosingMode = p.UnpackBool();
                        item.GrenadeExplosingDamageMode = p.UnpackBool();
                        // The max damage bound is read before the min bound, as in CharacterStats.
                        // Both are unsigned 32-bit values.
                        item.GrenadeExplosingMaxDamage = p.UnpackUInt32(32);
                        item.GrenadeExplosingMinDamage = p.UnpackUInt32(32);
                        item.GrenadeExplosingRadius = p.UnpackFloat();
                        item.GrenadeExplosingTime = p.UnpackFloat();
                        item.GrenadeHealLifetime = p.UnpackFloat();
                        item.GrenadeHealMode = p.UnpackBool();
                        item.GrenadeHealStrength = p.UnpackUInt32(32);
                    }
                }
                // Heal records are 128 bits: the owner id, the signed Hp, then the Source and
                // Target references.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Heal.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Heal.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Heal item = ts.Heal.SetAtIndex(i, entityIndex);
                        // The heal amount is signed, followed by the Source and Target references
                        // in that order.
                        item.Hp = p.UnpackSInt32(32);
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Source = null;
                        }
                        else
                        {
                            item.Source = ts[reference];
                        }
                        // A null Source does not skip Target. Its 32 bits are always read.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Target = null;
                        }
                        else
                        {
                            item.Target = ts[reference];
                        }
                    }
                }
                // Healer records carry two floats and a signed start tick after the owner id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Healer.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Healer.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Healer item = ts.Healer.SetAtIndex(i, entityIndex);
                        // The two floats come before the signed start tick.
                        item.HealRadius = p.UnpackFloat();
                        item.HealSpeed = p.UnpackFloat();
                        item.StartHealTick = p.UnpackSInt32(32);
                    }
                }
                // HealingPool mixes signed, float, unsigned and bool reads before the Owner
                // reference. The fixed-width part is 32 (owner id) + 32 (finish time) + 32 (per
                // second) + 32 (Owner) = 128 bits, plus two floats and one bool.
                if (p.UnpackByte(1) == 0)
                {
                    ts.HealingPool.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.HealingPool.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        HealingPool item = ts.HealingPool.SetAtIndex(i, entityIndex);
                        // The finish time, lifetime, per-second amount, radius and once-flag are
                        // read first, and the owner reference last.
                        item.HealingFinishTime = p.UnpackSInt32(32);
                        item.HealingLifetime = p.UnpackFloat();
                        item.HealingPerSecond = p.UnpackUInt32(32);
                        item.HealingRadius = p.UnpackFloat();
                        item.IsHealedOnce = p.UnpackBool();
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Owner = null;
                        }
                        else
                        {
                            item.Owner = ts[reference];
                        }
                    }
                }
                // Health records are 160 bits: the owner id and four 32-bit fields.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Health.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Health.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Health item = ts.Health.SetAtIndex(i, entityIndex);
                        // DisplayPercent and Hp are signed and Max is unsigned. They are read in
                        // the order percent, hp, last damage time, max.
                        item.DisplayPercent = p.UnpackSInt32(32);
                        item.Hp = p.UnpackSInt32(32);
                        item.LastDamageTime = p.UnpackSInt32(32);
                        // Max is the only unsigned field in Health. The three before it are
                        // signed.
                        item.Max = p.UnpackUInt32(32);
                    }
                }
                // HostilityGroup records are 64 bits: the owner id and the 32-bit layer value.
                if (p.UnpackByte(1) == 0)
                {
                    ts.HostilityGroup.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.HostilityGroup.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        HostilityGroup item = ts.HostilityGroup.SetAtIndex(i, entityIndex);
                        // The hostility layer is cast from 32 bits without a range check.
                        item.HostilityLayer = (HostilityLayer)p.UnpackUInt32(32);
                    }
                }
                // Invincibility records are 64 bits: the owner id and the signed FadeTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Invincibility.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Invincibility.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Invincibility item = ts.Invincibility.SetAtIndex(i, entityIndex);
                        // Only the signed fade time is carried.
                        item.FadeTime = p.UnpackSInt32(32);
                    }
                }
                // Invisible blocks restore only which entities carry the component. Each record is
                // the owner id alone.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Invisible.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Invisible.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // Invisible records carry only the entity id.
                        Invisible item = ts.Invisible.SetAtIndex(i, entityIndex);
                    }
                }
                // Kill records hold three references, more than any other table here. Counting the
                // fixed-width fields, a record is 32 (owner id) + 3 × 32 + 32 (Time) + 32
                // (WeaponInstanceId) = 192 bits, plus the Grenade bool.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Kill.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Kill.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Kill item = ts.Kill.SetAtIndex(i, entityIndex);
                        // The grenade flag comes first, then the Medium, Source and Target
                        // references in that order, then the time and weapon instance id.
                        item.Grenade = p.UnpackBool();
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Medium = null;
                        }
                        else
                        {
                            item.Medium = ts[reference];
                        }
                        // Medium, Source and Target each take their own 32 bits and are resolved
                        // on their own, so any of them may be null without affecting the others.
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Source = null;
                        }
                        else
                        {
                            item.Source = ts[reference];
                        }
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Target = null;
                        }
                        else
                        {
                            item.Target = ts[reference];
                        }
                        // Time is signed, while WeaponInstanceId after it is read as unsigned.
                        item.Time = p.UnpackSInt32(32);
                        // WeaponInstanceId is a plain number and is not resolved to an entity.
                        item.WeaponInstanceId = p.UnpackUInt32(32);
                    }
                }
                // LastDamageDirection records hold one vector after the owner id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.LastDamageDirection.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.LastDamageDirection.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        LastDamageDirection item = ts.LastDamageDirection.SetAtIndex(i, entityIndex);
                        // Only the direction vector is carried.
                        item.LastDamageDirectionVector = p.UnpackVector2();
                    }
                }
                // MatchResult blocks hold only owner ids.
                if (p.UnpackByte(1) == 0)
                {
                    ts.MatchResult.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.MatchResult.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // MatchResult records carry only the entity id.
                        MatchResult item = ts.MatchResult.SetAtIndex(i, entityIndex);
                    }
                }
                // Movement records are the owner id and one Velocity vector.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Movement.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Movement.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Movement item = ts.Movement.SetAtIndex(i, entityIndex);
                        // Movement and MovementExact have identical layouts but are separate
                        // tables, each with its own presence bit and count.
                        item.Velocity = p.UnpackVector2();
                    }
                }
                // MovementExact has its own presence flag, read right after the last Movement
                // record. The two tables can therefore differ in size and in which entities they
                // cover.
                if (p.UnpackByte(1) == 0)
                {
                    ts.MovementExact.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.MovementExact.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        MovementExact item = ts.MovementExact.SetAtIndex(i, entityIndex);
                        item.Velocity = p.UnpackVector2();
                    }
                }
                // PhysicsDynamicBody records are 64 bits: the owner id and the collision layer.
                if (p.UnpackByte(1) == 0)
                {
                    ts.PhysicsDynamicBody.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.PhysicsDynamicBody.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        PhysicsDynamicBody item = ts.PhysicsDynamicBody.SetAtIndex(i, entityIndex);
                        // The collision layer is cast from 32 bits without validation.
                        item.CollisionLayer = (Aftermath.Common.Physics.CollisionLayer)p.UnpackUInt32(32);
                    }
                }
                // Pickuper blocks hold only owner ids.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Pickuper.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Pickuper.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // Pickuper records carry only the entity id.
                        Pickuper item = ts.Pickuper.SetAtIndex(i, entityIndex);
                    }
                }
                // RequestAvatarSpawn records are 96 bits: the owner id and two signed times.
                if (p.UnpackByte(1) == 0)
                {
                    ts.RequestAvatarSpawn.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.RequestAvatarSpawn.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        RequestAvatarSpawn item = ts.RequestAvatarSpawn.SetAtIndex(i, entityIndex);
                        // Both times are signed and read in the order request time, then time.
                        item.RequestTime = p.UnpackSInt32(32);
                        item.Time = p.UnpackSInt32(32);
                    }
                }
                // RequestSpawnBarrel records are 96 bits: the owner id, an unsigned BarrelStatsId
                // and a signed Time.
                if (p.UnpackByte(1) == 0)
                {
                    ts.RequestSpawnBarrel.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.RequestSpawnBarrel.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        RequestSpawnBarrel item = ts.RequestSpawnBarrel.SetAtIndex(i, entityIndex);
                        // The barrel stats id is a plain 32-bit value.
                        item.BarrelStatsId = p.UnpackUInt32(32);
                        item.Time = p.UnpackSInt32(32);
                    }
                }
                // Score records are 128 bits: the owner id plus three unsigned counters. Like
                // every other record here, the fields follow name order.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Score.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Score.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Score item = ts.Score.SetAtIndex(i, entityIndex);
                        // The order is assists, deaths, kills. This is not the order a scoreboard
                        // would usually show them in.
                        item.Assists = p.UnpackUInt32(32);
                        item.Deaths = p.UnpackUInt32(32);
                        item.Kills = p.UnpackUInt32(32);
                    }
                }
                // SelectedWeaponSlot records are 64 bits. The slot is cast from the full 32 bits
                // read.
                if (p.UnpackByte(1) == 0)
                {
                    ts.SelectedWeaponSlot.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.SelectedWeaponSlot.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        SelectedWeaponSlot item = ts.SelectedWeaponSlot.SetAtIndex(i, entityIndex);
                        // The slot enum is cast from 32 bits without validation.
                        item.Current = (Aftermath.Common.RuleBook.WeaponSlot)p.UnpackUInt32(32);
                    }
                }
                // Shield records are 128 bits: the owner id and three 32-bit fields.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Shield.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Shield.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Shield item = ts.Shield.SetAtIndex(i, entityIndex);
                        // Ap and DisplayPercent are signed and Max is unsigned, read in that
                        // order.
                        item.Ap = p.UnpackSInt32(32);
                        item.DisplayPercent = p.UnpackSInt32(32);
                        item.Max = p.UnpackUInt32(32);
                    }
                }
                // ShieldRegenerationEvent records are 64 bits: the owner id and StartTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ShieldRegenerationEvent.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ShieldRegenerationEvent.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        ShieldRegenerationEvent item = ts.ShieldRegenerationEvent.SetAtIndex(i, entityIndex);
                        // The start time here is unsigned, unlike most start times in this
                        // snapshot.
                        item.StartTime = p.UnpackUInt32(32);
                    }
                }
                // The fixed-width part of a Shot record is 32 (owner id) + 3 × 32 + 32 (Target) =
                // 160 bits, plus the IsShooting bool at the front.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Shot.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Shot.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Shot item = ts.Shot.SetAtIndex(i, entityIndex);
                        // The flag, the shooter id, the unsigned world time and the signed shot
                        // time are read first, and the target reference last. ShooterId is a plain
                        // id and is not resolved.
                        item.IsShooting = p.UnpackBool();
                        item.ShooterId = p.UnpackUInt32(32);
                        item.ShotPlayerWorldTime = p.UnpackUInt32(32);
                        // ShotPlayerWorldTime is unsigned and ShotTime is signed, although they
                        // sit side by side.
                        item.ShotTime = p.UnpackSInt32(32);
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Target = null;
                        }
                        else
                        {
                            item.Target = ts[reference];
                        }
                    }
                }
                // StaticBurningEffect records are 160 bits: the owner id, the signed BurningTick
                // and three unsigned ids.
                if (p.UnpackByte(1) == 0)
                {
                    ts.StaticBurningEffect.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.StaticBurningEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        StaticBurningEffect item = ts.StaticBurningEffect.SetAtIndex(i, entityIndex);
                        // The owner, target and weapon ids are plain 32-bit values and are not
                        // resolved to entities.
                        item.BurningTick = p.UnpackSInt32(32);
                        item.OwnerId = p.UnpackUInt32(32);
                        item.TargetId = p.UnpackUInt32(32);
                        item.WeaponId = p.UnpackUInt32(32);
                    }
                }
                // StaticSlowingEffect reads an unsigned TargetId and then a float Value after the
                // owner id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.StaticSlowingEffect.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.StaticSlowingEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        StaticSlowingEffect item = ts.StaticSlowingEffect.SetAtIndex(i, entityIndex);
                        // The target id comes before the slow value.
                        item.TargetId = p.UnpackUInt32(32);
                        item.Value = p.UnpackFloat();
                    }
                }
                // ThrowingGrenade records hold the owner id, two floats and one signed time
                // between them.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ThrowingGrenade.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ThrowingGrenade.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        ThrowingGrenade item = ts.ThrowingGrenade.SetAtIndex(i, entityIndex);
                        // The order is magnitude float, signed finish time, angle float.
                        item.AimMagnitude = p.UnpackFloat();
                        item.FinishTime = p.UnpackSInt32(32);
                        item.ThrowAngle = p.UnpackFloat();
                    }
                }
                // TimerBurningEffect records are 224 bits: the owner id and six 32-bit fields (32
                // + 6 × 32).
                if (p.UnpackByte(1) == 0)
                {
                    ts.TimerBurningEffect.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.TimerBurningEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        TimerBurningEffect item = ts.TimerBurningEffect.SetAtIndex(i, entityIndex);
                        // The six fields alternate between signed times and unsigned damage
                        // amounts, and the order must match exactly.
                        item.FinishTime = p.UnpackSInt32(32);
                        item.InitBurningDamage = p.UnpackUInt32(32);
                        item.NextTimeTick = p.UnpackSInt32(32);
                        item.PerTickDamage = p.UnpackUInt32(32);
                        item.StartTime = p.UnpackSInt32(32);
                        item.TotalDamage = p.UnpackUInt32(32);
                    }
                }
                // TimerSlowingEffect records are 96 bits. FinishTime comes before StartTime
                // because of name order.
                if (p.UnpackByte(1) == 0)
                {
                    ts.TimerSlowingEffect.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.TimerSlowingEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        TimerSlowingEffect item = ts.TimerSlowingEffect.SetAtIndex(i, entityIndex);
                        // The finish time is read before the start time.
                        item.FinishTime = p.UnpackSInt32(32);
                        item.StartTime = p.UnpackSInt32(32);
                    }
                }
                // Transform records are the owner id, one float and one vector.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Transform.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Transform.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Transform item = ts.Transform.SetAtIndex(i, entityIndex);
                        // The angle is read before the position. Transform and TransformExact
                        // share this layout but remain separate tables.
                        item.Angle = p.UnpackFloat();
                        item.Position = p.UnpackVector2();
                    }
                }
                // TransformExact follows Transform with its own flag and count. An entity may
                // appear in either table, in both or in neither, because each block is read on its
                // own.
                if (p.UnpackByte(1) == 0)
                {
                    ts.TransformExact.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.TransformExact.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        TransformExact item = ts.TransformExact.SetAtIndex(i, entityIndex);
                        item.Angle = p.UnpackFloat();
                        item.Position = p.UnpackVector2();
                    }
                }
                // Weapon records are 128 bits: the owner id, ItemInstanceId, the Owner reference
                // and the slot.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Weapon.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Weapon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        Weapon item = ts.Weapon.SetAtIndex(i, entityIndex);
                        // The instance id comes first, then the owner reference, then the slot
                        // enum.
                        item.ItemInstanceId = p.UnpackUInt32(32);
                        reference = p.UnpackUInt32(32);
                        if (reference == 0)
                        {
                            item.Owner = null;
                        }
                        else
                        {
                            item.Owner = ts[reference];
                        }
                        // Slot uses the same 32-bit enum cast as SelectedWeaponSlot.Current.
                        item.Slot = (Aftermath.Common.RuleBook.WeaponSlot)p.UnpackUInt32(32);
                    }
                }
                // WeaponAmmo records are 128 bits: the owner id and three signed 32-bit fields.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponAmmo.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponAmmo.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponAmmo item = ts.WeaponAmmo.SetAtIndex(i, entityIndex);
                        // Clip and reserve ammo are signed 32-bit values.
                        item.AmmoInClip = p.UnpackSInt32(32);
                        item.AmmoInReserve = p.UnpackSInt32(32);
                        // LastShotTime is signed, like the two ammo counts before it.
                        item.LastShotTime = p.UnpackSInt32(32);
                    }
                }
                // WeaponDamageChanging records hold the owner id, one float, and then 64 bits for
                // Time and Trend.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponDamageChanging.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponDamageChanging.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponDamageChanging item = ts.WeaponDamageChanging.SetAtIndex(i, entityIndex);
                        // The multiplier float, the signed time and then the trend enum, cast
                        // without validation.
                        item.Multiplier = p.UnpackFloat();
                        item.Time = p.UnpackSInt32(32);
                        item.Trend = (Aftermath.Common.WorldState.Weapons.WeaponDamageChangeTrend)p.UnpackUInt32(32);
                    }
                }
                // WeaponDamageCharge blocks hold only owner ids.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponDamageCharge.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponDamageCharge.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // WeaponDamageCharge records carry only the entity id.
                        WeaponDamageCharge item = ts.WeaponDamageCharge.SetAtIndex(i, entityIndex);
                    }
                }
                // WeaponHolstered and WeaponHolstering are separate tables. The first carries no
                // fields, and the second carries a signed FinishTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponHolstered.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponHolstered.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // WeaponHolstered records carry only the entity id.
                        WeaponHolstered item = ts.WeaponHolstered.SetAtIndex(i, entityIndex);
                    }
                }
                // WeaponHolstering records are 64 bits: the owner id and the signed FinishTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponHolstering.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponHolstering.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponHolstering item = ts.WeaponHolstering.SetAtIndex(i, entityIndex);
                        // Only the signed finish time is carried.
                        item.FinishTime = p.UnpackSInt32(32);
                    }
                }
                // WeaponLowered, like WeaponHolstered, carries no fields.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponLowered.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponLowered.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // WeaponLowered records carry only the entity id.
                        WeaponLowered item = ts.WeaponLowered.SetAtIndex(i, entityIndex);
                    }
                }
                // WeaponLowering records are 64 bits: the owner id and the signed FinishTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponLowering.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponLowering.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponLowering item = ts.WeaponLowering.SetAtIndex(i, entityIndex);
                        item.FinishTime = p.UnpackSInt32(32);
                    }
                }
                // WeaponPowershot blocks hold only owner ids.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponPowershot.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponPowershot.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // WeaponPowershot records carry only the entity id.
                        WeaponPowershot item = ts.WeaponPowershot.SetAtIndex(i, entityIndex);
                    }
                }
                // WeaponReady blocks hold only owner ids.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponReady.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponReady.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        // WeaponReady records carry only the entity id.
                        WeaponReady item = ts.WeaponReady.SetAtIndex(i, entityIndex);
                    }
                }
                // WeaponReloading records are 64 bits: the owner id and the signed FinishTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponReloading.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponReloading.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponReloading item = ts.WeaponReloading.SetAtIndex(i, entityIndex);
                        item.FinishTime = p.UnpackSInt32(32);
                    }
                }
                // WeaponRising records are 64 bits: the owner id and the signed FinishTime.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponRising.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponRising.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponRising item = ts.WeaponRising.SetAtIndex(i, entityIndex);
                        item.FinishTime = p.UnpackSInt32(32);
                    }
                }
                // WeaponShooting records are 64 bits: the owner id and the signed
                // BurstBulletCounter.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponShooting.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponShooting.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponShooting item = ts.WeaponShooting.SetAtIndex(i, entityIndex);
                        // Only the signed burst counter is carried.
                        item.BurstBulletCounter = p.UnpackSInt32(32);
                    }
                }
                // WeaponStats fields follow name order: 31 floats, 9 bools, 2 signed and 3
                // unsigned 32-bit values. The fixed-width part is 32 (owner id) + 5 × 32 = 192
                // bits per record.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponStats.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponStats.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponStats item = ts.WeaponStats.SetAtIndex(i, entityIndex);
                        // WeaponStats is the largest record, with 45 fields in a fixed order. Each
                        // bool sits between numeric fields, so any reordering misaligns every
                        // later field and every table after this one.
                        item.AimingAssistConeAngle = p.UnpackFloat();
                        item.Aoe = p.UnpackBool();
                        item.BurningEffectDuration = p.UnpackFloat();
                        item.BurningEffectEnabled = p.UnpackBool();
                        item.BurningEffectTick = p.UnpackFloat();
                        item.BurningEffectValue = p.UnpackFloat();
                        item.BurstDelay = p.UnpackFloat();
                        // BurstSize is an unsigned 32-bit value read between two floats.
                        item.BurstSize = p.UnpackUInt32(32);
                        item.ChargeDecreasingTime = p.UnpackFloat();
                        item.ChargeEnabled = p.UnpackBool();
                        item.ChargeIncreasingTime = p.UnpackFloat();
                        item.ChargeMaxDmgModifier = p.UnpackFloat();
                        item.ChargeMinDmgModifier = p.UnpackFloat();
                        item.ChargeSustainTime = p.UnpackFloat();
                        // ClipSize and InitialAmmoReserve are signed, while MaxAmmoReserve,
                        // BurstSize and ShotDamage are unsigned.
                        item.ClipSize = p.UnpackSInt32(32);
                        item.CloseCombatAssistAngle = p.UnpackFloat();
                        item.CloseCombatAssistDistance = p.UnpackFloat();
                        // The three Distance and DmgModifier pairs are read interleaved, each
                        // distance before its modifier, as their names sort.
                        item.Distance0 = p.UnpackFloat();
                        item.Distance0DmgModifier = p.UnpackFloat();
                        item.Distance1 = p.UnpackFloat();
                        item.Distance1DmgModifier = p.UnpackFloat();
                        item.Distance2 = p.UnpackFloat();
                        item.Distance2DmgModifier = p.UnpackFloat();
                        item.DistanceInfluenceEnabled = p.UnpackBool();
                        item.HideWeaponDuration = p.UnpackFloat();
                        item.InitialAmmoReserve = p.UnpackSInt32(32);
                        item.MaxAmmoReserve = p.UnpackUInt32(32);
                        item.Penetrating = p.UnpackBool();
                        item.PowershotChargingTime = p.UnpackFloat();
                        item.PowershotEnabled = p.UnpackBool();
                        item.PowershotMaxDmgModifier = p.UnpackFloat();
                        item.PowershotMinDmgModifier = p.UnpackFloat();
                        item.PrecisionBonusConeAngle = p.UnpackFloat();
                        item.PrecisionBonusDmgModifier = p.UnpackFloat();
                        item.PrecisionBonusEnabled = p.UnpackBool();
                        item.ReloadTime = p.UnpackFloat();
                        item.ShootingConeAngle = p.UnpackFloat();
                        item.ShootOnRelease = p.UnpackBool();
                        // ShotDamage is the last unsigned field in the record.
                        item.ShotDamage = p.UnpackUInt32(32);
                        item.ShotDelay = p.UnpackFloat();
                        item.ShotDistance = p.UnpackFloat();
                        item.ShowWeaponDuration = p.UnpackFloat();
                        item.SlowEffectDuration = p.UnpackFloat();
                        item.SlowEffectEnabled = p.UnpackBool();
                        // SlowEffectValue ends the record. The next read is either the next
                        // WeaponStats owner id or the WeaponUnholstering presence flag.
                        item.SlowEffectValue = p.UnpackFloat();
                    }
                }
                // WeaponUnholstering records are 64 bits: the owner id and the signed FinishTime.
                // This is the same layout as the other weapon state tables that carry a finish
                // time.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponUnholstering.Clear();
                }
                else
                {
                    count = (int)p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponUnholstering.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        uint entityIndex = p.UnpackUInt32(32);
                        uint reference;
                        WeaponUnholstering item = ts.WeaponUnholstering.SetAtIndex(i, entityIndex);
                        // This is the last table in the snapshot. Nothing after it checks that the
                        // stream has been fully consumed.
                        item.FinishTime = p.UnpackSInt32(32);
                    }
                }
            }
            #endregion
        }
    }
}
