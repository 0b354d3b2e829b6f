/*
 * Writes and reads a bit-packed difference between two TableSet snapshots. PackDiff first writes a
 * header: the next id, the entity-id width, and the entity ids removed and added between ts1 and
 * ts2. It then writes one section per table in a fixed order, timing each section's size into
 * Stats. UnpackDiff reads the same header and rebuilds ts2's sorted id array from ts1 plus those
 * changes, then reads the sections in the same order. The per-record Pack methods write a record's
 * fields in a fixed order and width: strings become StringIntMap indices and entity references
 * become 1-based positions. The shared _entityBits field must be set by PackDiff or UnpackDiff
 * before any entity reference is written or read.
 */
using System;
using WorldState = Aftermath.Common.WorldState;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Fields go out in a fixed order with fixed widths, and the reader must consume them
            /// exactly the same way, or every later bit in the stream is misread. The power-up type
            /// gets only 2 bits, so that field has room for values 0 to 3.
            /// </summary>
            private void PackAmmoPowerUpStats(TableSet ts, AmmoPowerUpStats c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackFloat(c.AmmoCountPercent);
                p.PackUInt32((uint)c.AmmoPowerUpType, 2);
                p.PackVector2(c.Center);
                p.PackFloat(c.ColliderRadius);
                p.PackFloat(c.RespawnTime);
                p.PackFloat(c.StartSpawnTime);
            }

            private void PackBeaconStats(TableSet ts, BeaconStats c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // CaptureTime uses the full 32 bits, unlike the narrow enum fields elsewhere in
                // this file.
                p.PackUInt32(c.CaptureTime, 32);
                p.PackVector2(c.Center);
                // A string is not written as text: it is written as its integer from stringIntMap,
                // using stringIntMap.UsedBits bits, so the reading side needs a map with the same
                // entries.
                p.PackUInt32(stringIntMap[c.Name], stringIntMap.UsedBits);
                p.PackFloat(c.Radius);
            }

            /// <summary>
            /// Plain settings record: one bool, four floats, then two signed ints at full 32-bit
            /// width.
            /// </summary>
            private void PackCharacterConfig(TableSet ts, CharacterConfig c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackBool(c.AimAssistDelayWorksOnBarrelsOnly);
                p.PackFloat(c.AimAssistEnableTimeSeconds);
                p.PackFloat(c.ColliderHeight);
                p.PackFloat(c.ColliderRadius);
                p.PackFloat(c.CooperativeHealBonus);
                p.PackSInt32(c.MovementEffectMinDelta, 32);
                p.PackSInt32(c.SpawnInvincibilitySeconds, 32);
            }

            /// <summary>
            /// Most stats here are written as a pair: a float value, then a 2-bit operator code for
            /// that value, so each operator has room for codes 0 to 3. Changing the order or widths
            /// of any pair breaks the reading side's alignment for every field after it.
            /// </summary>
            private void PackCharacterModifier(TableSet ts, CharacterModifier c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackFloat(c.ExitFromInvisibilityTime);
                p.PackUInt32((uint)c.ExitFromInvisibilityTimeOp, 2);
                p.PackFloat(c.GrenadeBarrierDamageReduction);
                p.PackUInt32((uint)c.GrenadeBarrierDamageReductionOp, 2);
                p.PackFloat(c.GrenadeBarrierLifetime);
                p.PackUInt32((uint)c.GrenadeBarrierLifetimeOp, 2);
                p.PackFloat(c.GrenadeBarrierMode);
                p.PackUInt32((uint)c.GrenadeBarrierModeOp, 2);
                p.PackFloat(c.GrenadeContactExplosingMode);
                p.PackUInt32((uint)c.GrenadeContactExplosingModeOp, 2);
                p.PackFloat(c.GrenadeCooldownTime);
                p.PackUInt32((uint)c.GrenadeCooldownTimeOp, 2);
                p.PackFloat(c.GrenadeExplosingDamageMode);
                p.PackUInt32((uint)c.GrenadeExplosingDamageModeOp, 2);
                p.PackFloat(c.GrenadeExplosingMaxDamage);
                p.PackUInt32((uint)c.GrenadeExplosingMaxDamageOp, 2);
                p.PackFloat(c.GrenadeExplosingMinDamage);
                p.PackUInt32((uint)c.GrenadeExplosingMinDamageOp, 2);
                p.PackFloat(c.GrenadeExplosingRadius);
                p.PackUInt32((uint)c.GrenadeExplosingRadiusOp, 2);
                p.PackFloat(c.GrenadeExplosingTime);
                p.PackUInt32((uint)c.GrenadeExplosingTimeOp, 2);
                p.PackFloat(c.GrenadeHealLifetime);
                p.PackUInt32((uint)c.GrenadeHealLifetimeOp, 2);
                p.PackFloat(c.GrenadeHealMode);
                p.PackUInt32((uint)c.GrenadeHealModeOp, 2);
                p.PackFloat(c.GrenadeHealStrength);
                p.PackUInt32((uint)c.GrenadeHealStrengthOp, 2);
                p.PackFloat(c.GrenadeThrowingTime);
                p.PackUInt32((uint)c.GrenadeThrowingTimeOp, 2);
                p.PackFloat(c.HealRadius);
                p.PackUInt32((uint)c.HealRadiusOp, 2);
                p.PackFloat(c.HealSpeed);
                p.PackUInt32((uint)c.HealSpeedOp, 2);
                p.PackFloat(c.InvisibilityCooldownTime);
                p.PackUInt32((uint)c.InvisibilityCooldownTimeOp, 2);
                p.PackFloat(c.Invisible);
                p.PackUInt32((uint)c.InvisibleOp, 2);
                p.PackFloat(c.MaxHealth);
                p.PackUInt32((uint)c.MaxHealthOp, 2);
                p.PackFloat(c.MaxShield);
                p.PackUInt32((uint)c.MaxShieldOp, 2);
                p.PackFloat(c.RegenerationDelay);
                p.PackUInt32((uint)c.RegenerationDelayOp, 2);
                p.PackFloat(c.RegenerationSpeed);
                p.PackUInt32((uint)c.RegenerationSpeedOp, 2);
                p.PackFloat(c.ReviveTimeSeconds);
                p.PackUInt32((uint)c.ReviveTimeSecondsOp, 2);
                p.PackFloat(c.RunSpeed);
                p.PackUInt32((uint)c.RunSpeedOp, 2);
                p.PackFloat(c.ShieldGainAssist);
                p.PackUInt32((uint)c.ShieldGainAssistOp, 2);
                p.PackFloat(c.ShieldGainKill);
                p.PackUInt32((uint)c.ShieldGainKillOp, 2);
                // Stage is the one unpaired field, and it sits between the ShieldGainKill and
                // SwitchFromGrenadeTime pairs. Its 3 bits leave room for values 0 to 7.
                p.PackUInt32((uint)c.Stage, 3);
                p.PackFloat(c.SwitchFromGrenadeTime);
                p.PackUInt32((uint)c.SwitchFromGrenadeTimeOp, 2);
                p.PackFloat(c.SwitchToGrenadeTime);
                p.PackUInt32((uint)c.SwitchToGrenadeTimeOp, 2);
                p.PackFloat(c.TurnSpeed);
                p.PackUInt32((uint)c.TurnSpeedOp, 2);
                p.PackFloat(c.WalkSpeed);
                p.PackUInt32((uint)c.WalkSpeedOp, 2);
            }

            /// <summary>
            /// Level is written as a signed 32-bit int and Name as a string-map index.
            /// </summary>
            private void PackClass(TableSet ts, Class c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackSInt32(c.Level, 32);
                p.PackUInt32(stringIntMap[c.Name], stringIntMap.UsedBits);
            }

            /// <summary>
            /// Mixes string-map indices, 32-bit ints, a bool and one entity reference (Team), in
            /// the order the reader expects.
            /// </summary>
            private void PackClient(TableSet ts, Client c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackUInt32(stringIntMap[c.AccountName], stringIntMap.UsedBits);
                p.PackUInt32(c.BotDifficulty, 32);
                p.PackSInt32(c.CharacterId, 32);
                p.PackUInt32(stringIntMap[c.ClassName], stringIntMap.UsedBits);
                p.PackSInt32(c.EloRating, 32);
                p.PackBool(c.IsBot);
                p.PackSInt32(c.Level, 32);
                p.PackUInt32(stringIntMap[c.Name], stringIntMap.UsedBits);
                p.PackSInt32(c.RankPoints, 32);
                // A missing team is written as 0. A present one is written as 1 plus its position,
                // so 0 is free to mean null.
                if (c.Team != null)
                {
                    // The position comes from a binary search over the first _entityCount ids of
                    // ts, which only works while that array is sorted ascending. Example: ids [4,
                    // 8, 15] with team id 8 give position 1, written as 2. The largest value
                    // written equals the entity count, which is why _entityBits is sized from the
                    // counts.
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Team.Id)), _entityBits);
                }
                else
                {
                    p.PackUInt32(0, _entityBits);
                }
            }

            /// <summary>
            /// Holds a single signed 32-bit field.
            /// </summary>
            private void PackEffectsConfig(TableSet ts, EffectsConfig c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackSInt32(c.MovementEffectMinDelta, 32);
            }

            /// <summary>
            /// Floats and signed 32-bit ints are interleaved; RadiusPreview is an int even though
            /// it sits among float geometry fields.
            /// </summary>
            private void PackExplosiveBarrelStats(TableSet ts, ExplosiveBarrelStats c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackVector2(c.Center);
                p.PackFloat(c.ColliderHeight);
                p.PackFloat(c.ColliderRadius);
                p.PackFloat(c.DamageRadius);
                p.PackSInt32(c.Health, 32);
                p.PackSInt32(c.MaxDamage, 32);
                p.PackSInt32(c.MinDamage, 32);
                p.PackSInt32(c.RadiusPreview, 32);
                p.PackFloat(c.RespawnTime);
            }

            /// <summary>
            /// Holds a single float field.
            /// </summary>
            private void PackFloatingMessagesConfig(TableSet ts, FloatingMessagesConfig c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackFloat(c.LifeTimeInSeconds);
            }

            /// <summary>
            /// Fourteen floats, all at full float width, with no operator codes.
            /// </summary>
            private void PackGrenadeConfig(TableSet ts, GrenadeConfig c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackFloat(c.FloorDampening);
                p.PackFloat(c.FloorRestitution);
                p.PackFloat(c.Gravity);
                p.PackFloat(c.GrenadeCancelTreshold);
                p.PackFloat(c.MaxThrowAngle);
                p.PackFloat(c.MaxThrowDistance);
                p.PackFloat(c.MinThrowAngle);
                p.PackFloat(c.MinThrowDistance);
                p.PackFloat(c.R);
                p.PackFloat(c.StartingHeight);
                p.PackFloat(c.StartingLocalX);
                p.PackFloat(c.StartingLocalY);
                p.PackFloat(c.TallWallHeight);
                p.PackFloat(c.WallRestitution);
            }

            /// <summary>
            /// Holds a centre point and a float radius only.
            /// </summary>
            private void PackInvisibilitySpotStats(TableSet ts, InvisibilitySpotStats c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackVector2(c.Center);
                p.PackFloat(c.CollideRadius);
            }

            /// <summary>
            /// Has two entity references, ItemType and Owner, each written with the same null-as-0,
            /// else 1-plus-position rule used for Client.Team.
            /// </summary>
            private void PackItemInstance(TableSet ts, ItemInstance c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackUInt32(stringIntMap[c.Icon], stringIntMap.UsedBits);
                if (c.ItemType != null)
                {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.ItemType.Id)), _entityBits);
                }
                else
                {
                    p.PackUInt32(0, _entityBits);
                }
                p.PackSInt32(c.Level, 32);
                if (c.Owner != null)
                {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.Owner.Id)), _entityBits);
                }
                else
                {
                    p.PackUInt32(0, _entityBits);
                }
                // Perks is cast to uint and given 6 bits, so it has room for values 0 to 63.
                p.PackUInt32((uint)c.Perks, 6);
                p.PackSInt32(c.Power, 32);
                p.PackUInt32(stringIntMap[c.Rarity], stringIntMap.UsedBits);
            }

            /// <summary>
            /// Holds two string-map indices and nothing else.
            /// </summary>
            private void PackItemType(TableSet ts, ItemType c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackUInt32(stringIntMap[c.Name], stringIntMap.UsedBits);
                p.PackUInt32(stringIntMap[c.SlotName], stringIntMap.UsedBits);
            }

            /// <summary>
            /// The entity reference comes first here, ahead of the two string fields.
            /// </summary>
            private void PackItemViewComponent(TableSet ts, ItemViewComponent c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                if (c.ItemInstance != null)
                {
                    p.PackUInt32((uint)(1 + ts._entityIds.BinarySearch(ts._entityCount, c.ItemInstance.Id)), _entityBits);
                }
                else
                {
                    p.PackUInt32(0, _entityBits);
                }
                p.PackUInt32(stringIntMap[c.Model], stringIntMap.UsedBits);
                p.PackUInt32(stringIntMap[c.Name], stringIntMap.UsedBits);
            }

            /// <summary>
            /// Holds only the map name, as a string-map index.
            /// </summary>
            private void PackMapConfig(TableSet ts, MapConfig c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackUInt32(stringIntMap[c.MapName], stringIntMap.UsedBits);
            }

            private void PackMatchConfig(TableSet ts, MatchConfig c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackSInt32(c.CountdownSeconds, 32);
                p.PackSInt32(c.DurationSeconds, 32);
                // GameId is sent as a string-map index, like names, so it must also be present in
                // the map.
                p.PackUInt32(stringIntMap[c.GameId], stringIntMap.UsedBits);
            }

            private void PackMetaMatchOptions(TableSet ts, MetaMatchOptions c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Holds a single bool, which takes one call to PackBool.
                p.PackBool(c.GrenadesEnabled);
            }

            /// <summary>
            /// Height is quantised to steps of 0.01 and written as an unsigned int of
            /// EntityCountBits bits. Example: a height of 2.5 becomes about 250. The cast truncates
            /// toward zero, so any part below one step is dropped.
            /// </summary>
            private void PackStaticBoxCollider(TableSet ts, WorldState.BoxCollider c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackUInt32((uint)(c.Height / 0.01f), EntityCountBits);
                p.PackFloat(c.RaycastRadius);
                p.PackVector2(c.Size);
            }

            /// <summary>
            /// Height and radius both get the same 0.01-step quantisation and EntityCountBits
            /// width; neither goes out as a float.
            /// </summary>
            private void PackStaticCircleCollider(TableSet ts, WorldState.CircleCollider c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackUInt32((uint)(c.Height / 0.01f), EntityCountBits);
                p.PackUInt32((uint)(c.Radius / 0.01f), EntityCountBits);
            }

            private void PackTransform(TableSet ts, WorldState.Transform c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // The angle is shifted by pi so a range of -pi to pi becomes 0 to 2pi, then it is
                // quantised in 0.01 steps. Example: -pi gives 0, an angle of 0 gives about 314,
                // and pi gives about 628.
                p.PackUInt32((uint)((c.Angle + 3.1415927f) / 0.01f), EntityCountBits);
                // Coordinates are offset by 50 and quantised in 0.01 steps into 14 bits, which
                // hold 0 to 16383. The range that fits is therefore -50 up to about 113.83.
                // Example: x = 12.34 gives (62.34 / 0.01), about 6234.
                p.PackUInt32((uint)((c.Position.x + 50f) / 0.01f), 14);
                p.PackUInt32((uint)((c.Position.y + 50f) / 0.01f), 14);
            }

            /// <summary>
            /// Uses the same float-then-2-bit-operator pairs as CharacterModifier, with Stage
            /// written last at 3 bits.
            /// </summary>
            private void PackWeaponModifier(TableSet ts, WeaponModifier c, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                p.PackFloat(c.AimingAssistConeAngle);
                p.PackUInt32((uint)c.AimingAssistConeAngleOp, 2);
                p.PackFloat(c.Aoe);
                p.PackUInt32((uint)c.AoeOp, 2);
                p.PackFloat(c.BurningEffectDuration);
                p.PackUInt32((uint)c.BurningEffectDurationOp, 2);
                p.PackFloat(c.BurningEffectEnabled);
                p.PackUInt32((uint)c.BurningEffectEnabledOp, 2);
                p.PackFloat(c.BurningEffectTick);
                p.PackUInt32((uint)c.BurningEffectTickOp, 2);
                p.PackFloat(c.BurningEffectValue);
                p.PackUInt32((uint)c.BurningEffectValueOp, 2);
                p.PackFloat(c.BurstDelay);
                p.PackUInt32((uint)c.BurstDelayOp, 2);
                p.PackFloat(c.BurstSize);
                p.PackUInt32((uint)c.BurstSizeOp, 2);
                p.PackFloat(c.ChargeDecreasingTime);
                p.PackUInt32((uint)c.ChargeDecreasingTimeOp, 2);
                p.PackFloat(c.ChargeEnabled);
                p.PackUInt32((uint)c.ChargeEnabledOp, 2);
                p.PackFloat(c.ChargeIncreasingTime);
                p.PackUInt32((uint)c.ChargeIncreasingTimeOp, 2);
                p.PackFloat(c.ChargeMaxDmgModifier);
                p.PackUInt32((uint)c.ChargeMaxDmgModifierOp, 2);
                p.PackFloat(c.ChargeMinDmgModifier);
                p.PackUInt32((uint)c.ChargeMinDmgModifierOp, 2);
                p.PackFloat(c.ChargeSustainTime);
                p.PackUInt32((uint)c.ChargeSustainTimeOp, 2);
                p.PackFloat(c.ClipSize);
                p.PackUInt32((uint)c.ClipSizeOp, 2);
                p.PackFloat(c.CloseCombatAssistAngle);
                p.PackUInt32((uint)c.CloseCombatAssistAngleOp, 2);
                p.PackFloat(c.CloseCombatAssistDistance);
                p.PackUInt32((uint)c.CloseCombatAssistDistanceOp, 2);
                // In each distance band the order is: value, damage modifier, damage modifier's
                // operator, then the value's operator. This is not the usual value-then-operator
                // pattern, and the reader must match it.
                p.PackFloat(c.Distance0);
                p.PackFloat(c.Distance0DmgModifier);
                p.PackUInt32((uint)c.Distance0DmgModifierOp, 2);
                p.PackUInt32((uint)c.Distance0Op, 2);
                p.PackFloat(c.Distance1);
                p.PackFloat(c.Distance1DmgModifier);
                p.PackUInt32((uint)c.Distance1DmgModifierOp, 2);
                p.PackUInt32((uint)c.Distance1Op, 2);
                p.PackFloat(c.Distance2);
                p.PackFloat(c.Distance2DmgModifier);
                p.PackUInt32((uint)c.Distance2DmgModifierOp, 2);
                p.PackUInt32((uint)c.Distance2Op, 2);
                p.PackFloat(c.DistanceInfluenceEnabled);
                p.PackUInt32((uint)c.DistanceInfluenceEnabledOp, 2);
                p.PackFloat(c.HideWeaponDuration);
                p.PackUInt32((uint)c.HideWeaponDurationOp, 2);
                p.PackFloat(c.InitialAmmoReserve);
                p.PackUInt32((uint)c.InitialAmmoReserveOp, 2);
                p.PackFloat(c.MaxAmmoReserve);
                p.PackUInt32((uint)c.MaxAmmoReserveOp, 2);
                p.PackFloat(c.Penetrating);
                p.PackUInt32((uint)c.PenetratingOp, 2);
                p.PackFloat(c.PowershotChargingTime);
                p.PackUInt32((uint)c.PowershotChargingTimeOp, 2);
                p.PackFloat(c.PowershotEnabled);
                p.PackUInt32((uint)c.PowershotEnabledOp, 2);
                p.PackFloat(c.PowershotMaxDmgModifier);
                p.PackUInt32((uint)c.PowershotMaxDmgModifierOp, 2);
                p.PackFloat(c.PowershotMinDmgModifier);
                p.PackUInt32((uint)c.PowershotMinDmgModifierOp, 2);
                p.PackFloat(c.PrecisionBonusConeAngle);
                p.PackUInt32((uint)c.PrecisionBonusConeAngleOp, 2);
                p.PackFloat(c.PrecisionBonusDmgModifier);
                p.PackUInt32((uint)c.PrecisionBonusDmgModifierOp, 2);
                p.PackFloat(c.PrecisionBonusEnabled);
                p.PackUInt32((uint)c.PrecisionBonusEnabledOp, 2);
                p.PackFloat(c.ReloadTime);
                p.PackUInt32((uint)c.ReloadTimeOp, 2);
                p.PackFloat(c.ShootingConeAngle);
                p.PackUInt32((uint)c.ShootingConeAngleOp, 2);
                p.PackFloat(c.ShootOnRelease);
                p.PackUInt32((uint)c.ShootOnReleaseOp, 2);
                p.PackFloat(c.ShotDamage);
                p.PackUInt32((uint)c.ShotDamageOp, 2);
                p.PackFloat(c.ShotDelay);
                p.PackUInt32((uint)c.ShotDelayOp, 2);
                p.PackFloat(c.ShotDistance);
                p.PackUInt32((uint)c.ShotDistanceOp, 2);
                p.PackFloat(c.ShowWeaponDuration);
                p.PackUInt32((uint)c.ShowWeaponDurationOp, 2);
                p.PackFloat(c.SlowEffectDuration);
                p.PackUInt32((uint)c.SlowEffectDurationOp, 2);
                p.PackFloat(c.SlowEffectEnabled);
                p.PackUInt32((uint)c.SlowEffectEnabledOp, 2);
                p.PackFloat(c.SlowEffectValue);
                p.PackUInt32((uint)c.SlowEffectValueOp, 2);
                p.PackUInt32((uint)c.Stage, 3);
            }

            /// <summary>
            /// ts1 is the base snapshot and ts2 the target. The stream holds the header, the
            /// entity-id changes needed to turn ts1's ids into ts2's, and then one section per
            /// table.
            /// </summary>
            public void PackDiff(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitPacker p, 
                    ref Stats stats, Aftermath.Common.Packer.StringIntMap stringIntMap = null)
            {
                var NextId = ts2.NextId;
                // NextId is always written first at 32 bits, before any width has been chosen.
                p.PackUInt32((uint)NextId, 32);
                // Each Stats field is set to minus the current bit count and then has the bit
                // count added back after its part is written. What remains is the number of bits
                // that part used. Example: 100 bits before and 180 after leaves 80.
                stats.Entities = -p.BitCount;

                // The width is taken from the larger of the two entity counts, so it can hold any
                // count, removal index or 1-based entity position used in this diff. It is stored
                // in 4 bits, so it must stay at 15 or below.
                _entityBits = BitMath.CalcUsedBits((uint)Math.Max(ts1._entityCount, ts2._entityCount));
                p.PackByte((byte)_entityBits, 4);

                // Both lists are fields reused across calls, so they are emptied first to drop the
                // previous diff.
                _delIndices.Clear();
                _addIds.Clear();
                var index1 = 0;
                var index2 = 0;
                // This merge walk compares the two id arrays in step and needs both sorted
                // ascending. An id found only in ts1 is recorded as a removal by its index in ts1;
                // an id found only in ts2 is recorded as an addition by its id. Example: ts1 [3,
                // 5, 9] and ts2 [3, 7, 9, 12] give removals [1] and additions [7, 12].
                while (index1 < ts1._entityCount && index2 < ts2._entityCount)
                {
                    if (ts1._entityIds[index1] == ts2._entityIds[index2])
                    {
                        index1++; index2++;
                    }
                    else if (ts1._entityIds[index1] > ts2._entityIds[index2])
                    {
                        _addIds.Add(ts2._entityIds[index2]);
                        index2++;
                    }
                    else
                    {
                        _delIndices.Add(index1);
                        index1++;
                    }
                }
                // Whatever is left in ts1 after the shared walk is removed, and whatever is left
                // in ts2 is added.
                while (index1 < ts1._entityCount) { _delIndices.Add(index1); index1++; }
                while (index2 < ts2._entityCount) { _addIds.Add(ts2._entityIds[index2]); index2++; }

                // Both counts fit in _entityBits, because neither can exceed the larger entity
                // count.
                p.PackUInt32((uint)_delIndices.Count, _entityBits);
                p.PackUInt32((uint)_addIds.Count, _entityBits);

                // Removals are sent as positions in ts1, not as ids, and come out ascending, which
                // the reader checks.
                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                // Added ids are written as deltas from the previous added id, starting from 0. A
                // delta of 1 to 15 takes 4 bits; anything else takes a 4-bit 0 marker plus the
                // full 32-bit id. Example: additions [7, 12, 40] write 7, then 5, then 0 followed
                // by 40.
                var preId = 0U;
                for (var i = 0; i < _addIds.Count; i++)
                {
                    var curId = _addIds[i];
                    // maybe new id is relevant to previous id
                    var deltaId = curId - preId;
                    // deltaId is unsigned, so a repeated id (delta 0) or a delta of 16 or more
                    // takes the long form. A 4-bit 0 is reserved as the marker for that form.
                    if (deltaId > 0 && deltaId < 16)
                    {
                        p.PackByte((byte)deltaId, 4);
                    }
                    else
                    {
                        p.PackByte(0, 4);
                        p.PackUInt32(curId, 32);
                    }
                    preId = curId;
                }
                // The Entities figure covers the NextId, the width, the counts, the removals and
                // the additions.
                stats.Entities += p.BitCount;
                stats.AmmoPowerUpStats = -p.BitCount;
                // Sections follow a fixed table order that UnpackDiff reads in the same sequence.
                // Inserting, removing or reordering a section here needs the matching change
                // there.
                PackDiffAmmoPowerUpStats(ts1, ts2, p, stringIntMap);
                stats.AmmoPowerUpStats += p.BitCount;
                stats.BeaconStats = -p.BitCount;
                PackDiffBeaconStats(ts1, ts2, p, stringIntMap);
                stats.BeaconStats += p.BitCount;
                stats.CharacterConfig = -p.BitCount;
                PackDiffCharacterConfig(ts1, ts2, p, stringIntMap);
                stats.CharacterConfig += p.BitCount;
                stats.CharacterModifier = -p.BitCount;
                PackDiffCharacterModifier(ts1, ts2, p, stringIntMap);
                stats.CharacterModifier += p.BitCount;
                stats.Class = -p.BitCount;
                PackDiffClass(ts1, ts2, p, stringIntMap);
                stats.Class += p.BitCount;
                stats.Client = -p.BitCount;
                PackDiffClient(ts1, ts2, p, stringIntMap);
                stats.Client += p.BitCount;
                stats.EffectsConfig = -p.BitCount;
                PackDiffEffectsConfig(ts1, ts2, p, stringIntMap);
                stats.EffectsConfig += p.BitCount;
                stats.ExplosiveBarrelStats = -p.BitCount;
                PackDiffExplosiveBarrelStats(ts1, ts2, p, stringIntMap);
                stats.ExplosiveBarrelStats += p.BitCount;
                stats.FloatingMessagesConfig = -p.BitCount;
                PackDiffFloatingMessagesConfig(ts1, ts2, p, stringIntMap);
                stats.FloatingMessagesConfig += p.BitCount;
                stats.GrenadeConfig = -p.BitCount;
                PackDiffGrenadeConfig(ts1, ts2, p, stringIntMap);
                stats.GrenadeConfig += p.BitCount;
                stats.InvisibilitySpotStats = -p.BitCount;
                PackDiffInvisibilitySpotStats(ts1, ts2, p, stringIntMap);
                stats.InvisibilitySpotStats += p.BitCount;
                stats.ItemInstance = -p.BitCount;
                PackDiffItemInstance(ts1, ts2, p, stringIntMap);
                stats.ItemInstance += p.BitCount;
                stats.ItemType = -p.BitCount;
                PackDiffItemType(ts1, ts2, p, stringIntMap);
                stats.ItemType += p.BitCount;
                stats.ItemViewComponent = -p.BitCount;
                PackDiffItemViewComponent(ts1, ts2, p, stringIntMap);
                stats.ItemViewComponent += p.BitCount;
                stats.MapConfig = -p.BitCount;
                PackDiffMapConfig(ts1, ts2, p, stringIntMap);
                stats.MapConfig += p.BitCount;
                stats.MatchConfig = -p.BitCount;
                PackDiffMatchConfig(ts1, ts2, p, stringIntMap);
                stats.MatchConfig += p.BitCount;
                stats.MetaMatchOptions = -p.BitCount;
                PackDiffMetaMatchOptions(ts1, ts2, p, stringIntMap);
                stats.MetaMatchOptions += p.BitCount;
                stats.StaticBoxCollider = -p.BitCount;
                PackDiffStaticBoxCollider(ts1, ts2, p, stringIntMap);
                stats.StaticBoxCollider += p.BitCount;
                stats.StaticCircleCollider = -p.BitCount;
                PackDiffStaticCircleCollider(ts1, ts2, p, stringIntMap);
                stats.StaticCircleCollider += p.BitCount;
                stats.Team = -p.BitCount;
                PackDiffTeam(ts1, ts2, p, stringIntMap);
                stats.Team += p.BitCount;
                stats.Transform = -p.BitCount;
                PackDiffTransform(ts1, ts2, p, stringIntMap);
                stats.Transform += p.BitCount;
                stats.WeaponModifier = -p.BitCount;
                PackDiffWeaponModifier(ts1, ts2, p, stringIntMap);
                stats.WeaponModifier += p.BitCount;
            }

            /// <summary>
            /// Reads a stream written by PackDiff with the same ts1 as base, and fills ts2. The
            /// entity ids are rebuilt first, then each table section is read in PackDiff's order.
            /// </summary>
            public void UnpackDiff(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p,
                    Aftermath.Common.Packer.StringIntMap stringIntMap = null)
            {
                ts2.NextId = p.UnpackUInt32(32);
                // The width is read from the stream rather than recomputed, because the reader
                // does not have ts2's count yet.
                _entityBits = (int)p.UnpackUInt32(4);

                _addIds.Clear();
                _delIndices.Clear();

                var count1 = (int)p.UnpackUInt32(_entityBits);
                var count2 = (int)p.UnpackUInt32(_entityBits);

                // More removals than ts1 has entities cannot describe a valid change, so the
                // stream is rejected before any index is read.
                if (count1 > ts1._entityCount)
                {
                    throw new FormatException("Entity diff removes more entities than the base snapshot has.");
                }

                // The new entity count is the base count plus additions minus removals. Example: 3
                // + 2 - 1 gives 4.
                var array2Count = ts1._entityCount + count2 - count1;

                for (var i = 0; i < count1; i++)
                {
                    var id = (int)p.UnpackUInt32(_entityBits);
                    // Each removal index must lie inside ts1 and be strictly greater than the one
                    // before it. The rebuild below depends on that, because it steps through
                    // removals with a single forward pointer.
                    if (id >= ts1._entityCount || (i > 0 && id <= _delIndices[i - 1]))
                    {
                        throw new FormatException("Entity diff contains an invalid removal index.");
                    }
                    _delIndices.Add(id);
                }

                var preId = 0U;
                for (var i = 0; i < count2; i++)
                {
                    // A non-zero 4-bit value is a delta added to the previous id; a 0 means a full
                    // 32-bit id follows. Example: reading 7, 5, then 0 with 40 yields ids 7, 12
                    // and 40.
                    var deltaId = p.UnpackByte(4);
                    var curId = 0U;
                    if (deltaId > 0)
                    {
                        curId = deltaId + preId;
                    }
                    else
                    {
                        curId = p.UnpackUInt32(32);
                    }
                    _addIds.Add(curId);
                    preId = curId;
                }

                // ts2's entity storage is resized to the computed count before the merge writes
                // into _entityIds.
                ts2.DiscardAndResizeEntities(array2Count);
                var index2 = 0;
                var index3 = 0;
                var index4 = 0;
                // This reverses PackDiff's merge. Before each base id, every added id smaller than
                // it is placed first; then the base id is copied unless its index is the next
                // removal. Example: base [3, 5, 9] with removal [1] and additions [7, 12] gives 3,
                // skips 5, gives 7 then 9, and the tail adds 12, for [3, 7, 9, 12].
                for (var index1 = 0; index1 < ts1._entityCount; index1++)
                {
                    while (index2 < count2 && _addIds[index2] < ts1._entityIds[index1])
                    {
                        ts2._entityIds[index4++] = _addIds[index2++];
                    }
                    // Because removal indices are ascending, checking only the next one against
                    // index1 is enough to find every removal.
                    if (index3 < count1 && _delIndices[index3] == index1)
                    {
                        index3++;
                    }
                    else
                    {
                        ts2._entityIds[index4] = ts1._entityIds[index1];
                        index4++;
                    }
                }
                // Additions larger than every base id go on the end, which keeps the array
                // ascending.
                while (index2 < count2) { ts2._entityIds[index4++] = _addIds[index2++]; }
                // Each entity record is given the id at its own position, so record i and
                // _entityIds[i] agree before the table sections refer to them.
                for (var i = 0; i < ts2._entityCount; i++) { ts2._entityData[i].Id = ts2._entityIds[i]; }

                UnpackDiffAmmoPowerUpStats(ts1, ts2, p, stringIntMap);
                UnpackDiffBeaconStats(ts1, ts2, p, stringIntMap);
                // PackDiff writes no section for these tables, so on this side they are emptied
                // instead of read. The clears consume no bits, so their place among the reads does
                // not shift the stream.
                ts2.BotDifficultyConfig.Clear();
                ts2.BotsCommonConfig.Clear();
                UnpackDiffCharacterConfig(ts1, ts2, p, stringIntMap);
                UnpackDiffCharacterModifier(ts1, ts2, p, stringIntMap);
                UnpackDiffClass(ts1, ts2, p, stringIntMap);
                UnpackDiffClient(ts1, ts2, p, stringIntMap);
                ts2.DebugCharacterInfo.Clear();
                UnpackDiffEffectsConfig(ts1, ts2, p, stringIntMap);
                UnpackDiffExplosiveBarrelStats(ts1, ts2, p, stringIntMap);
                UnpackDiffFloatingMessagesConfig(ts1, ts2, p, stringIntMap);
                UnpackDiffGrenadeConfig(ts1, ts2, p, stringIntMap);
                UnpackDiffInvisibilitySpotStats(ts1, ts2, p, stringIntMap);
                UnpackDiffItemInstance(ts1, ts2, p, stringIntMap);
                UnpackDiffItemType(ts1, ts2, p, stringIntMap);
                UnpackDiffItemViewComponent(ts1, ts2, p, stringIntMap);
                UnpackDiffMapConfig(ts1, ts2, p, stringIntMap);
                UnpackDiffMatchConfig(ts1, ts2, p, stringIntMap);
                UnpackDiffMetaMatchOptions(ts1, ts2, p, stringIntMap);
                // These two tables are also absent from PackDiff's sections; emptying them here
                // keeps ts2 from holding stale rows.
                ts2.PrecomputedColliderData.Clear();
                ts2.SpawnZone.Clear();
                UnpackDiffStaticBoxCollider(ts1, ts2, p, stringIntMap);
                UnpackDiffStaticCircleCollider(ts1, ts2, p, stringIntMap);
                UnpackDiffTeam(ts1, ts2, p, stringIntMap);
                UnpackDiffTransform(ts1, ts2, p, stringIntMap);
                UnpackDiffWeaponModifier(ts1, ts2, p, stringIntMap);
            }
        }
    }
}
