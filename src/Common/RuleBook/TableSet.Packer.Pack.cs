/*
 * Serializes a TableSet into a BitPacker as one continuous bit stream. It writes the next id, then
 * the entity id list as compact gaps, then one section per component table in a fixed order. Each
 * section is a 1-bit presence flag and, when set, an entry count followed by each entry's entity
 * index and fields. Entity references are written as list index plus one, and strings as their
 * number in a shared StringIntMap, so the id list is the key that makes the rest readable. The
 * caller's Stats receives the bits spent on each section, measured from the packer's running
 * BitCount.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.RuleBook
{
	public sealed partial class TableSet
	{
		public sealed partial class Packer
		{
			/// <summary>
			/// No section tags or lengths are written, so the order and bit width of every write
			/// here is the whole format: adding, dropping or reordering a single write shifts
			/// everything after it for a reader. stringIntMap defaults to null but is indexed for
			/// every name-like field, so it has to be passed whenever a Beacon, Class, Client,
			/// ItemInstance, ItemType, ItemViewComponent, MapConfig or MatchConfig table has
			/// entries.
			/// </summary>
			public void Pack(TableSet ts, Aftermath.Common.Packer.BitPacker p, ref TableSet.Packer.Stats stats, Aftermath.Common.Packer.StringIntMap stringIntMap = null)
			{
				// NextId is written before the first Stats window opens, so its 32 bits are
				// counted in no Stats field.
				p.PackUInt32(ts.NextId, 32);
				// Each Stats field is set to the negated bit count before its section and has the
				// new count added after, which leaves the section's size. Example: BitCount 32
				// before and 108 after gives Entities = 76.
				stats.Entities = -p.BitCount;
				// The entity count uses the fixed EntityCountBits width, unlike the per-table
				// counts below, which use the width derived from this count.
				p.PackUInt32((uint)ts._entityCount, EntityCountBits);
				// lastId starts at 0, so the first gap is the first id itself. A first id of 0
				// gives gap 0 and takes the escape path of a 0 nibble plus 32 bits.
				uint lastId = 0U;
				for (int i = 0; i < ts._entityCount; i++)
				{
					uint id = ts._entityIds[i];
					// Ids are written as gaps from the previous id, starting from 0. A gap from 1 to
					// 15 fits in one 4-bit nibble. Otherwise a 0 nibble is followed by the full
					// 32-bit id. Example: ids 3, 5, 40 give nibble 3, nibble 2, then nibble 0 plus
					// 40 in 32 bits, for 4 + 4 + 36 = 44 bits.
					uint distance = id - lastId;
					if (distance > 0U && distance < 16U)
					{
						p.PackByte((byte)distance, 4);
					}
					else
					{
						p.PackByte(0, 4);
						p.PackUInt32(id, 32);
					}
					// lastId follows every written id, escaped or not, so each gap is measured
					// from the id just before it in the list.
					lastId = id;
				}
				// The Entities figure covers the count and all gap nibbles and escapes, but not
				// NextId.
				stats.Entities += p.BitCount;
				// entityCountBits is the width used for every table count and every entity index below. It is
				// derived from the entity count, not from each table's size. That only works while
				// no table holds more entries than there are entities, and each index is below the
				// entity count. Example: with 8 entities, the 8 needs 4 bits, so every index and
				// every table count takes 4 bits.
				int entityCountBits = BitMath.CalcUsedBits((uint)ts._entityCount);
				// Every table section below repeats one pattern: open a Stats window, write the
				// flag, then the count and entries if any, then close the window.
				stats.AmmoPowerUpStats = -p.BitCount;
				// An empty table costs a single 0 bit with no count, so a reader decides from that
				// bit alone whether a count follows.
				if (ts.AmmoPowerUpStats.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// The table count shares entityCountBits's width, so it cannot exceed what the entity
					// count needs.
					p.PackUInt32((uint)ts.AmmoPowerUpStats.Count, entityCountBits);
					// Entries follow the dictionary's enumeration order. The key itself is never
					// written; only its position in _entityIds is, so a reader can recover the key
					// only from the id list packed above.
					foreach (KeyValuePair<uint, AmmoPowerUpStats> keyValuePair in ts.AmmoPowerUpStats)
					{
						// ArrayExt.BinarySearch finds the entry's entity id among the first
						// _entityCount ids. A binary search relies on _entityIds being in
						// ascending order, the same order that keeps the gaps above small and
						// positive. Example: ids 3, 5, 40 and key 40 give index 2.
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair.Key), entityCountBits);
						AmmoPowerUpStats value = keyValuePair.Value;
						p.PackFloat(value.AmmoCountPercent);
						// The enum is cast to its integer value and written in 2 bits, so only
						// values 0 to 3 can be represented.
						p.PackUInt32((uint)value.AmmoPowerUpType, 2);
						p.PackVector2(value.Center);
						p.PackFloat(value.ColliderRadius);
						p.PackFloat(value.RespawnTime);
						p.PackFloat(value.StartSpawnTime);
					}
				}
				stats.AmmoPowerUpStats += p.BitCount;
				stats.BeaconStats = -p.BitCount;
				if (ts.BeaconStats.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// Beacons, like every later table, reuse the same flag, count and index scheme
					// with entityCountBits widths.
					p.PackUInt32((uint)ts.BeaconStats.Count, entityCountBits);
					foreach (KeyValuePair<uint, BeaconStats> keyValuePair2 in ts.BeaconStats)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair2.Key), entityCountBits);
						BeaconStats value2 = keyValuePair2.Value;
						// CaptureTime is unsigned and takes the full 32 bits, with no
						// quantization.
						p.PackUInt32(value2.CaptureTime, 32);
						p.PackVector2(value2.Center);
						// The name is replaced by its number in stringIntMap and written in the
						// map's UsedBits width. Decoding it needs the same map with the same
						// numbering.
						p.PackUInt32(stringIntMap[value2.Name], stringIntMap.UsedBits);
						p.PackFloat(value2.Radius);
					}
				}
				stats.BeaconStats += p.BitCount;
				stats.CharacterConfig = -p.BitCount;
				if (ts.CharacterConfig.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.CharacterConfig.Count, entityCountBits);
					foreach (KeyValuePair<uint, CharacterConfig> keyValuePair3 in ts.CharacterConfig)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair3.Key), entityCountBits);
						CharacterConfig value3 = keyValuePair3.Value;
						// The single bool goes first here because CharacterConfig's fields are
						// written in name order, not grouped by type.
						p.PackBool(value3.AimAssistDelayWorksOnBarrelsOnly);
						p.PackFloat(value3.AimAssistEnableTimeSeconds);
						p.PackFloat(value3.ColliderHeight);
						p.PackFloat(value3.ColliderRadius);
						p.PackFloat(value3.CooperativeHealBonus);
						// MovementEffectMinDelta and SpawnInvincibilitySeconds are signed and
						// written at full 32-bit width.
						p.PackSInt32(value3.MovementEffectMinDelta, 32);
						p.PackSInt32(value3.SpawnInvincibilitySeconds, 32);
					}
				}
				stats.CharacterConfig += p.BitCount;
				stats.CharacterModifier = -p.BitCount;
				if (ts.CharacterModifier.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.CharacterModifier.Count, entityCountBits);
					foreach (KeyValuePair<uint, CharacterModifier> keyValuePair4 in ts.CharacterModifier)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair4.Key), entityCountBits);
						CharacterModifier value4 = keyValuePair4.Value;
						// Each modifier is a float value followed by its Op enum in 2 bits, so
						// every Op has to lie in 0 to 3. The value-then-Op pairing is part of the
						// layout a reader expects.
						p.PackFloat(value4.ExitFromInvisibilityTime);
						p.PackUInt32((uint)value4.ExitFromInvisibilityTimeOp, 2);
						p.PackFloat(value4.GrenadeBarrierDamageReduction);
						p.PackUInt32((uint)value4.GrenadeBarrierDamageReductionOp, 2);
						p.PackFloat(value4.GrenadeBarrierLifetime);
						p.PackUInt32((uint)value4.GrenadeBarrierLifetimeOp, 2);
						p.PackFloat(value4.GrenadeBarrierMode);
						p.PackUInt32((uint)value4.GrenadeBarrierModeOp, 2);
						p.PackFloat(value4.GrenadeContactExplosingMode);
						p.PackUInt32((uint)value4.GrenadeContactExplosingModeOp, 2);
						p.PackFloat(value4.GrenadeCooldownTime);
						p.PackUInt32((uint)value4.GrenadeCooldownTimeOp, 2);
						p.PackFloat(value4.GrenadeExplosingDamageMode);
						p.PackUInt32((uint)value4.GrenadeExplosingDamageModeOp, 2);
						p.PackFloat(value4.GrenadeExplosingMaxDamage);
						p.PackUInt32((uint)value4.GrenadeExplosingMaxDamageOp, 2);
						p.PackFloat(value4.GrenadeExplosingMinDamage);
						p.PackUInt32((uint)value4.GrenadeExplosingMinDamageOp, 2);
						p.PackFloat(value4.GrenadeExplosingRadius);
						p.PackUInt32((uint)value4.GrenadeExplosingRadiusOp, 2);
						p.PackFloat(value4.GrenadeExplosingTime);
						p.PackUInt32((uint)value4.GrenadeExplosingTimeOp, 2);
						p.PackFloat(value4.GrenadeHealLifetime);
						p.PackUInt32((uint)value4.GrenadeHealLifetimeOp, 2);
						p.PackFloat(value4.GrenadeHealMode);
						p.PackUInt32((uint)value4.GrenadeHealModeOp, 2);
						p.PackFloat(value4.GrenadeHealStrength);
						p.PackUInt32((uint)value4.GrenadeHealStrengthOp, 2);
						p.PackFloat(value4.GrenadeThrowingTime);
						p.PackUInt32((uint)value4.GrenadeThrowingTimeOp, 2);
						p.PackFloat(value4.HealRadius);
						p.PackUInt32((uint)value4.HealRadiusOp, 2);
						p.PackFloat(value4.HealSpeed);
						p.PackUInt32((uint)value4.HealSpeedOp, 2);
						p.PackFloat(value4.InvisibilityCooldownTime);
						p.PackUInt32((uint)value4.InvisibilityCooldownTimeOp, 2);
						p.PackFloat(value4.Invisible);
						p.PackUInt32((uint)value4.InvisibleOp, 2);
						p.PackFloat(value4.MaxHealth);
						p.PackUInt32((uint)value4.MaxHealthOp, 2);
						p.PackFloat(value4.MaxShield);
						p.PackUInt32((uint)value4.MaxShieldOp, 2);
						p.PackFloat(value4.RegenerationDelay);
						p.PackUInt32((uint)value4.RegenerationDelayOp, 2);
						p.PackFloat(value4.RegenerationSpeed);
						p.PackUInt32((uint)value4.RegenerationSpeedOp, 2);
						p.PackFloat(value4.ReviveTimeSeconds);
						p.PackUInt32((uint)value4.ReviveTimeSecondsOp, 2);
						p.PackFloat(value4.RunSpeed);
						p.PackUInt32((uint)value4.RunSpeedOp, 2);
						p.PackFloat(value4.ShieldGainAssist);
						p.PackUInt32((uint)value4.ShieldGainAssistOp, 2);
						p.PackFloat(value4.ShieldGainKill);
						p.PackUInt32((uint)value4.ShieldGainKillOp, 2);
						// Stage is the one enum here without a paired value and takes 3 bits, so
						// only values 0 to 7 can be represented.
						p.PackUInt32((uint)value4.Stage, 3);
						p.PackFloat(value4.SwitchFromGrenadeTime);
						p.PackUInt32((uint)value4.SwitchFromGrenadeTimeOp, 2);
						p.PackFloat(value4.SwitchToGrenadeTime);
						p.PackUInt32((uint)value4.SwitchToGrenadeTimeOp, 2);
						p.PackFloat(value4.TurnSpeed);
						p.PackUInt32((uint)value4.TurnSpeedOp, 2);
						p.PackFloat(value4.WalkSpeed);
						p.PackUInt32((uint)value4.WalkSpeedOp, 2);
					}
				}
				stats.CharacterModifier += p.BitCount;
				stats.Class = -p.BitCount;
				if (ts.Class.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.Class.Count, entityCountBits);
					// A Class entry is its entity index, a signed 32-bit Level and a mapped name
					// string.
					foreach (KeyValuePair<uint, Class> keyValuePair5 in ts.Class)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair5.Key), entityCountBits);
						Class value5 = keyValuePair5.Value;
						p.PackSInt32(value5.Level, 32);
						p.PackUInt32(stringIntMap[value5.Name], stringIntMap.UsedBits);
					}
				}
				stats.Class += p.BitCount;
				stats.Client = -p.BitCount;
				if (ts.Client.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.Client.Count, entityCountBits);
					foreach (KeyValuePair<uint, Client> keyValuePair6 in ts.Client)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair6.Key), entityCountBits);
						Client value6 = keyValuePair6.Value;
						// A Client entry holds three mapped strings (AccountName, ClassName, Name)
						// interleaved with full-width integers and one bool, in name order.
						p.PackUInt32(stringIntMap[value6.AccountName], stringIntMap.UsedBits);
						p.PackUInt32(value6.BotDifficulty, 32);
						p.PackSInt32(value6.CharacterId, 32);
						p.PackUInt32(stringIntMap[value6.ClassName], stringIntMap.UsedBits);
						p.PackSInt32(value6.EloRating, 32);
						p.PackBool(value6.IsBot);
						p.PackSInt32(value6.Level, 32);
						p.PackUInt32(stringIntMap[value6.Name], stringIntMap.UsedBits);
						p.PackSInt32(value6.RankPoints, 32);
						// Team.Id is used only to find the team's position in the id list; the
						// Team object itself is not written here.
						if (value6.Team != null)
						{
							// References to other entities store the index plus 1, so 0 can mean
							// null. The largest value, the entity count itself, still fits in entityCountBits
							// bits because entityCountBits was sized from that count.
							p.PackUInt32((uint)(Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, value6.Team.Id) + 1), entityCountBits);
						}
						else
						{
							// A null Team writes 0 in the same width, so the field always costs
							// entityCountBits bits whether it is set or not.
							p.PackUInt32(0U, entityCountBits);
						}
					}
				}
				stats.Client += p.BitCount;
				stats.EffectsConfig = -p.BitCount;
				if (ts.EffectsConfig.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.EffectsConfig.Count, entityCountBits);
					foreach (KeyValuePair<uint, EffectsConfig> keyValuePair7 in ts.EffectsConfig)
					{
						// Each EffectsConfig entry is only its index plus one signed 32-bit value.
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair7.Key), entityCountBits);
						EffectsConfig value7 = keyValuePair7.Value;
						p.PackSInt32(value7.MovementEffectMinDelta, 32);
					}
				}
				stats.EffectsConfig += p.BitCount;
				stats.ExplosiveBarrelStats = -p.BitCount;
				if (ts.ExplosiveBarrelStats.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.ExplosiveBarrelStats.Count, entityCountBits);
					foreach (KeyValuePair<uint, ExplosiveBarrelStats> keyValuePair8 in ts.ExplosiveBarrelStats)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair8.Key), entityCountBits);
						ExplosiveBarrelStats value8 = keyValuePair8.Value;
						// Barrel geometry and timing stay as raw floats, while health and damage
						// values are full-width signed integers.
						p.PackVector2(value8.Center);
						p.PackFloat(value8.ColliderHeight);
						p.PackFloat(value8.ColliderRadius);
						p.PackFloat(value8.DamageRadius);
						p.PackSInt32(value8.Health, 32);
						p.PackSInt32(value8.MaxDamage, 32);
						p.PackSInt32(value8.MinDamage, 32);
						p.PackSInt32(value8.RadiusPreview, 32);
						p.PackFloat(value8.RespawnTime);
					}
				}
				stats.ExplosiveBarrelStats += p.BitCount;
				stats.FloatingMessagesConfig = -p.BitCount;
				if (ts.FloatingMessagesConfig.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.FloatingMessagesConfig.Count, entityCountBits);
					foreach (KeyValuePair<uint, FloatingMessagesConfig> keyValuePair9 in ts.FloatingMessagesConfig)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair9.Key), entityCountBits);
						FloatingMessagesConfig value9 = keyValuePair9.Value;
						// Each FloatingMessagesConfig entry is its index plus one float.
						p.PackFloat(value9.LifeTimeInSeconds);
					}
				}
				stats.FloatingMessagesConfig += p.BitCount;
				stats.GrenadeConfig = -p.BitCount;
				if (ts.GrenadeConfig.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.GrenadeConfig.Count, entityCountBits);
					foreach (KeyValuePair<uint, GrenadeConfig> keyValuePair10 in ts.GrenadeConfig)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair10.Key), entityCountBits);
						GrenadeConfig value10 = keyValuePair10.Value;
						// A GrenadeConfig entry is its index followed by 14 floats, with no enums
						// or references.
						p.PackFloat(value10.FloorDampening);
						p.PackFloat(value10.FloorRestitution);
						p.PackFloat(value10.Gravity);
						p.PackFloat(value10.GrenadeCancelTreshold);
						p.PackFloat(value10.MaxThrowAngle);
						p.PackFloat(value10.MaxThrowDistance);
						p.PackFloat(value10.MinThrowAngle);
						p.PackFloat(value10.MinThrowDistance);
						p.PackFloat(value10.R);
						p.PackFloat(value10.StartingHeight);
						p.PackFloat(value10.StartingLocalX);
						p.PackFloat(value10.StartingLocalY);
						p.PackFloat(value10.TallWallHeight);
						p.PackFloat(value10.WallRestitution);
					}
				}
				stats.GrenadeConfig += p.BitCount;
				stats.InvisibilitySpotStats = -p.BitCount;
				if (ts.InvisibilitySpotStats.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.InvisibilitySpotStats.Count, entityCountBits);
					foreach (KeyValuePair<uint, InvisibilitySpotStats> keyValuePair11 in ts.InvisibilitySpotStats)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair11.Key), entityCountBits);
						InvisibilitySpotStats value11 = keyValuePair11.Value;
						// Each InvisibilitySpotStats entry is its index, a Vector2 centre and one
						// float radius.
						p.PackVector2(value11.Center);
						p.PackFloat(value11.CollideRadius);
					}
				}
				stats.InvisibilitySpotStats += p.BitCount;
				stats.ItemInstance = -p.BitCount;
				if (ts.ItemInstance.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.ItemInstance.Count, entityCountBits);
					foreach (KeyValuePair<uint, ItemInstance> keyValuePair12 in ts.ItemInstance)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair12.Key), entityCountBits);
						ItemInstance value12 = keyValuePair12.Value;
						// Icon and, at the end, Rarity are mapped strings, and both go through
						// stringIntMap like the names above.
						p.PackUInt32(stringIntMap[value12.Icon], stringIntMap.UsedBits);
						if (value12.ItemType != null)
						{
							// ItemType here and Owner below are entity references encoded like
							// Client.Team, so each costs entityCountBits bits with 0 meaning null.
							p.PackUInt32((uint)(Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, value12.ItemType.Id) + 1), entityCountBits);
						}
						else
						{
							p.PackUInt32(0U, entityCountBits);
						}
						p.PackSInt32(value12.Level, 32);
						if (value12.Owner != null)
						{
							p.PackUInt32((uint)(Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, value12.Owner.Id) + 1), entityCountBits);
						}
						else
						{
							p.PackUInt32(0U, entityCountBits);
						}
						// Perks is cast to its integer value and written in 6 bits, so only values
						// 0 to 63 can be represented.
						p.PackUInt32((uint)value12.Perks, 6);
						p.PackSInt32(value12.Power, 32);
						p.PackUInt32(stringIntMap[value12.Rarity], stringIntMap.UsedBits);
					}
				}
				stats.ItemInstance += p.BitCount;
				stats.ItemType = -p.BitCount;
				if (ts.ItemType.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.ItemType.Count, entityCountBits);
					foreach (KeyValuePair<uint, ItemType> keyValuePair13 in ts.ItemType)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair13.Key), entityCountBits);
						ItemType value13 = keyValuePair13.Value;
						// An ItemType entry is just two mapped strings, Name and SlotName, after
						// its index.
						p.PackUInt32(stringIntMap[value13.Name], stringIntMap.UsedBits);
						p.PackUInt32(stringIntMap[value13.SlotName], stringIntMap.UsedBits);
					}
				}
				stats.ItemType += p.BitCount;
				stats.ItemViewComponent = -p.BitCount;
				if (ts.ItemViewComponent.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.ItemViewComponent.Count, entityCountBits);
					foreach (KeyValuePair<uint, ItemViewComponent> keyValuePair14 in ts.ItemViewComponent)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair14.Key), entityCountBits);
						ItemViewComponent value14 = keyValuePair14.Value;
						// The ItemInstance reference points to another entity by list index plus
						// one, so that instance's id must be in _entityIds for the index to
						// resolve to it.
						if (value14.ItemInstance != null)
						{
							p.PackUInt32((uint)(Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, value14.ItemInstance.Id) + 1), entityCountBits);
						}
						else
						{
							p.PackUInt32(0U, entityCountBits);
						}
						p.PackUInt32(stringIntMap[value14.Model], stringIntMap.UsedBits);
						p.PackUInt32(stringIntMap[value14.Name], stringIntMap.UsedBits);
					}
				}
				stats.ItemViewComponent += p.BitCount;
				stats.MapConfig = -p.BitCount;
				if (ts.MapConfig.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.MapConfig.Count, entityCountBits);
					foreach (KeyValuePair<uint, MapConfig> keyValuePair15 in ts.MapConfig)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair15.Key), entityCountBits);
						MapConfig value15 = keyValuePair15.Value;
						// A MapConfig entry is its index and one mapped MapName.
						p.PackUInt32(stringIntMap[value15.MapName], stringIntMap.UsedBits);
					}
				}
				stats.MapConfig += p.BitCount;
				stats.MatchConfig = -p.BitCount;
				if (ts.MatchConfig.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.MatchConfig.Count, entityCountBits);
					foreach (KeyValuePair<uint, MatchConfig> keyValuePair16 in ts.MatchConfig)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair16.Key), entityCountBits);
						MatchConfig value16 = keyValuePair16.Value;
						// Countdown and duration are signed 32-bit values, and GameId is a mapped
						// string.
						p.PackSInt32(value16.CountdownSeconds, 32);
						p.PackSInt32(value16.DurationSeconds, 32);
						p.PackUInt32(stringIntMap[value16.GameId], stringIntMap.UsedBits);
					}
				}
				stats.MatchConfig += p.BitCount;
				stats.MetaMatchOptions = -p.BitCount;
				if (ts.MetaMatchOptions.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.MetaMatchOptions.Count, entityCountBits);
					foreach (KeyValuePair<uint, MetaMatchOptions> keyValuePair17 in ts.MetaMatchOptions)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair17.Key), entityCountBits);
						MetaMatchOptions value17 = keyValuePair17.Value;
						// Each MetaMatchOptions entry costs its index plus a single bool.
						p.PackBool(value17.GrenadesEnabled);
					}
				}
				stats.MetaMatchOptions += p.BitCount;
				stats.StaticBoxCollider = -p.BitCount;
				if (ts.StaticBoxCollider.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.StaticBoxCollider.Count, entityCountBits);
					foreach (KeyValuePair<uint, Aftermath.Common.WorldState.BoxCollider> keyValuePair18 in ts.StaticBoxCollider)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair18.Key), entityCountBits);
						Aftermath.Common.WorldState.BoxCollider value18 = keyValuePair18.Value;
						// Height is stored in hundredths, truncated toward zero by the cast, in
						// the fixed EntityCountBits width rather than the derived entityCountBits.
						// Example: 2.5 becomes 250, and 2.509 also becomes 250. RaycastRadius and
						// Size stay unquantized.
						p.PackUInt32((uint)(value18.Height / 0.01f), EntityCountBits);
						p.PackFloat(value18.RaycastRadius);
						p.PackVector2(value18.Size);
					}
				}
				stats.StaticBoxCollider += p.BitCount;
				stats.StaticCircleCollider = -p.BitCount;
				if (ts.StaticCircleCollider.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.StaticCircleCollider.Count, entityCountBits);
					foreach (KeyValuePair<uint, Aftermath.Common.WorldState.CircleCollider> keyValuePair19 in ts.StaticCircleCollider)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair19.Key), entityCountBits);
						Aftermath.Common.WorldState.CircleCollider value19 = keyValuePair19.Value;
						// Circle height and radius are both quantized to hundredths in
						// EntityCountBits bits. Example: radius 0.75 becomes 75, and a reader
						// multiplies by 0.01 to get 0.75 back.
						p.PackUInt32((uint)(value19.Height / 0.01f), EntityCountBits);
						p.PackUInt32((uint)(value19.Radius / 0.01f), EntityCountBits);
					}
				}
				stats.StaticCircleCollider += p.BitCount;
				stats.Team = -p.BitCount;
				if (ts.Team.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.Team.Count, entityCountBits);
					foreach (KeyValuePair<uint, Team> keyValuePair20 in ts.Team)
					{
						// Team entries carry no fields, so each one is only its entity index. A
						// table of 3 teams costs 1 flag bit plus 4 times entityCountBits (count
						// and three indexes).
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair20.Key), entityCountBits);
						Team value20 = keyValuePair20.Value;
					}
				}
				stats.Team += p.BitCount;
				stats.Transform = -p.BitCount;
				if (ts.Transform.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.Transform.Count, entityCountBits);
					foreach (KeyValuePair<uint, Aftermath.Common.WorldState.Transform> keyValuePair21 in ts.Transform)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair21.Key), entityCountBits);
						Aftermath.Common.WorldState.Transform value21 = keyValuePair21.Value;
						// The angle is shifted by pi so that -pi maps to 0, then stored in
						// hundredths of a radian in EntityCountBits bits. Example: angle 0 gives
						// 314, and pi gives 628.
						p.PackUInt32((uint)((value21.Angle - -3.1415927f) / 0.01f), EntityCountBits);
						// Positions are shifted by 50 and stored in hundredths in 14 bits, so -50
						// maps to 0 and the largest code, 16383, is x = 113.83. Example: x = 10
						// gives 6000. The y coordinate on the next line uses the same scheme.
						p.PackUInt32((uint)((value21.Position.x - -50f) / 0.01f), 14);
						p.PackUInt32((uint)((value21.Position.y - -50f) / 0.01f), 14);
					}
				}
				stats.Transform += p.BitCount;
				stats.WeaponModifier = -p.BitCount;
				if (ts.WeaponModifier.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.WeaponModifier.Count, entityCountBits);
					foreach (KeyValuePair<uint, WeaponModifier> keyValuePair22 in ts.WeaponModifier)
					{
						p.PackUInt32((uint)Aftermath.Common.Extensions.ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, keyValuePair22.Key), entityCountBits);
						WeaponModifier value22 = keyValuePair22.Value;
						// Like CharacterModifier, most weapon fields are a float value followed by
						// a 2-bit Op, written in name order.
						p.PackFloat(value22.AimingAssistConeAngle);
						p.PackUInt32((uint)value22.AimingAssistConeAngleOp, 2);
						p.PackFloat(value22.Aoe);
						p.PackUInt32((uint)value22.AoeOp, 2);
						p.PackFloat(value22.BurningEffectDuration);
						p.PackUInt32((uint)value22.BurningEffectDurationOp, 2);
						p.PackFloat(value22.BurningEffectEnabled);
						p.PackUInt32((uint)value22.BurningEffectEnabledOp, 2);
						p.PackFloat(value22.BurningEffectTick);
						p.PackUInt32((uint)value22.BurningEffectTickOp, 2);
						p.PackFloat(value22.BurningEffectValue);
						p.PackUInt32((uint)value22.BurningEffectValueOp, 2);
						p.PackFloat(value22.BurstDelay);
						p.PackUInt32((uint)value22.BurstDelayOp, 2);
						p.PackFloat(value22.BurstSize);
						p.PackUInt32((uint)value22.BurstSizeOp, 2);
						p.PackFloat(value22.ChargeDecreasingTime);
						p.PackUInt32((uint)value22.ChargeDecreasingTimeOp, 2);
						p.PackFloat(value22.ChargeEnabled);
						p.PackUInt32((uint)value22.ChargeEnabledOp, 2);
						p.PackFloat(value22.ChargeIncreasingTime);
						p.PackUInt32((uint)value22.ChargeIncreasingTimeOp, 2);
						p.PackFloat(value22.ChargeMaxDmgModifier);
						p.PackUInt32((uint)value22.ChargeMaxDmgModifierOp, 2);
						p.PackFloat(value22.ChargeMinDmgModifier);
						p.PackUInt32((uint)value22.ChargeMinDmgModifierOp, 2);
						p.PackFloat(value22.ChargeSustainTime);
						p.PackUInt32((uint)value22.ChargeSustainTimeOp, 2);
						p.PackFloat(value22.ClipSize);
						p.PackUInt32((uint)value22.ClipSizeOp, 2);
						p.PackFloat(value22.CloseCombatAssistAngle);
						p.PackUInt32((uint)value22.CloseCombatAssistAngleOp, 2);
						p.PackFloat(value22.CloseCombatAssistDistance);
						p.PackUInt32((uint)value22.CloseCombatAssistDistanceOp, 2);
						// The three Distance groups write both floats first and then both Op
						// codes, so their layout is value, modifier, modifier Op, distance Op
						// rather than strict value-then-Op pairs.
						p.PackFloat(value22.Distance0);
						p.PackFloat(value22.Distance0DmgModifier);
						p.PackUInt32((uint)value22.Distance0DmgModifierOp, 2);
						p.PackUInt32((uint)value22.Distance0Op, 2);
						p.PackFloat(value22.Distance1);
						p.PackFloat(value22.Distance1DmgModifier);
						p.PackUInt32((uint)value22.Distance1DmgModifierOp, 2);
						p.PackUInt32((uint)value22.Distance1Op, 2);
						p.PackFloat(value22.Distance2);
						p.PackFloat(value22.Distance2DmgModifier);
						p.PackUInt32((uint)value22.Distance2DmgModifierOp, 2);
						p.PackUInt32((uint)value22.Distance2Op, 2);
						p.PackFloat(value22.DistanceInfluenceEnabled);
						p.PackUInt32((uint)value22.DistanceInfluenceEnabledOp, 2);
						p.PackFloat(value22.HideWeaponDuration);
						p.PackUInt32((uint)value22.HideWeaponDurationOp, 2);
						p.PackFloat(value22.InitialAmmoReserve);
						p.PackUInt32((uint)value22.InitialAmmoReserveOp, 2);
						p.PackFloat(value22.MaxAmmoReserve);
						p.PackUInt32((uint)value22.MaxAmmoReserveOp, 2);
						p.PackFloat(value22.Penetrating);
						p.PackUInt32((uint)value22.PenetratingOp, 2);
						p.PackFloat(value22.PowershotChargingTime);
						p.PackUInt32((uint)value22.PowershotChargingTimeOp, 2);
						p.PackFloat(value22.PowershotEnabled);
						p.PackUInt32((uint)value22.PowershotEnabledOp, 2);
						p.PackFloat(value22.PowershotMaxDmgModifier);
						p.PackUInt32((uint)value22.PowershotMaxDmgModifierOp, 2);
						p.PackFloat(value22.PowershotMinDmgModifier);
						p.PackUInt32((uint)value22.PowershotMinDmgModifierOp, 2);
						p.PackFloat(value22.PrecisionBonusConeAngle);
						p.PackUInt32((uint)value22.PrecisionBonusConeAngleOp, 2);
						p.PackFloat(value22.PrecisionBonusDmgModifier);
						p.PackUInt32((uint)value22.PrecisionBonusDmgModifierOp, 2);
						p.PackFloat(value22.PrecisionBonusEnabled);
						p.PackUInt32((uint)value22.PrecisionBonusEnabledOp, 2);
						p.PackFloat(value22.ReloadTime);
						p.PackUInt32((uint)value22.ReloadTimeOp, 2);
						p.PackFloat(value22.ShootingConeAngle);
						p.PackUInt32((uint)value22.ShootingConeAngleOp, 2);
						p.PackFloat(value22.ShootOnRelease);
						p.PackUInt32((uint)value22.ShootOnReleaseOp, 2);
						p.PackFloat(value22.ShotDamage);
						p.PackUInt32((uint)value22.ShotDamageOp, 2);
						p.PackFloat(value22.ShotDelay);
						p.PackUInt32((uint)value22.ShotDelayOp, 2);
						p.PackFloat(value22.ShotDistance);
						p.PackUInt32((uint)value22.ShotDistanceOp, 2);
						p.PackFloat(value22.ShowWeaponDuration);
						p.PackUInt32((uint)value22.ShowWeaponDurationOp, 2);
						p.PackFloat(value22.SlowEffectDuration);
						p.PackUInt32((uint)value22.SlowEffectDurationOp, 2);
						p.PackFloat(value22.SlowEffectEnabled);
						p.PackUInt32((uint)value22.SlowEffectEnabledOp, 2);
						p.PackFloat(value22.SlowEffectValue);
						p.PackUInt32((uint)value22.SlowEffectValueOp, 2);
						// Stage again takes 3 bits, values 0 to 7, and is the last field of each
						// WeaponModifier entry.
						p.PackUInt32((uint)value22.Stage, 3);
					}
				}
				// This closes the final Stats window; nothing is written after the WeaponModifier
				// section, so the stream ends here.
				stats.WeaponModifier += p.BitCount;
			}
		}
	}
}
