/*
 * Writes a whole TableSet into a BitPacker as one flat snapshot: the next id to hand out, the live
 * entity ids, then every component table in a fixed sequence. Each table is written as a one-bit
 * presence flag and, when it has entries, its entry count minus one followed by one record per
 * entry: the 32-bit entity key and then that component's fields. References to other entities are
 * written as the referenced entity's Id, with 0 written in place of a null reference. Around each
 * section the matching Stats field is set to minus the packer's bit count and then has the new bit
 * count added, so after the call it holds the bits that section used. Nothing in the stream names
 * a table or a field, so whatever reads it must walk the same sections in the same order with the
 * same widths.
 */
using Aftermath.Common.Packer;
using System.Collections.Generic;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Writes every entry of every table in full, at fixed widths. The 32-bit fields take
            /// 32 bits whatever their value, so output size follows entry counts, not contents.
            /// stats is passed by ref so the per-section bit totals set here reach the caller. All
            /// writes go straight into p at its current position, so the snapshot begins wherever p
            /// already stands. Tables are written in ordinal alphabetical order of their names, and
            /// the fields of each record in alphabetical order too. That order is part of the
            /// format: inserting a table or field anywhere shifts every bit after it.
            /// </summary>
            public void NaivePack(TableSet ts, BitPacker p, ref Packer.Stats stats, StringIntMap stringIntMap = null)
            {
                // NextId is written first at full 32 bits, before any measurement starts, so its
                // bits are counted in no Stats field.
                p.PackUInt32(ts.NextId, 32);
                // Setting the stat to minus the current bit count and later adding the new bit
                // count leaves only the difference. Example: BitCount is 32 here, and three ids
                // follow, so BitCount ends at 32 + EntityCountBits + 96 and Entities becomes
                // EntityCountBits + 96.
                stats.Entities = -p.BitCount;
                // The entity count has no presence bit and no minus-one offset, unlike the tables
                // below, so zero live entities is written as a plain zero in EntityCountBits bits.
                p.PackUInt32((uint)ts._entityCount, EntityCountBits);
                // Only the first _entityCount slots of _entityIds are written; whatever the array
                // holds past that count does not reach the stream.
                for (int i = 0; i < ts._entityCount; i++)
                {
                    // Ids are written in array order at 32 bits each, with no sorting and no delta
                    // against the previous id.
                    p.PackUInt32(ts._entityIds[i], 32);
                }
                stats.Entities += p.BitCount;
                // Every table section below has the same frame. An empty table costs exactly the
                // one flag bit. A table with n entries costs 1 + EntityCountBits + n × (32 + its
                // fields). Here each record is key, ModifierId and subject id, 96 bits, so four
                // modifiers add 1 + EntityCountBits + 384 bits to this stat.
                stats.ActiveCharacterModifier = -p.BitCount;
                // The count test must come first: because the empty case is written as a bare 0
                // bit, the Count - 1 below is never reached with zero and never becomes -1.
                if (ts.ActiveCharacterModifier.Count == 0)
                {
                    // A single 0 bit is the whole section for an empty table; no count and no
                    // records follow it.
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    // A 1 bit tells the reader that a count and at least one record follow.
                    p.PackByte((byte) 1, 1);
                    // Writing Count - 1 lets the field span 1 through 2 to the power of
                    // EntityCountBits entries, since zero is already covered by the flag bit.
                    // Example: five modifiers write 4.
                    p.PackUInt32((uint)(ts.ActiveCharacterModifier.Count - 1), EntityCountBits);
                    // Records follow in whatever order the collection enumerates them. Each one
                    // carries its own key, so the key, not the record's position, ties it to an
                    // entity.
                    foreach (KeyValuePair<uint, ActiveCharacterModifier> kv in ts.ActiveCharacterModifier)
                    {
                        // The key is the id of the entity that owns this component, written first
                        // in every record of every table.
                        p.PackUInt32(kv.Key, 32);
                        ActiveCharacterModifier t = kv.Value;
                        p.PackUInt32(t.ModifierId, 32);
                        // A null Subject is written as 0, so a 0 in this slot stands for no
                        // subject rather than for an entity.
                        if (t.Subject != null)
                        {
                            p.PackUInt32(t.Subject.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                // Closing the measurement: the stat now holds the bits of this section alone, flag
                // included.
                stats.ActiveCharacterModifier += p.BitCount;
                // Same record layout as the character modifiers: key, ModifierId, then the
                // subject's Id or 0 when Subject is null. Each record costs 96 bits.
                stats.ActiveWeaponModifier = -p.BitCount;
                if (ts.ActiveWeaponModifier.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.ActiveWeaponModifier.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, ActiveWeaponModifier> kv in ts.ActiveWeaponModifier)
                    {
                        p.PackUInt32(kv.Key, 32);
                        ActiveWeaponModifier t = kv.Value;
                        p.PackUInt32(t.ModifierId, 32);
                        // Subject is dereferenced only after the null check, so a modifier with no
                        // subject still packs and writes 0.
                        if (t.Subject != null)
                        {
                            p.PackUInt32(t.Subject.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.ActiveWeaponModifier += p.BitCount;
                // Aimable records carry no fields after the key, so the section is effectively a
                // set of entity ids. With n entries it costs 1 + EntityCountBits + 32n bits, e.g.
                // 1 + EntityCountBits + 64 for two.
                stats.Aimable = -p.BitCount;
                if (ts.Aimable.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Aimable.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Aimable> kv in ts.Aimable)
                    {
                        // Only the key is written for each Aimable entry; the value read on the
                        // next line adds nothing to the stream.
                        p.PackUInt32(kv.Key, 32);
                        Aimable t = kv.Value;
                    }
                }
                stats.Aimable += p.BitCount;
                // Aiming is also key-only: each record is the 32-bit entity id and nothing else.
                stats.Aiming = -p.BitCount;
                if (ts.Aiming.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Aiming.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Aiming> kv in ts.Aiming)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Aiming t = kv.Value;
                    }
                }
                stats.Aiming += p.BitCount;
                // Each AmmoPowerUp record is the key, PickedUpAmmo through PackBool, then StatsId
                // at 32 bits. The bool is written before StatsId, following the alphabetical field
                // order.
                stats.AmmoPowerUp = -p.BitCount;
                if (ts.AmmoPowerUp.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.AmmoPowerUp.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, AmmoPowerUp> kv in ts.AmmoPowerUp)
                    {
                        p.PackUInt32(kv.Key, 32);
                        AmmoPowerUp t = kv.Value;
                        // PickedUpAmmo goes through PackBool rather than a 32-bit write, so its
                        // width is whatever BitPacker gives a bool.
                        p.PackBool(t.PickedUpAmmo);
                        p.PackUInt32(t.StatsId, 32);
                    }
                }
                stats.AmmoPowerUp += p.BitCount;
                // AssistedAimingUser is key-only, so presence of a key is the whole information
                // for each entity.
                stats.AssistedAimingUser = -p.BitCount;
                if (ts.AssistedAimingUser.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.AssistedAimingUser.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, AssistedAimingUser> kv in ts.AssistedAimingUser)
                    {
                        p.PackUInt32(kv.Key, 32);
                        AssistedAimingUser t = kv.Value;
                    }
                }
                stats.AssistedAimingUser += p.BitCount;
                // Avatar is key-only as well; a non-empty section is the flag, the count minus one
                // and then one 32-bit id per avatar.
                stats.Avatar = -p.BitCount;
                if (ts.Avatar.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Avatar.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Avatar> kv in ts.Avatar)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Avatar t = kv.Value;
                    }
                }
                stats.Avatar += p.BitCount;
                // Each BarrierShield record holds the key, BarrierDamageReductionPercent as a
                // float, BarrierFinishTime as a signed 32-bit value, BarrierLifetime and
                // BarrierRadius as floats, then the owner's Id.
                stats.BarrierShield = -p.BitCount;
                if (ts.BarrierShield.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.BarrierShield.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, BarrierShield> kv in ts.BarrierShield)
                    {
                        p.PackUInt32(kv.Key, 32);
                        BarrierShield t = kv.Value;
                        p.PackFloat(t.BarrierDamageReductionPercent);
                        // BarrierFinishTime goes through PackSInt32, the signed path, while the
                        // ids around it use PackUInt32; the two must be read back with matching
                        // signedness.
                        p.PackSInt32(t.BarrierFinishTime, 32);
                        p.PackFloat(t.BarrierLifetime);
                        p.PackFloat(t.BarrierRadius);
                        // A shield with no Owner is written with owner id 0.
                        if (t.Owner != null)
                        {
                            p.PackUInt32(t.Owner.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.BarrierShield += p.BitCount;
                // Each Beacon record is the key plus four plain 32-bit fields, 160 bits in all.
                // Example: three beacons add 1 + EntityCountBits + 480 bits to this stat.
                stats.Beacon = -p.BitCount;
                if (ts.Beacon.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Beacon.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Beacon> kv in ts.Beacon)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Beacon t = kv.Value;
                        // CaptureTeamId, ElapsedTime, StatsId and TeamId are plain numbers, not
                        // entity references, so none of them needs a null check.
                        p.PackUInt32(t.CaptureTeamId, 32);
                        p.PackUInt32(t.ElapsedTime, 32);
                        p.PackUInt32(t.StatsId, 32);
                        p.PackUInt32(t.TeamId, 32);
                    }
                }
                stats.Beacon += p.BitCount;
                // BeaconInvader records are the key and TeamId, 64 bits each.
                stats.BeaconInvader = -p.BitCount;
                if (ts.BeaconInvader.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.BeaconInvader.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, BeaconInvader> kv in ts.BeaconInvader)
                    {
                        p.PackUInt32(kv.Key, 32);
                        BeaconInvader t = kv.Value;
                        p.PackUInt32(t.TeamId, 32);
                    }
                }
                stats.BeaconInvader += p.BitCount;
                // Each ChangeWeapon record is the key, then From and then To, each as the
                // referenced entity's Id or 0 when null: 96 bits per record.
                stats.ChangeWeapon = -p.BitCount;
                if (ts.ChangeWeapon.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.ChangeWeapon.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, ChangeWeapon> kv in ts.ChangeWeapon)
                    {
                        p.PackUInt32(kv.Key, 32);
                        ChangeWeapon t = kv.Value;
                        // From and To are checked separately, so one can be null while the other
                        // still writes its real Id.
                        if (t.From != null)
                        {
                            p.PackUInt32(t.From.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        if (t.To != null)
                        {
                            p.PackUInt32(t.To.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.ChangeWeapon += p.BitCount;
                // CharacterRotation records are the key followed by ToAngle as a float.
                stats.CharacterRotation = -p.BitCount;
                if (ts.CharacterRotation.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.CharacterRotation.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, CharacterRotation> kv in ts.CharacterRotation)
                    {
                        p.PackUInt32(kv.Key, 32);
                        CharacterRotation t = kv.Value;
                        p.PackFloat(t.ToAngle);
                    }
                }
                stats.CharacterRotation += p.BitCount;
                // CharacterStats is key-only in this stream: each record is the 32-bit entity id
                // and no stats values are written.
                stats.CharacterStats = -p.BitCount;
                if (ts.CharacterStats.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.CharacterStats.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, CharacterStats> kv in ts.CharacterStats)
                    {
                        p.PackUInt32(kv.Key, 32);
                        CharacterStats t = kv.Value;
                    }
                }
                stats.CharacterStats += p.BitCount;
                // CurrentTarget records are the key and the target's Id, or 0 when Target is null;
                // 64 bits per record.
                stats.CurrentTarget = -p.BitCount;
                if (ts.CurrentTarget.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.CurrentTarget.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, CurrentTarget> kv in ts.CurrentTarget)
                    {
                        p.PackUInt32(kv.Key, 32);
                        CurrentTarget t = kv.Value;
                        if (t.Target != null)
                        {
                            p.PackUInt32(t.Target.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.CurrentTarget += p.BitCount;
                // Each CurrentWeapon record is the key, Trigger as a 32-bit number, then the
                // weapon entity's Id or 0 when Weapon is null: 96 bits per record.
                stats.CurrentWeapon = -p.BitCount;
                if (ts.CurrentWeapon.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.CurrentWeapon.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, CurrentWeapon> kv in ts.CurrentWeapon)
                    {
                        p.PackUInt32(kv.Key, 32);
                        CurrentWeapon t = kv.Value;
                        // Trigger is cast to uint and written at the full 32 bits, so its numeric
                        // value travels as-is.
                        p.PackUInt32((uint)t.Trigger, 32);
                        if (t.Weapon != null)
                        {
                            p.PackUInt32(t.Weapon.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.CurrentWeapon += p.BitCount;
                // Each DamageMarker record is the key, then the source Id and the target Id, each
                // 0 when that reference is null: 96 bits per record.
                stats.DamageMarker = -p.BitCount;
                if (ts.DamageMarker.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.DamageMarker.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, DamageMarker> kv in ts.DamageMarker)
                    {
                        p.PackUInt32(kv.Key, 32);
                        DamageMarker t = kv.Value;
                        if (t.Source != null)
                        {
                            p.PackUInt32(t.Source.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        if (t.Target != null)
                        {
                            p.PackUInt32(t.Target.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.DamageMarker += p.BitCount;
                // Each DamageNumber record is seven 32-bit values: key, CreatedTime, Damage,
                // DamageProgress, DamageType, source Id and target Id, 224 bits in all. Example:
                // two damage numbers add 1 + EntityCountBits + 448 bits.
                stats.DamageNumber = -p.BitCount;
                if (ts.DamageNumber.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.DamageNumber.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, DamageNumber> kv in ts.DamageNumber)
                    {
                        p.PackUInt32(kv.Key, 32);
                        DamageNumber t = kv.Value;
                        p.PackUInt32(t.CreatedTime, 32);
                        p.PackUInt32(t.Damage, 32);
                        p.PackUInt32(t.DamageProgress, 32);
                        // DamageType is cast to uint so it can share the 32-bit unsigned path with
                        // the plain numbers beside it.
                        p.PackUInt32((uint)t.DamageType, 32);
                        // Source and Target are each tested for null on their own; either missing
                        // one is written as 0.
                        if (t.Source != null)
                        {
                            p.PackUInt32(t.Source.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        if (t.Target != null)
                        {
                            p.PackUInt32(t.Target.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.DamageNumber += p.BitCount;
                // The DynamicBoxCollider table holds BoxCollider values. Each record is the key,
                // Height and RaycastRadius as floats, then Size through PackVector2.
                stats.DynamicBoxCollider = -p.BitCount;
                if (ts.DynamicBoxCollider.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.DynamicBoxCollider.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, BoxCollider> kv in ts.DynamicBoxCollider)
                    {
                        p.PackUInt32(kv.Key, 32);
                        BoxCollider t = kv.Value;
                        p.PackFloat(t.Height);
                        p.PackFloat(t.RaycastRadius);
                        p.PackVector2(t.Size);
                    }
                }
                stats.DynamicBoxCollider += p.BitCount;
                // The DynamicCircleCollider table holds CircleCollider values. Each record is the
                // key followed by Height and Radius as floats.
                stats.DynamicCircleCollider = -p.BitCount;
                if (ts.DynamicCircleCollider.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.DynamicCircleCollider.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, CircleCollider> kv in ts.DynamicCircleCollider)
                    {
                        p.PackUInt32(kv.Key, 32);
                        CircleCollider t = kv.Value;
                        p.PackFloat(t.Height);
                        p.PackFloat(t.Radius);
                    }
                }
                stats.DynamicCircleCollider += p.BitCount;
                // ExplosiveBarrel is key-only: each record is just the barrel's entity id.
                stats.ExplosiveBarrel = -p.BitCount;
                if (ts.ExplosiveBarrel.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.ExplosiveBarrel.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, ExplosiveBarrel> kv in ts.ExplosiveBarrel)
                    {
                        p.PackUInt32(kv.Key, 32);
                        ExplosiveBarrel t = kv.Value;
                    }
                }
                stats.ExplosiveBarrel += p.BitCount;
                // ExtinguishBurning records are the key and TargetId, 64 bits each. TargetId is a
                // plain uint rather than an entity reference, so it is written without a null
                // check.
                stats.ExtinguishBurning = -p.BitCount;
                if (ts.ExtinguishBurning.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.ExtinguishBurning.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, ExtinguishBurning> kv in ts.ExtinguishBurning)
                    {
                        p.PackUInt32(kv.Key, 32);
                        ExtinguishBurning t = kv.Value;
                        p.PackUInt32(t.TargetId, 32);
                    }
                }
                stats.ExtinguishBurning += p.BitCount;
                // Each FloatingMessage record is the owner's Id, or 0 with no owner, followed by
                // Type cast to uint at 32 bits: 96 bits with the key.
                stats.FloatingMessage = -p.BitCount;
                if (ts.FloatingMessage.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.FloatingMessage.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, FloatingMessage> kv in ts.FloatingMessage)
                    {
                        p.PackUInt32(kv.Key, 32);
                        FloatingMessage t = kv.Value;
                        if (t.Owner != null)
                        {
                            p.PackUInt32(t.Owner.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        // Type comes after Owner in keeping with the alphabetical field order, so
                        // both sides must agree on this position.
                        p.PackUInt32((uint)t.Type, 32);
                    }
                }
                stats.FloatingMessage += p.BitCount;
                // Each Ghost record is the key, InvisibilityEndTime as a signed 32-bit value, then
                // IsInHidingZone as a bool.
                stats.Ghost = -p.BitCount;
                if (ts.Ghost.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Ghost.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Ghost> kv in ts.Ghost)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Ghost t = kv.Value;
                        p.PackSInt32(t.InvisibilityEndTime, 32);
                        p.PackBool(t.IsInHidingZone);
                    }
                }
                stats.Ghost += p.BitCount;
                // GhostAbilityLock records are the key and EndTime as a signed 32-bit value, 64
                // bits each.
                stats.GhostAbilityLock = -p.BitCount;
                if (ts.GhostAbilityLock.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.GhostAbilityLock.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, GhostAbilityLock> kv in ts.GhostAbilityLock)
                    {
                        p.PackUInt32(kv.Key, 32);
                        GhostAbilityLock t = kv.Value;
                        p.PackSInt32(t.EndTime, 32);
                    }
                }
                stats.GhostAbilityLock += p.BitCount;
                // Grenade records are the key and the owner's Id, 0 when Owner is null, 64 bits
                // each.
                stats.Grenade = -p.BitCount;
                if (ts.Grenade.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Grenade.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Grenade> kv in ts.Grenade)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Grenade t = kv.Value;
                        if (t.Owner != null)
                        {
                            p.PackUInt32(t.Owner.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.Grenade += p.BitCount;
                // GrenadeCooldown records are the key and EndTime through the signed path, 64 bits
                // each.
                stats.GrenadeCooldown = -p.BitCount;
                if (ts.GrenadeCooldown.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.GrenadeCooldown.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, GrenadeCooldown> kv in ts.GrenadeCooldown)
                    {
                        p.PackUInt32(kv.Key, 32);
                        GrenadeCooldown t = kv.Value;
                        p.PackSInt32(t.EndTime, 32);
                    }
                }
                stats.GrenadeCooldown += p.BitCount;
                // GrenadeExplosingTimer records are the key and StartTime through the signed path,
                // 64 bits each.
                stats.GrenadeExplosingTimer = -p.BitCount;
                if (ts.GrenadeExplosingTimer.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.GrenadeExplosingTimer.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, GrenadeExplosingTimer> kv in ts.GrenadeExplosingTimer)
                    {
                        p.PackUInt32(kv.Key, 32);
                        GrenadeExplosingTimer t = kv.Value;
                        p.PackSInt32(t.StartTime, 32);
                    }
                }
                stats.GrenadeExplosingTimer += p.BitCount;
                // GrenadeInHand is key-only, marking which entities carry the component.
                stats.GrenadeInHand = -p.BitCount;
                if (ts.GrenadeInHand.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.GrenadeInHand.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, GrenadeInHand> kv in ts.GrenadeInHand)
                    {
                        p.PackUInt32(kv.Key, 32);
                        GrenadeInHand t = kv.Value;
                    }
                }
                stats.GrenadeInHand += p.BitCount;
                // GrenadeMovement records are the key and Height as a float.
                stats.GrenadeMovement = -p.BitCount;
                if (ts.GrenadeMovement.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.GrenadeMovement.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, GrenadeMovement> kv in ts.GrenadeMovement)
                    {
                        p.PackUInt32(kv.Key, 32);
                        GrenadeMovement t = kv.Value;
                        p.PackFloat(t.Height);
                    }
                }
                stats.GrenadeMovement += p.BitCount;
                // GrenadeStats has the widest record in this method: floats for the barrier and
                // explosion values, bools for each mode flag, and 32-bit unsigned values for the
                // damage bounds and heal strength, all in alphabetical order of field names.
                stats.GrenadeStats = -p.BitCount;
                if (ts.GrenadeStats.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.GrenadeStats.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, GrenadeStats> kv in ts.GrenadeStats)
                    {
                        p.PackUInt32(kv.Key, 32);
                        GrenadeStats t = kv.Value;
                        p.PackFloat(t.GrenadeBarrierDamageReduction);
                        p.PackFloat(t.GrenadeBarrierLifetime);
                        // The three mode bools sit between the barrier floats and the explosion
                        // damage values, so a field added to this list must take its sorted place
                        // here or every later field shifts.
                        p.PackBool(t.GrenadeBarrierMode);
                        p.PackBool(t.GrenadeContactExplosingMode);
                        p.PackBool(t.GrenadeExplosingDamageMode);
                        // Max damage is written before min damage because the fields follow name
                        // order, not size or meaning.
                        p.PackUInt32(t.GrenadeExplosingMaxDamage, 32);
                        p.PackUInt32(t.GrenadeExplosingMinDamage, 32);
                        p.PackFloat(t.GrenadeExplosingRadius);
                        p.PackFloat(t.GrenadeExplosingTime);
                        p.PackFloat(t.GrenadeHealLifetime);
                        p.PackBool(t.GrenadeHealMode);
                        p.PackUInt32(t.GrenadeHealStrength, 32);
                    }
                }
                stats.GrenadeStats += p.BitCount;
                // Heal records are the key and the target's Id, 0 when Target is null, 64 bits
                // each.
                stats.Heal = -p.BitCount;
                if (ts.Heal.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Heal.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Heal> kv in ts.Heal)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Heal t = kv.Value;
                        if (t.Target != null)
                        {
                            p.PackUInt32(t.Target.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.Heal += p.BitCount;
                // Each Healer record is the key, HealRadius as a float, then StartHealTick as a
                // signed 32-bit value.
                stats.Healer = -p.BitCount;
                if (ts.Healer.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Healer.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Healer> kv in ts.Healer)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Healer t = kv.Value;
                        p.PackFloat(t.HealRadius);
                        p.PackSInt32(t.StartHealTick, 32);
                    }
                }
                stats.Healer += p.BitCount;
                // Each HealingPool record is the key, HealingFinishTime signed, HealingLifetime as
                // a float, HealingPerSecond unsigned, HealingRadius as a float, then the owner's
                // Id or 0.
                stats.HealingPool = -p.BitCount;
                if (ts.HealingPool.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.HealingPool.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, HealingPool> kv in ts.HealingPool)
                    {
                        p.PackUInt32(kv.Key, 32);
                        HealingPool t = kv.Value;
                        p.PackSInt32(t.HealingFinishTime, 32);
                        p.PackFloat(t.HealingLifetime);
                        p.PackUInt32(t.HealingPerSecond, 32);
                        p.PackFloat(t.HealingRadius);
                        if (t.Owner != null)
                        {
                            p.PackUInt32(t.Owner.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.HealingPool += p.BitCount;
                // Health records are the key and DisplayPercent through the signed 32-bit path, 64
                // bits each.
                stats.Health = -p.BitCount;
                if (ts.Health.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Health.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Health> kv in ts.Health)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Health t = kv.Value;
                        p.PackSInt32(t.DisplayPercent, 32);
                    }
                }
                stats.Health += p.BitCount;
                // HostilityGroup records are the key and HostilityLayer cast to uint at 32 bits,
                // 64 bits each.
                stats.HostilityGroup = -p.BitCount;
                if (ts.HostilityGroup.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.HostilityGroup.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, HostilityGroup> kv in ts.HostilityGroup)
                    {
                        p.PackUInt32(kv.Key, 32);
                        HostilityGroup t = kv.Value;
                        p.PackUInt32((uint)t.HostilityLayer, 32);
                    }
                }
                stats.HostilityGroup += p.BitCount;
                // Invincibility is key-only; an entity appears here by its id and nothing else is
                // written.
                stats.Invincibility = -p.BitCount;
                if (ts.Invincibility.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Invincibility.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Invincibility> kv in ts.Invincibility)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Invincibility t = kv.Value;
                    }
                }
                stats.Invincibility += p.BitCount;
                // Invisible is key-only in the same way.
                stats.Invisible = -p.BitCount;
                if (ts.Invisible.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Invisible.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Invisible> kv in ts.Invisible)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Invisible t = kv.Value;
                    }
                }
                stats.Invisible += p.BitCount;
                // Each Kill record is the key, Grenade as a bool, then the medium, source and
                // target Ids, each 0 when null, then WeaponInstanceId at 32 bits.
                stats.Kill = -p.BitCount;
                if (ts.Kill.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Kill.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Kill> kv in ts.Kill)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Kill t = kv.Value;
                        p.PackBool(t.Grenade);
                        // Each of the three references has its own null check, so a kill with no
                        // medium still writes its source and target Ids.
                        if (t.Medium != null)
                        {
                            p.PackUInt32(t.Medium.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        if (t.Source != null)
                        {
                            p.PackUInt32(t.Source.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        if (t.Target != null)
                        {
                            p.PackUInt32(t.Target.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        // WeaponInstanceId is a plain number, written after the references with no
                        // null test.
                        p.PackUInt32(t.WeaponInstanceId, 32);
                    }
                }
                stats.Kill += p.BitCount;
                // LastDamageDirection records are the key and LastDamageDirectionVector through
                // PackVector2.
                stats.LastDamageDirection = -p.BitCount;
                if (ts.LastDamageDirection.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.LastDamageDirection.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, LastDamageDirection> kv in ts.LastDamageDirection)
                    {
                        p.PackUInt32(kv.Key, 32);
                        LastDamageDirection t = kv.Value;
                        p.PackVector2(t.LastDamageDirectionVector);
                    }
                }
                stats.LastDamageDirection += p.BitCount;
                // MatchResult is key-only: each record is the 32-bit entity id alone.
                stats.MatchResult = -p.BitCount;
                if (ts.MatchResult.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.MatchResult.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, MatchResult> kv in ts.MatchResult)
                    {
                        p.PackUInt32(kv.Key, 32);
                        MatchResult t = kv.Value;
                    }
                }
                stats.MatchResult += p.BitCount;
                // Movement records are the key and Velocity through PackVector2.
                stats.Movement = -p.BitCount;
                if (ts.Movement.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Movement.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Movement> kv in ts.Movement)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Movement t = kv.Value;
                        p.PackVector2(t.Velocity);
                    }
                }
                stats.Movement += p.BitCount;
                // MovementExact writes exactly the same record as Movement, key then Velocity, but
                // as a separate section with its own stat.
                stats.MovementExact = -p.BitCount;
                if (ts.MovementExact.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.MovementExact.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, MovementExact> kv in ts.MovementExact)
                    {
                        p.PackUInt32(kv.Key, 32);
                        MovementExact t = kv.Value;
                        p.PackVector2(t.Velocity);
                    }
                }
                stats.MovementExact += p.BitCount;
                // PhysicsDynamicBody records are the key and CollisionLayer cast to uint at 32
                // bits, 64 bits each.
                stats.PhysicsDynamicBody = -p.BitCount;
                if (ts.PhysicsDynamicBody.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.PhysicsDynamicBody.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, PhysicsDynamicBody> kv in ts.PhysicsDynamicBody)
                    {
                        p.PackUInt32(kv.Key, 32);
                        PhysicsDynamicBody t = kv.Value;
                        p.PackUInt32((uint)t.CollisionLayer, 32);
                    }
                }
                stats.PhysicsDynamicBody += p.BitCount;
                // Pickuper is key-only.
                stats.Pickuper = -p.BitCount;
                if (ts.Pickuper.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Pickuper.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Pickuper> kv in ts.Pickuper)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Pickuper t = kv.Value;
                    }
                }
                stats.Pickuper += p.BitCount;
                // Each RequestAvatarSpawn record is the key, RequestTime, then Time, both through
                // the signed path: 96 bits per record.
                stats.RequestAvatarSpawn = -p.BitCount;
                if (ts.RequestAvatarSpawn.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.RequestAvatarSpawn.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, RequestAvatarSpawn> kv in ts.RequestAvatarSpawn)
                    {
                        p.PackUInt32(kv.Key, 32);
                        RequestAvatarSpawn t = kv.Value;
                        p.PackSInt32(t.RequestTime, 32);
                        p.PackSInt32(t.Time, 32);
                    }
                }
                stats.RequestAvatarSpawn += p.BitCount;
                // Each RequestSpawnBarrel record is the key, BarrelStatsId unsigned, then Time
                // signed: 96 bits per record.
                stats.RequestSpawnBarrel = -p.BitCount;
                if (ts.RequestSpawnBarrel.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.RequestSpawnBarrel.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, RequestSpawnBarrel> kv in ts.RequestSpawnBarrel)
                    {
                        p.PackUInt32(kv.Key, 32);
                        RequestSpawnBarrel t = kv.Value;
                        p.PackUInt32(t.BarrelStatsId, 32);
                        p.PackSInt32(t.Time, 32);
                    }
                }
                stats.RequestSpawnBarrel += p.BitCount;
                // Each Score record is the key plus Assists, Deaths and Kills at 32 bits each, 128
                // bits in all. Example: ten scored entities add 1 + EntityCountBits + 1280 bits to
                // this stat.
                stats.Score = -p.BitCount;
                if (ts.Score.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Score.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Score> kv in ts.Score)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Score t = kv.Value;
                        p.PackUInt32(t.Assists, 32);
                        p.PackUInt32(t.Deaths, 32);
                        p.PackUInt32(t.Kills, 32);
                    }
                }
                stats.Score += p.BitCount;
                // SelectedWeaponSlot records are the key and Current cast to uint at 32 bits.
                stats.SelectedWeaponSlot = -p.BitCount;
                if (ts.SelectedWeaponSlot.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.SelectedWeaponSlot.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, SelectedWeaponSlot> kv in ts.SelectedWeaponSlot)
                    {
                        p.PackUInt32(kv.Key, 32);
                        SelectedWeaponSlot t = kv.Value;
                        p.PackUInt32((uint)t.Current, 32);
                    }
                }
                stats.SelectedWeaponSlot += p.BitCount;
                // Shield records are the key and DisplayPercent through the signed path, the same
                // layout as Health.
                stats.Shield = -p.BitCount;
                if (ts.Shield.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Shield.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Shield> kv in ts.Shield)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Shield t = kv.Value;
                        p.PackSInt32(t.DisplayPercent, 32);
                    }
                }
                stats.Shield += p.BitCount;
                // ShieldRegenerationEvent records are the key and StartTime, which here goes
                // through PackUInt32, unlike the signed start times of other tables.
                stats.ShieldRegenerationEvent = -p.BitCount;
                if (ts.ShieldRegenerationEvent.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.ShieldRegenerationEvent.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, ShieldRegenerationEvent> kv in ts.ShieldRegenerationEvent)
                    {
                        p.PackUInt32(kv.Key, 32);
                        ShieldRegenerationEvent t = kv.Value;
                        p.PackUInt32(t.StartTime, 32);
                    }
                }
                stats.ShieldRegenerationEvent += p.BitCount;
                // Each Shot record is the key, IsShooting as a bool, ShooterId unsigned, ShotTime
                // signed, then the target's Id or 0 when Target is null.
                stats.Shot = -p.BitCount;
                if (ts.Shot.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Shot.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Shot> kv in ts.Shot)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Shot t = kv.Value;
                        p.PackBool(t.IsShooting);
                        // ShooterId is a plain id field, so it is written directly; only Target is
                        // an object reference that needs the null check.
                        p.PackUInt32(t.ShooterId, 32);
                        p.PackSInt32(t.ShotTime, 32);
                        if (t.Target != null)
                        {
                            p.PackUInt32(t.Target.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                    }
                }
                stats.Shot += p.BitCount;
                // StaticBurningEffect records are the key, TargetId and WeaponId, all plain 32-bit
                // values: 96 bits each.
                stats.StaticBurningEffect = -p.BitCount;
                if (ts.StaticBurningEffect.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.StaticBurningEffect.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, StaticBurningEffect> kv in ts.StaticBurningEffect)
                    {
                        p.PackUInt32(kv.Key, 32);
                        StaticBurningEffect t = kv.Value;
                        p.PackUInt32(t.TargetId, 32);
                        p.PackUInt32(t.WeaponId, 32);
                    }
                }
                stats.StaticBurningEffect += p.BitCount;
                // StaticSlowingEffect records are the key, TargetId at 32 bits, then Value as a
                // float.
                stats.StaticSlowingEffect = -p.BitCount;
                if (ts.StaticSlowingEffect.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.StaticSlowingEffect.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, StaticSlowingEffect> kv in ts.StaticSlowingEffect)
                    {
                        p.PackUInt32(kv.Key, 32);
                        StaticSlowingEffect t = kv.Value;
                        p.PackUInt32(t.TargetId, 32);
                        p.PackFloat(t.Value);
                    }
                }
                stats.StaticSlowingEffect += p.BitCount;
                // ThrowingGrenade is key-only.
                stats.ThrowingGrenade = -p.BitCount;
                if (ts.ThrowingGrenade.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.ThrowingGrenade.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, ThrowingGrenade> kv in ts.ThrowingGrenade)
                    {
                        p.PackUInt32(kv.Key, 32);
                        ThrowingGrenade t = kv.Value;
                    }
                }
                stats.ThrowingGrenade += p.BitCount;
                // Each TimerBurningEffect record is the key, FinishTime, then StartTime, both
                // signed: 96 bits. FinishTime comes first by name order, not by time order.
                stats.TimerBurningEffect = -p.BitCount;
                if (ts.TimerBurningEffect.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.TimerBurningEffect.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, TimerBurningEffect> kv in ts.TimerBurningEffect)
                    {
                        p.PackUInt32(kv.Key, 32);
                        TimerBurningEffect t = kv.Value;
                        p.PackSInt32(t.FinishTime, 32);
                        p.PackSInt32(t.StartTime, 32);
                    }
                }
                stats.TimerBurningEffect += p.BitCount;
                // TimerSlowingEffect uses the same layout as TimerBurningEffect: FinishTime before
                // StartTime, both signed.
                stats.TimerSlowingEffect = -p.BitCount;
                if (ts.TimerSlowingEffect.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.TimerSlowingEffect.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, TimerSlowingEffect> kv in ts.TimerSlowingEffect)
                    {
                        p.PackUInt32(kv.Key, 32);
                        TimerSlowingEffect t = kv.Value;
                        p.PackSInt32(t.FinishTime, 32);
                        p.PackSInt32(t.StartTime, 32);
                    }
                }
                stats.TimerSlowingEffect += p.BitCount;
                // Transform records are the key, Angle as a float, then Position through
                // PackVector2.
                stats.Transform = -p.BitCount;
                if (ts.Transform.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Transform.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Transform> kv in ts.Transform)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Transform t = kv.Value;
                        p.PackFloat(t.Angle);
                        p.PackVector2(t.Position);
                    }
                }
                stats.Transform += p.BitCount;
                // TransformExact writes the same record as Transform, Angle then Position, under
                // its own section and stat.
                stats.TransformExact = -p.BitCount;
                if (ts.TransformExact.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.TransformExact.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, TransformExact> kv in ts.TransformExact)
                    {
                        p.PackUInt32(kv.Key, 32);
                        TransformExact t = kv.Value;
                        p.PackFloat(t.Angle);
                        p.PackVector2(t.Position);
                    }
                }
                stats.TransformExact += p.BitCount;
                // Each Weapon record is the key, ItemInstanceId, the owner's Id or 0, then Slot
                // cast to uint: 128 bits per record.
                stats.Weapon = -p.BitCount;
                if (ts.Weapon.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.Weapon.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, Weapon> kv in ts.Weapon)
                    {
                        p.PackUInt32(kv.Key, 32);
                        Weapon t = kv.Value;
                        p.PackUInt32(t.ItemInstanceId, 32);
                        if (t.Owner != null)
                        {
                            p.PackUInt32(t.Owner.Id, 32);
                        }
                        else
                        {
                            p.PackUInt32(0, 32);
                        }
                        p.PackUInt32((uint)t.Slot, 32);
                    }
                }
                stats.Weapon += p.BitCount;
                // Each WeaponAmmo record is the key plus AmmoInClip, AmmoInReserve and
                // LastShotTime, all through the signed path: 128 bits per record.
                stats.WeaponAmmo = -p.BitCount;
                if (ts.WeaponAmmo.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponAmmo.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponAmmo> kv in ts.WeaponAmmo)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponAmmo t = kv.Value;
                        p.PackSInt32(t.AmmoInClip, 32);
                        p.PackSInt32(t.AmmoInReserve, 32);
                        p.PackSInt32(t.LastShotTime, 32);
                    }
                }
                stats.WeaponAmmo += p.BitCount;
                // Each WeaponDamageChanging record is the key, Multiplier as a float, Time signed,
                // then Trend cast to uint at 32 bits.
                stats.WeaponDamageChanging = -p.BitCount;
                if (ts.WeaponDamageChanging.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponDamageChanging.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponDamageChanging> kv in ts.WeaponDamageChanging)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponDamageChanging t = kv.Value;
                        p.PackFloat(t.Multiplier);
                        p.PackSInt32(t.Time, 32);
                        p.PackUInt32((uint)t.Trend, 32);
                    }
                }
                stats.WeaponDamageChanging += p.BitCount;
                // WeaponDamageCharge is key-only.
                stats.WeaponDamageCharge = -p.BitCount;
                if (ts.WeaponDamageCharge.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponDamageCharge.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponDamageCharge> kv in ts.WeaponDamageCharge)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponDamageCharge t = kv.Value;
                    }
                }
                stats.WeaponDamageCharge += p.BitCount;
                // WeaponHolstered is key-only.
                stats.WeaponHolstered = -p.BitCount;
                if (ts.WeaponHolstered.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponHolstered.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponHolstered> kv in ts.WeaponHolstered)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponHolstered t = kv.Value;
                    }
                }
                stats.WeaponHolstered += p.BitCount;
                // WeaponHolstering records are the key and FinishTime signed, 64 bits each.
                stats.WeaponHolstering = -p.BitCount;
                if (ts.WeaponHolstering.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponHolstering.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponHolstering> kv in ts.WeaponHolstering)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponHolstering t = kv.Value;
                        p.PackSInt32(t.FinishTime, 32);
                    }
                }
                stats.WeaponHolstering += p.BitCount;
                // WeaponLowered is key-only.
                stats.WeaponLowered = -p.BitCount;
                if (ts.WeaponLowered.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponLowered.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponLowered> kv in ts.WeaponLowered)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponLowered t = kv.Value;
                    }
                }
                stats.WeaponLowered += p.BitCount;
                // WeaponLowering records are the key and FinishTime signed, 64 bits each.
                stats.WeaponLowering = -p.BitCount;
                if (ts.WeaponLowering.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponLowering.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponLowering> kv in ts.WeaponLowering)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponLowering t = kv.Value;
                        p.PackSInt32(t.FinishTime, 32);
                    }
                }
                stats.WeaponLowering += p.BitCount;
                // WeaponPowershot is key-only.
                stats.WeaponPowershot = -p.BitCount;
                if (ts.WeaponPowershot.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponPowershot.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponPowershot> kv in ts.WeaponPowershot)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponPowershot t = kv.Value;
                    }
                }
                stats.WeaponPowershot += p.BitCount;
                // WeaponReady is key-only.
                stats.WeaponReady = -p.BitCount;
                if (ts.WeaponReady.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponReady.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponReady> kv in ts.WeaponReady)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponReady t = kv.Value;
                    }
                }
                stats.WeaponReady += p.BitCount;
                // WeaponReloading records are the key and FinishTime signed, 64 bits each.
                stats.WeaponReloading = -p.BitCount;
                if (ts.WeaponReloading.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponReloading.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponReloading> kv in ts.WeaponReloading)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponReloading t = kv.Value;
                        p.PackSInt32(t.FinishTime, 32);
                    }
                }
                stats.WeaponReloading += p.BitCount;
                // WeaponRising records are the key and FinishTime signed, 64 bits each.
                stats.WeaponRising = -p.BitCount;
                if (ts.WeaponRising.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponRising.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponRising> kv in ts.WeaponRising)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponRising t = kv.Value;
                        p.PackSInt32(t.FinishTime, 32);
                    }
                }
                stats.WeaponRising += p.BitCount;
                // WeaponShooting records are the key and BurstBulletCounter through the signed
                // path, 64 bits each.
                stats.WeaponShooting = -p.BitCount;
                if (ts.WeaponShooting.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponShooting.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponShooting> kv in ts.WeaponShooting)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponShooting t = kv.Value;
                        p.PackSInt32(t.BurstBulletCounter, 32);
                    }
                }
                stats.WeaponShooting += p.BitCount;
                // WeaponStats is key-only in this stream: only the entity id is written.
                stats.WeaponStats = -p.BitCount;
                if (ts.WeaponStats.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponStats.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponStats> kv in ts.WeaponStats)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponStats t = kv.Value;
                    }
                }
                stats.WeaponStats += p.BitCount;
                // WeaponUnholstering records are the key and FinishTime signed, 64 bits each; this
                // is the last section written.
                stats.WeaponUnholstering = -p.BitCount;
                if (ts.WeaponUnholstering.Count == 0)
                {
                    p.PackByte((byte)0, 1);
                }
                else
                {
                    p.PackByte((byte) 1, 1);
                    p.PackUInt32((uint)(ts.WeaponUnholstering.Count - 1), EntityCountBits);
                    foreach (KeyValuePair<uint, WeaponUnholstering> kv in ts.WeaponUnholstering)
                    {
                        p.PackUInt32(kv.Key, 32);
                        WeaponUnholstering t = kv.Value;
                        p.PackSInt32(t.FinishTime, 32);
                    }
                }
                // No end marker follows, so the snapshot ends right after this section; whatever p
                // already held or receives next sits directly against it.
                stats.WeaponUnholstering += p.BitCount;
            }
        }
    }
}
