/*
 * Serializes a whole TableSet into a BitPacker as one flat bit stream and records how many bits
 * each part took. NaiveFullPack writes the next id and the live entity ids first, then 22
 * component tables in alphabetical order of their names. Each table is a one-bit presence flag,
 * then, if non-empty, an entry count and one record per entry: its 32-bit key followed by its
 * fields in a fixed order. Strings become fixed-width indexes from the caller's StringIntMap, and
 * references to other entities become their ids. A reader must consume exactly this order, with
 * the same bit widths and the same string map.
 */
namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Appends the full contents of ts to p and fills one Stats field per section with the
            /// bits that section used. Nothing is cleared first, so whatever p already holds stays
            /// in front of this data. stringIntMap may be omitted only when every table that stores
            /// strings is empty: BeaconStats, Class, Client, ItemInstance, ItemType,
            /// ItemViewComponent, MapConfig and MatchConfig. Indexing a null map throws a
            /// NullReferenceException, and the write stops partway.
            /// </summary>
            public void NaiveFullPack(TableSet ts, Aftermath.Common.Packer.BitPacker p, ref Packer.Stats stats, Aftermath.Common.Packer.StringIntMap stringIntMap = null)
            {
                // NextId is written at a full 32 bits before anything else, so a reader gets it
                // back unchanged ahead of the entity list.
                p.PackUInt32(ts.NextId, 32);
                // Each Stats field starts as the negated running bit count and gets the new count
                // added once its section is written, which leaves the difference. For example,
                // BitCount 100 before and 164 after gives Entities = 64. This relies on BitCount
                // only growing while the section is written.
                stats.Entities = -p.BitCount;
                // The entity count uses only EntityCountBits bits, so it has to fit that width.
                // Only the first _entityCount slots of _entityIds are written, each as a raw
                // 32-bit id, so any capacity beyond the count never reaches the stream.
                p.PackUInt32((uint)ts._entityCount, EntityCountBits);
                for (var i = 0; i < ts._entityCount; i++) p.PackUInt32(ts._entityIds[i], 32);
                stats.Entities += p.BitCount;
                stats.AmmoPowerUpStats = -p.BitCount;
                // An empty table costs a single 0 bit and no count, which is why the count written
                // for a non-empty table can be stored minus one.
                if (ts.AmmoPowerUpStats.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    // Storing Count-1 lets the full EntityCountBits range describe 1 through
                    // 2^bits entries, because 0 is covered by the flag. With EntityCountBits = 8,
                    // a table of 256 entries is written as 255, and one entry is written as 0.
                    p.PackUInt32((uint)(ts.AmmoPowerUpStats.Count-1), EntityCountBits);
                    // Records come out in the dictionary's enumeration order. Each record carries
                    // its own key, so a reader can rebuild the table by key without relying on any
                    // particular order.
                    foreach (var kv in ts.AmmoPowerUpStats)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        p.PackFloat(x.AmmoCountPercent);
                        // The enum is cast to uint and always takes 32 bits, however few values it
                        // has. A negative underlying value wraps to a large unsigned number, and
                        // the reader has to cast it back the same way.
                        p.PackUInt32((uint)x.AmmoPowerUpType, 32);
                        p.PackVector2(x.Center);
                        p.PackFloat(x.ColliderRadius);
                        p.PackFloat(x.RespawnTime);
                        p.PackFloat(x.StartSpawnTime);
                    }
                }
                // Closes the AmmoPowerUpStats measurement: the total includes its presence bit,
                // its count and every record.
                stats.AmmoPowerUpStats += p.BitCount;
                stats.BeaconStats = -p.BitCount;
                if (ts.BeaconStats.Count == 0) p.PackByte(0, 1);
                else
                {
                    // Every section from here on follows the same flag, Count-1, key-then-fields
                    // layout. Only the field list differs.
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.BeaconStats.Count-1), EntityCountBits);
                    foreach (var kv in ts.BeaconStats)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        p.PackUInt32(x.CaptureTime, 32);
                        p.PackVector2(x.Center);
                        // The beacon name is not written as text. It is written as its integer
                        // index in stringIntMap, stored in stringIntMap.UsedBits bits. The reader
                        // needs the same map, with the same indexes, to turn it back into a
                        // string, and the map must already contain every name.
                        p.PackUInt32(stringIntMap[x.Name],stringIntMap.UsedBits);
                        p.PackFloat(x.Radius);
                    }
                }
                stats.BeaconStats += p.BitCount;
                stats.CharacterConfig = -p.BitCount;
                if (ts.CharacterConfig.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CharacterConfig.Count-1), EntityCountBits);
                    foreach (var kv in ts.CharacterConfig)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // Booleans go through PackBool rather than a 32-bit slot, so they are the
                        // only compact fields in this record. The two timing values below are
                        // signed 32-bit integers and keep their sign.
                        p.PackBool(x.AimAssistDelayWorksOnBarrelsOnly);
                        p.PackFloat(x.AimAssistEnableTimeSeconds);
                        p.PackFloat(x.ColliderHeight);
                        p.PackFloat(x.ColliderRadius);
                        p.PackFloat(x.CooperativeHealBonus);
                        // PackSInt32 is used for int fields so negative values round-trip.
                        // PackUInt32 is kept for keys, ids, enums and string indexes.
                        p.PackSInt32(x.MovementEffectMinDelta, 32);
                        p.PackSInt32(x.SpawnInvincibilitySeconds, 32);
                    }
                }
                stats.CharacterConfig += p.BitCount;
                stats.CharacterModifier = -p.BitCount;
                if (ts.CharacterModifier.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CharacterModifier.Count-1), EntityCountBits);
                    foreach (var kv in ts.CharacterModifier)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // Every modifier field is written as a float value immediately followed by
                        // its operation enum as 32 bits. Adding a field therefore means adding
                        // both halves, in the same place on both the writing and the reading side.
                        p.PackFloat(x.ExitFromInvisibilityTime);
                        p.PackUInt32((uint)x.ExitFromInvisibilityTimeOp, 32);
                        p.PackFloat(x.GrenadeBarrierDamageReduction);
                        p.PackUInt32((uint)x.GrenadeBarrierDamageReductionOp, 32);
                        p.PackFloat(x.GrenadeBarrierLifetime);
                        p.PackUInt32((uint)x.GrenadeBarrierLifetimeOp, 32);
                        p.PackFloat(x.GrenadeBarrierMode);
                        p.PackUInt32((uint)x.GrenadeBarrierModeOp, 32);
                        p.PackFloat(x.GrenadeContactExplosingMode);
                        p.PackUInt32((uint)x.GrenadeContactExplosingModeOp, 32);
                        p.PackFloat(x.GrenadeCooldownTime);
                        p.PackUInt32((uint)x.GrenadeCooldownTimeOp, 32);
                        p.PackFloat(x.GrenadeExplosingDamageMode);
                        p.PackUInt32((uint)x.GrenadeExplosingDamageModeOp, 32);
                        p.PackFloat(x.GrenadeExplosingMaxDamage);
                        p.PackUInt32((uint)x.GrenadeExplosingMaxDamageOp, 32);
                        p.PackFloat(x.GrenadeExplosingMinDamage);
                        p.PackUInt32((uint)x.GrenadeExplosingMinDamageOp, 32);
                        p.PackFloat(x.GrenadeExplosingRadius);
                        p.PackUInt32((uint)x.GrenadeExplosingRadiusOp, 32);
                        p.PackFloat(x.GrenadeExplosingTime);
                        p.PackUInt32((uint)x.GrenadeExplosingTimeOp, 32);
                        p.PackFloat(x.GrenadeHealLifetime);
                        p.PackUInt32((uint)x.GrenadeHealLifetimeOp, 32);
                        p.PackFloat(x.GrenadeHealMode);
                        p.PackUInt32((uint)x.GrenadeHealModeOp, 32);
                        p.PackFloat(x.GrenadeHealStrength);
                        p.PackUInt32((uint)x.GrenadeHealStrengthOp, 32);
                        p.PackFloat(x.GrenadeThrowingTime);
                        p.PackUInt32((uint)x.GrenadeThrowingTimeOp, 32);
                        p.PackFloat(x.HealRadius);
                        p.PackUInt32((uint)x.HealRadiusOp, 32);
                        p.PackFloat(x.HealSpeed);
                        p.PackUInt32((uint)x.HealSpeedOp, 32);
                        p.PackFloat(x.InvisibilityCooldownTime);
                        p.PackUInt32((uint)x.InvisibilityCooldownTimeOp, 32);
                        p.PackFloat(x.Invisible);
                        p.PackUInt32((uint)x.InvisibleOp, 32);
                        p.PackFloat(x.MaxHealth);
                        p.PackUInt32((uint)x.MaxHealthOp, 32);
                        p.PackFloat(x.MaxShield);
                        p.PackUInt32((uint)x.MaxShieldOp, 32);
                        p.PackFloat(x.RegenerationDelay);
                        p.PackUInt32((uint)x.RegenerationDelayOp, 32);
                        p.PackFloat(x.RegenerationSpeed);
                        p.PackUInt32((uint)x.RegenerationSpeedOp, 32);
                        p.PackFloat(x.ReviveTimeSeconds);
                        p.PackUInt32((uint)x.ReviveTimeSecondsOp, 32);
                        p.PackFloat(x.RunSpeed);
                        p.PackUInt32((uint)x.RunSpeedOp, 32);
                        p.PackFloat(x.ShieldGainAssist);
                        p.PackUInt32((uint)x.ShieldGainAssistOp, 32);
                        p.PackFloat(x.ShieldGainKill);
                        p.PackUInt32((uint)x.ShieldGainKillOp, 32);
                        // Stage is the one CharacterModifier field with no paired Op. It sits
                        // between ShieldGainKill and SwitchFromGrenadeTime, following the
                        // alphabetical field order rather than being placed at the end.
                        p.PackUInt32((uint)x.Stage, 32);
                        p.PackFloat(x.SwitchFromGrenadeTime);
                        p.PackUInt32((uint)x.SwitchFromGrenadeTimeOp, 32);
                        p.PackFloat(x.SwitchToGrenadeTime);
                        p.PackUInt32((uint)x.SwitchToGrenadeTimeOp, 32);
                        p.PackFloat(x.TurnSpeed);
                        p.PackUInt32((uint)x.TurnSpeedOp, 32);
                        p.PackFloat(x.WalkSpeed);
                        p.PackUInt32((uint)x.WalkSpeedOp, 32);
                    }
                }
                // CharacterModifier records are large: each holds 29 value-and-op pairs plus
                // Stage. Its Stats entry will usually dominate whenever the table is non-empty.
                stats.CharacterModifier += p.BitCount;
                stats.Class = -p.BitCount;
                if (ts.Class.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Class.Count-1), EntityCountBits);
                    foreach (var kv in ts.Class)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // Level is packed as a signed 32-bit integer, and the class name as a
                        // string-map index like the other names.
                        p.PackSInt32(x.Level, 32);
                        p.PackUInt32(stringIntMap[x.Name],stringIntMap.UsedBits);
                    }
                }
                stats.Class += p.BitCount;
                stats.Client = -p.BitCount;
                if (ts.Client.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Client.Count-1), EntityCountBits);
                    foreach (var kv in ts.Client)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // A client record mixes three string indexes (account name, class name,
                        // name) with numeric fields. Each index uses the same UsedBits width, so
                        // all strings share one index space.
                        p.PackUInt32(stringIntMap[x.AccountName],stringIntMap.UsedBits);
                        p.PackUInt32(x.BotDifficulty, 32);
                        p.PackSInt32(x.CharacterId, 32);
                        p.PackUInt32(stringIntMap[x.ClassName],stringIntMap.UsedBits);
                        p.PackSInt32(x.EloRating, 32);
                        p.PackBool(x.IsBot);
                        p.PackSInt32(x.Level, 32);
                        p.PackUInt32(stringIntMap[x.Name],stringIntMap.UsedBits);
                        p.PackSInt32(x.RankPoints, 32);
                        // A missing team is written as id 0, and any other team as its Id. The
                        // reader has to treat 0 as no team, and the team table itself is written
                        // later in the stream.
                        if (x.Team is null) p.PackUInt32(0, 32);
                        else p.PackUInt32(x.Team.Id, 32);
                    }
                }
                stats.Client += p.BitCount;
                stats.EffectsConfig = -p.BitCount;
                if (ts.EffectsConfig.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.EffectsConfig.Count-1), EntityCountBits);
                    foreach (var kv in ts.EffectsConfig)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // This record has a single signed field after its key, so each entry costs
                        // 64 bits plus the section header.
                        p.PackSInt32(x.MovementEffectMinDelta, 32);
                    }
                }
                stats.EffectsConfig += p.BitCount;
                stats.ExplosiveBarrelStats = -p.BitCount;
                if (ts.ExplosiveBarrelStats.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ExplosiveBarrelStats.Count-1), EntityCountBits);
                    foreach (var kv in ts.ExplosiveBarrelStats)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // Barrel records mix floats for geometry and timing with signed integers
                        // for health, damage and the preview radius. Each kind keeps its own
                        // packing call, so the reader must match the type at every position.
                        p.PackVector2(x.Center);
                        p.PackFloat(x.ColliderHeight);
                        p.PackFloat(x.ColliderRadius);
                        p.PackFloat(x.DamageRadius);
                        p.PackSInt32(x.Health, 32);
                        p.PackSInt32(x.MaxDamage, 32);
                        p.PackSInt32(x.MinDamage, 32);
                        p.PackSInt32(x.RadiusPreview, 32);
                        p.PackFloat(x.RespawnTime);
                    }
                }
                stats.ExplosiveBarrelStats += p.BitCount;
                stats.FloatingMessagesConfig = -p.BitCount;
                if (ts.FloatingMessagesConfig.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.FloatingMessagesConfig.Count-1), EntityCountBits);
                    foreach (var kv in ts.FloatingMessagesConfig)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // Only the message lifetime follows the key.
                        p.PackFloat(x.LifeTimeInSeconds);
                    }
                }
                stats.FloatingMessagesConfig += p.BitCount;
                stats.GrenadeConfig = -p.BitCount;
                if (ts.GrenadeConfig.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GrenadeConfig.Count-1), EntityCountBits);
                    foreach (var kv in ts.GrenadeConfig)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // All 14 grenade physics values are floats written back to back in
                        // alphabetical order of their names. None of them carries an op, unlike
                        // the modifier tables.
                        p.PackFloat(x.FloorDampening);
                        p.PackFloat(x.FloorRestitution);
                        p.PackFloat(x.Gravity);
                        p.PackFloat(x.GrenadeCancelTreshold);
                        p.PackFloat(x.MaxThrowAngle);
                        p.PackFloat(x.MaxThrowDistance);
                        p.PackFloat(x.MinThrowAngle);
                        p.PackFloat(x.MinThrowDistance);
                        p.PackFloat(x.R);
                        p.PackFloat(x.StartingHeight);
                        p.PackFloat(x.StartingLocalX);
                        p.PackFloat(x.StartingLocalY);
                        p.PackFloat(x.TallWallHeight);
                        p.PackFloat(x.WallRestitution);
                    }
                }
                stats.GrenadeConfig += p.BitCount;
                stats.InvisibilitySpotStats = -p.BitCount;
                if (ts.InvisibilitySpotStats.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.InvisibilitySpotStats.Count-1), EntityCountBits);
                    foreach (var kv in ts.InvisibilitySpotStats)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // An invisibility spot is a centre vector and a radius.
                        p.PackVector2(x.Center);
                        p.PackFloat(x.CollideRadius);
                    }
                }
                stats.InvisibilitySpotStats += p.BitCount;
                stats.ItemInstance = -p.BitCount;
                if (ts.ItemInstance.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ItemInstance.Count-1), EntityCountBits);
                    foreach (var kv in ts.ItemInstance)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // The icon and rarity strings both go through stringIntMap, so item
                        // instances also need the map whenever this table is non-empty.
                        p.PackUInt32(stringIntMap[x.Icon],stringIntMap.UsedBits);
                        // Both entity references in an item instance, ItemType and Owner, use the
                        // same null-as-0 rule as the client's team.
                        if (x.ItemType is null) p.PackUInt32(0, 32);
                        else p.PackUInt32(x.ItemType.Id, 32);
                        p.PackSInt32(x.Level, 32);
                        if (x.Owner is null) p.PackUInt32(0, 32);
                        else p.PackUInt32(x.Owner.Id, 32);
                        // Perks is cast to uint and written as 32 bits, in the same way as the
                        // enum fields elsewhere.
                        p.PackUInt32((uint)x.Perks, 32);
                        p.PackSInt32(x.Power, 32);
                        p.PackUInt32(stringIntMap[x.Rarity],stringIntMap.UsedBits);
                    }
                }
                stats.ItemInstance += p.BitCount;
                stats.ItemType = -p.BitCount;
                if (ts.ItemType.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ItemType.Count-1), EntityCountBits);
                    foreach (var kv in ts.ItemType)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // An item type is two string indexes after its key, so its size depends
                        // entirely on UsedBits.
                        p.PackUInt32(stringIntMap[x.Name],stringIntMap.UsedBits);
                        p.PackUInt32(stringIntMap[x.SlotName],stringIntMap.UsedBits);
                    }
                }
                stats.ItemType += p.BitCount;
                stats.ItemViewComponent = -p.BitCount;
                if (ts.ItemViewComponent.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ItemViewComponent.Count-1), EntityCountBits);
                    foreach (var kv in ts.ItemViewComponent)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // A view component points back to its item instance by Id, with 0 written
                        // when the reference is null.
                        if (x.ItemInstance is null) p.PackUInt32(0, 32);
                        else p.PackUInt32(x.ItemInstance.Id, 32);
                        p.PackUInt32(stringIntMap[x.Model],stringIntMap.UsedBits);
                        p.PackUInt32(stringIntMap[x.Name],stringIntMap.UsedBits);
                    }
                }
                stats.ItemViewComponent += p.BitCount;
                stats.MapConfig = -p.BitCount;
                if (ts.MapConfig.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MapConfig.Count-1), EntityCountBits);
                    foreach (var kv in ts.MapConfig)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // The map name is packed as an index, followed by three floats: two clamp
                        // positions and the grid size.
                        p.PackUInt32(stringIntMap[x.MapName],stringIntMap.UsedBits);
                        p.PackFloat(x.MapNavigationClampPositionX);
                        p.PackFloat(x.MapNavigationClampPositionY);
                        p.PackFloat(x.NavigationGridSize);
                    }
                }
                stats.MapConfig += p.BitCount;
                stats.MatchConfig = -p.BitCount;
                if (ts.MatchConfig.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MatchConfig.Count-1), EntityCountBits);
                    foreach (var kv in ts.MatchConfig)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // The two durations are signed integers. GameId is a string and goes
                        // through the map like the names.
                        p.PackSInt32(x.CountdownSeconds, 32);
                        p.PackSInt32(x.DurationSeconds, 32);
                        p.PackUInt32(stringIntMap[x.GameId],stringIntMap.UsedBits);
                    }
                }
                stats.MatchConfig += p.BitCount;
                stats.MetaMatchOptions = -p.BitCount;
                if (ts.MetaMatchOptions.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MetaMatchOptions.Count-1), EntityCountBits);
                    foreach (var kv in ts.MetaMatchOptions)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // A meta-options record is just its key and one boolean bit.
                        p.PackBool(x.GrenadesEnabled);
                    }
                }
                stats.MetaMatchOptions += p.BitCount;
                stats.StaticBoxCollider = -p.BitCount;
                if (ts.StaticBoxCollider.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.StaticBoxCollider.Count-1), EntityCountBits);
                    foreach (var kv in ts.StaticBoxCollider)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // A box collider carries a height, a raycast radius and a 2D size vector.
                        // The circle collider below carries only a height and a radius.
                        p.PackFloat(x.Height);
                        p.PackFloat(x.RaycastRadius);
                        p.PackVector2(x.Size);
                    }
                }
                stats.StaticBoxCollider += p.BitCount;
                stats.StaticCircleCollider = -p.BitCount;
                if (ts.StaticCircleCollider.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.StaticCircleCollider.Count-1), EntityCountBits);
                    foreach (var kv in ts.StaticCircleCollider)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        p.PackFloat(x.Height);
                        p.PackFloat(x.Radius);
                    }
                }
                stats.StaticCircleCollider += p.BitCount;
                stats.Team = -p.BitCount;
                if (ts.Team.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Team.Count-1), EntityCountBits);
                    foreach (var kv in ts.Team)
                    {
                        p.PackUInt32(kv.Key, 32);
                        // Team records write nothing but their key, so a team entry costs exactly
                        // 32 bits. Client records refer to teams by these ids.
                        var x = kv.Value;
                    }
                }
                stats.Team += p.BitCount;
                stats.Transform = -p.BitCount;
                if (ts.Transform.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Transform.Count-1), EntityCountBits);
                    foreach (var kv in ts.Transform)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // Transforms carry an angle, as a float, and a position, as a 2D vector,
                        // after the key.
                        p.PackFloat(x.Angle);
                        p.PackVector2(x.Position);
                    }
                }
                stats.Transform += p.BitCount;
                stats.WeaponModifier = -p.BitCount;
                if (ts.WeaponModifier.Count == 0) p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponModifier.Count-1), EntityCountBits);
                    foreach (var kv in ts.WeaponModifier)
                    {
                        p.PackUInt32(kv.Key, 32);
                        var x = kv.Value;
                        // Weapon modifiers use the same float-then-op pairing as character
                        // modifiers, with the fields in alphabetical order of their names.
                        p.PackFloat(x.AimingAssistConeAngle);
                        p.PackUInt32((uint)x.AimingAssistConeAngleOp, 32);
                        p.PackFloat(x.Aoe);
                        p.PackUInt32((uint)x.AoeOp, 32);
                        p.PackFloat(x.BurningEffectDuration);
                        p.PackUInt32((uint)x.BurningEffectDurationOp, 32);
                        p.PackFloat(x.BurningEffectEnabled);
                        p.PackUInt32((uint)x.BurningEffectEnabledOp, 32);
                        p.PackFloat(x.BurningEffectTick);
                        p.PackUInt32((uint)x.BurningEffectTickOp, 32);
                        p.PackFloat(x.BurningEffectValue);
                        p.PackUInt32((uint)x.BurningEffectValueOp, 32);
                        p.PackFloat(x.BurstDelay);
                        p.PackUInt32((uint)x.BurstDelayOp, 32);
                        p.PackFloat(x.BurstSize);
                        p.PackUInt32((uint)x.BurstSizeOp, 32);
                        p.PackFloat(x.ChargeDecreasingTime);
                        p.PackUInt32((uint)x.ChargeDecreasingTimeOp, 32);
                        p.PackFloat(x.ChargeEnabled);
                        p.PackUInt32((uint)x.ChargeEnabledOp, 32);
                        p.PackFloat(x.ChargeIncreasingTime);
                        p.PackUInt32((uint)x.ChargeIncreasingTimeOp, 32);
                        p.PackFloat(x.ChargeMaxDmgModifier);
                        p.PackUInt32((uint)x.ChargeMaxDmgModifierOp, 32);
                        p.PackFloat(x.ChargeMinDmgModifier);
                        p.PackUInt32((uint)x.ChargeMinDmgModifierOp, 32);
                        p.PackFloat(x.ChargeSustainTime);
                        p.PackUInt32((uint)x.ChargeSustainTimeOp, 32);
                        p.PackFloat(x.ClipSize);
                        p.PackUInt32((uint)x.ClipSizeOp, 32);
                        p.PackFloat(x.CloseCombatAssistAngle);
                        p.PackUInt32((uint)x.CloseCombatAssistAngleOp, 32);
                        p.PackFloat(x.CloseCombatAssistDistance);
                        p.PackUInt32((uint)x.CloseCombatAssistDistanceOp, 32);
                        // The Distance fields break the strict value-then-op pattern. Each group
                        // is written as the distance, its damage modifier, the damage modifier's
                        // op and only then the distance's op, following the alphabetical order of
                        // the field names. A reader that expects alternating value and op pairs
                        // would misread everything after this point.
                        p.PackFloat(x.Distance0);
                        p.PackFloat(x.Distance0DmgModifier);
                        p.PackUInt32((uint)x.Distance0DmgModifierOp, 32);
                        p.PackUInt32((uint)x.Distance0Op, 32);
                        p.PackFloat(x.Distance1);
                        p.PackFloat(x.Distance1DmgModifier);
                        p.PackUInt32((uint)x.Distance1DmgModifierOp, 32);
                        p.PackUInt32((uint)x.Distance1Op, 32);
                        p.PackFloat(x.Distance2);
                        p.PackFloat(x.Distance2DmgModifier);
                        p.PackUInt32((uint)x.Distance2DmgModifierOp, 32);
                        p.PackUInt32((uint)x.Distance2Op, 32);
                        p.PackFloat(x.DistanceInfluenceEnabled);
                        p.PackUInt32((uint)x.DistanceInfluenceEnabledOp, 32);
                        p.PackFloat(x.HideWeaponDuration);
                        p.PackUInt32((uint)x.HideWeaponDurationOp, 32);
                        p.PackFloat(x.InitialAmmoReserve);
                        p.PackUInt32((uint)x.InitialAmmoReserveOp, 32);
                        p.PackFloat(x.MaxAmmoReserve);
                        p.PackUInt32((uint)x.MaxAmmoReserveOp, 32);
                        p.PackFloat(x.Penetrating);
                        p.PackUInt32((uint)x.PenetratingOp, 32);
                        p.PackFloat(x.PowershotChargingTime);
                        p.PackUInt32((uint)x.PowershotChargingTimeOp, 32);
                        p.PackFloat(x.PowershotEnabled);
                        p.PackUInt32((uint)x.PowershotEnabledOp, 32);
                        p.PackFloat(x.PowershotMaxDmgModifier);
                        p.PackUInt32((uint)x.PowershotMaxDmgModifierOp, 32);
                        p.PackFloat(x.PowershotMinDmgModifier);
                        p.PackUInt32((uint)x.PowershotMinDmgModifierOp, 32);
                        p.PackFloat(x.PrecisionBonusConeAngle);
                        p.PackUInt32((uint)x.PrecisionBonusConeAngleOp, 32);
                        p.PackFloat(x.PrecisionBonusDmgModifier);
                        p.PackUInt32((uint)x.PrecisionBonusDmgModifierOp, 32);
                        p.PackFloat(x.PrecisionBonusEnabled);
                        p.PackUInt32((uint)x.PrecisionBonusEnabledOp, 32);
                        p.PackFloat(x.ReloadTime);
                        p.PackUInt32((uint)x.ReloadTimeOp, 32);
                        p.PackFloat(x.ShootingConeAngle);
                        p.PackUInt32((uint)x.ShootingConeAngleOp, 32);
                        p.PackFloat(x.ShootOnRelease);
                        p.PackUInt32((uint)x.ShootOnReleaseOp, 32);
                        p.PackFloat(x.ShotDamage);
                        p.PackUInt32((uint)x.ShotDamageOp, 32);
                        p.PackFloat(x.ShotDelay);
                        p.PackUInt32((uint)x.ShotDelayOp, 32);
                        p.PackFloat(x.ShotDistance);
                        p.PackUInt32((uint)x.ShotDistanceOp, 32);
                        p.PackFloat(x.ShowWeaponDuration);
                        p.PackUInt32((uint)x.ShowWeaponDurationOp, 32);
                        p.PackFloat(x.SlowEffectDuration);
                        p.PackUInt32((uint)x.SlowEffectDurationOp, 32);
                        p.PackFloat(x.SlowEffectEnabled);
                        p.PackUInt32((uint)x.SlowEffectEnabledOp, 32);
                        p.PackFloat(x.SlowEffectValue);
                        p.PackUInt32((uint)x.SlowEffectValueOp, 32);
                        // Stage closes each weapon modifier record as a bare 32-bit enum with no
                        // op, just as in CharacterModifier.
                        p.PackUInt32((uint)x.Stage, 32);
                    }
                }
                // Closes the last measured section. The sum of all Stats fields equals the bits
                // appended by this call, minus the first 32 bits for NextId, which sit before the
                // Entities measurement begins.
                stats.WeaponModifier += p.BitCount;
            }
        } // Packer
    } // TableSet
} // Aftermath.Common.RuleBook
