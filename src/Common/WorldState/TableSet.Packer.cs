/*
 * Serializes a whole TableSet into a BitPacker as one flat bit stream and records in a Stats value
 * how many bits each part of that stream took. NaiveFullPack writes NextId, then the list of
 * entity ids, then one section per component table in a fixed order. Each table section is a
 * one-bit presence flag; a non-empty table follows it with its entry count minus one and then, per
 * entry, a 32-bit key and that component's fields in a fixed order. References to other objects go
 * out as their Id, or as 0 when null, so every record has a fixed shape. Nothing in the stream
 * names a section or a field, so whatever reads it back has to follow exactly this order and these
 * widths, and adding, dropping or reordering a value here changes the format.
 */
using Aftermath.Common.Packer;
using System;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Writes the full state in a single pass without comparing it to any earlier state, so
            /// the output grows with every table entry. Each section's stat is first set to minus
            /// the packer's BitCount and then has BitCount added once the section is written, which
            /// leaves the section's width in bits. Because the stats are assigned and not summed,
            /// values left from an earlier call on the same Stats are replaced section by section.
            /// NextId is written before the first stat is started, so its bits are counted in no
            /// section.
            /// </summary>
            public void NaiveFullPack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
            {
                // NextId goes out first as a raw 32-bit value, ahead of the entity list, and sits
                // outside every per-section measurement.
                p.PackUInt32(ts.NextId, 32);

                // Negating the current bit position opens the measurement, and the matching +=
                // after the section closes it. Example: with BitCount at 32 here and three ids
                // written, BitCount ends at 32 + EntityCountBits + 96, so stats.Entities becomes
                // EntityCountBits + 96.
                stats.Entities = -p.BitCount;

                // Unlike the component tables below, the entity list has no presence bit and
                // stores the count itself, not the count minus one, so an empty list is written as
                // a count of 0. The count has to fit in EntityCountBits bits for a reader to
                // recover it.
                p.PackUInt32((uint)ts._entityCount, EntityCountBits);
                // Only the first _entityCount slots of _entityIds are written, so the array may be
                // longer than the number of live entities; slots past that count are left out of
                // the stream.
                for (int i = 0; i < ts._entityCount; ++i)
                {
                    // Each id is written at its full 32-bit width, with no delta or range packing.
                    p.PackUInt32(ts._entityIds[i], 32);
                }

                stats.Entities += p.BitCount;
                // From here on each component table uses the same layout: a one-bit flag, then,
                // when the table has entries, its count minus one in EntityCountBits bits and the
                // entries themselves, each a 32-bit key followed by the component's fields.
                stats.ActiveCharacterModifier = -p.BitCount;

                // The flag is written inside the measured span, so an empty table adds exactly one
                // bit to its stat and a non-empty one adds 1 + EntityCountBits bits before its
                // entries.
                if (ts.ActiveCharacterModifier.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    // Count - 1 is enough because the flag already covers the empty case; with n
                    // bits the field then holds counts 1 to 2^n instead of 0 to 2^n - 1. Example:
                    // a table with 3 entries writes 2 here, and a reader adds 1 back.
                    p.PackUInt32((uint)(ts.ActiveCharacterModifier.Count - 1), EntityCountBits);
                    // Entries are written in the table's own enumeration order; nothing here sorts
                    // them, so the order of records in the stream is whatever the table yields.
                    foreach (var pair in ts.ActiveCharacterModifier)
                    {
                        // The key comes first in each record so the fields that follow can be tied
                        // to their entity; it is cast to uint and packed in 32 bits regardless of
                        // its declared type.
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Subject is an object reference, written as its Id or as 0 when it is
                        // null, so each record is a fixed 64 bits after the key whether or not a
                        // subject is set.
                        p.PackUInt32((uint)c.ModifierId, 32);if (c.Subject != null) p.PackUInt32((uint)c.Subject.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.ActiveCharacterModifier += p.BitCount;
                // The weapon modifier section repeats the character modifier layout exactly but is
                // its own section with its own stat, placed after the character one.
                stats.ActiveWeaponModifier = -p.BitCount;

                if (ts.ActiveWeaponModifier.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ActiveWeaponModifier.Count - 1), EntityCountBits);
                    foreach (var pair in ts.ActiveWeaponModifier)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Same two values as the character modifier record: ModifierId, then
                        // Subject's Id or 0, giving 96 bits per entry with the key.
                        p.PackUInt32((uint)c.ModifierId, 32);if (c.Subject != null) p.PackUInt32((uint)c.Subject.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.ActiveWeaponModifier += p.BitCount;
                // Aimable entries carry no packed fields, so a non-empty section is 1 +
                // EntityCountBits + 32 × Count bits; in the stream the table is just a set of
                // keys.
                stats.Aimable = -p.BitCount;

                if (ts.Aimable.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Aimable.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Aimable)
                    {
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.Aimable += p.BitCount;
                // Aiming is the first section with a vector field, so its record width depends on
                // how many bits PackVector2 writes.
                stats.Aiming = -p.BitCount;

                if (ts.Aiming.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Aiming.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Aiming)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // The order is ClientTime, Direction, WorldTime; both times are cast to
                        // uint and packed unsigned in 32 bits, and Direction uses PackVector2's
                        // own encoding.
                        p.PackUInt32((uint)c.ClientTime, 32);
                        p.PackVector2(c.Direction);
                        p.PackUInt32((uint)c.WorldTime, 32);
                    }
                }

                stats.Aiming += p.BitCount;
                stats.AmmoPowerUp = -p.BitCount;

                if (ts.AmmoPowerUp.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.AmmoPowerUp.Count - 1), EntityCountBits);
                    foreach (var pair in ts.AmmoPowerUp)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // PickedUpAmmo is written with PackBool ahead of StatsId; the width of
                        // that flag is whatever PackBool uses, so it is not counted as 32 bits.
                        p.PackBool(c.PickedUpAmmo);
                        p.PackUInt32((uint)c.StatsId, 32);
                    }
                }

                stats.AmmoPowerUp += p.BitCount;
                // AssistedAimingUser, like Aimable, writes only keys, so each entry costs 32 bits
                // on top of the section header.
                stats.AssistedAimingUser = -p.BitCount;

                if (ts.AssistedAimingUser.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.AssistedAimingUser.Count - 1), EntityCountBits);
                    foreach (var pair in ts.AssistedAimingUser)
                    {
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.AssistedAimingUser += p.BitCount;
                stats.Avatar = -p.BitCount;

                if (ts.Avatar.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Avatar.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Avatar)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Both Avatar times are cast to int and packed signed, so a negative value
                        // keeps its sign through the stream, unlike the values cast to uint and
                        // packed with PackUInt32.
                        p.PackSInt32((int)c.DeltaTimeWithClient, 32);
                        p.PackSInt32((int)c.LastInputTime, 32);
                    }
                }

                stats.Avatar += p.BitCount;
                stats.BarrierShield = -p.BitCount;

                if (ts.BarrierShield.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.BarrierShield.Count - 1), EntityCountBits);
                    foreach (var pair in ts.BarrierShield)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Float fields are cast to float before PackFloat; if a field is a wider
                        // type the cast narrows it first. The record is three floats, a signed
                        // FinishTime, the unsigned BlockedDamageByBarrier, and the Owner reference
                        // as Id or 0, in that order.
                        p.PackFloat((float)c.BarrierDamageReductionPercent);
                        p.PackSInt32((int)c.BarrierFinishTime, 32);
                        p.PackFloat((float)c.BarrierLifetime);
                        p.PackFloat((float)c.BarrierRadius);
                        p.PackUInt32((uint)c.BlockedDamageByBarrier, 32);if (c.Owner != null) p.PackUInt32((uint)c.Owner.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.BarrierShield += p.BitCount;
                stats.Beacon = -p.BitCount;

                if (ts.Beacon.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Beacon.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Beacon)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Four unsigned 32-bit values per entry, so with the key each entry takes
                        // 160 bits. Example: a table of 2 beacons gives stats.Beacon = 1 +
                        // EntityCountBits + 320.
                        p.PackUInt32((uint)c.CaptureTeamId, 32);
                        p.PackUInt32((uint)c.ElapsedTime, 32);
                        p.PackUInt32((uint)c.StatsId, 32);
                        p.PackUInt32((uint)c.TeamId, 32);
                    }
                }

                stats.Beacon += p.BitCount;
                stats.BeaconInvader = -p.BitCount;

                if (ts.BeaconInvader.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.BeaconInvader.Count - 1), EntityCountBits);
                    foreach (var pair in ts.BeaconInvader)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // One unsigned field, so each entry is 64 bits with its key; 5 invaders
                        // make the section 1 + EntityCountBits + 320 bits.
                        p.PackUInt32((uint)c.TeamId, 32);
                    }
                }

                stats.BeaconInvader += p.BitCount;
                stats.ChangeWeapon = -p.BitCount;

                if (ts.ChangeWeapon.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ChangeWeapon.Count - 1), EntityCountBits);
                    foreach (var pair in ts.ChangeWeapon)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // From and To are both references, each reduced to its Id or 0; From is
                        // written before To, and a reader tells them apart only by that position.
                        // Each entry is 96 bits with the key.
                        if (c.From != null) p.PackUInt32((uint)c.From.Id, 32); else p.PackUInt32(0, 32); ;if (c.To != null) p.PackUInt32((uint)c.To.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.ChangeWeapon += p.BitCount;
                stats.CharacterRotation = -p.BitCount;

                if (ts.CharacterRotation.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CharacterRotation.Count - 1), EntityCountBits);
                    foreach (var pair in ts.CharacterRotation)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // A single float, ToAngle, follows each key.
                        p.PackFloat((float)c.ToAngle);
                    }
                }

                stats.CharacterRotation += p.BitCount;
                stats.CharacterStats = -p.BitCount;

                if (ts.CharacterStats.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CharacterStats.Count - 1), EntityCountBits);
                    foreach (var pair in ts.CharacterStats)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // The longest character record: 31 values in a fixed order that mixes
                        // floats, bools and unsigned 32-bit integers. Moving or inserting one of
                        // them shifts every later value for the reader, including the rest of the
                        // stream after this section.
                        p.PackFloat((float)c.ExitFromInvisibilityTime);
                        p.PackFloat((float)c.GrenadeBarrierDamageReduction);
                        p.PackFloat((float)c.GrenadeBarrierLifetime);
                        p.PackBool(c.GrenadeBarrierMode);
                        p.PackBool(c.GrenadeContactExplosingMode);
                        p.PackFloat((float)c.GrenadeCooldownTime);
                        p.PackBool(c.GrenadeExplosingDamageMode);
                        // The damage, heal strength and maximum health and shield values in this
                        // record are all packed unsigned in 32 bits.
                        p.PackUInt32((uint)c.GrenadeExplosingMaxDamage, 32);
                        p.PackUInt32((uint)c.GrenadeExplosingMinDamage, 32);
                        p.PackFloat((float)c.GrenadeExplosingRadius);
                        p.PackFloat((float)c.GrenadeExplosingTime);
                        p.PackFloat((float)c.GrenadeHealLifetime);
                        p.PackBool(c.GrenadeHealMode);
                        p.PackUInt32((uint)c.GrenadeHealStrength, 32);
                        p.PackFloat((float)c.GrenadeThrowingTime);
                        p.PackFloat((float)c.HealRadius);
                        p.PackFloat((float)c.HealSpeed);
                        p.PackFloat((float)c.InvisibilityCooldownTime);
                        p.PackBool(c.Invisible);
                        p.PackUInt32((uint)c.MaxHealth, 32);
                        p.PackUInt32((uint)c.MaxShield, 32);
                        p.PackFloat((float)c.RegenerationDelay);
                        p.PackFloat((float)c.RegenerationSpeed);
                        p.PackFloat((float)c.ReviveTimeSeconds);
                        p.PackFloat((float)c.RunSpeed);
                        p.PackFloat((float)c.ShieldGainAssist);
                        p.PackFloat((float)c.ShieldGainKill);
                        p.PackFloat((float)c.SwitchFromGrenadeTime);
                        p.PackFloat((float)c.SwitchToGrenadeTime);
                        p.PackFloat((float)c.TurnSpeed);
                        p.PackFloat((float)c.WalkSpeed);
                    }
                }

                stats.CharacterStats += p.BitCount;
                stats.CurrentTarget = -p.BitCount;

                if (ts.CurrentTarget.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CurrentTarget.Count - 1), EntityCountBits);
                    foreach (var pair in ts.CurrentTarget)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // CloseCombat is a flag, FinishTime is packed signed, and Target follows
                        // as its Id or 0.
                        p.PackBool(c.CloseCombat);
                        p.PackSInt32((int)c.FinishTime, 32);if (c.Target != null) p.PackUInt32((uint)c.Target.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.CurrentTarget += p.BitCount;
                stats.CurrentWeapon = -p.BitCount;

                if (ts.CurrentWeapon.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CurrentWeapon.Count - 1), EntityCountBits);
                    foreach (var pair in ts.CurrentWeapon)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Trigger is cast to uint and packed in 32 bits, followed by the Weapon
                        // reference as its Id or 0, so each entry is 96 bits with the key.
                        p.PackUInt32((uint)c.Trigger, 32);if (c.Weapon != null) p.PackUInt32((uint)c.Weapon.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.CurrentWeapon += p.BitCount;
                stats.DamageMarker = -p.BitCount;

                if (ts.DamageMarker.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.DamageMarker.Count - 1), EntityCountBits);
                    foreach (var pair in ts.DamageMarker)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Here the two references Source and Target, each Id or 0, come before the
                        // signed Time; each section fixes its own order, so there is no shared
                        // rule that times come first or last.
                        if (c.Source != null) p.PackUInt32((uint)c.Source.Id, 32); else p.PackUInt32(0, 32); ;if (c.Target != null) p.PackUInt32((uint)c.Target.Id, 32); else p.PackUInt32(0, 32); ;
                        p.PackSInt32((int)c.Time, 32);
                    }
                }

                stats.DamageMarker += p.BitCount;
                stats.DamageNumber = -p.BitCount;

                if (ts.DamageNumber.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.DamageNumber.Count - 1), EntityCountBits);
                    foreach (var pair in ts.DamageNumber)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Six 32-bit values per entry, four unsigned integers followed by the
                        // Source and Target references as Id or 0, which makes 224 bits per entry
                        // with the key. Example: 3 damage numbers take 1 + EntityCountBits + 672
                        // bits.
                        p.PackUInt32((uint)c.CreatedTime, 32);
                        p.PackUInt32((uint)c.Damage, 32);
                        p.PackUInt32((uint)c.DamageProgress, 32);
                        p.PackUInt32((uint)c.DamageType, 32);if (c.Source != null) p.PackUInt32((uint)c.Source.Id, 32); else p.PackUInt32(0, 32); ;if (c.Target != null) p.PackUInt32((uint)c.Target.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.DamageNumber += p.BitCount;
                stats.DynamicBoxCollider = -p.BitCount;

                if (ts.DynamicBoxCollider.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.DynamicBoxCollider.Count - 1), EntityCountBits);
                    foreach (var pair in ts.DynamicBoxCollider)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Height and RaycastRadius are floats and Size uses PackVector2, in that
                        // order.
                        p.PackFloat((float)c.Height);
                        p.PackFloat((float)c.RaycastRadius);
                        p.PackVector2(c.Size);
                    }
                }

                stats.DynamicBoxCollider += p.BitCount;
                stats.DynamicCircleCollider = -p.BitCount;

                if (ts.DynamicCircleCollider.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.DynamicCircleCollider.Count - 1), EntityCountBits);
                    foreach (var pair in ts.DynamicCircleCollider)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // The circle collider record is Height then Radius, both floats; it keeps
                        // its own section next to the box collider.
                        p.PackFloat((float)c.Height);
                        p.PackFloat((float)c.Radius);
                    }
                }

                stats.DynamicCircleCollider += p.BitCount;
                stats.ExplosiveBarrel = -p.BitCount;

                if (ts.ExplosiveBarrel.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ExplosiveBarrel.Count - 1), EntityCountBits);
                    foreach (var pair in ts.ExplosiveBarrel)
                    {
                        // Barrels write only their key, so each entry costs 32 bits.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.ExplosiveBarrel += p.BitCount;
                stats.ExtinguishBurning = -p.BitCount;

                if (ts.ExtinguishBurning.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ExtinguishBurning.Count - 1), EntityCountBits);
                    foreach (var pair in ts.ExtinguishBurning)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // TargetId is a plain integer and is packed directly; only fields that
                        // hold an object reference go through the Id-or-0 step.
                        p.PackBool(c.DeleteOnThisTick);
                        p.PackUInt32((uint)c.TargetId, 32);
                    }
                }

                stats.ExtinguishBurning += p.BitCount;
                stats.FloatingMessage = -p.BitCount;

                if (ts.FloatingMessage.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.FloatingMessage.Count - 1), EntityCountBits);
                    foreach (var pair in ts.FloatingMessage)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Owner comes first as its Id or 0, then the signed Time, then Type cast
                        // to uint.
                        if (c.Owner != null) p.PackUInt32((uint)c.Owner.Id, 32); else p.PackUInt32(0, 32); ;
                        p.PackSInt32((int)c.Time, 32);
                        p.PackUInt32((uint)c.Type, 32);
                    }
                }

                stats.FloatingMessage += p.BitCount;
                stats.Ghost = -p.BitCount;

                if (ts.Ghost.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Ghost.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Ghost)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // InvisibilityEndTime is packed signed and IsInHidingZone as a bool after
                        // it.
                        p.PackSInt32((int)c.InvisibilityEndTime, 32);
                        p.PackBool(c.IsInHidingZone);
                    }
                }

                stats.Ghost += p.BitCount;
                stats.GhostAbilityLock = -p.BitCount;

                if (ts.GhostAbilityLock.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GhostAbilityLock.Count - 1), EntityCountBits);
                    foreach (var pair in ts.GhostAbilityLock)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // A single signed EndTime per entry; GrenadeCooldown below has the same
                        // shape but stays a separate section with its own stat.
                        p.PackSInt32((int)c.EndTime, 32);
                    }
                }

                stats.GhostAbilityLock += p.BitCount;
                stats.Grenade = -p.BitCount;

                if (ts.Grenade.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Grenade.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Grenade)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Only the Owner reference, as Id or 0, so each grenade entry is 64 bits
                        // with its key.
                        if (c.Owner != null) p.PackUInt32((uint)c.Owner.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.Grenade += p.BitCount;
                stats.GrenadeCooldown = -p.BitCount;

                if (ts.GrenadeCooldown.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GrenadeCooldown.Count - 1), EntityCountBits);
                    foreach (var pair in ts.GrenadeCooldown)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // One signed EndTime per entry, the same layout as GhostAbilityLock.
                        p.PackSInt32((int)c.EndTime, 32);
                    }
                }

                stats.GrenadeCooldown += p.BitCount;
                stats.GrenadeExplosingTimer = -p.BitCount;

                if (ts.GrenadeExplosingTimer.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GrenadeExplosingTimer.Count - 1), EntityCountBits);
                    foreach (var pair in ts.GrenadeExplosingTimer)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // StartTime here is packed signed, while ShieldRegenerationEvent packs its
                        // StartTime unsigned; each reader call has to match its own section.
                        p.PackSInt32((int)c.StartTime, 32);
                    }
                }

                stats.GrenadeExplosingTimer += p.BitCount;
                stats.GrenadeInHand = -p.BitCount;

                if (ts.GrenadeInHand.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GrenadeInHand.Count - 1), EntityCountBits);
                    foreach (var pair in ts.GrenadeInHand)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Two floats, AimMagnitudeCompressed and Angle, then the
                        // GrenadeInCanceArea flag.
                        p.PackFloat((float)c.AimMagnitudeCompressed);
                        p.PackFloat((float)c.Angle);
                        p.PackBool(c.GrenadeInCanceArea);
                    }
                }

                stats.GrenadeInHand += p.BitCount;
                stats.GrenadeMovement = -p.BitCount;

                if (ts.GrenadeMovement.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GrenadeMovement.Count - 1), EntityCountBits);
                    foreach (var pair in ts.GrenadeMovement)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Height, then the planar Velocity vector, then VerticalVelocity as a
                        // float.
                        p.PackFloat((float)c.Height);
                        p.PackVector2(c.Velocity);
                        p.PackFloat((float)c.VerticalVelocity);
                    }
                }

                stats.GrenadeMovement += p.BitCount;
                stats.GrenadeStats = -p.BitCount;

                if (ts.GrenadeStats.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GrenadeStats.Count - 1), EntityCountBits);
                    foreach (var pair in ts.GrenadeStats)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // These 12 grenade values also appear in CharacterStats in the same
                        // relative order, but without GrenadeCooldownTime; the two sections are
                        // packed independently.
                        p.PackFloat((float)c.GrenadeBarrierDamageReduction);
                        p.PackFloat((float)c.GrenadeBarrierLifetime);
                        p.PackBool(c.GrenadeBarrierMode);
                        p.PackBool(c.GrenadeContactExplosingMode);
                        p.PackBool(c.GrenadeExplosingDamageMode);
                        p.PackUInt32((uint)c.GrenadeExplosingMaxDamage, 32);
                        p.PackUInt32((uint)c.GrenadeExplosingMinDamage, 32);
                        p.PackFloat((float)c.GrenadeExplosingRadius);
                        p.PackFloat((float)c.GrenadeExplosingTime);
                        p.PackFloat((float)c.GrenadeHealLifetime);
                        p.PackBool(c.GrenadeHealMode);
                        p.PackUInt32((uint)c.GrenadeHealStrength, 32);
                    }
                }

                stats.GrenadeStats += p.BitCount;
                stats.Heal = -p.BitCount;

                if (ts.Heal.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Heal.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Heal)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Hp is packed signed, then Source and Target as Id or 0, giving 96 bits
                        // per entry besides the key.
                        p.PackSInt32((int)c.Hp, 32);if (c.Source != null) p.PackUInt32((uint)c.Source.Id, 32); else p.PackUInt32(0, 32); ;if (c.Target != null) p.PackUInt32((uint)c.Target.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.Heal += p.BitCount;
                stats.Healer = -p.BitCount;

                if (ts.Healer.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Healer.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Healer)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Two floats and a signed StartHealTick per entry.
                        p.PackFloat((float)c.HealRadius);
                        p.PackFloat((float)c.HealSpeed);
                        p.PackSInt32((int)c.StartHealTick, 32);
                    }
                }

                stats.Healer += p.BitCount;
                stats.HealingPool = -p.BitCount;

                if (ts.HealingPool.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.HealingPool.Count - 1), EntityCountBits);
                    foreach (var pair in ts.HealingPool)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Six values: a signed finish time, a float lifetime, unsigned
                        // HealingPerSecond, a float radius, the IsHealedOnce flag, and Owner last
                        // as its Id or 0.
                        p.PackSInt32((int)c.HealingFinishTime, 32);
                        p.PackFloat((float)c.HealingLifetime);
                        p.PackUInt32((uint)c.HealingPerSecond, 32);
                        p.PackFloat((float)c.HealingRadius);
                        p.PackBool(c.IsHealedOnce);if (c.Owner != null) p.PackUInt32((uint)c.Owner.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.HealingPool += p.BitCount;
                stats.Health = -p.BitCount;

                if (ts.Health.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Health.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Health)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // DisplayPercent, Hp and LastDamageTime are packed signed while Max is
                        // packed unsigned, so reading it back needs the matching signed or
                        // unsigned call for each.
                        p.PackSInt32((int)c.DisplayPercent, 32);
                        p.PackSInt32((int)c.Hp, 32);
                        p.PackSInt32((int)c.LastDamageTime, 32);
                        p.PackUInt32((uint)c.Max, 32);
                    }
                }

                stats.Health += p.BitCount;
                stats.HostilityGroup = -p.BitCount;

                if (ts.HostilityGroup.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.HostilityGroup.Count - 1), EntityCountBits);
                    foreach (var pair in ts.HostilityGroup)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // HostilityLayer is cast to uint and packed in 32 bits.
                        p.PackUInt32((uint)c.HostilityLayer, 32);
                    }
                }

                stats.HostilityGroup += p.BitCount;
                stats.Invincibility = -p.BitCount;

                if (ts.Invincibility.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Invincibility.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Invincibility)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // FadeTime is the only field and is packed signed.
                        p.PackSInt32((int)c.FadeTime, 32);
                    }
                }

                stats.Invincibility += p.BitCount;
                stats.Invisible = -p.BitCount;

                if (ts.Invisible.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Invisible.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Invisible)
                    {
                        // Invisible entries write only their key.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.Invisible += p.BitCount;
                stats.Kill = -p.BitCount;

                if (ts.Kill.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Kill.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Kill)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // The Grenade flag, then three references in the order Medium, Source,
                        // Target, each as Id or 0, then the signed Time and the unsigned
                        // WeaponInstanceId.
                        p.PackBool(c.Grenade);if (c.Medium != null) p.PackUInt32((uint)c.Medium.Id, 32); else p.PackUInt32(0, 32); ;if (c.Source != null) p.PackUInt32((uint)c.Source.Id, 32); else p.PackUInt32(0, 32); ;if (c.Target != null) p.PackUInt32((uint)c.Target.Id, 32); else p.PackUInt32(0, 32); ;
                        p.PackSInt32((int)c.Time, 32);
                        p.PackUInt32((uint)c.WeaponInstanceId, 32);
                    }
                }

                stats.Kill += p.BitCount;
                stats.LastDamageDirection = -p.BitCount;

                if (ts.LastDamageDirection.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.LastDamageDirection.Count - 1), EntityCountBits);
                    foreach (var pair in ts.LastDamageDirection)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // One vector per entry, encoded by PackVector2.
                        p.PackVector2(c.LastDamageDirectionVector);
                    }
                }

                stats.LastDamageDirection += p.BitCount;
                stats.MatchResult = -p.BitCount;

                if (ts.MatchResult.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MatchResult.Count - 1), EntityCountBits);
                    foreach (var pair in ts.MatchResult)
                    {
                        // MatchResult entries write only their key.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.MatchResult += p.BitCount;
                stats.Movement = -p.BitCount;

                if (ts.Movement.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Movement.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Movement)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Movement and MovementExact below have the same single-vector layout, but
                        // each is its own section with its own stat.
                        p.PackVector2(c.Velocity);
                    }
                }

                stats.Movement += p.BitCount;
                stats.MovementExact = -p.BitCount;

                if (ts.MovementExact.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MovementExact.Count - 1), EntityCountBits);
                    foreach (var pair in ts.MovementExact)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Same layout as Movement: the key, then Velocity through PackVector2.
                        p.PackVector2(c.Velocity);
                    }
                }

                stats.MovementExact += p.BitCount;
                stats.PhysicsDynamicBody = -p.BitCount;

                if (ts.PhysicsDynamicBody.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.PhysicsDynamicBody.Count - 1), EntityCountBits);
                    foreach (var pair in ts.PhysicsDynamicBody)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // CollisionLayer is cast to uint and packed in 32 bits.
                        p.PackUInt32((uint)c.CollisionLayer, 32);
                    }
                }

                stats.PhysicsDynamicBody += p.BitCount;
                stats.Pickuper = -p.BitCount;

                if (ts.Pickuper.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Pickuper.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Pickuper)
                    {
                        // Pickuper entries write only their key.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.Pickuper += p.BitCount;
                stats.RequestAvatarSpawn = -p.BitCount;

                if (ts.RequestAvatarSpawn.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.RequestAvatarSpawn.Count - 1), EntityCountBits);
                    foreach (var pair in ts.RequestAvatarSpawn)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Two signed times, RequestTime then Time.
                        p.PackSInt32((int)c.RequestTime, 32);
                        p.PackSInt32((int)c.Time, 32);
                    }
                }

                stats.RequestAvatarSpawn += p.BitCount;
                stats.RequestSpawnBarrel = -p.BitCount;

                if (ts.RequestSpawnBarrel.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.RequestSpawnBarrel.Count - 1), EntityCountBits);
                    foreach (var pair in ts.RequestSpawnBarrel)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // BarrelStatsId unsigned, then the signed Time.
                        p.PackUInt32((uint)c.BarrelStatsId, 32);
                        p.PackSInt32((int)c.Time, 32);
                    }
                }

                stats.RequestSpawnBarrel += p.BitCount;
                stats.Score = -p.BitCount;

                if (ts.Score.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Score.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Score)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Three unsigned counters, so each entry is 128 bits with the key.
                        // Example: 4 scored entities give stats.Score = 1 + EntityCountBits + 512.
                        p.PackUInt32((uint)c.Assists, 32);
                        p.PackUInt32((uint)c.Deaths, 32);
                        p.PackUInt32((uint)c.Kills, 32);
                    }
                }

                stats.Score += p.BitCount;
                stats.SelectedWeaponSlot = -p.BitCount;

                if (ts.SelectedWeaponSlot.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.SelectedWeaponSlot.Count - 1), EntityCountBits);
                    foreach (var pair in ts.SelectedWeaponSlot)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Current is cast to uint and packed in 32 bits.
                        p.PackUInt32((uint)c.Current, 32);
                    }
                }

                stats.SelectedWeaponSlot += p.BitCount;
                stats.Shield = -p.BitCount;

                if (ts.Shield.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Shield.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Shield)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Ap and DisplayPercent are packed signed and Max unsigned, the same
                        // signed and unsigned split as the Health record.
                        p.PackSInt32((int)c.Ap, 32);
                        p.PackSInt32((int)c.DisplayPercent, 32);
                        p.PackUInt32((uint)c.Max, 32);
                    }
                }

                stats.Shield += p.BitCount;
                stats.ShieldRegenerationEvent = -p.BitCount;

                if (ts.ShieldRegenerationEvent.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ShieldRegenerationEvent.Count - 1), EntityCountBits);
                    foreach (var pair in ts.ShieldRegenerationEvent)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // A single StartTime per entry, packed unsigned.
                        p.PackUInt32((uint)c.StartTime, 32);
                    }
                }

                stats.ShieldRegenerationEvent += p.BitCount;
                stats.Shot = -p.BitCount;

                if (ts.Shot.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Shot.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Shot)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // ShooterId is a plain integer packed directly, while Target is a
                        // reference that goes out as its Id or 0; both end up as 32-bit values.
                        p.PackBool(c.IsShooting);
                        p.PackUInt32((uint)c.ShooterId, 32);
                        p.PackUInt32((uint)c.ShotPlayerWorldTime, 32);
                        p.PackSInt32((int)c.ShotTime, 32);if (c.Target != null) p.PackUInt32((uint)c.Target.Id, 32); else p.PackUInt32(0, 32); ;
                    }
                }

                stats.Shot += p.BitCount;
                stats.StaticBurningEffect = -p.BitCount;

                if (ts.StaticBurningEffect.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.StaticBurningEffect.Count - 1), EntityCountBits);
                    foreach (var pair in ts.StaticBurningEffect)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // The signed BurningTick, then three plain integer ids, so each entry is
                        // 160 bits with the key.
                        p.PackSInt32((int)c.BurningTick, 32);
                        p.PackUInt32((uint)c.OwnerId, 32);
                        p.PackUInt32((uint)c.TargetId, 32);
                        p.PackUInt32((uint)c.WeaponId, 32);
                    }
                }

                stats.StaticBurningEffect += p.BitCount;
                stats.StaticSlowingEffect = -p.BitCount;

                if (ts.StaticSlowingEffect.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.StaticSlowingEffect.Count - 1), EntityCountBits);
                    foreach (var pair in ts.StaticSlowingEffect)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // TargetId unsigned, then Value as a float.
                        p.PackUInt32((uint)c.TargetId, 32);
                        p.PackFloat((float)c.Value);
                    }
                }

                stats.StaticSlowingEffect += p.BitCount;
                stats.ThrowingGrenade = -p.BitCount;

                if (ts.ThrowingGrenade.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ThrowingGrenade.Count - 1), EntityCountBits);
                    foreach (var pair in ts.ThrowingGrenade)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // AimMagnitude, the signed FinishTime, then ThrowAngle.
                        p.PackFloat((float)c.AimMagnitude);
                        p.PackSInt32((int)c.FinishTime, 32);
                        p.PackFloat((float)c.ThrowAngle);
                    }
                }

                stats.ThrowingGrenade += p.BitCount;
                stats.TimerBurningEffect = -p.BitCount;

                if (ts.TimerBurningEffect.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.TimerBurningEffect.Count - 1), EntityCountBits);
                    foreach (var pair in ts.TimerBurningEffect)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Six values alternating signed times and unsigned damage amounts:
                        // FinishTime, InitBurningDamage, NextTimeTick, PerTickDamage, StartTime,
                        // TotalDamage; 224 bits per entry with the key.
                        p.PackSInt32((int)c.FinishTime, 32);
                        p.PackUInt32((uint)c.InitBurningDamage, 32);
                        p.PackSInt32((int)c.NextTimeTick, 32);
                        p.PackUInt32((uint)c.PerTickDamage, 32);
                        p.PackSInt32((int)c.StartTime, 32);
                        p.PackUInt32((uint)c.TotalDamage, 32);
                    }
                }

                stats.TimerBurningEffect += p.BitCount;
                stats.TimerSlowingEffect = -p.BitCount;

                if (ts.TimerSlowingEffect.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.TimerSlowingEffect.Count - 1), EntityCountBits);
                    foreach (var pair in ts.TimerSlowingEffect)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // FinishTime before StartTime, both packed signed.
                        p.PackSInt32((int)c.FinishTime, 32);
                        p.PackSInt32((int)c.StartTime, 32);
                    }
                }

                stats.TimerSlowingEffect += p.BitCount;
                stats.Transform = -p.BitCount;

                if (ts.Transform.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Transform.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Transform)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Angle as a float, then Position through PackVector2; TransformExact
                        // below repeats this layout in its own section.
                        p.PackFloat((float)c.Angle);
                        p.PackVector2(c.Position);
                    }
                }

                stats.Transform += p.BitCount;
                stats.TransformExact = -p.BitCount;

                if (ts.TransformExact.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.TransformExact.Count - 1), EntityCountBits);
                    foreach (var pair in ts.TransformExact)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Same Angle then Position layout as Transform, kept as a separate section
                        // and stat.
                        p.PackFloat((float)c.Angle);
                        p.PackVector2(c.Position);
                    }
                }

                stats.TransformExact += p.BitCount;
                stats.Weapon = -p.BitCount;

                if (ts.Weapon.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Weapon.Count - 1), EntityCountBits);
                    foreach (var pair in ts.Weapon)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // ItemInstanceId unsigned, Owner as its Id or 0, then Slot cast to uint.
                        p.PackUInt32((uint)c.ItemInstanceId, 32);if (c.Owner != null) p.PackUInt32((uint)c.Owner.Id, 32); else p.PackUInt32(0, 32); ;
                        p.PackUInt32((uint)c.Slot, 32);
                    }
                }

                stats.Weapon += p.BitCount;
                stats.WeaponAmmo = -p.BitCount;

                if (ts.WeaponAmmo.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponAmmo.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponAmmo)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Three signed values, so a negative clip or reserve count would keep its
                        // sign in the stream.
                        p.PackSInt32((int)c.AmmoInClip, 32);
                        p.PackSInt32((int)c.AmmoInReserve, 32);
                        p.PackSInt32((int)c.LastShotTime, 32);
                    }
                }

                stats.WeaponAmmo += p.BitCount;
                stats.WeaponDamageChanging = -p.BitCount;

                if (ts.WeaponDamageChanging.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponDamageChanging.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponDamageChanging)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // Multiplier as a float, the signed Time, then Trend cast to uint.
                        p.PackFloat((float)c.Multiplier);
                        p.PackSInt32((int)c.Time, 32);
                        p.PackUInt32((uint)c.Trend, 32);
                    }
                }

                stats.WeaponDamageChanging += p.BitCount;
                stats.WeaponDamageCharge = -p.BitCount;

                if (ts.WeaponDamageCharge.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponDamageCharge.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponDamageCharge)
                    {
                        // WeaponDamageCharge entries write only their key.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.WeaponDamageCharge += p.BitCount;
                stats.WeaponHolstered = -p.BitCount;

                if (ts.WeaponHolstered.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponHolstered.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponHolstered)
                    {
                        // WeaponHolstered entries write only their key, like the other weapon
                        // state tables that carry no fields.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.WeaponHolstered += p.BitCount;
                stats.WeaponHolstering = -p.BitCount;

                if (ts.WeaponHolstering.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponHolstering.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponHolstering)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // One signed FinishTime per entry; Lowering, Reloading, Rising and
                        // Unholstering have the same shape.
                        p.PackSInt32((int)c.FinishTime, 32);
                    }
                }

                stats.WeaponHolstering += p.BitCount;
                stats.WeaponLowered = -p.BitCount;

                if (ts.WeaponLowered.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponLowered.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponLowered)
                    {
                        // WeaponLowered entries write only their key.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.WeaponLowered += p.BitCount;
                stats.WeaponLowering = -p.BitCount;

                if (ts.WeaponLowering.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponLowering.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponLowering)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // One signed FinishTime, the same layout as WeaponHolstering.
                        p.PackSInt32((int)c.FinishTime, 32);
                    }
                }

                stats.WeaponLowering += p.BitCount;
                stats.WeaponPowershot = -p.BitCount;

                if (ts.WeaponPowershot.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponPowershot.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponPowershot)
                    {
                        // WeaponPowershot entries write only their key.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.WeaponPowershot += p.BitCount;
                stats.WeaponReady = -p.BitCount;

                if (ts.WeaponReady.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponReady.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponReady)
                    {
                        // WeaponReady entries write only their key.
                        p.PackUInt32((uint)pair.Key, 32);
                        var c = pair.Value;


                    }
                }

                stats.WeaponReady += p.BitCount;
                stats.WeaponReloading = -p.BitCount;

                if (ts.WeaponReloading.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponReloading.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponReloading)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // One signed FinishTime per entry.
                        p.PackSInt32((int)c.FinishTime, 32);
                    }
                }

                stats.WeaponReloading += p.BitCount;
                stats.WeaponRising = -p.BitCount;

                if (ts.WeaponRising.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponRising.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponRising)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // One signed FinishTime per entry.
                        p.PackSInt32((int)c.FinishTime, 32);
                    }
                }

                stats.WeaponRising += p.BitCount;
                stats.WeaponShooting = -p.BitCount;

                if (ts.WeaponShooting.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponShooting.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponShooting)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // BurstBulletCounter is packed signed in 32 bits.
                        p.PackSInt32((int)c.BurstBulletCounter, 32);
                    }
                }

                stats.WeaponShooting += p.BitCount;
                stats.WeaponStats = -p.BitCount;

                if (ts.WeaponStats.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponStats.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponStats)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // The largest record in the stream: 45 values in a fixed order mixing
                        // floats, bools and signed and unsigned 32-bit integers. ClipSize and
                        // InitialAmmoReserve are packed signed while BurstSize, MaxAmmoReserve and
                        // ShotDamage are packed unsigned.
                        p.PackFloat((float)c.AimingAssistConeAngle);
                        p.PackBool(c.Aoe);
                        p.PackFloat((float)c.BurningEffectDuration);
                        p.PackBool(c.BurningEffectEnabled);
                        p.PackFloat((float)c.BurningEffectTick);
                        p.PackFloat((float)c.BurningEffectValue);
                        p.PackFloat((float)c.BurstDelay);
                        p.PackUInt32((uint)c.BurstSize, 32);
                        p.PackFloat((float)c.ChargeDecreasingTime);
                        p.PackBool(c.ChargeEnabled);
                        p.PackFloat((float)c.ChargeIncreasingTime);
                        p.PackFloat((float)c.ChargeMaxDmgModifier);
                        p.PackFloat((float)c.ChargeMinDmgModifier);
                        p.PackFloat((float)c.ChargeSustainTime);
                        p.PackSInt32((int)c.ClipSize, 32);
                        p.PackFloat((float)c.CloseCombatAssistAngle);
                        p.PackFloat((float)c.CloseCombatAssistDistance);
                        p.PackFloat((float)c.Distance0);
                        p.PackFloat((float)c.Distance0DmgModifier);
                        p.PackFloat((float)c.Distance1);
                        p.PackFloat((float)c.Distance1DmgModifier);
                        p.PackFloat((float)c.Distance2);
                        p.PackFloat((float)c.Distance2DmgModifier);
                        p.PackBool(c.DistanceInfluenceEnabled);
                        p.PackFloat((float)c.HideWeaponDuration);
                        p.PackSInt32((int)c.InitialAmmoReserve, 32);
                        p.PackUInt32((uint)c.MaxAmmoReserve, 32);
                        p.PackBool(c.Penetrating);
                        p.PackFloat((float)c.PowershotChargingTime);
                        p.PackBool(c.PowershotEnabled);
                        p.PackFloat((float)c.PowershotMaxDmgModifier);
                        p.PackFloat((float)c.PowershotMinDmgModifier);
                        p.PackFloat((float)c.PrecisionBonusConeAngle);
                        p.PackFloat((float)c.PrecisionBonusDmgModifier);
                        p.PackBool(c.PrecisionBonusEnabled);
                        p.PackFloat((float)c.ReloadTime);
                        p.PackFloat((float)c.ShootingConeAngle);
                        p.PackBool(c.ShootOnRelease);
                        p.PackUInt32((uint)c.ShotDamage, 32);
                        p.PackFloat((float)c.ShotDelay);
                        p.PackFloat((float)c.ShotDistance);
                        p.PackFloat((float)c.ShowWeaponDuration);
                        p.PackFloat((float)c.SlowEffectDuration);
                        p.PackBool(c.SlowEffectEnabled);
                        p.PackFloat((float)c.SlowEffectValue);
                    }
                }

                stats.WeaponStats += p.BitCount;
                stats.WeaponUnholstering = -p.BitCount;

                if (ts.WeaponUnholstering.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponUnholstering.Count - 1), EntityCountBits);
                    foreach (var pair in ts.WeaponUnholstering)
                    {
                        p.PackUInt32((uint)pair.Key, 32);

                        var c = pair.Value;

                        // The last section: one signed FinishTime per entry.
                        p.PackSInt32((int)c.FinishTime, 32);
                    }
                }

                // Closing the final measurement; the section stats together cover every bit
                // written after NextId, so their sum plus whatever NextId's write added equals how
                // far BitCount moved during the call.
                stats.WeaponUnholstering += p.BitCount;
            }
        }
    }
}
