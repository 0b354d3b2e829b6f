/*
 * Rebuilds a TableSet from a bit stream, reading every field in a fixed order that the writing
 * side has to reproduce exactly. NaiveFullUnpack first restores the id counter and the flat list
 * of entity ids. It then walks twenty-two stat tables, in alphabetical order of table name, from
 * AmmoPowerUpStats to WeaponModifier. Each table is either cleared or resized and refilled record
 * by record, and every record opens with its own 32-bit entity id. String fields travel as indices
 * into a StringIntMap, and references to other entities travel as 32-bit ids resolved through the
 * TableSet indexer, with 0 meaning no reference. NaivePack is the entry point for the opposite
 * direction and hands straight off to an overload that takes a stat by reference.
 */
using Aftermath.Common.Packer;

namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Replaces the whole content of ts with what p holds. Every table ends up either
            /// cleared or resized and filled from the stream, so no record of the previous state is
            /// merged with the new one. Reads are strictly sequential with no markers or lengths
            /// between fields, so one width or order mismatch with the writer shifts every later
            /// value. stringIntMap supplies both the bit width of string indices (UsedBits) and the
            /// lookup from index back to string, so it has to be passed whenever any table with a
            /// string field is present in the stream.
            /// </summary>
            public void NaiveFullUnpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null)
            {
                // The id counter comes first, at full 32-bit width, so it is restored even when
                // the entity list and every table turn out to be empty.
                ts.NextId = p.UnpackUInt32(32);
                // Unlike the per-table counts further down, this count is stored as is, without
                // the minus-one offset. Zero entities is therefore a valid value, and the loop
                // below then runs no times.
                var entityCount = (int) p.UnpackUInt32(EntityCountBits);
                // Storage is sized to exactly entityCount before the loop writes indices 0 to
                // entityCount-1. That is why the loop can index _entityData and _entityIds
                // directly without bounds growth.
                ts.DiscardAndResizeEntities(entityCount);
                for (int i = 0; i < entityCount; i++)
                {
                    // Each id goes into both the entity data slot and the parallel id array at the
                    // same index, which keeps the two arrays aligned position for position. For
                    // example, the third id read lands in _entityData[2].Id and _entityIds[2].
                    var id = p.UnpackUInt32(32);
                    ts._entityData[i].Id = id;
                    ts._entityIds[i] = id;
                }

                // A one-bit presence flag precedes every table. A flag of 0 means the table is
                // empty and nothing else of it is stored. A flag of 1 means a count and that many
                // records follow. Every table below repeats this flag, count, resize and record
                // pattern, only with different fields.
                if (p.UnpackByte(1) == 0)
                {
                    // Flag 0 leads only to Clear and no count is read, so the very next bit in the
                    // stream is the following table's presence flag.
                    ts.AmmoPowerUpStats.Clear();
                }
                else
                {
                    // Counts of non-empty tables are stored minus one, because the flag has
                    // already ruled out zero. A stored value of 4 gives 5 records. A value with
                    // all EntityCountBits bits set gives 2 to the power EntityCountBits records,
                    // so the whole range of the field is usable.
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    // The table is sized to this count before the loop fills positions 0 to
                    // entityCount-1 in stream order. The row order therefore follows the order in
                    // which records were written.
                    ts.AmmoPowerUpStats.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        // The record's entity id is read first, and SetAtIndex binds row i to that
                        // id. It returns the stat object whose fields are then read in the fixed
                        // order below. The same two steps open every record of every table.
                        var id = p.UnpackUInt32(32);
                        var stat = ts.AmmoPowerUpStats.SetAtIndex(i, id);
                        stat.AmmoCountPercent = p.UnpackFloat();
                        // An enum travels as its full 32-bit value and is restored by a plain
                        // cast, so whatever number is read becomes the enum value unchanged.
                        stat.AmmoPowerUpType = (WeaponSlot) p.UnpackUInt32(32);
                        // A Vector2 is read by a single UnpackVector2 call, so both components use
                        // that method's own layout rather than two separate UnpackFloat calls.
                        stat.Center = p.UnpackVector2();
                        stat.ColliderRadius = p.UnpackFloat();
                        stat.RespawnTime = p.UnpackFloat();
                        stat.StartSpawnTime = p.UnpackFloat();
                    }
                }

                // Beacon records are the first to carry a string field, so from here on
                // stringIntMap is read as well as p.
                if (p.UnpackByte(1) == 0)
                {
                    ts.BeaconStats.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.BeaconStats.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.BeaconStats.SetAtIndex(i, id);
                        // CaptureTime is read as a raw 32-bit unsigned integer, not as a float
                        // like the time fields of other tables, so the writer has to emit it in
                        // the same integer form.
                        stat.CaptureTime = p.UnpackUInt32(32);
                        stat.Center = p.UnpackVector2();
                        // A string is stored as an index into stringIntMap, exactly UsedBits wide,
                        // and the map's indexer turns it back into the string. If the map reports
                        // UsedBits of 6, for example, every name costs 6 bits in the stream
                        // whatever the length of the text.
                        stat.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        stat.Radius = p.UnpackFloat();
                    }
                }

                // Character configuration mixes a bool, floats and signed integers in one record.
                // Each read uses the method that matches its field's type.
                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterConfig.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CharacterConfig.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.CharacterConfig.SetAtIndex(i, id);
                        // A bool is read with UnpackBool rather than a one-bit UnpackByte. It
                        // consumes whatever width that method uses, which has to match the writer.
                        stat.AimAssistDelayWorksOnBarrelsOnly = p.UnpackBool();
                        stat.AimAssistEnableTimeSeconds = p.UnpackFloat();
                        stat.ColliderHeight = p.UnpackFloat();
                        stat.ColliderRadius = p.UnpackFloat();
                        stat.CooperativeHealBonus = p.UnpackFloat();
                        // Both integer fields are read as signed 32-bit values, so negative values
                        // survive the round trip.
                        stat.MovementEffectMinDelta = p.UnpackSInt32(32);
                        stat.SpawnInvincibilitySeconds = p.UnpackSInt32(32);
                    }
                }

                // Every stat of a character modifier is a float directly followed by its
                // StatModifier.Op as a 32-bit value. Each stat therefore costs one float plus 32
                // bits in the stream.
                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterModifier.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CharacterModifier.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.CharacterModifier.SetAtIndex(i, id);
                        // Fields are read in alphabetical order of their names rather than in any
                        // grouping by feature. That is why Stage sits between ShieldGainKillOp and
                        // SwitchFromGrenadeTime. A new field has to be read at the same sorted
                        // position the writer uses.
                        stat.ExitFromInvisibilityTime = p.UnpackFloat();
                        stat.ExitFromInvisibilityTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeBarrierDamageReduction = p.UnpackFloat();
                        stat.GrenadeBarrierDamageReductionOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeBarrierLifetime = p.UnpackFloat();
                        stat.GrenadeBarrierLifetimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeBarrierMode = p.UnpackFloat();
                        stat.GrenadeBarrierModeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeContactExplosingMode = p.UnpackFloat();
                        stat.GrenadeContactExplosingModeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeCooldownTime = p.UnpackFloat();
                        stat.GrenadeCooldownTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeExplosingDamageMode = p.UnpackFloat();
                        stat.GrenadeExplosingDamageModeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeExplosingMaxDamage = p.UnpackFloat();
                        stat.GrenadeExplosingMaxDamageOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeExplosingMinDamage = p.UnpackFloat();
                        stat.GrenadeExplosingMinDamageOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeExplosingRadius = p.UnpackFloat();
                        stat.GrenadeExplosingRadiusOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeExplosingTime = p.UnpackFloat();
                        stat.GrenadeExplosingTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeHealLifetime = p.UnpackFloat();
                        stat.GrenadeHealLifetimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeHealMode = p.UnpackFloat();
                        stat.GrenadeHealModeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeHealStrength = p.UnpackFloat();
                        stat.GrenadeHealStrengthOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.GrenadeThrowingTime = p.UnpackFloat();
                        stat.GrenadeThrowingTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.HealRadius = p.UnpackFloat();
                        stat.HealRadiusOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.HealSpeed = p.UnpackFloat();
                        stat.HealSpeedOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.InvisibilityCooldownTime = p.UnpackFloat();
                        stat.InvisibilityCooldownTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        // Flag-like stats such as Invisible are still a float paired with an Op,
                        // like the numeric stats. They are read with UnpackFloat, not UnpackBool.
                        stat.Invisible = p.UnpackFloat();
                        stat.InvisibleOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.MaxHealth = p.UnpackFloat();
                        stat.MaxHealthOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.MaxShield = p.UnpackFloat();
                        stat.MaxShieldOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.RegenerationDelay = p.UnpackFloat();
                        stat.RegenerationDelayOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.RegenerationSpeed = p.UnpackFloat();
                        stat.RegenerationSpeedOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ReviveTimeSeconds = p.UnpackFloat();
                        stat.ReviveTimeSecondsOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.RunSpeed = p.UnpackFloat();
                        stat.RunSpeedOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShieldGainAssist = p.UnpackFloat();
                        stat.ShieldGainAssistOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShieldGainKill = p.UnpackFloat();
                        stat.ShieldGainKillOp = (StatModifier.Op) p.UnpackUInt32(32);
                        // Stage is the only field of this record without a value and Op pair. It
                        // is a lone 32-bit enum cast like the Op fields.
                        stat.Stage = (StatModifier.Stage) p.UnpackUInt32(32);
                        stat.SwitchFromGrenadeTime = p.UnpackFloat();
                        stat.SwitchFromGrenadeTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.SwitchToGrenadeTime = p.UnpackFloat();
                        stat.SwitchToGrenadeTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.TurnSpeed = p.UnpackFloat();
                        stat.TurnSpeedOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.WalkSpeed = p.UnpackFloat();
                        stat.WalkSpeedOp = (StatModifier.Op) p.UnpackUInt32(32);
                    }
                }

                // A class record holds just a signed level and a name read through the string map.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Class.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Class.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.Class.SetAtIndex(i, id);
                        stat.Level = p.UnpackSInt32(32);
                        stat.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                    }
                }

                // Client records combine strings, signed and unsigned integers, a bool and one
                // entity reference. Each is read with the width its type uses below.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Client.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Client.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.Client.SetAtIndex(i, id);
                        stat.AccountName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        // BotDifficulty is read unsigned, while CharacterId, EloRating, Level and
                        // RankPoints are read signed. All five are 32 bits wide.
                        stat.BotDifficulty = p.UnpackUInt32(32);
                        stat.CharacterId = p.UnpackSInt32(32);
                        stat.ClassName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        stat.EloRating = p.UnpackSInt32(32);
                        stat.IsBot = p.UnpackBool();
                        stat.Level = p.UnpackSInt32(32);
                        stat.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        stat.RankPoints = p.UnpackSInt32(32);
                        // Entity references are stored as 32-bit ids, with 0 meaning no reference.
                        // An id of 0 leaves Team null, while an id of 17, for example, is resolved
                        // through ts[17] at the moment the record is read.
                        var teamId = p.UnpackUInt32(32);
                        if (teamId == 0)
                            stat.Team = null;
                        else
                            stat.Team = ts[teamId];
                    }
                }

                // This record has a single field, a signed 32-bit MovementEffectMinDelta, which is
                // read the same way as the field of the same name in CharacterConfig.
                if (p.UnpackByte(1) == 0)
                {
                    ts.EffectsConfig.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.EffectsConfig.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.EffectsConfig.SetAtIndex(i, id);
                        stat.MovementEffectMinDelta = p.UnpackSInt32(32);
                    }
                }

                // Barrel records carry position, collider, damage and respawn data.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ExplosiveBarrelStats.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ExplosiveBarrelStats.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.ExplosiveBarrelStats.SetAtIndex(i, id);
                        stat.Center = p.UnpackVector2();
                        stat.ColliderHeight = p.UnpackFloat();
                        stat.ColliderRadius = p.UnpackFloat();
                        stat.DamageRadius = p.UnpackFloat();
                        // Health, both damage bounds and RadiusPreview are signed 32-bit integers
                        // here. Radius, height and timing fields are floats, so the writer has to
                        // keep the same split.
                        stat.Health = p.UnpackSInt32(32);
                        stat.MaxDamage = p.UnpackSInt32(32);
                        stat.MinDamage = p.UnpackSInt32(32);
                        stat.RadiusPreview = p.UnpackSInt32(32);
                        stat.RespawnTime = p.UnpackFloat();
                    }
                }

                // This record holds only a lifetime in seconds, read as a float.
                if (p.UnpackByte(1) == 0)
                {
                    ts.FloatingMessagesConfig.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.FloatingMessagesConfig.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.FloatingMessagesConfig.SetAtIndex(i, id);
                        stat.LifeTimeInSeconds = p.UnpackFloat();
                    }
                }

                // All fourteen grenade fields are floats read one after another in name order, so
                // the record is exactly fourteen floats after its id.
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeConfig.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeConfig.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.GrenadeConfig.SetAtIndex(i, id);
                        stat.FloorDampening = p.UnpackFloat();
                        stat.FloorRestitution = p.UnpackFloat();
                        stat.Gravity = p.UnpackFloat();
                        stat.GrenadeCancelTreshold = p.UnpackFloat();
                        stat.MaxThrowAngle = p.UnpackFloat();
                        stat.MaxThrowDistance = p.UnpackFloat();
                        stat.MinThrowAngle = p.UnpackFloat();
                        stat.MinThrowDistance = p.UnpackFloat();
                        stat.R = p.UnpackFloat();
                        stat.StartingHeight = p.UnpackFloat();
                        stat.StartingLocalX = p.UnpackFloat();
                        stat.StartingLocalY = p.UnpackFloat();
                        stat.TallWallHeight = p.UnpackFloat();
                        stat.WallRestitution = p.UnpackFloat();
                    }
                }

                // Invisibility spot records hold a centre point and a radius.
                if (p.UnpackByte(1) == 0)
                {
                    ts.InvisibilitySpotStats.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.InvisibilitySpotStats.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.InvisibilitySpotStats.SetAtIndex(i, id);
                        stat.Center = p.UnpackVector2();
                        stat.CollideRadius = p.UnpackFloat();
                    }
                }

                // Item instances mix strings, signed integers, a 32-bit perks value and two entity
                // references in one record.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ItemInstance.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ItemInstance.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.ItemInstance.SetAtIndex(i, id);
                        stat.Icon = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        // ItemType follows the same rule as Client.Team: 0 leaves the reference
                        // null, and any other id is looked up through ts.
                        var itemTypeId = p.UnpackUInt32(32);
                        if (itemTypeId == 0)
                            stat.ItemType = null;
                        else
                            stat.ItemType = ts[itemTypeId];
                        stat.Level = p.UnpackSInt32(32);
                        // Owner is a second reference read in its own slot after Level, with the
                        // same 0-means-null rule.
                        var ownerId = p.UnpackUInt32(32);
                        if (ownerId == 0)
                            stat.Owner = null;
                        else
                            stat.Owner = ts[ownerId];
                        // Perks is cast from a full 32-bit value to ItemPerks, so whatever value
                        // is read is kept as is.
                        stat.Perks = (Aftermath.Common.WorldState.Weapons.ItemPerks) p.UnpackUInt32(32);
                        stat.Power = p.UnpackSInt32(32);
                        stat.Rarity = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                    }
                }

                // Item types are two string indices, Name then SlotName, each UsedBits wide.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ItemType.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ItemType.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.ItemType.SetAtIndex(i, id);
                        stat.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        stat.SlotName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                    }
                }

                // A view component points at an item instance by id and carries two strings.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ItemViewComponent.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ItemViewComponent.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.ItemViewComponent.SetAtIndex(i, id);
                        // Again 0 means no item instance. Any other id is resolved through ts when
                        // this record is read.
                        var itemInstanceId = p.UnpackUInt32(32);
                        if (itemInstanceId == 0)
                            stat.ItemInstance = null;
                        else
                            stat.ItemInstance = ts[itemInstanceId];
                        stat.Model = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        stat.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                    }
                }

                // Map configuration holds a map name from the string map followed by three floats.
                if (p.UnpackByte(1) == 0)
                {
                    ts.MapConfig.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.MapConfig.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.MapConfig.SetAtIndex(i, id);
                        stat.MapName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        stat.MapNavigationClampPositionX = p.UnpackFloat();
                        stat.MapNavigationClampPositionY = p.UnpackFloat();
                        stat.NavigationGridSize = p.UnpackFloat();
                    }
                }

                // Countdown and duration are whole seconds stored as signed 32-bit integers, and
                // GameId is a string index.
                if (p.UnpackByte(1) == 0)
                {
                    ts.MatchConfig.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.MatchConfig.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.MatchConfig.SetAtIndex(i, id);
                        stat.CountdownSeconds = p.UnpackSInt32(32);
                        stat.DurationSeconds = p.UnpackSInt32(32);
                        stat.GameId = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                    }
                }

                // The only option stored is GrenadesEnabled, read with UnpackBool.
                if (p.UnpackByte(1) == 0)
                {
                    ts.MetaMatchOptions.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.MetaMatchOptions.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.MetaMatchOptions.SetAtIndex(i, id);
                        stat.GrenadesEnabled = p.UnpackBool();
                    }
                }

                // Box colliders hold a height, a raycast radius and a two-component size.
                if (p.UnpackByte(1) == 0)
                {
                    ts.StaticBoxCollider.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.StaticBoxCollider.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.StaticBoxCollider.SetAtIndex(i, id);
                        stat.Height = p.UnpackFloat();
                        stat.RaycastRadius = p.UnpackFloat();
                        // Size is the last field of this record and is read as one Vector2.
                        stat.Size = p.UnpackVector2();
                    }
                }

                // Circle colliders hold only a height and a radius, both floats.
                if (p.UnpackByte(1) == 0)
                {
                    ts.StaticCircleCollider.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.StaticCircleCollider.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.StaticCircleCollider.SetAtIndex(i, id);
                        stat.Height = p.UnpackFloat();
                        stat.Radius = p.UnpackFloat();
                    }
                }

                // Team records carry no fields. After the count, each record is just its 32-bit id
                // and the SetAtIndex call, and the returned stat is not read into.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Team.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Team.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.Team.SetAtIndex(i, id);
                    }
                }

                // A transform is an angle float followed by a Vector2 position.
                if (p.UnpackByte(1) == 0)
                {
                    ts.Transform.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Transform.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.Transform.SetAtIndex(i, id);
                        stat.Angle = p.UnpackFloat();
                        stat.Position = p.UnpackVector2();
                    }
                }

                // Weapon modifiers use the same float and Op pairing as character modifiers, with
                // one lone Stage value at the end.
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponModifier.Clear();
                }
                else
                {
                    entityCount = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponModifier.DestructiveResize(entityCount);
                    
                    for (int i = 0; i < entityCount; i++)
                    {
                        var id = p.UnpackUInt32(32);
                        var stat = ts.WeaponModifier.SetAtIndex(i, id);
                        stat.AimingAssistConeAngle = p.UnpackFloat();
                        stat.AimingAssistConeAngleOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.Aoe = p.UnpackFloat();
                        stat.AoeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.BurningEffectDuration = p.UnpackFloat();
                        stat.BurningEffectDurationOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.BurningEffectEnabled = p.UnpackFloat();
                        stat.BurningEffectEnabledOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.BurningEffectTick = p.UnpackFloat();
                        stat.BurningEffectTickOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.BurningEffectValue = p.UnpackFloat();
                        stat.BurningEffectValueOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.BurstDelay = p.UnpackFloat();
                        stat.BurstDelayOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.BurstSize = p.UnpackFloat();
                        stat.BurstSizeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ChargeDecreasingTime = p.UnpackFloat();
                        stat.ChargeDecreasingTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ChargeEnabled = p.UnpackFloat();
                        stat.ChargeEnabledOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ChargeIncreasingTime = p.UnpackFloat();
                        stat.ChargeIncreasingTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ChargeMaxDmgModifier = p.UnpackFloat();
                        stat.ChargeMaxDmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ChargeMinDmgModifier = p.UnpackFloat();
                        stat.ChargeMinDmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ChargeSustainTime = p.UnpackFloat();
                        stat.ChargeSustainTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ClipSize = p.UnpackFloat();
                        stat.ClipSizeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.CloseCombatAssistAngle = p.UnpackFloat();
                        stat.CloseCombatAssistAngleOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.CloseCombatAssistDistance = p.UnpackFloat();
                        stat.CloseCombatAssistDistanceOp = (StatModifier.Op) p.UnpackUInt32(32);
                        // Here Distance0Op comes after Distance0DmgModifierOp, not straight after
                        // Distance0, because reads follow name order. Distance1 and Distance2
                        // repeat the same four-read pattern.
                        stat.Distance0 = p.UnpackFloat();
                        stat.Distance0DmgModifier = p.UnpackFloat();
                        stat.Distance0DmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.Distance0Op = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.Distance1 = p.UnpackFloat();
                        stat.Distance1DmgModifier = p.UnpackFloat();
                        stat.Distance1DmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.Distance1Op = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.Distance2 = p.UnpackFloat();
                        stat.Distance2DmgModifier = p.UnpackFloat();
                        stat.Distance2DmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.Distance2Op = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.DistanceInfluenceEnabled = p.UnpackFloat();
                        stat.DistanceInfluenceEnabledOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.HideWeaponDuration = p.UnpackFloat();
                        stat.HideWeaponDurationOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.InitialAmmoReserve = p.UnpackFloat();
                        stat.InitialAmmoReserveOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.MaxAmmoReserve = p.UnpackFloat();
                        stat.MaxAmmoReserveOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.Penetrating = p.UnpackFloat();
                        stat.PenetratingOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.PowershotChargingTime = p.UnpackFloat();
                        stat.PowershotChargingTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.PowershotEnabled = p.UnpackFloat();
                        stat.PowershotEnabledOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.PowershotMaxDmgModifier = p.UnpackFloat();
                        stat.PowershotMaxDmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.PowershotMinDmgModifier = p.UnpackFloat();
                        stat.PowershotMinDmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.PrecisionBonusConeAngle = p.UnpackFloat();
                        stat.PrecisionBonusConeAngleOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.PrecisionBonusDmgModifier = p.UnpackFloat();
                        stat.PrecisionBonusDmgModifierOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.PrecisionBonusEnabled = p.UnpackFloat();
                        stat.PrecisionBonusEnabledOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ReloadTime = p.UnpackFloat();
                        stat.ReloadTimeOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShootingConeAngle = p.UnpackFloat();
                        stat.ShootingConeAngleOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShootOnRelease = p.UnpackFloat();
                        stat.ShootOnReleaseOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShotDamage = p.UnpackFloat();
                        stat.ShotDamageOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShotDelay = p.UnpackFloat();
                        stat.ShotDelayOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShotDistance = p.UnpackFloat();
                        stat.ShotDistanceOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.ShowWeaponDuration = p.UnpackFloat();
                        stat.ShowWeaponDurationOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.SlowEffectDuration = p.UnpackFloat();
                        stat.SlowEffectDurationOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.SlowEffectEnabled = p.UnpackFloat();
                        stat.SlowEffectEnabledOp = (StatModifier.Op) p.UnpackUInt32(32);
                        stat.SlowEffectValue = p.UnpackFloat();
                        stat.SlowEffectValueOp = (StatModifier.Op) p.UnpackUInt32(32);
                        // Stage closes the weapon modifier record as a lone 32-bit enum with no
                        // Op. This is the last read of the whole unpack.
                        stat.Stage = (StatModifier.Stage) p.UnpackUInt32(32);
                    }
                }
            }

            /// <summary>
            /// Forwards to the overload that takes a stat by reference. It passes the dummyStat
            /// field so callers need not supply one, and passes stringIntMap through unchanged.
            /// </summary>
            public void NaivePack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
            {
                NaivePack(ts, p, ref dummyStat, stringIntMap);
            }
        }
    }
}
