/*
 * Restores a TableSet in place from a bit stream. Every value is read in one fixed order, with no
 * tags or per-field lengths, so this reader must mirror the packer exactly. NaiveUnpack first
 * rebuilds the entity id list. It then walks the component tables in turn: each is either cleared
 * or resized and refilled row by row, and a few tables are cleared without reading any bits.
 * String fields arrive as StringIntMap indices of UsedBits width, and entity references arrive as
 * 32-bit values resolved through the TableSet indexer. Pack is a short overload that forwards to
 * the Pack overload taking a ref stat argument.
 */
using Aftermath.Common.Packer;
using Aftermath.Common.WorldState;
using Aftermath.Common.WorldState.Weapons;

namespace Aftermath.Common.RuleBook
{
	public sealed partial class TableSet
	{
		public sealed partial class Packer
		{
			/// <summary>
			/// Overwrites ts rather than building a new set. Each table is cleared or destructively
			/// resized before its rows are written, so none of the prior rows survive. p must sit
			/// at the start of data written by the matching packer. stringIntMap is optional here
			/// but must be the same map the packer used. It must also be non-null whenever a table
			/// with a string field is present, because its UsedBits is read before any lookup.
			/// </summary>
			public void NaiveUnpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null)
			{
				// NextId comes first as a full 32-bit value, ahead of the entity count; swapping
				// these two reads would misalign everything after them.
				ts.NextId = p.UnpackUInt32(32);
				// Unlike the per-table counts below, this count is stored as-is with no minus-one
				// offset, so zero entities can be represented; at most 2^EntityCountBits - 1 fits.
				var entity_count = (int)p.UnpackUInt32(EntityCountBits);

				// Sizes the entity storage before the loop writes _entityData and _entityIds by
				// index, so both hold entity_count slots filled in stream order.
				ts.DiscardAndResizeEntities(entity_count);

				// Each id is written twice, into the entity record and into the parallel id array,
				// so index i names the same entity in both. All ids are stored before any table
				// row or reference is read.
				for (var i = 0; i < entity_count; ++i)
				{
					var entity_id = p.UnpackUInt32(32);
					ts._entityData[i].Id = entity_id;
					ts._entityIds[i] = entity_id;
				}

				// Every streamed table starts with a one-bit presence flag. 0 means the table is
				// empty and no further bits belong to it; 1 means a row count and rows follow.
				if (p.UnpackByte(1) == 0)
				{
					// Clearing, rather than leaving the table untouched, drops rows left over from
					// whatever ts held before.
					ts.AmmoPowerUpStats.Clear();
				}
				else
				{
					// The count is stored minus one because the flag already carries the empty
					// case. For example, a stored 2 yields 3 rows and a stored 0 yields 1, so a
					// count of exactly 2^EntityCountBits still fits in EntityCountBits bits. The
					// same entity_count variable is reused for every table.
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// Resizes to exactly the row count and discards the old contents, so
					// SetAtIndex can fill indices 0 to entity_count - 1 in stream order.
					ts.AmmoPowerUpStats.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						// Each row begins with its owning entity id in 32 bits, followed by the
						// table's fields in a fixed order.
						var entity = p.UnpackUInt32(32);
						// SetAtIndex returns the row object for slot i, and the fields assigned
						// below are read straight from the stream one after another.
						var ntable = ts.AmmoPowerUpStats.SetAtIndex(i, entity);
						ntable.AmmoCountPercent = p.UnpackFloat();
						// Enum values travel as raw 32-bit unsigned integers and are cast without
						// a range check, so an unexpected number becomes an undefined WeaponSlot
						// value rather than an error.
						ntable.AmmoPowerUpType = (WeaponSlot)p.UnpackUInt32(32);
						ntable.Center = p.UnpackVector2();
						ntable.ColliderRadius = p.UnpackFloat();
						ntable.RespawnTime = p.UnpackFloat();
						ntable.StartSpawnTime = p.UnpackFloat();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.BeaconStats.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.BeaconStats.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.BeaconStats.SetAtIndex(i, entity);
						ntable.CaptureTime = p.UnpackUInt32(32);
						ntable.Center = p.UnpackVector2();
						// A string field is read as an index of stringIntMap.UsedBits bits and
						// looked up in the map, so the bit width depends on the map and both sides
						// must share the same one.
						ntable.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
						ntable.Radius = p.UnpackFloat();
					}
				}

				// These two tables have no data in the stream and are emptied without reading any
				// bits, so the next flag read belongs to CharacterConfig.
				ts.BotDifficultyConfig.Clear();

				ts.BotsCommonConfig.Clear();

				if (p.UnpackByte(1) == 0)
				{
					ts.CharacterConfig.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.CharacterConfig.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.CharacterConfig.SetAtIndex(i, entity);
						// Booleans use UnpackBool, while the two integer settings use signed
						// 32-bit reads; each read kind must match how its field was packed.
						ntable.AimAssistDelayWorksOnBarrelsOnly = p.UnpackBool();
						ntable.AimAssistEnableTimeSeconds = p.UnpackFloat();
						ntable.ColliderHeight = p.UnpackFloat();
						ntable.ColliderRadius = p.UnpackFloat();
						ntable.CooperativeHealBonus = p.UnpackFloat();
						ntable.MovementEffectMinDelta = p.UnpackSInt32(32);
						ntable.SpawnInvincibilitySeconds = p.UnpackSInt32(32);
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.CharacterModifier.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.CharacterModifier.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.CharacterModifier.SetAtIndex(i, entity);
						ntable.ExitFromInvisibilityTime = p.UnpackFloat();
						// Each modifier value is followed immediately by its Op, a 32-bit value
						// cast to StatModifier.Op, so value and Op alternate for every stat in
						// this row.
						ntable.ExitFromInvisibilityTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeBarrierDamageReduction = p.UnpackFloat();
						ntable.GrenadeBarrierDamageReductionOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeBarrierLifetime = p.UnpackFloat();
						ntable.GrenadeBarrierLifetimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeBarrierMode = p.UnpackFloat();
						ntable.GrenadeBarrierModeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeContactExplosingMode = p.UnpackFloat();
						ntable.GrenadeContactExplosingModeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeCooldownTime = p.UnpackFloat();
						ntable.GrenadeCooldownTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeExplosingDamageMode = p.UnpackFloat();
						ntable.GrenadeExplosingDamageModeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeExplosingMaxDamage = p.UnpackFloat();
						ntable.GrenadeExplosingMaxDamageOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeExplosingMinDamage = p.UnpackFloat();
						ntable.GrenadeExplosingMinDamageOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeExplosingRadius = p.UnpackFloat();
						ntable.GrenadeExplosingRadiusOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeExplosingTime = p.UnpackFloat();
						ntable.GrenadeExplosingTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeHealLifetime = p.UnpackFloat();
						ntable.GrenadeHealLifetimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeHealMode = p.UnpackFloat();
						ntable.GrenadeHealModeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeHealStrength = p.UnpackFloat();
						ntable.GrenadeHealStrengthOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.GrenadeThrowingTime = p.UnpackFloat();
						ntable.GrenadeThrowingTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.HealRadius = p.UnpackFloat();
						ntable.HealRadiusOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.HealSpeed = p.UnpackFloat();
						ntable.HealSpeedOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.InvisibilityCooldownTime = p.UnpackFloat();
						ntable.InvisibilityCooldownTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Invisible = p.UnpackFloat();
						ntable.InvisibleOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.MaxHealth = p.UnpackFloat();
						ntable.MaxHealthOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.MaxShield = p.UnpackFloat();
						ntable.MaxShieldOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.RegenerationDelay = p.UnpackFloat();
						ntable.RegenerationDelayOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.RegenerationSpeed = p.UnpackFloat();
						ntable.RegenerationSpeedOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ReviveTimeSeconds = p.UnpackFloat();
						ntable.ReviveTimeSecondsOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.RunSpeed = p.UnpackFloat();
						ntable.RunSpeedOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShieldGainAssist = p.UnpackFloat();
						ntable.ShieldGainAssistOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShieldGainKill = p.UnpackFloat();
						ntable.ShieldGainKillOp = (StatModifier.Op)p.UnpackUInt32(32);
						// Stage is a single value for the whole row with no Op of its own. It sits
						// between ShieldGainKill and SwitchFromGrenadeTime, and that position must
						// be kept when fields are added or removed.
						ntable.Stage = (StatModifier.Stage)p.UnpackUInt32(32);
						ntable.SwitchFromGrenadeTime = p.UnpackFloat();
						ntable.SwitchFromGrenadeTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.SwitchToGrenadeTime = p.UnpackFloat();
						ntable.SwitchToGrenadeTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.TurnSpeed = p.UnpackFloat();
						ntable.TurnSpeedOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.WalkSpeed = p.UnpackFloat();
						ntable.WalkSpeedOp = (StatModifier.Op)p.UnpackUInt32(32);
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.Class.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.Class.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.Class.SetAtIndex(i, entity);
						ntable.Level = p.UnpackSInt32(32);
						ntable.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.Client.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.Client.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.Client.SetAtIndex(i, entity);
						// A Client row mixes string-map indices, signed and unsigned 32-bit
						// integers, a bool and one entity reference; each string field costs
						// UsedBits bits, not 32.
						ntable.AccountName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
						ntable.BotDifficulty = p.UnpackUInt32(32);
						ntable.CharacterId = p.UnpackSInt32(32);
						ntable.ClassName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
						ntable.EloRating = p.UnpackSInt32(32);
						ntable.IsBot = p.UnpackBool();
						ntable.Level = p.UnpackSInt32(32);
						ntable.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
						ntable.RankPoints = p.UnpackSInt32(32);

						// An entity reference is a 32-bit value where 0 stands for no reference;
						// any other value goes through the TableSet indexer.
						var ref_index = p.UnpackUInt32(32);
						if (ref_index == 0)
						{
							ntable.Team = null;
						}
						else
						{
							// Team rows are unpacked after Client, so this reference is read
							// before the Team table is rebuilt; the entity ids set at the top of
							// the method are already in place at this point.
							ntable.Team = ts[ref_index];
						}
					}
				}

				// DebugCharacterInfo has no stream data and is emptied here on every call.
				ts.DebugCharacterInfo.Clear();

				if (p.UnpackByte(1) == 0)
				{
					ts.EffectsConfig.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.EffectsConfig.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.EffectsConfig.SetAtIndex(i, entity);
						ntable.MovementEffectMinDelta = p.UnpackSInt32(32);
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.ExplosiveBarrelStats.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.ExplosiveBarrelStats.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.ExplosiveBarrelStats.SetAtIndex(i, entity);
						ntable.Center = p.UnpackVector2();
						ntable.ColliderHeight = p.UnpackFloat();
						ntable.ColliderRadius = p.UnpackFloat();
						ntable.DamageRadius = p.UnpackFloat();
						// Health, the damage bounds and RadiusPreview are signed 32-bit integers,
						// while the sizes and RespawnTime are floats.
						ntable.Health = p.UnpackSInt32(32);
						ntable.MaxDamage = p.UnpackSInt32(32);
						ntable.MinDamage = p.UnpackSInt32(32);
						ntable.RadiusPreview = p.UnpackSInt32(32);
						ntable.RespawnTime = p.UnpackFloat();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.FloatingMessagesConfig.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.FloatingMessagesConfig.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.FloatingMessagesConfig.SetAtIndex(i, entity);
						ntable.LifeTimeInSeconds = p.UnpackFloat();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.GrenadeConfig.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.GrenadeConfig.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.GrenadeConfig.SetAtIndex(i, entity);
						// All fourteen GrenadeConfig fields are floats read in sequence; one
						// missed or extra read would shift every later field and table.
						ntable.FloorDampening = p.UnpackFloat();
						ntable.FloorRestitution = p.UnpackFloat();
						ntable.Gravity = p.UnpackFloat();
						ntable.GrenadeCancelTreshold = p.UnpackFloat();
						ntable.MaxThrowAngle = p.UnpackFloat();
						ntable.MaxThrowDistance = p.UnpackFloat();
						ntable.MinThrowAngle = p.UnpackFloat();
						ntable.MinThrowDistance = p.UnpackFloat();
						ntable.R = p.UnpackFloat();
						ntable.StartingHeight = p.UnpackFloat();
						ntable.StartingLocalX = p.UnpackFloat();
						ntable.StartingLocalY = p.UnpackFloat();
						ntable.TallWallHeight = p.UnpackFloat();
						ntable.WallRestitution = p.UnpackFloat();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.InvisibilitySpotStats.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.InvisibilitySpotStats.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.InvisibilitySpotStats.SetAtIndex(i, entity);
						ntable.Center = p.UnpackVector2();
						ntable.CollideRadius = p.UnpackFloat();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.ItemInstance.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.ItemInstance.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.ItemInstance.SetAtIndex(i, entity);
						ntable.Icon = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];

						// ItemInstance carries two references, ItemType and Owner, with the
						// 0-means-null rule applied to each; ref_index is reused for the second
						// one.
						var ref_index = p.UnpackUInt32(32);
						if (ref_index == 0)
						{
							ntable.ItemType = null;
						}
						else
						{
							ntable.ItemType = ts[ref_index];
						}


						ntable.Level = p.UnpackSInt32(32);

						ref_index = p.UnpackUInt32(32);
						if (ref_index == 0)
						{
							ntable.Owner = null;
						}
						else
						{
							ntable.Owner = ts[ref_index];
						}


						// Perks arrive as a raw 32-bit value cast to ItemPerks, with no check
						// against defined values.
						ntable.Perks = (ItemPerks)p.UnpackUInt32(32);
						ntable.Power = p.UnpackSInt32(32);
						ntable.Rarity = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.ItemType.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.ItemType.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.ItemType.SetAtIndex(i, entity);
						ntable.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
						ntable.SlotName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.ItemViewComponent.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.ItemViewComponent.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.ItemViewComponent.SetAtIndex(i, entity);

						// As with the other references, 0 leaves ItemInstance null; the string
						// fields Model and Name follow the reference in the stream.
						var ref_index = p.UnpackUInt32(32);
						if (ref_index == 0)
						{
							ntable.ItemInstance = null;
						}
						else
						{
							ntable.ItemInstance = ts[ref_index];
						}

						ntable.Model = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
						ntable.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.MapConfig.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.MapConfig.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.MapConfig.SetAtIndex(i, entity);
						ntable.MapName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
						// The three navigation fields are not in the stream; every unpacked
						// MapConfig row gets zero for them, whatever ts held before.
						ntable.MapNavigationClampPositionX = 0;
						ntable.MapNavigationClampPositionY = 0;
						ntable.NavigationGridSize = 0;
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.MatchConfig.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.MatchConfig.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.MatchConfig.SetAtIndex(i, entity);
						ntable.CountdownSeconds = p.UnpackSInt32(32);
						ntable.DurationSeconds = p.UnpackSInt32(32);
						ntable.GameId = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.MetaMatchOptions.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.MetaMatchOptions.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.MetaMatchOptions.SetAtIndex(i, entity);
						ntable.GrenadesEnabled = p.UnpackBool();
					}
				}

				// PrecomputedColliderData and SpawnZone also take no bits and are emptied on every
				// call, so the next flag read belongs to StaticBoxCollider.
				ts.PrecomputedColliderData.Clear();

				ts.SpawnZone.Clear();

				if (p.UnpackByte(1) == 0)
				{
					ts.StaticBoxCollider.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.StaticBoxCollider.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.StaticBoxCollider.SetAtIndex(i, entity);
						ntable.Height = p.UnpackFloat();
						ntable.RaycastRadius = p.UnpackFloat();
						ntable.Size = p.UnpackVector2();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.StaticCircleCollider.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.StaticCircleCollider.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.StaticCircleCollider.SetAtIndex(i, entity);
						ntable.Height = p.UnpackFloat();
						ntable.Radius = p.UnpackFloat();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.Team.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.Team.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						// Team rows carry only their entity id with no fields after it, so the bit
						// after the last id is the Transform flag.
						var entity = p.UnpackUInt32(32);
						var ntable = ts.Team.SetAtIndex(i, entity);
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.Transform.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.Transform.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.Transform.SetAtIndex(i, entity);
						// Angle is read before Position, and Position is a two-component vector
						// from UnpackVector2.
						ntable.Angle = p.UnpackFloat();
						ntable.Position = p.UnpackVector2();
					}
				}

				if (p.UnpackByte(1) == 0)
				{
					ts.WeaponModifier.Clear();
				}
				else
				{
					entity_count = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.WeaponModifier.DestructiveResize(entity_count);

					for (var i = 0; i < entity_count; ++i)
					{
						var entity = p.UnpackUInt32(32);
						var ntable = ts.WeaponModifier.SetAtIndex(i, entity);
						// WeaponModifier uses the same value-then-Op pairing as CharacterModifier
						// and ends with a single Stage.
						ntable.AimingAssistConeAngle = p.UnpackFloat();
						ntable.AimingAssistConeAngleOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Aoe = p.UnpackFloat();
						ntable.AoeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.BurningEffectDuration = p.UnpackFloat();
						ntable.BurningEffectDurationOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.BurningEffectEnabled = p.UnpackFloat();
						ntable.BurningEffectEnabledOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.BurningEffectTick = p.UnpackFloat();
						ntable.BurningEffectTickOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.BurningEffectValue = p.UnpackFloat();
						ntable.BurningEffectValueOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.BurstDelay = p.UnpackFloat();
						ntable.BurstDelayOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.BurstSize = p.UnpackFloat();
						ntable.BurstSizeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ChargeDecreasingTime = p.UnpackFloat();
						ntable.ChargeDecreasingTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ChargeEnabled = p.UnpackFloat();
						ntable.ChargeEnabledOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ChargeIncreasingTime = p.UnpackFloat();
						ntable.ChargeIncreasingTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ChargeMaxDmgModifier = p.UnpackFloat();
						ntable.ChargeMaxDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ChargeMinDmgModifier = p.UnpackFloat();
						ntable.ChargeMinDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ChargeSustainTime = p.UnpackFloat();
						ntable.ChargeSustainTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ClipSize = p.UnpackFloat();
						ntable.ClipSizeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.CloseCombatAssistAngle = p.UnpackFloat();
						ntable.CloseCombatAssistAngleOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.CloseCombatAssistDistance = p.UnpackFloat();
						ntable.CloseCombatAssistDistanceOp = (StatModifier.Op)p.UnpackUInt32(32);
						// The distance group is not simple pairs. The order is Distance0,
						// Distance0DmgModifier, that modifier's Op, and only then Distance0Op, and
						// Distance1 and Distance2 follow the same pattern. Moving each Op next to
						// its own value would desynchronize the stream.
						ntable.Distance0 = p.UnpackFloat();
						ntable.Distance0DmgModifier = p.UnpackFloat();
						ntable.Distance0DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Distance0Op = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Distance1 = p.UnpackFloat();
						ntable.Distance1DmgModifier = p.UnpackFloat();
						ntable.Distance1DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Distance1Op = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Distance2 = p.UnpackFloat();
						ntable.Distance2DmgModifier = p.UnpackFloat();
						ntable.Distance2DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Distance2Op = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.DistanceInfluenceEnabled = p.UnpackFloat();
						ntable.DistanceInfluenceEnabledOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.HideWeaponDuration = p.UnpackFloat();
						ntable.HideWeaponDurationOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.InitialAmmoReserve = p.UnpackFloat();
						ntable.InitialAmmoReserveOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.MaxAmmoReserve = p.UnpackFloat();
						ntable.MaxAmmoReserveOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.Penetrating = p.UnpackFloat();
						ntable.PenetratingOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.PowershotChargingTime = p.UnpackFloat();
						ntable.PowershotChargingTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.PowershotEnabled = p.UnpackFloat();
						ntable.PowershotEnabledOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.PowershotMaxDmgModifier = p.UnpackFloat();
						ntable.PowershotMaxDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.PowershotMinDmgModifier = p.UnpackFloat();
						ntable.PowershotMinDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.PrecisionBonusConeAngle = p.UnpackFloat();
						ntable.PrecisionBonusConeAngleOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.PrecisionBonusDmgModifier = p.UnpackFloat();
						ntable.PrecisionBonusDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.PrecisionBonusEnabled = p.UnpackFloat();
						ntable.PrecisionBonusEnabledOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ReloadTime = p.UnpackFloat();
						ntable.ReloadTimeOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShootingConeAngle = p.UnpackFloat();
						ntable.ShootingConeAngleOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShootOnRelease = p.UnpackFloat();
						ntable.ShootOnReleaseOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShotDamage = p.UnpackFloat();
						ntable.ShotDamageOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShotDelay = p.UnpackFloat();
						ntable.ShotDelayOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShotDistance = p.UnpackFloat();
						ntable.ShotDistanceOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.ShowWeaponDuration = p.UnpackFloat();
						ntable.ShowWeaponDurationOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.SlowEffectDuration = p.UnpackFloat();
						ntable.SlowEffectDurationOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.SlowEffectEnabled = p.UnpackFloat();
						ntable.SlowEffectEnabledOp = (StatModifier.Op)p.UnpackUInt32(32);
						ntable.SlowEffectValue = p.UnpackFloat();
						ntable.SlowEffectValueOp = (StatModifier.Op)p.UnpackUInt32(32);
						// Stage is the last value of each WeaponModifier row, and WeaponModifier
						// is the last table, so after its final row the method returns with the
						// reader just past the table set.
						ntable.Stage = (StatModifier.Stage)p.UnpackUInt32(32);
					}
				}
			}

			/// <summary>
			/// Overload for callers with no stat to collect. It forwards to the Pack overload that
			/// takes a ref argument and passes the shared dummyStat, so every call through here
			/// uses that same storage.
			/// </summary>
			public void Pack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
			{
				Pack(ts, p, ref dummyStat, stringIntMap);
			}
		}
	}
}
