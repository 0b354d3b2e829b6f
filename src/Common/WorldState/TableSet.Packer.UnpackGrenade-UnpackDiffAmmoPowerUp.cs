/*
 * Reads entity component values out of a BitUnpacker and rebuilds component tables from a diff
 * against an earlier TableSet. The components cover grenades, healing, health, movement,
 * transforms, weapons and status effects. Each per-component Unpack method reads a fixed sequence
 * of fields and sets the fields that are not on the wire to fixed values. Entity references are
 * read as _entityBits-wide numbers, where zero means null and n means ts._entityIds[n - 1]. The
 * UnpackDiff methods take a baseline ts1 and a target ts2. Each either copies a table unchanged or
 * merges deletions, updates and additions by key, calling the matching Unpack method for every new
 * or changed entry. They share the _addIds, _delIndices and _updIndices lists, so two diff reads
 * on one Packer cannot overlap.
 */
using System.Collections.Generic;
using Aftermath.Common.Packer;
using Aftermath.Common.Physics;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState.Weapons;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {

            void UnpackGrenade(TableSet ts, Grenade c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Zero encodes a missing owner; any other value n is one past a slot in
                // ts._entityIds, e.g. raw 3 selects ts._entityIds[2], whose id is then resolved
                // through ts's indexer.
                var index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Owner = null;
                else
                {
                    c.Owner = ts[ts._entityIds[index - 1]];

                }
            }

            /// <summary>
            /// EndTime is read from 16 bits, so only 0 to 65535 can be read back.
            /// </summary>
            void UnpackGrenadeCooldown(TableSet ts, GrenadeCooldown c, BitUnpacker p, StringIntMap stringIntMap)
            {
                c.EndTime = (int)p.UnpackUInt32(16);
            }

            void UnpackGrenadeExplosingTimer(TableSet ts, GrenadeExplosingTimer c, BitUnpacker p, StringIntMap stringIntMap)
            {
                c.StartTime = (int)p.UnpackUInt32(16);
            }

            void UnpackGrenadeInHand(TableSet ts, GrenadeInHand c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Nothing is read from p for GrenadeInHand; all three fields are set to fixed
                // values, so the component never keeps what it held before this call.
                c.AimMagnitudeCompressed = 0f;
                c.Angle = 0f;
                c.GrenadeInCanceArea = false;
            }

            void UnpackGrenadeMovement(TableSet ts, GrenadeMovement c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Only Height travels on the wire; both velocity fields are zeroed, so motion is
                // not reconstructed from the stream.
                c.Height = p.UnpackFloat();
                c.Velocity = new Vector2(0f, 0f);
                c.VerticalVelocity = 0f;
            }

            /// <summary>
            /// Fields are read in exactly this order; BitUnpacker reads sequentially, so reordering
            /// or skipping one would shift every following field and every later component in the
            /// stream.
            /// </summary>
            void UnpackGrenadeStats(TableSet ts, GrenadeStats c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Damage reduction is sent as an integer count of thousandths, e.g. raw 250
                // decodes to 0.25.
                c.GrenadeBarrierDamageReduction = 0.001f * (float)p.UnpackUInt32(EntityCountBits);
                c.GrenadeBarrierLifetime = p.UnpackFloat();
                c.GrenadeBarrierMode = p.UnpackBool();
                c.GrenadeContactExplosingMode = p.UnpackBool();
                c.GrenadeExplosingDamageMode = p.UnpackBool();
                c.GrenadeExplosingMaxDamage = p.UnpackUInt32(32);
                c.GrenadeExplosingMinDamage = p.UnpackUInt32(32);
                // Radius uses fixed point: -50 plus hundredths from 14 bits, so raw 0 to 16383
                // maps to -50 to 113.83, and raw 5000 decodes to 0.
                c.GrenadeExplosingRadius = -50f + 0.01f * (float)p.UnpackUInt32(14);
                c.GrenadeExplosingTime = p.UnpackFloat();
                c.GrenadeHealLifetime = p.UnpackFloat();
                c.GrenadeHealMode = p.UnpackBool();
                c.GrenadeHealStrength = p.UnpackUInt32(32);
            }

            void UnpackHeal(TableSet ts, Heal c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Hp and Source are not transmitted and are reset; only the Target reference is
                // read.
                c.Hp = 0;
                c.Source = null;

                var index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Target = null;
                else
                {
                    c.Target = ts[ts._entityIds[index - 1]];

                }
            }

            void UnpackHealer(TableSet ts, Healer c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // HealRadius is a full float, HealSpeed is zeroed, and StartHealTick comes from 16
                // bits.
                c.HealRadius = p.UnpackFloat();
                c.HealSpeed = 0f;
                c.StartHealTick = (int)p.UnpackUInt32(16);
            }

            void UnpackHealingPool(TableSet ts, HealingPool c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Fields are read in this order: finish time (16 bits), lifetime (float),
                // per-second amount (32 bits), radius (fixed point), then the owner reference.
                c.HealingFinishTime = (int)p.UnpackUInt32(16);
                c.HealingLifetime = p.UnpackFloat();
                c.HealingPerSecond = p.UnpackUInt32(32);
                // Same fixed-point scheme as the grenade radius: raw 5000 gives 0, raw 10000 gives
                // 50.
                c.HealingRadius = -50f + 0.01f * (float)p.UnpackUInt32(14);
                // IsHealedOnce is not on the wire and is always reset to false here.
                c.IsHealedOnce = false;

                var index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Owner = null;
                else
                {
                    c.Owner = ts[ts._entityIds[index - 1]];

                }
            }

            void UnpackHealth(TableSet ts, Health c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Only the 7-bit DisplayPercent (0 to 127) is read; Hp, Max and LastDamageTime are
                // zeroed, so after unpacking only the percentage reflects the sender.
                c.DisplayPercent = (int)p.UnpackUInt32(7);
                c.Hp = 0;
                c.LastDamageTime = 0;
                c.Max = 0;
            }

            void UnpackHostilityGroup(TableSet ts, HostilityGroup c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Two bits allow only the enum values 0 to 3.
                c.HostilityLayer = (HostilityLayer)p.UnpackUInt32(2);
            }

            void UnpackInvincibility(TableSet ts, Invincibility c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // No bits are read; FadeTime is simply reset.
                c.FadeTime = 0;
            }

            void UnpackKill(TableSet ts, Kill c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The Grenade flag is followed by three references in the fixed order Medium,
                // Source, Target, each using the zero-means-null encoding.
                c.Grenade = p.UnpackBool();
                var index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Medium = null;
                else
                {
                    c.Medium = ts[ts._entityIds[index - 1]];

                }

                index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Source = null;
                else
                {
                    c.Source = ts[ts._entityIds[index - 1]];

                }

                index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Target = null;
                else
                {
                    c.Target = ts[ts._entityIds[index - 1]];

                }
                // Time is not sent and is zeroed; WeaponInstanceId is a raw 32-bit value, not an
                // entity-table reference.
                c.Time = 0;
                c.WeaponInstanceId = p.UnpackUInt32(32);
            }

            void UnpackLastDamageDirection(TableSet ts, LastDamageDirection c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Each axis is -50 plus thousandths from 17 bits: raw 0 to 131071 covers -50 to
                // 81.071, and raw 50000 decodes to 0.
                var x = -50f + 0.001f * (float)p.UnpackUInt32(17);
                var y = -50f + 0.001f * (float)p.UnpackUInt32(17);

                c.LastDamageDirectionVector = new Vector2(x, y);
            }

            void UnpackMovement(TableSet ts, Movement c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Each axis is -15 plus half-steps from 6 bits, so raw 0 to 63 gives -15 to 16.5
                // in steps of 0.5; raw 30 decodes to 0.
                var x = -15f + 0.5f * (float)p.UnpackUInt32(6);
                var y = -15f + 0.5f * (float)p.UnpackUInt32(6);

                c.Velocity = new Vector2(x, y);
            }

            void UnpackMovementExact(TableSet ts, MovementExact c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Unlike Movement, this velocity is read at full precision through UnpackVector2.
                c.Velocity = p.UnpackVector2();
            }

            void UnpackPhysicsDynamicBody(TableSet ts, PhysicsDynamicBody c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Two bits restrict CollisionLayer to enum values 0 to 3.
                c.CollisionLayer = (CollisionLayer)p.UnpackUInt32(2);
            }

            void UnpackRequestAvatarSpawn(TableSet ts, RequestAvatarSpawn c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Both times are 16-bit, read RequestTime first, then Time.
                c.RequestTime = (int)p.UnpackUInt32(16);
                c.Time = (int)p.UnpackUInt32(16);
            }

            void UnpackRequestSpawnBarrel(TableSet ts, RequestSpawnBarrel c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // BarrelStatsId is read from 14 bits (0 to 16383), followed by a 16-bit time.
                c.BarrelStatsId = p.UnpackUInt32(14);
                c.Time = (int)p.UnpackUInt32(16);
            }

            void UnpackScore(TableSet ts, Score c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // All three counters share the EntityCountBits width and are read as assists,
                // deaths, kills.
                c.Assists = p.UnpackUInt32(EntityCountBits);
                c.Deaths = p.UnpackUInt32(EntityCountBits);
                c.Kills = p.UnpackUInt32(EntityCountBits);
            }

            void UnpackSelectedWeaponSlot(TableSet ts, SelectedWeaponSlot c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Two bits restrict the slot to enum values 0 to 3.
                c.Current = (WeaponSlot)p.UnpackUInt32(2);
            }

            void UnpackShield(TableSet ts, Shield c, BitUnpacker p, StringIntMap stringIntMap)
            {
                c.Ap = 0;
                // As with Health, only the 7-bit DisplayPercent is read; Ap and Max are zeroed.
                c.DisplayPercent = (int)p.UnpackUInt32(7);
                c.Max = 0;
            }

            void UnpackShieldRegenerationEvent(TableSet ts, ShieldRegenerationEvent c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // StartTime is read from 16 bits.
                c.StartTime = p.UnpackUInt32(16);
            }

            void UnpackShot(TableSet ts, Shot c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Read order is flag, 32-bit ShooterId, 16-bit ShotTime, then the Target
                // reference; ShotPlayerWorldTime is not on the wire and is zeroed.
                c.IsShooting = p.UnpackBool();
                c.ShooterId = p.UnpackUInt32(32);
                c.ShotPlayerWorldTime = 0;
                c.ShotTime = (int)p.UnpackUInt32(16);
                var index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Target = null;
                else
                {
                    c.Target = ts[ts._entityIds[index - 1]];

                }
            }

            void UnpackStaticBurningEffect(TableSet ts, StaticBurningEffect c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // TargetId and WeaponId are raw 32-bit numbers, not references resolved through
                // _entityIds; BurningTick and OwnerId are zeroed.
                c.BurningTick = 0;
                c.OwnerId = 0;
                c.TargetId = p.UnpackUInt32(32);
                c.WeaponId = p.UnpackUInt32(32);
            }

            void UnpackStaticSlowingEffect(TableSet ts, StaticSlowingEffect c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // TargetId is a raw 32-bit value and Value a full float.
                c.TargetId = p.UnpackUInt32(32);
                c.Value = p.UnpackFloat();
            }

            void UnpackThrowingGrenade(TableSet ts, ThrowingGrenade c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Nothing is read; all three fields are reset to fixed values.
                c.AimMagnitude = 0f;
                c.FinishTime = 0;
                c.ThrowAngle = 0f;
            }

            void UnpackTimerBurningEffect(TableSet ts, TimerBurningEffect c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Times here are signed 32-bit reads, unlike the 16-bit unsigned times elsewhere,
                // so negative values survive; the damage fields are zeroed.
                c.FinishTime = p.UnpackSInt32(32);
                c.InitBurningDamage = 0;
                c.NextTimeTick = 0;
                c.PerTickDamage = 0;
                c.StartTime = p.UnpackSInt32(32);
                c.TotalDamage = 0;
            }

            void UnpackTimerSlowingEffect(TableSet ts, TimerSlowingEffect c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // FinishTime is read before StartTime, matching the burning effect's order.
                c.FinishTime = p.UnpackSInt32(32);
                c.StartTime = p.UnpackSInt32(32);
            }

            void UnpackTransform(TableSet ts, Transform c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Angle is -3.1415927 plus hundredths read at EntityCountBits width, e.g. raw 314
                // gives about -0.0016.
                c.Angle = -3.1415927f + 0.01f * (float)p.UnpackUInt32(EntityCountBits);
                // Position axes use the 14-bit fixed point from -50 in hundredths, so raw 7500
                // decodes to 25.
                var x = -50f + 0.01f * (float)p.UnpackUInt32(14);
                var y = -50f + 0.01f * (float)p.UnpackUInt32(14);

                c.Position = new Vector2(x, y);
            }

            void UnpackTransformExact(TableSet ts, TransformExact c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Full-precision counterpart of Transform: a float angle and an unquantized
                // vector.
                c.Angle = p.UnpackFloat();
                c.Position = p.UnpackVector2();
            }

            void UnpackWeapon(TableSet ts, Weapon c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Read order is 14-bit ItemInstanceId, the Owner reference, then a 2-bit Slot.
                c.ItemInstanceId = p.UnpackUInt32(14);
                var index = (int)p.UnpackUInt32(_entityBits);

                if (index == 0)
                    c.Owner = null;
                else
                {
                    c.Owner = ts[ts._entityIds[index - 1]];

                }
                c.Slot = (WeaponSlot)p.UnpackUInt32(2);
            }

            void UnpackWeaponAmmo(TableSet ts, WeaponAmmo c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Ammo counts are sent offset by one so that -1 travels as raw 0; raw 31 decodes
                // to 30.
                c.AmmoInClip = -1 + (int)p.UnpackUInt32(EntityCountBits);
                c.AmmoInReserve = -1 + (int)p.UnpackUInt32(EntityCountBits);
                c.LastShotTime = (int)p.UnpackUInt32(16);
            }

            void UnpackWeaponDamageChanging(TableSet ts, WeaponDamageChanging c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Multiplier is a float, Time 16 bits, and Trend a 2-bit enum value.
                c.Multiplier = p.UnpackFloat();
                c.Time = (int)p.UnpackUInt32(16);
                c.Trend = (WeaponDamageChangeTrend)p.UnpackUInt32(2);
            }

            void UnpackWeaponHolstering(TableSet ts, WeaponHolstering c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Holstering, lowering, reloading, rising and unholstering each carry only a
                // 16-bit FinishTime.
                c.FinishTime = (int)p.UnpackUInt32(16);
            }

            void UnpackWeaponLowering(TableSet ts, WeaponLowering c, BitUnpacker p, StringIntMap stringIntMap)
            {
                c.FinishTime = (int)p.UnpackUInt32(16);
            }

            void UnpackWeaponReloading(TableSet ts, WeaponReloading c, BitUnpacker p, StringIntMap stringIntMap)
            {
                c.FinishTime = (int)p.UnpackUInt32(16);
            }

            void UnpackWeaponRising(TableSet ts, WeaponRising c, BitUnpacker p, StringIntMap stringIntMap)
            {
                c.FinishTime = (int)p.UnpackUInt32(16);
            }

            void UnpackWeaponShooting(TableSet ts, WeaponShooting c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The burst counter shares the EntityCountBits width.
                c.BurstBulletCounter = (int)p.UnpackUInt32(EntityCountBits);
            }

            void UnpackWeaponStats(TableSet ts, WeaponStats c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // No WeaponStats field is read from p; every stat is set to zero or false, so
                // after unpacking this component holds none of the sender's values.
                c.AimingAssistConeAngle = 0f;
                c.Aoe = false;
                c.BurningEffectDuration = 0f;
                c.BurningEffectEnabled = false;
                c.BurningEffectTick = 0f;
                c.BurningEffectValue = 0f;
                c.BurstDelay = 0f;
                c.BurstSize = 0;
                c.ChargeDecreasingTime = 0f;
                c.ChargeEnabled = false;
                c.ChargeIncreasingTime = 0f;
                c.ChargeMaxDmgModifier = 0f;
                c.ChargeMinDmgModifier = 0f;
                c.ChargeSustainTime = 0f;
                c.ClipSize = 0;
                c.CloseCombatAssistAngle = 0f;
                c.CloseCombatAssistDistance = 0f;
                c.Distance0 = 0f;
                c.Distance0DmgModifier = 0f;
                c.Distance1 = 0f;
                c.Distance1DmgModifier = 0f;
                c.Distance2 = 0f;
                c.Distance2DmgModifier = 0f;
                c.DistanceInfluenceEnabled = false;
                c.HideWeaponDuration = 0f;
                c.InitialAmmoReserve = 0;
                c.MaxAmmoReserve = 0;
                c.Penetrating = false;
                c.PowershotChargingTime = 0f;
                c.PowershotEnabled = false;
                c.PowershotMaxDmgModifier = 0f;
                c.PowershotMinDmgModifier = 0f;
                c.PrecisionBonusConeAngle = 0f;
                c.PrecisionBonusDmgModifier = 0f;
                c.PrecisionBonusEnabled = false;
                c.ReloadTime = 0f;
                c.ShootingConeAngle = 0f;
                c.ShootOnRelease = false;
                c.ShotDamage = 0;
                c.ShotDelay = 0f;
                c.ShotDistance = 0f;
                c.ShowWeaponDuration = 0f;
                c.SlowEffectDuration = 0f;
                c.SlowEffectEnabled = false;
                c.SlowEffectValue = 0f;
            }

            void UnpackWeaponUnholstering(TableSet ts, WeaponUnholstering c, BitUnpacker p, StringIntMap stringIntMap)
            {
                c.FinishTime = (int)p.UnpackUInt32(16);
            }

            void UnpackDiffActiveCharacterModifier(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // A leading zero bit means the table equals the baseline, so ts1's whole
                // ActiveCharacterModifier table is copied into ts2 and nothing more is read.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyActiveCharacterModifier(ts1);
                    return;
                }

                // These scratch lists are fields shared by every UnpackDiff method, so they are
                // emptied first; leftover entries from another table would otherwise be merged in.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var countA = 0;
                var countB = 0;

                // The second bit says whether add and delete counts follow; when it is zero, the
                // diff only updates existing entries and both counts stay 0.
                if (p.UnpackByte(1) != 0)
                {
                    countA = (int)p.UnpackUInt32(_entityBits);
                    countB = (int)p.UnpackUInt32(_entityBits);
                }

                var countC = (int)p.UnpackUInt32(_entityBits);
                // Result size is baseline size plus additions minus deletions, e.g. 5 entries with
                // 2 deleted and 1 added gives 4.
                var count = ts1.ActiveCharacterModifier.Count + countB - countA;

                // An empty result clears ts2's table and returns before any index lists or
                // payloads are read.
                if (count == 0)
                {
                    ts2.ActiveCharacterModifier.Clear();
                    return;
                }

                // Deletions are positions in ts1's enumeration order, not entity ids; the merge
                // below matches them against i2 in ascending order.
                for (var i = 0; i < countA; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (var i = 0; i < countB; ++i)
                {
                    // Additions arrive as positions in ts2._entityIds, read without the
                    // zero-means-null offset, and are turned into ids; the merge expects them
                    // ascending.
                    var id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);

                }
                // Updates are positions in ts1's enumeration order, consumed in ascending order
                // like deletions.
                for (var i = 0; i < countC; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }

                // The table is sized to the final count first; the loop then fills slots 0 to
                // count - 1 in order through ci.
                ts2.ActiveCharacterModifier.DestructiveResize(count);

                // idIndex, delIndex and updIndex walk the three lists, i2 is the position within
                // ts1, and ci is the next slot to fill in ts2.
                var idIndex = 0;
                var delIndex = 0;
                var updIndex = 0;
                var i2 = 0;
                var ci = 0;

                // Example: baseline keys 3, 7, 9, deletion [1], update [2], additions 5 and 12.
                // Key 3 copies to slot 0; addition 5 fills slot 1 and 7 is dropped; 9 refills slot
                // 2 from the stream; 12 goes to slot 3, giving count 4.
                foreach (var pair in ts1.ActiveCharacterModifier)
                {
                    // Additions whose id sorts before the current baseline key are written first,
                    // keeping ts2 in ascending key order; this relies on ts1 enumerating keys
                    // ascending.
                    while (idIndex < countB && _addIds[idIndex] < pair.Key) // Add
                    {
                        var c2 = ts2.ActiveCharacterModifier.SetAtIndex(ci++, _addIds[idIndex++]);
                        // Payloads are read in the order slots are written, so the stream must
                        // hold added and updated entries interleaved by key.
                        UnpackActiveCharacterModifier(ts2, c2, p, stringIntMap);
                    }

                    // A deleted position gets no slot in ts2; only i2 moves on.
                    if (delIndex < countA && _delIndices[delIndex] == i2) // Diff del
                    {
                        ++delIndex;
                        ++i2;
                        continue;
                    }
                    if (updIndex < countC && _updIndices[updIndex] == i2) // Diff upd
                    {
                        // An updated entry keeps its key but takes its fields from the stream
                        // instead of from ts1.
                        var c2 = ts2.ActiveCharacterModifier.SetAtIndex(ci++, pair.Key);
                        UnpackActiveCharacterModifier(ts2, c2, p, stringIntMap);
                        ++updIndex;
                        ++i2;
                        continue;
                    }

                    // Entries neither deleted nor updated get the baseline value copied in.
                    var c3 = ts2.ActiveCharacterModifier.SetAtIndex(ci++, pair.Key);
                    ts2.CopyActiveCharacterModifier(c3, pair.Value);
                    ++i2;
                }
                // Additions with ids above every baseline key land here; when ts1 is empty, every
                // addition does.
                while (idIndex < countB) // Add
                {
                    var c2 = ts2.ActiveCharacterModifier.SetAtIndex(ci++, _addIds[idIndex++]);
                    UnpackActiveCharacterModifier(ts2, c2, p, stringIntMap);
                }
            }

            /// <summary>
            /// Same wire layout and merge as UnpackDiffActiveCharacterModifier, applied to
            /// ActiveWeaponModifier, with UnpackActiveWeaponModifier reading each added or updated
            /// entry.
            /// </summary>
            void UnpackDiffActiveWeaponModifier(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyActiveWeaponModifier(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var countA = 0;
                var countB = 0;

                if (p.UnpackByte(1) != 0)
                {
                    countA = (int)p.UnpackUInt32(_entityBits);
                    countB = (int)p.UnpackUInt32(_entityBits);
                }

                var countC = (int)p.UnpackUInt32(_entityBits);
                // Baseline size plus additions minus deletions; zero clears ts2's table before any
                // lists are read.
                var count = ts1.ActiveWeaponModifier.Count + countB - countA;

                if (count == 0)
                {
                    ts2.ActiveWeaponModifier.Clear();
                    return;
                }

                for (var i = 0; i < countA; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (var i = 0; i < countB; ++i)
                {
                    var id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);

                }
                for (var i = 0; i < countC; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }

                ts2.ActiveWeaponModifier.DestructiveResize(count);

                var idIndex = 0;
                var delIndex = 0;
                var updIndex = 0;
                var i2 = 0;
                var ci = 0;

                foreach (var pair in ts1.ActiveWeaponModifier)
                {
                    // Additions with smaller ids are placed before the current baseline key,
                    // keeping ascending order.
                    while (idIndex < countB && _addIds[idIndex] < pair.Key) // Add
                    {
                        var c2 = ts2.ActiveWeaponModifier.SetAtIndex(ci++, _addIds[idIndex++]);
                        UnpackActiveWeaponModifier(ts2, c2, p, stringIntMap);
                    }

                    if (delIndex < countA && _delIndices[delIndex] == i2) // Diff del
                    {
                        ++delIndex;
                        ++i2;
                        continue;
                    }
                    if (updIndex < countC && _updIndices[updIndex] == i2) // Diff upd
                    {
                        var c2 = ts2.ActiveWeaponModifier.SetAtIndex(ci++, pair.Key);
                        UnpackActiveWeaponModifier(ts2, c2, p, stringIntMap);
                        ++updIndex;
                        ++i2;
                        continue;
                    }

                    var c3 = ts2.ActiveWeaponModifier.SetAtIndex(ci++, pair.Key);
                    ts2.CopyActiveWeaponModifier(c3, pair.Value);
                    ++i2;
                }
                // Remaining additions sort after every baseline key.
                while (idIndex < countB) // Add
                {
                    var c2 = ts2.ActiveWeaponModifier.SetAtIndex(ci++, _addIds[idIndex++]);
                    UnpackActiveWeaponModifier(ts2, c2, p, stringIntMap);
                }
            }

            /// <summary>
            /// Same wire layout as the other diff readers, but no component fields are read for
            /// Aimable: added and updated slots only receive their key, and only unchanged entries
            /// copy a value from ts1.
            /// </summary>
            void UnpackDiffAimable(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyAimable(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var countA = 0;
                var countB = 0;

                if (p.UnpackByte(1) != 0)
                {
                    countA = (int)p.UnpackUInt32(_entityBits);
                    countB = (int)p.UnpackUInt32(_entityBits);
                }

                var countC = (int)p.UnpackUInt32(_entityBits);
                var count = ts1.Aimable.Count + countB - countA;

                if (count == 0)
                {
                    ts2.Aimable.Clear();
                    return;
                }

                for (var i = 0; i < countA; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (var i = 0; i < countB; ++i)
                {
                    var id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);

                }
                for (var i = 0; i < countC; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }

                ts2.Aimable.DestructiveResize(count);

                var idIndex = 0;
                var delIndex = 0;
                var updIndex = 0;
                var i2 = 0;
                var ci = 0;

                foreach (var pair in ts1.Aimable)
                {
                    while (idIndex < countB && _addIds[idIndex] < pair.Key) // Add
                    {
                        // SetAtIndex places the key; no bits follow for this entry in the stream.
                        var c2 = ts2.Aimable.SetAtIndex(ci++, _addIds[idIndex++]);
                    }

                    if (delIndex < countA && _delIndices[delIndex] == i2) // Diff del
                    {
                        ++delIndex;
                        ++i2;
                        continue;
                    }
                    if (updIndex < countC && _updIndices[updIndex] == i2) // Diff upd
                    {
                        // The update still consumes its position so later positions stay aligned
                        // with i2, yet reads nothing from p.
                        var c2 = ts2.Aimable.SetAtIndex(ci++, pair.Key);
                        ++updIndex;
                        ++i2;
                        continue;
                    }

                    var c3 = ts2.Aimable.SetAtIndex(ci++, pair.Key);
                    ts2.CopyAimable(c3, pair.Value);
                    ++i2;
                }
                // Trailing additions also take only their key.
                while (idIndex < countB) // Add
                {
                    var c2 = ts2.Aimable.SetAtIndex(ci++, _addIds[idIndex++]);
                }
            }

            /// <summary>
            /// Same layout and merge as the other diff readers, applied to Aiming, with
            /// UnpackAiming reading each added or updated entry.
            /// </summary>
            void UnpackDiffAiming(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyAiming(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var countA = 0;
                var countB = 0;

                if (p.UnpackByte(1) != 0)
                {
                    countA = (int)p.UnpackUInt32(_entityBits);
                    countB = (int)p.UnpackUInt32(_entityBits);
                }

                var countC = (int)p.UnpackUInt32(_entityBits);
                // Baseline size plus additions minus deletions.
                var count = ts1.Aiming.Count + countB - countA;

                if (count == 0)
                {
                    ts2.Aiming.Clear();
                    return;
                }

                for (var i = 0; i < countA; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (var i = 0; i < countB; ++i)
                {
                    var id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);

                }
                for (var i = 0; i < countC; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }

                ts2.Aiming.DestructiveResize(count);

                var idIndex = 0;
                var delIndex = 0;
                var updIndex = 0;
                var i2 = 0;
                var ci = 0;

                foreach (var pair in ts1.Aiming)
                {
                    // Additions with smaller ids are written first; their payloads come from p at
                    // this point.
                    while (idIndex < countB && _addIds[idIndex] < pair.Key) // Add
                    {
                        var c2 = ts2.Aiming.SetAtIndex(ci++, _addIds[idIndex++]);
                        UnpackAiming(ts2, c2, p, stringIntMap);
                    }

                    if (delIndex < countA && _delIndices[delIndex] == i2) // Diff del
                    {
                        ++delIndex;
                        ++i2;
                        continue;
                    }
                    if (updIndex < countC && _updIndices[updIndex] == i2) // Diff upd
                    {
                        var c2 = ts2.Aiming.SetAtIndex(ci++, pair.Key);
                        UnpackAiming(ts2, c2, p, stringIntMap);
                        ++updIndex;
                        ++i2;
                        continue;
                    }

                    var c3 = ts2.Aiming.SetAtIndex(ci++, pair.Key);
                    ts2.CopyAiming(c3, pair.Value);
                    ++i2;
                }
                // Remaining additions sort after every baseline key.
                while (idIndex < countB) // Add
                {
                    var c2 = ts2.Aiming.SetAtIndex(ci++, _addIds[idIndex++]);
                    UnpackAiming(ts2, c2, p, stringIntMap);
                }
            }

            /// <summary>
            /// Same layout and merge as the other diff readers, applied to AmmoPowerUp, with
            /// UnpackAmmoPowerUp reading each added or updated entry.
            /// </summary>
            void UnpackDiffAmmoPowerUp(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyAmmoPowerUp(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var countA = 0;
                var countB = 0;

                if (p.UnpackByte(1) != 0)
                {
                    countA = (int)p.UnpackUInt32(_entityBits);
                    countB = (int)p.UnpackUInt32(_entityBits);
                }

                var countC = (int)p.UnpackUInt32(_entityBits);
                // Baseline size plus additions minus deletions; zero clears the table before any
                // lists are read.
                var count = ts1.AmmoPowerUp.Count + countB - countA;

                if (count == 0)
                {
                    ts2.AmmoPowerUp.Clear();
                    return;
                }

                for (var i = 0; i < countA; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (var i = 0; i < countB; ++i)
                {
                    var id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);

                }
                for (var i = 0; i < countC; ++i)
                {
                    var index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }

                ts2.AmmoPowerUp.DestructiveResize(count);

                var idIndex = 0;
                var delIndex = 0;
                var updIndex = 0;
                var i2 = 0;
                var ci = 0;

                foreach (var pair in ts1.AmmoPowerUp)
                {
                    // Additions with ids below the current baseline key are placed first, reading
                    // their payloads from p.
                    while (idIndex < countB && _addIds[idIndex] < pair.Key) //Add
                    {
                        var c2 = ts2.AmmoPowerUp.SetAtIndex(ci++, _addIds[idIndex++]);
                        UnpackAmmoPowerUp(ts2, c2, p, stringIntMap);
                    }

                    if (delIndex < countA && _delIndices[delIndex] == i2) // Diff del
                    {
                        ++delIndex;
                        ++i2;
                        continue;
                    }
                    if (updIndex < countC && _updIndices[updIndex] == i2) // Diff upd
                    {
                        // The updated entry keeps its key and reads fresh fields from the stream.
                        var c2 = ts2.AmmoPowerUp.SetAtIndex(ci++, pair.Key);
                        UnpackAmmoPowerUp(ts2, c2, p, stringIntMap);
                        ++updIndex;
                        ++i2;
                        continue;
                    }

                    var c3 = ts2.AmmoPowerUp.SetAtIndex(ci++, pair.Key);
                    ts2.CopyAmmoPowerUp(c3, pair.Value);
                    ++i2;
                }
                // Remaining additions sort after every baseline key and are read last.
                while (idIndex < countB) // Add
                {
                    var c2 = ts2.AmmoPowerUp.SetAtIndex(ci++, _addIds[idIndex++]);
                    UnpackAmmoPowerUp(ts2, c2, p, stringIntMap);
                }
            }
        }
    }
}
