/*
 * Writes a whole TableSet into a BitPacker bit stream and records how many bits each part of it
 * takes. NaivePack first writes the next free id, then the list of entity ids, then each component
 * table in a fixed alphabetical sequence. Each table starts with a one-bit presence flag. A
 * non-empty table then holds a row count and its rows, each a 32-bit key followed by the row's
 * fields. Text fields are written as fixed-width codes from the optional StringIntMap, and links
 * to other rows are written as the linked row's Id. Around each section a Stats field is set to
 * the negated bit count and then has the new bit count added, so it ends up holding that section's
 * size in bits.
 */
using Aftermath.Common.Packer;

namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Every value is written at a fixed width whatever its actual size, and the bit layout
            /// is set only by the order of the Pack calls below. A reader must consume the same
            /// fields in the same order and at the same widths; adding, removing or reordering one
            /// call shifts every later bit. ts is only read. stats is passed by ref so the caller's
            /// struct receives the per-section sizes. stringIntMap is indexed directly inside rows
            /// that have text fields, so it can be left null only when all of those tables are
            /// empty.
            /// </summary>
            public void NaivePack(
                TableSet ts,
                BitPacker p,
                ref Stats stats,
                StringIntMap stringIntMap = null)
            {
                // NextId is written before stats.Entities starts measuring, so its 32 bits belong
                // to no Stats field: the sum of all Stats fields is 32 less than the number of
                // bits this method adds to p.
                p.PackUInt32(ts.NextId, 32);

                // Storing the negated count now and adding the count after the section turns the
                // field into a difference. If BitCount is 40 here and 140 after the entity ids,
                // Entities ends as 100.
                stats.Entities = -p.BitCount;

                // Unlike the table counts below, the entity count is written as it is, not minus
                // one. Zero entities can therefore be stored, but the largest count that fits is
                // one less than 2 to the power EntityCountBits; with a width of 8, for example,
                // that is 255.
                p.PackUInt32((uint)ts._entityCount, EntityCountBits);
                // Only the first _entityCount slots of _entityIds are written, in index order,
                // each at 32 bits; slots beyond that count are not written.
                for (int c = 0; c < ts._entityCount; c++)
                {
                    p.PackUInt32(ts._entityIds[c], 32);
                }

                // Entities now covers the count field plus 32 bits per id. For example, 10 ids
                // with an 8-bit count field give 8 + 320 = 328.
                stats.Entities += p.BitCount;

                // table AmmoPowerUpStats
                stats.AmmoPowerUpStats = -p.BitCount;

                // An empty table costs exactly one bit, a 0 flag, and nothing more, so a reader
                // must read this flag before it expects a count.
                if (ts.AmmoPowerUpStats.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    // Every non-empty table starts with a 1 flag, then a count, then its rows, the
                    // same shape used by all tables after this one.
                    p.PackByte(1, 1);
                    // The flag already covers zero rows, so the count is stored minus one and the
                    // whole range of the field can be used. One row is written as 0, and with an
                    // 8-bit field a table could hold 256 rows, written as 255. The row count must
                    // stay within that range to fit.
                    p.PackUInt32((uint)(ts.AmmoPowerUpStats.Count - 1), EntityCountBits);
                    // Rows are written in the order the table enumerates them. Each row starts
                    // with its own 32-bit key, so a reader can rebuild rows by key rather than by
                    // position.
                    foreach (var kvp in ts.AmmoPowerUpStats)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // Fields inside a row follow alphabetical order of their names, here
                        // AmmoCountPercent through StartSpawnTime. The reader's order must match
                        // this exactly.
                        p.PackFloat(v.AmmoCountPercent);
                        // Enum values are cast to uint and always take a full 32 bits, however few
                        // members the enum has.
                        p.PackUInt32((uint)v.AmmoPowerUpType, 32);
                        p.PackVector2(v.Center);
                        p.PackFloat(v.ColliderRadius);
                        p.PackFloat(v.RespawnTime);
                        p.PackFloat(v.StartSpawnTime);
                    }
                }

                // For three AmmoPowerUpStats rows this section holds the 1-bit flag, the count 2,
                // and per row a 32-bit key, a 32-bit type and whatever PackFloat and PackVector2
                // emit for the other five fields.
                stats.AmmoPowerUpStats += p.BitCount;

                // table BeaconStats
                stats.BeaconStats = -p.BitCount;

                if (ts.BeaconStats.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.BeaconStats.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.BeaconStats)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // CaptureTime is unsigned and written at a full 32 bits.
                        p.PackUInt32(v.CaptureTime, 32);
                        p.PackVector2(v.Center);
                        // Name is not written as text. stringIntMap turns it into an integer code
                        // packed in UsedBits bits, so a reader needs the same map to turn the code
                        // back into the string. With a null map this line throws as soon as
                        // BeaconStats has a row.
                        p.PackUInt32(stringIntMap[v.Name], stringIntMap.UsedBits);
                        p.PackFloat(v.Radius);
                    }
                }

                stats.BeaconStats += p.BitCount;

                // table CharacterConfig
                stats.CharacterConfig = -p.BitCount;

                if (ts.CharacterConfig.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CharacterConfig.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.CharacterConfig)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // Booleans go through PackBool. This is the only call in the
                        // CharacterConfig row that is neither a float nor a 32-bit integer.
                        p.PackBool(v.AimAssistDelayWorksOnBarrelsOnly);
                        p.PackFloat(v.AimAssistEnableTimeSeconds);
                        p.PackFloat(v.ColliderHeight);
                        p.PackFloat(v.ColliderRadius);
                        p.PackFloat(v.CooperativeHealBonus);
                        // These two values are signed, so they use PackSInt32 at 32 bits, while
                        // keys and ids use PackUInt32.
                        p.PackSInt32(v.MovementEffectMinDelta, 32);
                        p.PackSInt32(v.SpawnInvincibilitySeconds, 32);
                    }
                }

                stats.CharacterConfig += p.BitCount;

                // table CharacterModifier
                stats.CharacterModifier = -p.BitCount;

                if (ts.CharacterModifier.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.CharacterModifier.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.CharacterModifier)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // CharacterModifier rows pair each float value with an Op enum: the value
                        // first, then the Op cast to uint at 32 bits. Each pair costs 32 bits plus
                        // the float's width.
                        p.PackFloat(v.ExitFromInvisibilityTime);
                        p.PackUInt32((uint)v.ExitFromInvisibilityTimeOp, 32);
                        p.PackFloat(v.GrenadeBarrierDamageReduction);
                        p.PackUInt32((uint)v.GrenadeBarrierDamageReductionOp, 32);
                        p.PackFloat(v.GrenadeBarrierLifetime);
                        p.PackUInt32((uint)v.GrenadeBarrierLifetimeOp, 32);
                        p.PackFloat(v.GrenadeBarrierMode);
                        p.PackUInt32((uint)v.GrenadeBarrierModeOp, 32);
                        p.PackFloat(v.GrenadeContactExplosingMode);
                        p.PackUInt32((uint)v.GrenadeContactExplosingModeOp, 32);
                        p.PackFloat(v.GrenadeCooldownTime);
                        p.PackUInt32((uint)v.GrenadeCooldownTimeOp, 32);
                        p.PackFloat(v.GrenadeExplosingDamageMode);
                        p.PackUInt32((uint)v.GrenadeExplosingDamageModeOp, 32);
                        p.PackFloat(v.GrenadeExplosingMaxDamage);
                        p.PackUInt32((uint)v.GrenadeExplosingMaxDamageOp, 32);
                        p.PackFloat(v.GrenadeExplosingMinDamage);
                        p.PackUInt32((uint)v.GrenadeExplosingMinDamageOp, 32);
                        p.PackFloat(v.GrenadeExplosingRadius);
                        p.PackUInt32((uint)v.GrenadeExplosingRadiusOp, 32);
                        p.PackFloat(v.GrenadeExplosingTime);
                        p.PackUInt32((uint)v.GrenadeExplosingTimeOp, 32);
                        p.PackFloat(v.GrenadeHealLifetime);
                        p.PackUInt32((uint)v.GrenadeHealLifetimeOp, 32);
                        p.PackFloat(v.GrenadeHealMode);
                        p.PackUInt32((uint)v.GrenadeHealModeOp, 32);
                        p.PackFloat(v.GrenadeHealStrength);
                        p.PackUInt32((uint)v.GrenadeHealStrengthOp, 32);
                        p.PackFloat(v.GrenadeThrowingTime);
                        p.PackUInt32((uint)v.GrenadeThrowingTimeOp, 32);
                        p.PackFloat(v.HealRadius);
                        p.PackUInt32((uint)v.HealRadiusOp, 32);
                        p.PackFloat(v.HealSpeed);
                        p.PackUInt32((uint)v.HealSpeedOp, 32);
                        p.PackFloat(v.InvisibilityCooldownTime);
                        p.PackUInt32((uint)v.InvisibilityCooldownTimeOp, 32);
                        p.PackFloat(v.Invisible);
                        p.PackUInt32((uint)v.InvisibleOp, 32);
                        p.PackFloat(v.MaxHealth);
                        p.PackUInt32((uint)v.MaxHealthOp, 32);
                        p.PackFloat(v.MaxShield);
                        p.PackUInt32((uint)v.MaxShieldOp, 32);
                        p.PackFloat(v.RegenerationDelay);
                        p.PackUInt32((uint)v.RegenerationDelayOp, 32);
                        p.PackFloat(v.RegenerationSpeed);
                        p.PackUInt32((uint)v.RegenerationSpeedOp, 32);
                        p.PackFloat(v.ReviveTimeSeconds);
                        p.PackUInt32((uint)v.ReviveTimeSecondsOp, 32);
                        p.PackFloat(v.RunSpeed);
                        p.PackUInt32((uint)v.RunSpeedOp, 32);
                        p.PackFloat(v.ShieldGainAssist);
                        p.PackUInt32((uint)v.ShieldGainAssistOp, 32);
                        p.PackFloat(v.ShieldGainKill);
                        p.PackUInt32((uint)v.ShieldGainKillOp, 32);
                        // Stage has no paired value. It sits among the pairs at its alphabetical
                        // place, between ShieldGainKill and SwitchFromGrenadeTime, so a reader
                        // must expect a single 32-bit field here and not a float.
                        p.PackUInt32((uint)v.Stage, 32);
                        p.PackFloat(v.SwitchFromGrenadeTime);
                        p.PackUInt32((uint)v.SwitchFromGrenadeTimeOp, 32);
                        p.PackFloat(v.SwitchToGrenadeTime);
                        p.PackUInt32((uint)v.SwitchToGrenadeTimeOp, 32);
                        p.PackFloat(v.TurnSpeed);
                        p.PackUInt32((uint)v.TurnSpeedOp, 32);
                        p.PackFloat(v.WalkSpeed);
                        p.PackUInt32((uint)v.WalkSpeedOp, 32);
                    }
                }

                // This section is most of the width of a CharacterModifier row: besides the key
                // there are 27 float and Op pairs and the single Stage field.
                stats.CharacterModifier += p.BitCount;

                // table Class
                stats.Class = -p.BitCount;

                if (ts.Class.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Class.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.Class)
                    {
                        // Example, with a map whose UsedBits is 5 and two Class rows: 1 flag bit,
                        // the count 1 in EntityCountBits bits, then 32 key + 32 Level + 5 Name =
                        // 69 bits per row. That makes 138 bits for both rows, so stats.Class ends
                        // as 1 + EntityCountBits + 138.
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        p.PackSInt32(v.Level, 32);
                        // All string codes share the map's single UsedBits width, no matter which
                        // table or field they come from.
                        p.PackUInt32(stringIntMap[v.Name], stringIntMap.UsedBits);
                    }
                }

                stats.Class += p.BitCount;

                // table Client
                stats.Client = -p.BitCount;

                if (ts.Client.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Client.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.Client)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // A Client row holds three string codes (AccountName, ClassName, Name),
                        // each UsedBits wide, mixed in with its 32-bit numbers in alphabetical
                        // order.
                        p.PackUInt32(stringIntMap[v.AccountName], stringIntMap.UsedBits);
                        p.PackUInt32(v.BotDifficulty, 32);
                        p.PackSInt32(v.CharacterId, 32);
                        p.PackUInt32(stringIntMap[v.ClassName], stringIntMap.UsedBits);
                        p.PackSInt32(v.EloRating, 32);
                        p.PackBool(v.IsBot);
                        p.PackSInt32(v.Level, 32);
                        p.PackUInt32(stringIntMap[v.Name], stringIntMap.UsedBits);
                        p.PackSInt32(v.RankPoints, 32);
                        // Team is a link to a row and is written as that row's Id. A null link is
                        // written as 0, so on the wire a missing team reads as id 0. Team rows
                        // come later in the stream, so a reader meets this id before the row it
                        // points to.
                        if (v.Team != null)
                            p.PackUInt32(v.Team.Id, 32);
                        else
                            p.PackUInt32(0, 32);
                    }
                }

                stats.Client += p.BitCount;

                // table EffectsConfig
                stats.EffectsConfig = -p.BitCount;

                if (ts.EffectsConfig.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.EffectsConfig.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.EffectsConfig)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // EffectsConfig rows carry a single signed 32-bit field, so each row is
                        // exactly 64 bits.
                        p.PackSInt32(v.MovementEffectMinDelta, 32);
                    }
                }

                stats.EffectsConfig += p.BitCount;

                // table ExplosiveBarrelStats
                stats.ExplosiveBarrelStats = -p.BitCount;

                if (ts.ExplosiveBarrelStats.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ExplosiveBarrelStats.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.ExplosiveBarrelStats)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        p.PackVector2(v.Center);
                        p.PackFloat(v.ColliderHeight);
                        p.PackFloat(v.ColliderRadius);
                        p.PackFloat(v.DamageRadius);
                        // Health and the two damage values are signed 32-bit integers, while the
                        // sizes and times around them are floats.
                        p.PackSInt32(v.Health, 32);
                        p.PackSInt32(v.MaxDamage, 32);
                        p.PackSInt32(v.MinDamage, 32);
                        p.PackSInt32(v.RadiusPreview, 32);
                        p.PackFloat(v.RespawnTime);
                    }
                }

                stats.ExplosiveBarrelStats += p.BitCount;

                // table FloatingMessagesConfig
                stats.FloatingMessagesConfig = -p.BitCount;

                if (ts.FloatingMessagesConfig.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.FloatingMessagesConfig.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.FloatingMessagesConfig)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // Each row here is a 32-bit key plus one float.
                        p.PackFloat(v.LifeTimeInSeconds);
                    }
                }

                stats.FloatingMessagesConfig += p.BitCount;

                // table GrenadeConfig
                stats.GrenadeConfig = -p.BitCount;

                if (ts.GrenadeConfig.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.GrenadeConfig.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.GrenadeConfig)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // GrenadeConfig rows are fourteen floats and no other kind of field, again
                        // in alphabetical name order.
                        p.PackFloat(v.FloorDampening);
                        p.PackFloat(v.FloorRestitution);
                        p.PackFloat(v.Gravity);
                        p.PackFloat(v.GrenadeCancelTreshold);
                        p.PackFloat(v.MaxThrowAngle);
                        p.PackFloat(v.MaxThrowDistance);
                        p.PackFloat(v.MinThrowAngle);
                        p.PackFloat(v.MinThrowDistance);
                        p.PackFloat(v.R);
                        p.PackFloat(v.StartingHeight);
                        p.PackFloat(v.StartingLocalX);
                        p.PackFloat(v.StartingLocalY);
                        p.PackFloat(v.TallWallHeight);
                        p.PackFloat(v.WallRestitution);
                    }
                }

                stats.GrenadeConfig += p.BitCount;

                // table InvisibilitySpotStats
                stats.InvisibilitySpotStats = -p.BitCount;

                if (ts.InvisibilitySpotStats.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.InvisibilitySpotStats.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.InvisibilitySpotStats)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // The spot's position is written as one Vector2 through PackVector2,
                        // before its radius.
                        p.PackVector2(v.Center);
                        p.PackFloat(v.CollideRadius);
                    }
                }

                stats.InvisibilitySpotStats += p.BitCount;

                // table ItemInstance
                stats.ItemInstance = -p.BitCount;

                if (ts.ItemInstance.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ItemInstance.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.ItemInstance)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // Icon is a string code from stringIntMap, written UsedBits wide.
                        p.PackUInt32(stringIntMap[v.Icon], stringIntMap.UsedBits);
                        // ItemType is a link to an ItemType row and is written as its Id, or 0
                        // when null, the same rule used for Client.Team.
                        if (v.ItemType != null)
                            p.PackUInt32(v.ItemType.Id, 32);
                        else
                            p.PackUInt32(0, 32);
                        p.PackSInt32(v.Level, 32);
                        // Owner follows the same rule: the linked row's Id at 32 bits, or 0 when
                        // there is no owner.
                        if (v.Owner != null)
                            p.PackUInt32(v.Owner.Id, 32);
                        else
                            p.PackUInt32(0, 32);
                        // Perks is cast to uint and written at 32 bits like the other enums.
                        p.PackUInt32((uint)v.Perks, 32);
                        p.PackSInt32(v.Power, 32);
                        // Rarity is written as a string code, not as an enum.
                        p.PackUInt32(stringIntMap[v.Rarity], stringIntMap.UsedBits);
                    }
                }

                stats.ItemInstance += p.BitCount;

                // table ItemType
                stats.ItemType = -p.BitCount;

                if (ts.ItemType.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ItemType.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.ItemType)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // Both fields are string codes, so an ItemType row takes 32 + 2 × UsedBits
                        // bits; with UsedBits 5 that is 42.
                        p.PackUInt32(stringIntMap[v.Name], stringIntMap.UsedBits);
                        p.PackUInt32(stringIntMap[v.SlotName], stringIntMap.UsedBits);
                    }
                }

                stats.ItemType += p.BitCount;

                // table ItemViewComponent
                stats.ItemViewComponent = -p.BitCount;

                if (ts.ItemViewComponent.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.ItemViewComponent.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.ItemViewComponent)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // A link to an ItemInstance row, written as its Id or 0 when null. The
                        // ItemInstance table has already been written earlier in the stream.
                        if (v.ItemInstance != null)
                            p.PackUInt32(v.ItemInstance.Id, 32);
                        else
                            p.PackUInt32(0, 32);
                        // Model and Name are each written as string codes after the link.
                        p.PackUInt32(stringIntMap[v.Model], stringIntMap.UsedBits);
                        p.PackUInt32(stringIntMap[v.Name], stringIntMap.UsedBits);
                    }
                }

                stats.ItemViewComponent += p.BitCount;

                // table MapConfig
                stats.MapConfig = -p.BitCount;

                if (ts.MapConfig.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MapConfig.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.MapConfig)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // MapName, a string code, is the only field, so each row takes 32 +
                        // UsedBits bits.
                        p.PackUInt32(stringIntMap[v.MapName], stringIntMap.UsedBits);
                    }
                }

                stats.MapConfig += p.BitCount;

                // table MatchConfig
                stats.MatchConfig = -p.BitCount;

                if (ts.MatchConfig.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MatchConfig.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.MatchConfig)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        p.PackSInt32(v.CountdownSeconds, 32);
                        p.PackSInt32(v.DurationSeconds, 32);
                        // GameId is written as a string code after the two signed 32-bit
                        // durations.
                        p.PackUInt32(stringIntMap[v.GameId], stringIntMap.UsedBits);
                    }
                }

                stats.MatchConfig += p.BitCount;

                // table MetaMatchOptions
                stats.MetaMatchOptions = -p.BitCount;

                if (ts.MetaMatchOptions.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.MetaMatchOptions.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.MetaMatchOptions)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // A single boolean per row.
                        p.PackBool(v.GrenadesEnabled);
                    }
                }

                stats.MetaMatchOptions += p.BitCount;

                // table StaticBoxCollider
                stats.StaticBoxCollider = -p.BitCount;

                if (ts.StaticBoxCollider.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.StaticBoxCollider.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.StaticBoxCollider)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        p.PackFloat(v.Height);
                        p.PackFloat(v.RaycastRadius);
                        // Size is written as one Vector2, after the two floats.
                        p.PackVector2(v.Size);
                    }
                }

                stats.StaticBoxCollider += p.BitCount;

                // table StaticCircleCollider
                stats.StaticCircleCollider = -p.BitCount;

                if (ts.StaticCircleCollider.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.StaticCircleCollider.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.StaticCircleCollider)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        p.PackFloat(v.Height);
                        // Circle colliders carry only height and radius, both floats.
                        p.PackFloat(v.Radius);
                    }
                }

                stats.StaticCircleCollider += p.BitCount;

                // table Team
                stats.Team = -p.BitCount;

                if (ts.Team.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Team.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.Team)
                    {
                        // Team rows have no fields; only their keys are written. Two teams
                        // therefore cost 1 + EntityCountBits + 64 bits.
                        p.PackUInt32(kvp.Key, 32);
                    }
                }

                stats.Team += p.BitCount;

                // table Transform
                stats.Transform = -p.BitCount;

                if (ts.Transform.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.Transform.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.Transform)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // Angle is written as a float before the Position vector.
                        p.PackFloat(v.Angle);
                        p.PackVector2(v.Position);
                    }
                }

                stats.Transform += p.BitCount;

                // table WeaponModifier
                stats.WeaponModifier = -p.BitCount;

                if (ts.WeaponModifier.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)(ts.WeaponModifier.Count - 1), EntityCountBits);
                    foreach (var kvp in ts.WeaponModifier)
                    {
                        p.PackUInt32(kvp.Key, 32);
                        var v = kvp.Value;
                        // WeaponModifier uses the same value-then-Op pairing as CharacterModifier,
                        // each Op cast to uint at 32 bits.
                        p.PackFloat(v.AimingAssistConeAngle);
                        p.PackUInt32((uint)v.AimingAssistConeAngleOp, 32);
                        p.PackFloat(v.Aoe);
                        p.PackUInt32((uint)v.AoeOp, 32);
                        p.PackFloat(v.BurningEffectDuration);
                        p.PackUInt32((uint)v.BurningEffectDurationOp, 32);
                        p.PackFloat(v.BurningEffectEnabled);
                        p.PackUInt32((uint)v.BurningEffectEnabledOp, 32);
                        p.PackFloat(v.BurningEffectTick);
                        p.PackUInt32((uint)v.BurningEffectTickOp, 32);
                        p.PackFloat(v.BurningEffectValue);
                        p.PackUInt32((uint)v.BurningEffectValueOp, 32);
                        p.PackFloat(v.BurstDelay);
                        p.PackUInt32((uint)v.BurstDelayOp, 32);
                        p.PackFloat(v.BurstSize);
                        p.PackUInt32((uint)v.BurstSizeOp, 32);
                        p.PackFloat(v.ChargeDecreasingTime);
                        p.PackUInt32((uint)v.ChargeDecreasingTimeOp, 32);
                        p.PackFloat(v.ChargeEnabled);
                        p.PackUInt32((uint)v.ChargeEnabledOp, 32);
                        p.PackFloat(v.ChargeIncreasingTime);
                        p.PackUInt32((uint)v.ChargeIncreasingTimeOp, 32);
                        p.PackFloat(v.ChargeMaxDmgModifier);
                        p.PackUInt32((uint)v.ChargeMaxDmgModifierOp, 32);
                        p.PackFloat(v.ChargeMinDmgModifier);
                        p.PackUInt32((uint)v.ChargeMinDmgModifierOp, 32);
                        p.PackFloat(v.ChargeSustainTime);
                        p.PackUInt32((uint)v.ChargeSustainTimeOp, 32);
                        p.PackFloat(v.ClipSize);
                        p.PackUInt32((uint)v.ClipSizeOp, 32);
                        p.PackFloat(v.CloseCombatAssistAngle);
                        p.PackUInt32((uint)v.CloseCombatAssistAngleOp, 32);
                        p.PackFloat(v.CloseCombatAssistDistance);
                        p.PackUInt32((uint)v.CloseCombatAssistDistanceOp, 32);
                        // The Distance fields break the value-then-Op rhythm. Alphabetical order
                        // gives Distance0, Distance0DmgModifier, Distance0DmgModifierOp and only
                        // then Distance0Op, so two floats are followed by two Op values. The same
                        // holds for Distance1 and Distance2.
                        p.PackFloat(v.Distance0);
                        p.PackFloat(v.Distance0DmgModifier);
                        p.PackUInt32((uint)v.Distance0DmgModifierOp, 32);
                        p.PackUInt32((uint)v.Distance0Op, 32);
                        p.PackFloat(v.Distance1);
                        p.PackFloat(v.Distance1DmgModifier);
                        p.PackUInt32((uint)v.Distance1DmgModifierOp, 32);
                        p.PackUInt32((uint)v.Distance1Op, 32);
                        p.PackFloat(v.Distance2);
                        p.PackFloat(v.Distance2DmgModifier);
                        p.PackUInt32((uint)v.Distance2DmgModifierOp, 32);
                        p.PackUInt32((uint)v.Distance2Op, 32);
                        p.PackFloat(v.DistanceInfluenceEnabled);
                        p.PackUInt32((uint)v.DistanceInfluenceEnabledOp, 32);
                        p.PackFloat(v.HideWeaponDuration);
                        p.PackUInt32((uint)v.HideWeaponDurationOp, 32);
                        p.PackFloat(v.InitialAmmoReserve);
                        p.PackUInt32((uint)v.InitialAmmoReserveOp, 32);
                        p.PackFloat(v.MaxAmmoReserve);
                        p.PackUInt32((uint)v.MaxAmmoReserveOp, 32);
                        p.PackFloat(v.Penetrating);
                        p.PackUInt32((uint)v.PenetratingOp, 32);
                        p.PackFloat(v.PowershotChargingTime);
                        p.PackUInt32((uint)v.PowershotChargingTimeOp, 32);
                        p.PackFloat(v.PowershotEnabled);
                        p.PackUInt32((uint)v.PowershotEnabledOp, 32);
                        p.PackFloat(v.PowershotMaxDmgModifier);
                        p.PackUInt32((uint)v.PowershotMaxDmgModifierOp, 32);
                        p.PackFloat(v.PowershotMinDmgModifier);
                        p.PackUInt32((uint)v.PowershotMinDmgModifierOp, 32);
                        p.PackFloat(v.PrecisionBonusConeAngle);
                        p.PackUInt32((uint)v.PrecisionBonusConeAngleOp, 32);
                        p.PackFloat(v.PrecisionBonusDmgModifier);
                        p.PackUInt32((uint)v.PrecisionBonusDmgModifierOp, 32);
                        p.PackFloat(v.PrecisionBonusEnabled);
                        p.PackUInt32((uint)v.PrecisionBonusEnabledOp, 32);
                        p.PackFloat(v.ReloadTime);
                        p.PackUInt32((uint)v.ReloadTimeOp, 32);
                        // ShootingConeAngle comes before ShootOnRelease, which is the order you
                        // get when names are compared without regard to case. A reader must copy
                        // the sequence as written here rather than sort the names again.
                        p.PackFloat(v.ShootingConeAngle);
                        p.PackUInt32((uint)v.ShootingConeAngleOp, 32);
                        p.PackFloat(v.ShootOnRelease);
                        p.PackUInt32((uint)v.ShootOnReleaseOp, 32);
                        p.PackFloat(v.ShotDamage);
                        p.PackUInt32((uint)v.ShotDamageOp, 32);
                        p.PackFloat(v.ShotDelay);
                        p.PackUInt32((uint)v.ShotDelayOp, 32);
                        p.PackFloat(v.ShotDistance);
                        p.PackUInt32((uint)v.ShotDistanceOp, 32);
                        p.PackFloat(v.ShowWeaponDuration);
                        p.PackUInt32((uint)v.ShowWeaponDurationOp, 32);
                        p.PackFloat(v.SlowEffectDuration);
                        p.PackUInt32((uint)v.SlowEffectDurationOp, 32);
                        p.PackFloat(v.SlowEffectEnabled);
                        p.PackUInt32((uint)v.SlowEffectEnabledOp, 32);
                        p.PackFloat(v.SlowEffectValue);
                        p.PackUInt32((uint)v.SlowEffectValueOp, 32);
                        // Stage ends the row as a single 32-bit enum with no value before it.
                        p.PackUInt32((uint)v.Stage, 32);
                    }
                }

                // WeaponModifier is the last section. Nothing marks the end of the table list, so
                // a reader must know the full table sequence and stop after this table. The
                // written bits stay in p, and stats now holds the size of every section.
                stats.WeaponModifier += p.BitCount;
            }
        }
    }
}
