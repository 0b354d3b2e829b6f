/*
 * Decodes a whole TableSet from a bit stream and overwrites its contents, reading exactly what the
 * matching packer writes. The next-id counter comes first, then the entity id list, then every
 * component table in one fixed order that follows the tables' names alphabetically. Each table is
 * either emptied by a one-bit absent flag, or resized and filled row by row. Each row names its
 * entity by position in the id list just decoded, and each string arrives as an index into a
 * StringIntMap shared by both ends. The Fake and PackDiff methods at the end route diff calls to
 * full Pack and Unpack of the newer set, or to the stats overload of PackDiff.
 */
using Aftermath.Common.Packer;
using Aftermath.Common.WorldState;
using Aftermath.Common.WorldState.Weapons;

using BoxCollider = Aftermath.Common.WorldState.BoxCollider;
using CircleCollider = Aftermath.Common.WorldState.CircleCollider;
using Transform = Aftermath.Common.WorldState.Transform;

namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {

            /// <summary>
            /// Rebuilds ts entirely from p: every table is either refilled or cleared, so nothing
            /// from the previous state survives. The stream has no tags or lengths per field, so
            /// each read must match the packer's write in order and width; one mismatch shifts
            /// every later read. Whenever a present table carries a string field, stringIntMap must
            /// be supplied, because its UsedBits and indexer are used for those reads.
            /// </summary>
            public void Unpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null)
            {
                // The id counter is read as a raw 32-bit value ahead of everything else and is
                // restored from the stream, not derived from the ids decoded below.
                ts.NextId = p.UnpackUInt32(32);

                // The entity count has its own fixed width, EntityCountBits, because no other
                // width is known yet at this point.
                int n = (int)p.UnpackUInt32(EntityCountBits);
                // Both _entityData and _entityIds are written at slots 0 to n-1 below, so they
                // must be sized to n first. With n of 0 the loop is skipped, and every table that
                // follows must then be absent or have a count of 0.
                ts.DiscardAndResizeEntities(n);

                // The id chain starts from 0, so a first id between 1 and 15 can itself be
                // delta-coded. For ids 10, 12 and 40: 10 arrives as the 4-bit value 10 (0+10), 12
                // as the 4-bit value 2 (10+2), and 40 needs a jump of 28, so it arrives as the
                // 4-bit escape 0 followed by the full 32-bit 40.
                uint lastId = 0;
                for (int i = 0; i < n; i++)
                {
                    // Ids arrive in non decreasing order.
                    uint deltaId = p.UnpackByte(4);
                    // Because 0 is the escape, a repeated id, whose delta is 0, can only arrive
                    // through the full 32-bit form, and so can any step larger than 15.
                    if (deltaId > 0)
                    {
                        // A non-zero 4 bit value is a delta to the
                        // previous id. If it's 0 the delta did not
                        // fit in 4 bits and the full id follows.
                        deltaId += lastId;
                    }
                    else
                    {
                        // The full value replaces the id rather than being added to lastId, and
                        // later deltas are measured from it.
                        deltaId = p.UnpackUInt32(32);
                    }

                    // The id is stored twice: in the entity row and in _entityIds. The second copy
                    // is the lookup table that every row index and reference index below goes
                    // through.
                    ts._entityData[i].Id = deltaId;
                    ts._entityIds[i] = deltaId;
                    // lastId advances in both branches, so the next delta is always relative to
                    // the id just decoded, whichever form that id took.
                    lastId = deltaId;
                }

                // Row indices, table counts and reference indices all use this width, which
                // BitMath.CalcUsedBits derives from the entity count, so the packer must derive
                // the same width from the same count. Reference indices are stored plus one, with
                // 0 meaning null, so their stored values run from 0 up to the entity count itself.
                int _entityIdsBits = BitMath.CalcUsedBits((uint)ts._entityCount);

                {
                    // Every table block follows one pattern: a 1-bit present flag; if the flag is
                    // set, a row count and then that many rows, each starting with the owner's
                    // position in _entityIds and followed by the table's fields in name order.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        // An absent table ends up empty rather than unchanged, so rows left from
                        // an earlier state are dropped, and no further bits are read for this
                        // table.
                        ts.AmmoPowerUpStats.Clear();
                    }
                    else
                    {
                        // The row count uses the entity-index width, not EntityCountBits, so it
                        // costs only as many bits as the entity count needs.
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        // Every slot from 0 to count-1 is assigned by SetAtIndex below, so the
                        // contents that DestructiveResize leaves in place are never read.
                        ts.AmmoPowerUpStats.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            // The row's owner arrives as a position in the ids decoded above, not
                            // as the id itself, which saves bits when ids are large. A position at
                            // or beyond the decoded entity count lies outside that list.
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            // SetAtIndex binds slot i to the owner's id, and the fields that
                            // follow are assigned on the component it returns.
                            var dataComponent = ts.AmmoPowerUpStats.SetAtIndex(i, entityId);
                            // The floats in this block are read at full precision through
                            // UnpackFloat, unlike the fixed-point fields of the collider and
                            // Transform tables further down.
                            dataComponent.AmmoCountPercent = (float)p.UnpackFloat();
                            // The slot enum travels in 2 bits, so only raw values 0 to 3 can be
                            // decoded; a WeaponSlot member above 3 cannot come through this field.
                            dataComponent.AmmoPowerUpType = (WeaponSlot)p.UnpackUInt32(2);
                            dataComponent.Center = p.UnpackVector2();
                            dataComponent.ColliderRadius = (float)p.UnpackFloat();
                            dataComponent.RespawnTime = (float)p.UnpackFloat();
                            dataComponent.StartSpawnTime = (float)p.UnpackFloat();
                        }
                    }
                }

                {
                    // Beacon rows mix an unsigned 32-bit capture time, a vector, a string index
                    // and a float, in name order.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.BeaconStats.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.BeaconStats.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.BeaconStats.SetAtIndex(i, entityId);
                            // CaptureTime is read as an unsigned 32-bit value, while most counts
                            // and times in the other tables are signed.
                            dataComponent.CaptureTime = p.UnpackUInt32(32);
                            dataComponent.Center = p.UnpackVector2();
                            // The name is read as an index of stringIntMap.UsedBits bits and
                            // resolved through the map's indexer, so both ends need the same map
                            // contents for the strings to match.
                            dataComponent.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            dataComponent.Radius = (float)p.UnpackFloat();
                        }
                    }
                }

                // These two tables consume no bits at all: they are emptied on every unpack, so
                // the packer must write nothing for them either, or the CharacterConfig flag below
                // would be read from the wrong position.
                ts.BotDifficultyConfig.Clear();
                ts.BotsCommonConfig.Clear();

                {
                    // CharacterConfig rows combine a bool, five floats and two signed 32-bit
                    // integers, read in name order.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.CharacterConfig.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.CharacterConfig.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.CharacterConfig.SetAtIndex(i, entityId);
                            dataComponent.AimAssistDelayWorksOnBarrelsOnly = p.UnpackBool();
                            dataComponent.AimAssistEnableTimeSeconds = (float)p.UnpackFloat();
                            dataComponent.ColliderHeight = (float)p.UnpackFloat();
                            dataComponent.ColliderRadius = (float)p.UnpackFloat();
                            dataComponent.CooperativeHealBonus = (float)p.UnpackFloat();
                            // These two fields are read as signed 32-bit integers, not floats,
                            // despite sitting among float fields.
                            dataComponent.MovementEffectMinDelta = p.UnpackSInt32(32);
                            dataComponent.SpawnInvincibilitySeconds = p.UnpackSInt32(32);
                        }
                    }
                }

                {
                    // Each stat in CharacterModifier is a float followed by its 2-bit Op. Stage
                    // sits where its name sorts, between ShieldGainKill and SwitchFromGrenadeTime,
                    // so inserting a field anywhere moves every later read.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.CharacterModifier.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.CharacterModifier.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.CharacterModifier.SetAtIndex(i, entityId);
                            dataComponent.ExitFromInvisibilityTime = (float)p.UnpackFloat();
                            // Op values are 2 bits wide, so only raw values 0 to 3 are decodable
                            // for any StatModifier.Op field.
                            dataComponent.ExitFromInvisibilityTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeBarrierDamageReduction = (float)p.UnpackFloat();
                            dataComponent.GrenadeBarrierDamageReductionOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeBarrierLifetime = (float)p.UnpackFloat();
                            dataComponent.GrenadeBarrierLifetimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeBarrierMode = (float)p.UnpackFloat();
                            dataComponent.GrenadeBarrierModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeContactExplosingMode = (float)p.UnpackFloat();
                            dataComponent.GrenadeContactExplosingModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeCooldownTime = (float)p.UnpackFloat();
                            dataComponent.GrenadeCooldownTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeExplosingDamageMode = (float)p.UnpackFloat();
                            dataComponent.GrenadeExplosingDamageModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeExplosingMaxDamage = (float)p.UnpackFloat();
                            dataComponent.GrenadeExplosingMaxDamageOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeExplosingMinDamage = (float)p.UnpackFloat();
                            dataComponent.GrenadeExplosingMinDamageOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeExplosingRadius = (float)p.UnpackFloat();
                            dataComponent.GrenadeExplosingRadiusOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeExplosingTime = (float)p.UnpackFloat();
                            dataComponent.GrenadeExplosingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeHealLifetime = (float)p.UnpackFloat();
                            dataComponent.GrenadeHealLifetimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeHealMode = (float)p.UnpackFloat();
                            dataComponent.GrenadeHealModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeHealStrength = (float)p.UnpackFloat();
                            dataComponent.GrenadeHealStrengthOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.GrenadeThrowingTime = (float)p.UnpackFloat();
                            dataComponent.GrenadeThrowingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.HealRadius = (float)p.UnpackFloat();
                            dataComponent.HealRadiusOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.HealSpeed = (float)p.UnpackFloat();
                            dataComponent.HealSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.InvisibilityCooldownTime = (float)p.UnpackFloat();
                            dataComponent.InvisibilityCooldownTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Invisible = (float)p.UnpackFloat();
                            dataComponent.InvisibleOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.MaxHealth = (float)p.UnpackFloat();
                            dataComponent.MaxHealthOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.MaxShield = (float)p.UnpackFloat();
                            dataComponent.MaxShieldOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.RegenerationDelay = (float)p.UnpackFloat();
                            dataComponent.RegenerationDelayOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.RegenerationSpeed = (float)p.UnpackFloat();
                            dataComponent.RegenerationSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ReviveTimeSeconds = (float)p.UnpackFloat();
                            dataComponent.ReviveTimeSecondsOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.RunSpeed = (float)p.UnpackFloat();
                            dataComponent.RunSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShieldGainAssist = (float)p.UnpackFloat();
                            dataComponent.ShieldGainAssistOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShieldGainKill = (float)p.UnpackFloat();
                            dataComponent.ShieldGainKillOp = (StatModifier.Op)p.UnpackUInt32(2);
                            // Stage uses 3 bits, giving raw values 0 to 7, and it has no Op of its
                            // own.
                            dataComponent.Stage = (StatModifier.Stage)p.UnpackUInt32(3);
                            dataComponent.SwitchFromGrenadeTime = (float)p.UnpackFloat();
                            dataComponent.SwitchFromGrenadeTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.SwitchToGrenadeTime = (float)p.UnpackFloat();
                            dataComponent.SwitchToGrenadeTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.TurnSpeed = (float)p.UnpackFloat();
                            dataComponent.TurnSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.WalkSpeed = (float)p.UnpackFloat();
                            dataComponent.WalkSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                        }
                    }
                }

                {
                    // Class rows hold a signed 32-bit level and a name given as a string-map
                    // index.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.Class.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.Class.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.Class.SetAtIndex(i, entityId);
                            // Level is read as a full signed 32-bit value; it is not narrowed to a
                            // smaller width.
                            dataComponent.Level = p.UnpackSInt32(32);
                            dataComponent.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        }
                    }
                }

                {
                    // Client rows carry three string indices, several signed 32-bit numbers, a
                    // bool, and one optional entity reference to a team.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.Client.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.Client.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.Client.SetAtIndex(i, entityId);
                            // AccountName, ClassName and Name each take one string-map index of
                            // UsedBits bits.
                            dataComponent.AccountName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            // BotDifficulty is read as an unsigned 32-bit value, while the other
                            // numbers in this row are signed.
                            dataComponent.BotDifficulty = p.UnpackUInt32(32);
                            dataComponent.CharacterId = p.UnpackSInt32(32);
                            dataComponent.ClassName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            dataComponent.EloRating = p.UnpackSInt32(32);
                            dataComponent.IsBot = p.UnpackBool();
                            dataComponent.Level = p.UnpackSInt32(32);
                            dataComponent.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            dataComponent.RankPoints = p.UnpackSInt32(32);
                            // A reference is stored as its position in _entityIds plus one, so 0
                            // can mean null. For example, a stored 3 resolves to _entityIds[2],
                            // and a stored 0 leaves Team null.
                            int index = (int)p.UnpackUInt32(_entityIdsBits);
                            if (index == 0)
                            {
                                dataComponent.Team = null;
                            }
                            else
                            {
                                // The id is turned into an entity through the TableSet indexer.
                                // This works only because the complete id list was decoded before
                                // any table, so a reference can point to an entity whose rows come
                                // later.
                                dataComponent.Team = ts[ts._entityIds[index - 1]];
                            }
                        }
                    }
                }

                // DebugCharacterInfo is emptied without reading any bits, like the bot tables
                // above.
                ts.DebugCharacterInfo.Clear();

                {
                    // EffectsConfig rows carry a single signed 32-bit field.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.EffectsConfig.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.EffectsConfig.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.EffectsConfig.SetAtIndex(i, entityId);
                            dataComponent.MovementEffectMinDelta = p.UnpackSInt32(32);
                        }
                    }
                }

                {
                    // ExplosiveBarrelStats mixes floats with signed 32-bit integers for health,
                    // damage and RadiusPreview, read in name order.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.ExplosiveBarrelStats.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.ExplosiveBarrelStats.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.ExplosiveBarrelStats.SetAtIndex(i, entityId);
                            dataComponent.Center = p.UnpackVector2();
                            dataComponent.ColliderHeight = (float)p.UnpackFloat();
                            dataComponent.ColliderRadius = (float)p.UnpackFloat();
                            dataComponent.DamageRadius = (float)p.UnpackFloat();
                            // Health, MaxDamage, MinDamage and RadiusPreview each take a full 32
                            // bits as signed integers.
                            dataComponent.Health = p.UnpackSInt32(32);
                            dataComponent.MaxDamage = p.UnpackSInt32(32);
                            dataComponent.MinDamage = p.UnpackSInt32(32);
                            dataComponent.RadiusPreview = p.UnpackSInt32(32);
                            dataComponent.RespawnTime = (float)p.UnpackFloat();
                        }
                    }
                }

                {
                    // FloatingMessagesConfig rows carry one float lifetime.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.FloatingMessagesConfig.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.FloatingMessagesConfig.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.FloatingMessagesConfig.SetAtIndex(i, entityId);
                            dataComponent.LifeTimeInSeconds = (float)p.UnpackFloat();
                        }
                    }
                }

                {
                    // GrenadeConfig rows carry fourteen floats at full precision, read in name
                    // order from FloorDampening to WallRestitution.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.GrenadeConfig.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.GrenadeConfig.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.GrenadeConfig.SetAtIndex(i, entityId);
                            dataComponent.FloorDampening = (float)p.UnpackFloat();
                            dataComponent.FloorRestitution = (float)p.UnpackFloat();
                            dataComponent.Gravity = (float)p.UnpackFloat();
                            dataComponent.GrenadeCancelTreshold = (float)p.UnpackFloat();
                            dataComponent.MaxThrowAngle = (float)p.UnpackFloat();
                            dataComponent.MaxThrowDistance = (float)p.UnpackFloat();
                            dataComponent.MinThrowAngle = (float)p.UnpackFloat();
                            dataComponent.MinThrowDistance = (float)p.UnpackFloat();
                            dataComponent.R = (float)p.UnpackFloat();
                            dataComponent.StartingHeight = (float)p.UnpackFloat();
                            dataComponent.StartingLocalX = (float)p.UnpackFloat();
                            dataComponent.StartingLocalY = (float)p.UnpackFloat();
                            dataComponent.TallWallHeight = (float)p.UnpackFloat();
                            dataComponent.WallRestitution = (float)p.UnpackFloat();
                        }
                    }
                }

                {
                    // InvisibilitySpotStats rows carry a center vector and one float radius.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.InvisibilitySpotStats.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.InvisibilitySpotStats.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.InvisibilitySpotStats.SetAtIndex(i, entityId);
                            dataComponent.Center = p.UnpackVector2();
                            dataComponent.CollideRadius = (float)p.UnpackFloat();
                        }
                    }
                }

                {
                    // ItemInstance rows hold two optional entity references, ItemType and Owner,
                    // encoded the same plus-one way as Client.Team.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.ItemInstance.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.ItemInstance.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.ItemInstance.SetAtIndex(i, entityId);
                            dataComponent.Icon = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            // The first reference, ItemType, is decoded between Icon and Level
                            // because the fields are read in name order.
                            int index = (int)p.UnpackUInt32(_entityIdsBits);
                            if (index == 0)
                            {
                                dataComponent.ItemType = null;
                            }
                            else
                            {
                                dataComponent.ItemType = ts[ts._entityIds[index - 1]];
                            }
                            dataComponent.Level = p.UnpackSInt32(32);
                            // The index variable is reused for the Owner reference; the plus-one
                            // rule again makes 0 mean no owner.
                            index = (int)p.UnpackUInt32(_entityIdsBits);
                            if (index == 0)
                            {
                                dataComponent.Owner = null;
                            }
                            else
                            {
                                dataComponent.Owner = ts[ts._entityIds[index - 1]];
                            }
                            // Perks is read as a 6-bit raw value from 0 to 63 and cast to
                            // ItemPerks, so only values that fit in 6 bits can be carried.
                            dataComponent.Perks = (ItemPerks)p.UnpackUInt32(6);
                            dataComponent.Power = p.UnpackSInt32(32);
                            // Rarity is a string-map index, not a number.
                            dataComponent.Rarity = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        }
                    }
                }

                {
                    // ItemType rows carry two string-map indices, Name and SlotName.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.ItemType.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.ItemType.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.ItemType.SetAtIndex(i, entityId);
                            dataComponent.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            dataComponent.SlotName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        }
                    }
                }

                {
                    // ItemViewComponent rows start with an optional ItemInstance reference,
                    // followed by two string indices.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.ItemViewComponent.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.ItemViewComponent.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.ItemViewComponent.SetAtIndex(i, entityId);
                            // A stored 0 leaves ItemInstance null; any other value k resolves to
                            // the entity with id _entityIds[k-1].
                            int index = (int)p.UnpackUInt32(_entityIdsBits);
                            if (index == 0)
                            {
                                dataComponent.ItemInstance = null;
                            }
                            else
                            {
                                dataComponent.ItemInstance = ts[ts._entityIds[index - 1]];
                            }
                            dataComponent.Model = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            dataComponent.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        }
                    }
                }

                {
                    // MapConfig rows read only the map name from the stream.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.MapConfig.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.MapConfig.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.MapConfig.SetAtIndex(i, entityId);
                            dataComponent.MapName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                            // The three navigation fields consume no bits: they are set to 0 on
                            // every unpack, so the packer must not write them.
                            dataComponent.MapNavigationClampPositionX = 0.00f;
                            dataComponent.MapNavigationClampPositionY = 0.00f;
                            dataComponent.NavigationGridSize = 0.00f;
                        }
                    }
                }

                {
                    // MatchConfig rows carry two signed 32-bit second counts followed by a GameId
                    // string index.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.MatchConfig.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.MatchConfig.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.MatchConfig.SetAtIndex(i, entityId);
                            dataComponent.CountdownSeconds = p.UnpackSInt32(32);
                            dataComponent.DurationSeconds = p.UnpackSInt32(32);
                            dataComponent.GameId = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                        }
                    }
                }

                {
                    // MetaMatchOptions rows carry one bool.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.MetaMatchOptions.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.MetaMatchOptions.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.MetaMatchOptions.SetAtIndex(i, entityId);
                            dataComponent.GrenadesEnabled = p.UnpackBool();
                        }
                    }
                }

                // These two tables are emptied without reading any bits, so the StaticBoxCollider
                // flag comes directly after MetaMatchOptions on the wire.
                ts.PrecomputedColliderData.Clear();
                ts.SpawnZone.Clear();

                {
                    // StaticBoxCollider rows carry a fixed-point height, then a full-precision
                    // float radius and a size vector.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.StaticBoxCollider.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.StaticBoxCollider.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.StaticBoxCollider.SetAtIndex(i, entityId);
                            // Height is stored in hundredths as an unsigned value of
                            // EntityCountBits bits. For example, raw 250 becomes 2.5, and the
                            // value can never be negative.
                            dataComponent.Height = 0.01f * (int)p.UnpackUInt32(EntityCountBits);
                            // RaycastRadius, unlike Height, is a full-precision float.
                            dataComponent.RaycastRadius = (float)p.UnpackFloat();
                            dataComponent.Size = p.UnpackVector2();
                        }
                    }
                }

                {
                    // StaticCircleCollider stores both its fields as unsigned hundredths with the
                    // EntityCountBits width.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.StaticCircleCollider.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.StaticCircleCollider.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.StaticCircleCollider.SetAtIndex(i, entityId);
                            dataComponent.Height = 0.01f * (int)p.UnpackUInt32(EntityCountBits);
                            // Radius uses the same scale as Height: raw 75 becomes 0.75, in steps
                            // of 0.01.
                            dataComponent.Radius = 0.01f * (int)p.UnpackUInt32(EntityCountBits);
                        }
                    }
                }

                {
                    // Team rows carry no fields on the wire. Only which entities have a Team row
                    // is transmitted.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.Team.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.Team.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            // The owner index must still be read for every row: it binds the row
                            // to its entity and keeps the stream aligned for the Transform block
                            // that follows.
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.Team.SetAtIndex(i, entityId);
                        }
                    }
                }

                {
                    // Transform rows pack the angle and position as fixed-point offsets rather
                    // than full floats.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.Transform.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.Transform.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.Transform.SetAtIndex(i, entityId);
                            // The angle is stored as hundredths above -π. Raw 0 gives -3.1415927,
                            // and raw 314 gives about -0.0016, so the step is 0.01 radians and the
                            // upper end depends on the EntityCountBits width.
                            dataComponent.Angle = -3.1415927f + (0.01f * (int)p.UnpackUInt32(EntityCountBits));
                            {
                                // Each coordinate is a 14-bit raw value from 0 to 16383, in
                                // hundredths above -50. That covers -50.00 to 113.83, and raw 5000
                                // decodes to 0.00.
                                var x = -50.00f + (0.01f * (int)p.UnpackUInt32(14));
                                // y uses the same 14-bit grid and is read after x, so the packer
                                // must write x first.
                                var y = -50.00f + (0.01f * (int)p.UnpackUInt32(14));
                                // The vector is built only after both coordinates have been read,
                                // so the read order is fixed by the two lines above and not by the
                                // constructor arguments.
                                dataComponent.Position = new Volatile.Vector2(x, y);
                            }
                        }
                    }
                }

                {
                    // WeaponModifier follows the same pattern as CharacterModifier: each float
                    // stat is paired with a 2-bit Op, Stage is 3 bits, and the fields are read in
                    // name order.
                    var componentsPresent = p.UnpackByte(1);
                    if (componentsPresent == 0)
                    {
                        ts.WeaponModifier.Clear();
                    }
                    else
                    {
                        int count = (int)p.UnpackUInt32(_entityIdsBits);
                        ts.WeaponModifier.DestructiveResize(count);

                        for (int i = 0; i < count; i++)
                        {
                            uint entityId = ts._entityIds[p.UnpackUInt32(_entityIdsBits)];
                            var dataComponent = ts.WeaponModifier.SetAtIndex(i, entityId);
                            dataComponent.AimingAssistConeAngle = (float)p.UnpackFloat();
                            dataComponent.AimingAssistConeAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Aoe = (float)p.UnpackFloat();
                            dataComponent.AoeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.BurningEffectDuration = (float)p.UnpackFloat();
                            dataComponent.BurningEffectDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.BurningEffectEnabled = (float)p.UnpackFloat();
                            dataComponent.BurningEffectEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.BurningEffectTick = (float)p.UnpackFloat();
                            dataComponent.BurningEffectTickOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.BurningEffectValue = (float)p.UnpackFloat();
                            dataComponent.BurningEffectValueOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.BurstDelay = (float)p.UnpackFloat();
                            dataComponent.BurstDelayOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.BurstSize = (float)p.UnpackFloat();
                            dataComponent.BurstSizeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ChargeDecreasingTime = (float)p.UnpackFloat();
                            dataComponent.ChargeDecreasingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ChargeEnabled = (float)p.UnpackFloat();
                            dataComponent.ChargeEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ChargeIncreasingTime = (float)p.UnpackFloat();
                            dataComponent.ChargeIncreasingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ChargeMaxDmgModifier = (float)p.UnpackFloat();
                            dataComponent.ChargeMaxDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ChargeMinDmgModifier = (float)p.UnpackFloat();
                            dataComponent.ChargeMinDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ChargeSustainTime = (float)p.UnpackFloat();
                            dataComponent.ChargeSustainTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ClipSize = (float)p.UnpackFloat();
                            dataComponent.ClipSizeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.CloseCombatAssistAngle = (float)p.UnpackFloat();
                            dataComponent.CloseCombatAssistAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.CloseCombatAssistDistance = (float)p.UnpackFloat();
                            dataComponent.CloseCombatAssistDistanceOp = (StatModifier.Op)p.UnpackUInt32(2);
                            // Name order splits the pairs here: Distance0 is read, then
                            // Distance0DmgModifier and its Op, and only then Distance0Op. The same
                            // happens for Distance1 and Distance2.
                            dataComponent.Distance0 = (float)p.UnpackFloat();
                            dataComponent.Distance0DmgModifier = (float)p.UnpackFloat();
                            dataComponent.Distance0DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Distance0Op = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Distance1 = (float)p.UnpackFloat();
                            dataComponent.Distance1DmgModifier = (float)p.UnpackFloat();
                            dataComponent.Distance1DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Distance1Op = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Distance2 = (float)p.UnpackFloat();
                            dataComponent.Distance2DmgModifier = (float)p.UnpackFloat();
                            dataComponent.Distance2DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Distance2Op = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.DistanceInfluenceEnabled = (float)p.UnpackFloat();
                            dataComponent.DistanceInfluenceEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.HideWeaponDuration = (float)p.UnpackFloat();
                            dataComponent.HideWeaponDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.InitialAmmoReserve = (float)p.UnpackFloat();
                            dataComponent.InitialAmmoReserveOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.MaxAmmoReserve = (float)p.UnpackFloat();
                            dataComponent.MaxAmmoReserveOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.Penetrating = (float)p.UnpackFloat();
                            dataComponent.PenetratingOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.PowershotChargingTime = (float)p.UnpackFloat();
                            dataComponent.PowershotChargingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.PowershotEnabled = (float)p.UnpackFloat();
                            dataComponent.PowershotEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.PowershotMaxDmgModifier = (float)p.UnpackFloat();
                            dataComponent.PowershotMaxDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.PowershotMinDmgModifier = (float)p.UnpackFloat();
                            dataComponent.PowershotMinDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.PrecisionBonusConeAngle = (float)p.UnpackFloat();
                            dataComponent.PrecisionBonusConeAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.PrecisionBonusDmgModifier = (float)p.UnpackFloat();
                            dataComponent.PrecisionBonusDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.PrecisionBonusEnabled = (float)p.UnpackFloat();
                            dataComponent.PrecisionBonusEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ReloadTime = (float)p.UnpackFloat();
                            dataComponent.ReloadTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShootingConeAngle = (float)p.UnpackFloat();
                            dataComponent.ShootingConeAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShootOnRelease = (float)p.UnpackFloat();
                            dataComponent.ShootOnReleaseOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShotDamage = (float)p.UnpackFloat();
                            dataComponent.ShotDamageOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShotDelay = (float)p.UnpackFloat();
                            dataComponent.ShotDelayOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShotDistance = (float)p.UnpackFloat();
                            dataComponent.ShotDistanceOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.ShowWeaponDuration = (float)p.UnpackFloat();
                            dataComponent.ShowWeaponDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.SlowEffectDuration = (float)p.UnpackFloat();
                            dataComponent.SlowEffectDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.SlowEffectEnabled = (float)p.UnpackFloat();
                            dataComponent.SlowEffectEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                            dataComponent.SlowEffectValue = (float)p.UnpackFloat();
                            dataComponent.SlowEffectValueOp = (StatModifier.Op)p.UnpackUInt32(2);
                            // Stage is the last field of the last table, so reading it ends the
                            // stream for this TableSet.
                            dataComponent.Stage = (StatModifier.Stage)p.UnpackUInt32(3);
                        }
                    }
                }
            }

            /// <summary>
            /// This overload passes dummyStat by reference, so callers that do not collect
            /// statistics can still reach the stats overload.
            /// </summary>
            public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null)
            {
                FakePackDiff(ts1, ts2, p, ref dummyStat, stringIntMap);
            }

            /// <summary>
            /// ts1 is never read. The output is exactly what Pack writes for ts2, which Unpack, and
            /// so FakeUnpackDiff, can decode without any earlier state.
            /// </summary>
            public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
            {
                Pack(ts2, p, ref stats, stringIntMap);
            }

            /// <summary>
            /// ts1 is never read, and ts2 is fully overwritten by a plain Unpack. This pairs with
            /// FakePackDiff, whose output is a full pack.
            /// </summary>
            public void FakeUnpackDiff(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap = null)
            {
                Unpack(ts2, p, stringIntMap);
            }

            /// <summary>
            /// Forwards to the stats-taking PackDiff with dummyStat, so callers can skip the stats
            /// argument.
            /// </summary>
            public void PackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null)
            {
                PackDiff(ts1, ts2, p, ref dummyStat, stringIntMap);
            }
        }
    }
}
