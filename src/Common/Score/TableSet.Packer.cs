/*
 * Serializes a TableSet to a bit stream and rebuilds it, using three layouts: a naive one with raw
 * 32-bit entity ids and per-table counts, a compact one that delta-codes the sorted entity ids and
 * refers to table rows by entity index, and a diff one that sends only what changed from a
 * previous set ts1 to a current set ts2. Every writer has a reader that must consume the same
 * fields in the same order and widths, so a change to any Pack method has to be made to its Unpack
 * counterpart too. The diff path writes entity additions and deletions first and then one section
 * per table through the PackDiffX helpers. The readers rebuild ts2's entity list before decoding
 * any table, because added rows arrive as indices into that list. The instance lists _addIds,
 * _delIndices and _updIndices and the width _entityBits are reused by every step of a diff, so one
 * Packer can only run one diff at a time.
 */
using System;
using Aftermath.Common.ECS;
using Aftermath.Common.Packer;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.Score
{
	public partial class TableSet
	{
		public partial class Packer
		{
			public static void AddStrings(TableSet ts, StringIntMap stringIntMap)
			{
			}


			/// <summary>
			/// Overload for callers that don't want section sizes; the sizes are written into the
			/// shared dummyStat instead of a caller's Stats.
			/// </summary>
			public void NaiveFullPack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
			{
				NaiveFullPack(ts, p, ref dummyStat, stringIntMap);
			}
			/// <summary>
			/// Writes NextId, the entity id list and then eight table sections in a fixed order:
			/// BarrelUsage, Bot, GrenadeUsage, Healing, InvisibilityUsage, PowerUp, ShieldUsage,
			/// WeaponUsage. Each table is a one-bit presence flag, and when it is set, a count
			/// followed by key and fields per row. Every number is written at a fixed width, so the
			/// size depends only on the row counts and never on the values. stringIntMap is
			/// accepted but never read.
			/// </summary>
			public void NaiveFullPack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
			{
				// NextId is written before stats.Entities starts measuring, so its 32 bits are not
				// counted in any section of Stats.
				p.PackUInt32(ts.NextId, 32);
				// Each section's size is measured by storing minus the bit count before it and
				// adding the bit count after it. For example, if 32 bits are written already and
				// three ids follow, Entities ends as EntityCountBits + 96.
				stats.Entities = -p.BitCount;
				// The entity count must fit in EntityCountBits bits, because the reader takes the
				// same width back.
				p.PackUInt32((uint)ts._entityCount, EntityCountBits);
				for (var i = 0; i < ts._entityCount; i++)
				{
					// Ids go out in stored order at full width, and the reader writes them back to
					// the same positions.
					p.PackUInt32(ts._entityIds[i], 32);
				}
				stats.Entities += p.BitCount;

				stats.BarrelUsage = -p.BitCount;
				// An empty table costs a single 0 bit, and the reader clears its table when it
				// sees it.
				if (ts.BarrelUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// A table that reaches this branch has at least one row, so count minus 1 is
					// stored; this lets a count of 2^EntityCountBits fit, and the reader adds 1
					// back.
					p.PackUInt32((uint)(ts.BarrelUsage.Count - 1), EntityCountBits);
					// Rows are written in the table's enumeration order, and the reader puts them
					// into slots 0..n-1 in that same order. Each BarrelUsage row costs 32 key bits
					// plus 5 × 32 field bits, which is 192 bits.
					foreach (var kvp in ts.BarrelUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						// The field order here must match the order NaiveFullUnpack assigns them
						// in; a swap would silently put values into the wrong fields.
						p.PackSInt32(c.BarrelsDestroyed, 32);
						p.PackSInt32(c.KilledOthersByBarrel, 32);
						p.PackSInt32(c.KilledTeammates, 32);
						p.PackSInt32(c.Suicides, 32);
						p.PackSInt32(c.WasKilledByBarrel, 32);
					}
				}
				stats.BarrelUsage += p.BitCount;

				stats.Bot = -p.BitCount;
				// Bot rows carry one field, so each row costs 64 bits: the 32-bit key plus
				// TimeControlledByAI.
				if (ts.Bot.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)(ts.Bot.Count - 1), EntityCountBits);
					foreach (var kvp in ts.Bot)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.TimeControlledByAI, 32);
					}
				}
				stats.Bot += p.BitCount;

				stats.GrenadeUsage = -p.BitCount;
				// GrenadeUsage rows cost 32 + 4 × 32 = 160 bits.
				if (ts.GrenadeUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)(ts.GrenadeUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.GrenadeUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.GrenadeDamage, 32);
						p.PackSInt32(c.GrenadeEffectiveUses, 32);
						p.PackSInt32(c.GrenadeSelect, 32);
						p.PackSInt32(c.GrenadeUsed, 32);
					}
				}
				stats.GrenadeUsage += p.BitCount;

				stats.Healing = -p.BitCount;
				// Healing rows cost 32 + 3 × 32 = 128 bits.
				if (ts.Healing.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)(ts.Healing.Count - 1), EntityCountBits);
					foreach (var kvp in ts.Healing)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.HealingProvided, 32);
						p.PackSInt32(c.HealingReceived, 32);
						p.PackSInt32(c.Regeneration, 32);
					}
				}
				stats.Healing += p.BitCount;

				stats.InvisibilityUsage = -p.BitCount;
				// InvisibilityUsage rows carry only ActiveTime, which makes 64 bits per row.
				if (ts.InvisibilityUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)(ts.InvisibilityUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.InvisibilityUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.ActiveTime, 32);
					}
				}
				stats.InvisibilityUsage += p.BitCount;

				stats.PowerUp = -p.BitCount;
				// PowerUp rows carry only AmmoCratesPicked, which makes 64 bits per row.
				if (ts.PowerUp.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)(ts.PowerUp.Count - 1), EntityCountBits);
					foreach (var kvp in ts.PowerUp)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.AmmoCratesPicked, 32);
					}
				}
				stats.PowerUp += p.BitCount;

				stats.ShieldUsage = -p.BitCount;
				// ShieldUsage rows carry only DamageAbsorbed, which makes 64 bits per row.
				if (ts.ShieldUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)(ts.ShieldUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.ShieldUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.DamageAbsorbed, 32);
					}
				}
				stats.ShieldUsage += p.BitCount;

				stats.WeaponUsage = -p.BitCount;
				// WeaponUsage rows carry ActiveTime then DamageInflicted, 96 bits per row. This is
				// the last section, so a reader that stops here has consumed the whole record.
				if (ts.WeaponUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)(ts.WeaponUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.WeaponUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.ActiveTime, 32);
						p.PackSInt32(c.DamageInflicted, 32);
					}
				}
				stats.WeaponUsage += p.BitCount;
			}
			/// <summary>
			/// Reads the layout written by NaiveFullPack and replaces all of ts: the entity list
			/// and every table are rebuilt or cleared, and nothing from the earlier contents is
			/// merged. stringIntMap is not read.
			/// </summary>
			public void NaiveFullUnpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null)
			{
				ts.NextId = p.UnpackUInt32(32);
				var entityCount = (int)p.UnpackUInt32(EntityCountBits);
				// The entity storage is resized before the ids are stored, and each id is written
				// both into _entityData[i].Id and into _entityIds[i] so the two stay in step.
				ts.DiscardAndResizeEntities(entityCount);
				for (var i = 0; i < entityCount; i++)
				{
					var id = p.UnpackUInt32(32);
					ts._entityData[i].Id = id;
					ts._entityIds[i] = id;
				}
				// A 0 flag means the writer had no rows; clearing here keeps rows from ts's
				// previous contents from surviving the unpack.
				if (p.UnpackByte(1) == 0)
				{
					ts.BarrelUsage.Clear();
				}
				else
				{
					// entityCount is reused here as the table's row count, and the +1 undoes the
					// writer's count minus 1.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// DestructiveResize sizes the table before SetAtIndex fills every slot from 0
					// to count-1 in stream order.
					ts.BarrelUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						// SetAtIndex places id at slot i and returns that slot's component, whose
						// fields are then filled from the stream.
						var c = ts.BarrelUsage.SetAtIndex(i, id);

						c.BarrelsDestroyed = p.UnpackSInt32(32);
						c.KilledOthersByBarrel = p.UnpackSInt32(32);
						c.KilledTeammates = p.UnpackSInt32(32);
						c.Suicides = p.UnpackSInt32(32);
						c.WasKilledByBarrel = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.Bot.Clear();
				}
				else
				{
					// Same pattern for Bot: row count plus 1, then key and one field per row.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.Bot.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.Bot.SetAtIndex(i, id);

						c.TimeControlledByAI = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.GrenadeUsage.Clear();
				}
				else
				{
					// GrenadeUsage rows are read in the writer's order: damage, effective uses,
					// select, used.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.GrenadeUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.GrenadeUsage.SetAtIndex(i, id);

						c.GrenadeDamage = p.UnpackSInt32(32);
						c.GrenadeEffectiveUses = p.UnpackSInt32(32);
						c.GrenadeSelect = p.UnpackSInt32(32);
						c.GrenadeUsed = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.Healing.Clear();
				}
				else
				{
					// Healing rows: provided, received, regeneration.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.Healing.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.Healing.SetAtIndex(i, id);

						c.HealingProvided = p.UnpackSInt32(32);
						c.HealingReceived = p.UnpackSInt32(32);
						c.Regeneration = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.InvisibilityUsage.Clear();
				}
				else
				{
					// InvisibilityUsage rows carry only ActiveTime.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.InvisibilityUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.InvisibilityUsage.SetAtIndex(i, id);

						c.ActiveTime = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.PowerUp.Clear();
				}
				else
				{
					// PowerUp rows carry only AmmoCratesPicked.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.PowerUp.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.PowerUp.SetAtIndex(i, id);

						c.AmmoCratesPicked = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.ShieldUsage.Clear();
				}
				else
				{
					// ShieldUsage rows carry only DamageAbsorbed.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.ShieldUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.ShieldUsage.SetAtIndex(i, id);

						c.DamageAbsorbed = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.WeaponUsage.Clear();
				}
				else
				{
					// WeaponUsage is the final section; ActiveTime is read before DamageInflicted
					// to match the writer.
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.WeaponUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.WeaponUsage.SetAtIndex(i, id);

						c.ActiveTime = p.UnpackSInt32(32);
						c.DamageInflicted = p.UnpackSInt32(32);
					}
				}
			}

			/// <summary>
			/// Wrapper that sends the section sizes to dummyStat.
			/// </summary>
			public void NaivePack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
			{
				NaivePack(ts, p, ref dummyStat, stringIntMap);
			}
			/// <summary>
			/// Produces the same bit layout as NaiveFullPack, so its output can be read by
			/// NaiveUnpack or by NaiveFullUnpack.
			/// </summary>
			public void NaivePack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
			{
				p.PackUInt32(ts.NextId, 32);
				// Entities covers the count and the id list but not the NextId written just above.
				stats.Entities = -p.BitCount;
				p.PackUInt32((uint)ts._entityCount, EntityCountBits);
				for (var i = 0; i < ts._entityCount; i++)
				{
					p.PackUInt32(ts._entityIds[i], 32);
				}
				stats.Entities += p.BitCount;

				// From here each table section is bracketed by the same minus-then-plus bit count
				// measurement.
				stats.BarrelUsage = -p.BitCount;
				if (ts.BarrelUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// The row count is stored minus 1 for the same reason as in the full variant,
					// since empty tables never reach this line.
					p.PackUInt32((uint)(ts.BarrelUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.BarrelUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.BarrelsDestroyed, 32);
						p.PackSInt32(c.KilledOthersByBarrel, 32);
						p.PackSInt32(c.KilledTeammates, 32);
						p.PackSInt32(c.Suicides, 32);
						p.PackSInt32(c.WasKilledByBarrel, 32);
					}
				}
				stats.BarrelUsage += p.BitCount;

				stats.Bot = -p.BitCount;
				if (ts.Bot.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// Bot count and rows; 64 bits per row.
					p.PackUInt32((uint)(ts.Bot.Count - 1), EntityCountBits);
					foreach (var kvp in ts.Bot)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.TimeControlledByAI, 32);
					}
				}
				stats.Bot += p.BitCount;

				stats.GrenadeUsage = -p.BitCount;
				if (ts.GrenadeUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// GrenadeUsage count and rows; 160 bits per row.
					p.PackUInt32((uint)(ts.GrenadeUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.GrenadeUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.GrenadeDamage, 32);
						p.PackSInt32(c.GrenadeEffectiveUses, 32);
						p.PackSInt32(c.GrenadeSelect, 32);
						p.PackSInt32(c.GrenadeUsed, 32);
					}
				}
				stats.GrenadeUsage += p.BitCount;

				stats.Healing = -p.BitCount;
				if (ts.Healing.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// Healing count and rows; 128 bits per row.
					p.PackUInt32((uint)(ts.Healing.Count - 1), EntityCountBits);
					foreach (var kvp in ts.Healing)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.HealingProvided, 32);
						p.PackSInt32(c.HealingReceived, 32);
						p.PackSInt32(c.Regeneration, 32);
					}
				}
				stats.Healing += p.BitCount;

				stats.InvisibilityUsage = -p.BitCount;
				if (ts.InvisibilityUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// InvisibilityUsage count and rows; 64 bits per row.
					p.PackUInt32((uint)(ts.InvisibilityUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.InvisibilityUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.ActiveTime, 32);
					}
				}
				stats.InvisibilityUsage += p.BitCount;

				stats.PowerUp = -p.BitCount;
				if (ts.PowerUp.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// PowerUp count and rows; 64 bits per row.
					p.PackUInt32((uint)(ts.PowerUp.Count - 1), EntityCountBits);
					foreach (var kvp in ts.PowerUp)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.AmmoCratesPicked, 32);
					}
				}
				stats.PowerUp += p.BitCount;

				stats.ShieldUsage = -p.BitCount;
				if (ts.ShieldUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// ShieldUsage count and rows; 64 bits per row.
					p.PackUInt32((uint)(ts.ShieldUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.ShieldUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.DamageAbsorbed, 32);
					}
				}
				stats.ShieldUsage += p.BitCount;

				stats.WeaponUsage = -p.BitCount;
				if (ts.WeaponUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// WeaponUsage count and rows; 96 bits per row.
					p.PackUInt32((uint)(ts.WeaponUsage.Count - 1), EntityCountBits);
					foreach (var kvp in ts.WeaponUsage)
					{
						p.PackUInt32(kvp.Key, 32);
						var c = kvp.Value;
						p.PackSInt32(c.ActiveTime, 32);
						p.PackSInt32(c.DamageInflicted, 32);
					}
				}
				stats.WeaponUsage += p.BitCount;
			}
			/// <summary>
			/// Reader for NaivePack's layout. It rebuilds ts entirely from the stream, just as
			/// NaiveFullUnpack does.
			/// </summary>
			public void NaiveUnpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null)
			{
				ts.NextId = p.UnpackUInt32(32);
				var entityCount = (int)p.UnpackUInt32(EntityCountBits);
				// Entity storage is resized first so that the following loop can write by index.
				ts.DiscardAndResizeEntities(entityCount);
				for (var i = 0; i < entityCount; i++)
				{
					var id = p.UnpackUInt32(32);
					ts._entityData[i].Id = id;
					ts._entityIds[i] = id;
				}
				// From here each table is either cleared or rebuilt from a count-plus-one header.
				if (p.UnpackByte(1) == 0)
				{
					ts.BarrelUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.BarrelUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.BarrelUsage.SetAtIndex(i, id);

						c.BarrelsDestroyed = p.UnpackSInt32(32);
						c.KilledOthersByBarrel = p.UnpackSInt32(32);
						c.KilledTeammates = p.UnpackSInt32(32);
						c.Suicides = p.UnpackSInt32(32);
						c.WasKilledByBarrel = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.Bot.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// Bot is rebuilt slot by slot with the ids in stream order.
					ts.Bot.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.Bot.SetAtIndex(i, id);

						c.TimeControlledByAI = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.GrenadeUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// GrenadeUsage is rebuilt with four fields per row.
					ts.GrenadeUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.GrenadeUsage.SetAtIndex(i, id);

						c.GrenadeDamage = p.UnpackSInt32(32);
						c.GrenadeEffectiveUses = p.UnpackSInt32(32);
						c.GrenadeSelect = p.UnpackSInt32(32);
						c.GrenadeUsed = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.Healing.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// Healing is rebuilt with three fields per row.
					ts.Healing.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.Healing.SetAtIndex(i, id);

						c.HealingProvided = p.UnpackSInt32(32);
						c.HealingReceived = p.UnpackSInt32(32);
						c.Regeneration = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.InvisibilityUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// InvisibilityUsage is rebuilt with one field per row.
					ts.InvisibilityUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.InvisibilityUsage.SetAtIndex(i, id);

						c.ActiveTime = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.PowerUp.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// PowerUp is rebuilt with one field per row.
					ts.PowerUp.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.PowerUp.SetAtIndex(i, id);

						c.AmmoCratesPicked = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.ShieldUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// ShieldUsage is rebuilt with one field per row.
					ts.ShieldUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.ShieldUsage.SetAtIndex(i, id);

						c.DamageAbsorbed = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.WeaponUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// WeaponUsage is rebuilt with two fields per row.
					ts.WeaponUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						var id = p.UnpackUInt32(32);
						var c = ts.WeaponUsage.SetAtIndex(i, id);

						c.ActiveTime = p.UnpackSInt32(32);
						c.DamageInflicted = p.UnpackSInt32(32);
					}
				}
			}

			/// <summary>
			/// Wrapper for the compact format that discards the section sizes into dummyStat.
			/// </summary>
			public void Pack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
			{
				Pack(ts, p, ref dummyStat, stringIntMap);
			}
			/// <summary>
			/// Compact full snapshot of ts. Entity ids are delta-coded, and each table row's key is
			/// written as its position in _entityIds using entityBits bits rather than as a 32-bit
			/// id. This needs _entityIds to be sorted ascending and every table key to appear in
			/// it. It is read back by Unpack.
			/// </summary>
			public void Pack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
			{
				p.PackUInt32(ts.NextId, 32);
				stats.Entities = -p.BitCount;
				p.PackUInt32((uint)ts._entityCount, EntityCountBits);
				// The deltas start from 0, so the first id is coded against 0.
				var prev = 0U;
				for (var i = 0; i < ts._entityCount; i++)
				{
					var next = ts._entityIds[i];
					var diff = next - prev;
					// diff is unsigned, so a gap of 1..15 fits in 4 bits, while an equal id (diff
					// 0) or a smaller id (wraps to a huge value) takes the escape path. For ids 3,
					// 5 and 40: 3 and 2 go as 4-bit deltas, then 35 is too big, so a 0 nibble and
					// the 32-bit id 40 follow, 44 bits in all.
					if (diff > 0 && diff < 16)
					{
						p.PackByte((byte)diff, 4);
					}
					else
					{
						// A 0 nibble is the escape marker: it can't be a delta, so the reader
						// knows that a full 32-bit id follows.
						p.PackByte(0, 4);
						p.PackUInt32(next, 32);
					}
					prev = next;
				}
				stats.Entities += p.BitCount;

				// The row-index width is derived from the entity count. Unpack computes it from
				// the same count after resizing, so both sides agree without sending it.
				var entityBits = BitMath.CalcUsedBits((uint)ts._entityCount);

				stats.BarrelUsage = -p.BitCount;
				if (ts.BarrelUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// Unlike the naive format, the full row count is stored here, not count minus
					// 1, using entityBits bits.
					p.PackUInt32((uint)(ts.BarrelUsage.Count), entityBits);
					foreach (var kvp in ts.BarrelUsage)
					{
						// The key is replaced by its position in the sorted entity id array, found
						// by binary search. Unpack maps the position back through its own
						// _entityIds, which holds the same ids in the same order.
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.BarrelsDestroyed, 32);
						p.PackSInt32(c.KilledOthersByBarrel, 32);
						p.PackSInt32(c.KilledTeammates, 32);
						p.PackSInt32(c.Suicides, 32);
						p.PackSInt32(c.WasKilledByBarrel, 32);
					}
				}
				stats.BarrelUsage += p.BitCount;

				stats.Bot = -p.BitCount;
				if (ts.Bot.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// Bot rows: an entity index plus one 32-bit field.
					p.PackUInt32((uint)(ts.Bot.Count), entityBits);
					foreach (var kvp in ts.Bot)
					{
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.TimeControlledByAI, 32);
					}
				}
				stats.Bot += p.BitCount;

				stats.GrenadeUsage = -p.BitCount;
				if (ts.GrenadeUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// GrenadeUsage rows: an entity index plus four 32-bit fields.
					p.PackUInt32((uint)(ts.GrenadeUsage.Count), entityBits);
					foreach (var kvp in ts.GrenadeUsage)
					{
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.GrenadeDamage, 32);
						p.PackSInt32(c.GrenadeEffectiveUses, 32);
						p.PackSInt32(c.GrenadeSelect, 32);
						p.PackSInt32(c.GrenadeUsed, 32);
					}
				}
				stats.GrenadeUsage += p.BitCount;

				stats.Healing = -p.BitCount;
				if (ts.Healing.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// Healing rows: an entity index plus three 32-bit fields.
					p.PackUInt32((uint)(ts.Healing.Count), entityBits);
					foreach (var kvp in ts.Healing)
					{
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.HealingProvided, 32);
						p.PackSInt32(c.HealingReceived, 32);
						p.PackSInt32(c.Regeneration, 32);
					}
				}
				stats.Healing += p.BitCount;

				stats.InvisibilityUsage = -p.BitCount;
				if (ts.InvisibilityUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// InvisibilityUsage rows: an entity index plus ActiveTime.
					p.PackUInt32((uint)(ts.InvisibilityUsage.Count), entityBits);
					foreach (var kvp in ts.InvisibilityUsage)
					{
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.ActiveTime, 32);
					}
				}
				stats.InvisibilityUsage += p.BitCount;

				stats.PowerUp = -p.BitCount;
				if (ts.PowerUp.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// PowerUp rows: an entity index plus AmmoCratesPicked.
					p.PackUInt32((uint)(ts.PowerUp.Count), entityBits);
					foreach (var kvp in ts.PowerUp)
					{
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.AmmoCratesPicked, 32);
					}
				}
				stats.PowerUp += p.BitCount;

				stats.ShieldUsage = -p.BitCount;
				if (ts.ShieldUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// ShieldUsage rows: an entity index plus DamageAbsorbed.
					p.PackUInt32((uint)(ts.ShieldUsage.Count), entityBits);
					foreach (var kvp in ts.ShieldUsage)
					{
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.DamageAbsorbed, 32);
					}
				}
				stats.ShieldUsage += p.BitCount;

				stats.WeaponUsage = -p.BitCount;
				if (ts.WeaponUsage.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					// WeaponUsage rows: an entity index plus two 32-bit fields, at the end of the
					// record.
					p.PackUInt32((uint)(ts.WeaponUsage.Count), entityBits);
					foreach (var kvp in ts.WeaponUsage)
					{
						p.PackUInt32((uint)ArrayExt.BinarySearch(ts._entityIds, ts._entityCount, kvp.Key), entityBits);
						var c = kvp.Value;
						p.PackSInt32(c.ActiveTime, 32);
						p.PackSInt32(c.DamageInflicted, 32);
					}
				}
				stats.WeaponUsage += p.BitCount;
			}


			/// <summary>
			/// Reads Pack's compact layout into ts, replacing its entities and every table. Row
			/// keys are resolved by position in the entity list just rebuilt, so that list must be
			/// complete before any table is read.
			/// </summary>
			public void Unpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null)
			{
				ts.NextId = p.UnpackUInt32(32);
				var entityCount = (int)p.UnpackUInt32(EntityCountBits);
				ts.DiscardAndResizeEntities(entityCount);

				var prev = 0U;
				for (var i = 0; i < entityCount; i++)
				{
					// A nonzero nibble is a gap from the previous id; for example, prev 5 and
					// nibble 3 give id 8. Zero means that a 32-bit id follows.
					uint next = p.UnpackByte(4);
					if (next > 0)
					{
						next += prev;
					}
					else
					{
						next = p.UnpackUInt32(32);
					}
					ts._entityData[i].Id = next;
					ts._entityIds[i] = next;
					// prev is updated after both paths, matching the writer, so the next delta is
					// taken from the decoded id and not from the nibble.
					prev = next;
				}

				// This is computed from ts._entityCount after DiscardAndResizeEntities, giving the
				// same width the writer derived from its own count.
				var entityBits = BitMath.CalcUsedBits((uint)ts._entityCount);

				if (p.UnpackByte(1) == 0)
				{
					ts.BarrelUsage.Clear();
				}
				else
				{
					// The row count comes back at entityBits bits, with no +1 because Pack stored
					// the exact count.
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.BarrelUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// UnpackIndex throws FormatException when the index is not below the
						// entity count, so a corrupt stream fails here instead of reading past the
						// id array.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.BarrelUsage.SetAtIndex(i, id);

						c.BarrelsDestroyed = p.UnpackSInt32(32);
						c.KilledOthersByBarrel = p.UnpackSInt32(32);
						c.KilledTeammates = p.UnpackSInt32(32);
						c.Suicides = p.UnpackSInt32(32);
						c.WasKilledByBarrel = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.Bot.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.Bot.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// Bot keys are resolved through the entity list the same way.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.Bot.SetAtIndex(i, id);

						c.TimeControlledByAI = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.GrenadeUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.GrenadeUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// GrenadeUsage keys are resolved through the entity list.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.GrenadeUsage.SetAtIndex(i, id);

						c.GrenadeDamage = p.UnpackSInt32(32);
						c.GrenadeEffectiveUses = p.UnpackSInt32(32);
						c.GrenadeSelect = p.UnpackSInt32(32);
						c.GrenadeUsed = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.Healing.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.Healing.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// Healing keys are resolved through the entity list.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.Healing.SetAtIndex(i, id);

						c.HealingProvided = p.UnpackSInt32(32);
						c.HealingReceived = p.UnpackSInt32(32);
						c.Regeneration = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.InvisibilityUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.InvisibilityUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// InvisibilityUsage keys are resolved through the entity list.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.InvisibilityUsage.SetAtIndex(i, id);

						c.ActiveTime = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.PowerUp.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.PowerUp.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// PowerUp keys are resolved through the entity list.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.PowerUp.SetAtIndex(i, id);

						c.AmmoCratesPicked = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.ShieldUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.ShieldUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// ShieldUsage keys are resolved through the entity list.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.ShieldUsage.SetAtIndex(i, id);

						c.DamageAbsorbed = p.UnpackSInt32(32);
					}
				}
				if (p.UnpackByte(1) == 0)
				{
					ts.WeaponUsage.Clear();
				}
				else
				{
					entityCount = (int)p.UnpackUInt32(entityBits);
					ts.WeaponUsage.DestructiveResize(entityCount);
					for (var i = 0; i < entityCount; i++)
					{
						// WeaponUsage keys are resolved through the entity list; this is the last
						// section read.
						var id = ts._entityIds[UnpackIndex(p, entityBits, ts._entityCount)];
						var c = ts.WeaponUsage.SetAtIndex(i, id);

						c.ActiveTime = p.UnpackSInt32(32);
						c.DamageInflicted = p.UnpackSInt32(32);
					}
				}
			}

			/// <summary>
			/// Wrapper with a diff signature that discards section sizes.
			/// </summary>
			public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null)
			{
				FakePackDiff(ts1, ts2, p, ref dummyStat, stringIntMap);
			}
			/// <summary>
			/// Has the diff signature but ignores ts1 and writes a full compact Pack of ts2, so the
			/// output doesn't depend on the earlier state.
			/// </summary>
			public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
			{
				Pack(ts2, p, ref stats, stringIntMap);
			}
			/// <summary>
			/// Reader for FakePackDiff: ignores ts1 and fully unpacks into ts2.
			/// </summary>
			public void FakeUnpackDiff(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap = null)
			{
				Unpack(ts2, p, stringIntMap);
			}


			/// <summary>
			/// Wrapper for the real diff that sends the section sizes to dummyStat.
			/// </summary>
			public void PackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null)
			{
				PackDiff(ts1, ts2, p, ref dummyStat, stringIntMap);
			}
			/// <summary>
			/// Encodes how ts2 differs from ts1, which the reader must already hold unchanged. The
			/// entity part lists positions deleted from ts1 and ids added in ts2. Each table
			/// section then lists deleted, added and changed rows, with values only for the added
			/// and changed rows. Both entity id arrays must be sorted ascending for the merge walks
			/// to pair ids correctly.
			/// </summary>
			public void PackDiff(TableSet ts1, TableSet ts2, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null)
			{
				p.PackUInt32(ts2.NextId, 32);
				stats.Entities = -p.BitCount;

				// A single width, sized from the larger of the two entity counts, is used for
				// every count and index in the whole diff. It is stored in _entityBits so the
				// PackDiffX helpers can use it.
				_entityBits = BitMath.CalcUsedBits((uint)Math.Max(ts1._entityCount, ts2._entityCount));
				// The width goes out in 4 bits so the reader doesn't have to know either count,
				// which limits it to values 0..15.
				p.PackByte((byte)_entityBits, 4);
				_delIndices.Clear();
				_addIds.Clear();
				var i = 0;
				var j = 0;
				// Merge walk over the two sorted id arrays. For ts1 [2,5,9] and ts2 [2,7,9,12]: 2
				// matches; 5 < 7, so position 1 is deleted; 9 > 7, so 7 is added; 9 matches; then
				// the tail adds 12. That gives deletions [1] and additions [7,12].
				while (i < ts1._entityCount && j < ts2._entityCount)
				{
					if (ts1._entityIds[i] == ts2._entityIds[j])
					{
						i++;
						j++;
					}
					else if (ts1._entityIds[i] > ts2._entityIds[j])
					{
						// The ts2 id is smaller than the current ts1 id, so ts1 cannot contain it
						// further on: it is new.
						_addIds.Add(ts2._entityIds[j]);
						j++;
					}
					else
					{
						// Deletions are recorded as positions in ts1's array, not as ids, because
						// the reader already has ts1 and an index can be shorter than an id.
						_delIndices.Add(i);
						i++;
					}
				}
				// Any ts1 ids left once ts2 is used up are deleted, and any ts2 ids left once ts1
				// is used up are added.
				for (; i < ts1._entityCount; i++)
				{
					_delIndices.Add(i);
				}
				for (; j < ts2._entityCount; j++)
				{
					_addIds.Add(ts2._entityIds[j]);
				}
				// Both counts are written before either list, so the reader can compute the new
				// entity count up front.
				p.PackUInt32((uint)_delIndices.Count, _entityBits);
				p.PackUInt32((uint)_addIds.Count, _entityBits);
				for (var ii = 0; ii < _delIndices.Count; ii++)
				{
					p.PackUInt32((uint)_delIndices[ii], _entityBits);
				}
				// Added ids are ascending, so they use the same 4-bit delta code with escape as
				// Pack; in the example, 7 and then 12 cost 4 bits each.
				var prev = 0U;
				for (var ii = 0; ii < _addIds.Count; ii++)
				{
					var next = _addIds[ii];
					var diff = next - prev;
					if (diff > 0 && diff < 16)
					{
						p.PackByte((byte)diff, 4);
					}
					else
					{
						p.PackByte(0, 4);
						p.PackUInt32(next, 32);
					}
					prev = next;
				}
				stats.Entities += p.BitCount;


				stats.BarrelUsage = -p.BitCount;
				// The table sections clear and reuse _addIds and _delIndices; this is only
				// possible because the entity lists were fully written above.
				PackDiffBarrelUsage(ts1, ts2, p, stringIntMap);
				stats.BarrelUsage += p.BitCount;


				stats.Bot = -p.BitCount;
				// Bot section, measured the same way.
				PackDiffBot(ts1, ts2, p, stringIntMap);
				stats.Bot += p.BitCount;


				stats.GrenadeUsage = -p.BitCount;
				// GrenadeUsage section.
				PackDiffGrenadeUsage(ts1, ts2, p, stringIntMap);
				stats.GrenadeUsage += p.BitCount;


				stats.Healing = -p.BitCount;
				// Healing section.
				PackDiffHealing(ts1, ts2, p, stringIntMap);
				stats.Healing += p.BitCount;


				stats.InvisibilityUsage = -p.BitCount;
				// InvisibilityUsage section.
				PackDiffInvisibilityUsage(ts1, ts2, p, stringIntMap);
				stats.InvisibilityUsage += p.BitCount;


				stats.PowerUp = -p.BitCount;
				// PowerUp section.
				PackDiffPowerUp(ts1, ts2, p, stringIntMap);
				stats.PowerUp += p.BitCount;


				stats.ShieldUsage = -p.BitCount;
				// ShieldUsage section.
				PackDiffShieldUsage(ts1, ts2, p, stringIntMap);
				stats.ShieldUsage += p.BitCount;


				stats.WeaponUsage = -p.BitCount;
				// WeaponUsage section, the last one; UnpackDiff reads the sections in this same
				// order.
				PackDiffWeaponUsage(ts1, ts2, p, stringIntMap);
				stats.WeaponUsage += p.BitCount;

			}


			/// <summary>
			/// Applies a PackDiff stream to ts1 and writes the result into ts2. ts1 is only read.
			/// ts2's entity list is rebuilt first, because the table sections resolve added rows
			/// through ts2._entityIds.
			/// </summary>
			public void UnpackDiff(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap = null)
			{
				ts2.NextId = p.UnpackUInt32(32);
				// Sets the shared width that all later counts and indices in this diff are read
				// with, including those in the UnpackDiffX helpers.
				_entityBits = (int)p.UnpackUInt32(4);
				_addIds.Clear();
				_delIndices.Clear();
				var del_count = (int)p.UnpackUInt32(_entityBits);
				var add_count = (int)p.UnpackUInt32(_entityBits);
				// For example, 3 old entities, 2 added and 1 deleted give 4 entities in ts2.
				var total_count = ts1._entityCount + add_count - del_count;
				for (var i = 0; i < del_count; i++)
				{
					// Each deleted position must be below ts1's entity count and greater than the
					// one before it, or a FormatException is thrown.
					var index = UnpackDelIndex(p, ts1._entityCount);
					_delIndices.Add(index);
				}
				var prev = 0U;
				for (var i = 0; i < add_count; i++)
				{
					uint next = p.UnpackByte(4);
					if (next > 0)
					{
						next += prev;
					}
					else
					{
						next = p.UnpackUInt32(32);
					}
					_addIds.Add(next);
					prev = next;
				}

				// ts2 is resized only after every id has been read.
				ts2.DiscardAndResizeEntities(total_count);

				// Rebuilds the sorted id list by merging ts1's surviving ids with the added ids.
				// k1 walks the additions, k2 the deletions and g the output. With ts1 [2,5,9],
				// deletions [1] and additions [7,12]: 2 is kept, 5 is skipped, 7 is placed before
				// 9, then 9 is kept and 12 is appended, giving [2,7,9,12].
				var k1 = 0;
				var k2 = 0;
				var g = 0;
				for (var k0 = 0; k0 < ts1._entityCount; k0++)
				{
					while (k1 < add_count)
					{
						// Only additions smaller than the current ts1 id go in ahead of it, which
						// keeps the output ascending.
						if (_addIds[k1] >= ts1._entityIds[k0]) break;
						ts2._entityIds[g++] = _addIds[k1];
						k1++;
					}
					if (k2 < del_count)
					{
						// Deletions are matched in ascending order, as UnpackDelIndex enforces, so
						// one pointer is enough.
						if (_delIndices[k2] == k0)
						{
							k2++;
							continue;
						}
					}
					ts2._entityIds[g] = ts1._entityIds[k0];
					g++;
				}
				// Additions larger than every ts1 id go at the end.
				while (k1 < add_count)
				{
					ts2._entityIds[g] = _addIds[k1];
					g++;
					k1++;
				}
				// _entityData is refreshed from the merged ids so the two arrays agree.
				for (var i = 0; i < ts2._entityCount; i++)
				{
					ts2._entityData[i].Id = ts2._entityIds[i];
				}

				// Table sections must be read in the order PackDiff wrote them. Each helper clears
				// the shared scratch lists, so the entity-level contents are no longer needed at
				// this point.
				UnpackDiffBarrelUsage(ts1, ts2, p, stringIntMap);
				UnpackDiffBot(ts1, ts2, p, stringIntMap);
				UnpackDiffGrenadeUsage(ts1, ts2, p, stringIntMap);
				UnpackDiffHealing(ts1, ts2, p, stringIntMap);
				UnpackDiffInvisibilityUsage(ts1, ts2, p, stringIntMap);
				UnpackDiffPowerUp(ts1, ts2, p, stringIntMap);
				UnpackDiffShieldUsage(ts1, ts2, p, stringIntMap);
				UnpackDiffWeaponUsage(ts1, ts2, p, stringIntMap);
			}


			/// <summary>
			/// Writes a BarrelUsage value as five 32-bit fields. UnpackBarrelUsage reads them in
			/// this exact order. ts and stringIntMap are accepted but not read.
			/// </summary>
			void PackBarrelUsage(TableSet ts, BarrelUsage c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.BarrelsDestroyed, 32);
				p.PackSInt32(c.KilledOthersByBarrel, 32);
				p.PackSInt32(c.KilledTeammates, 32);
				p.PackSInt32(c.Suicides, 32);
				p.PackSInt32(c.WasKilledByBarrel, 32);
			}
			/// <summary>
			/// Writes a Bot value as one 32-bit field, matching UnpackBot.
			/// </summary>
			void PackBot(TableSet ts, Bot c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.TimeControlledByAI, 32);
			}
			/// <summary>
			/// Writes GrenadeUsage's four fields in the order UnpackGrenadeUsage reads them.
			/// </summary>
			void PackGrenadeUsage(TableSet ts, GrenadeUsage c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.GrenadeDamage, 32);
				p.PackSInt32(c.GrenadeEffectiveUses, 32);
				p.PackSInt32(c.GrenadeSelect, 32);
				p.PackSInt32(c.GrenadeUsed, 32);
			}
			/// <summary>
			/// Writes Healing's three fields in the order UnpackHealing reads them.
			/// </summary>
			void PackHealing(TableSet ts, Healing c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.HealingProvided, 32);
				p.PackSInt32(c.HealingReceived, 32);
				p.PackSInt32(c.Regeneration, 32);
			}
			/// <summary>
			/// Writes InvisibilityUsage's single field.
			/// </summary>
			void PackInvisibilityUsage(TableSet ts, InvisibilityUsage c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.ActiveTime, 32);
			}
			/// <summary>
			/// Writes PowerUp's single field.
			/// </summary>
			void PackPowerUp(TableSet ts, PowerUp c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.AmmoCratesPicked, 32);
			}
			/// <summary>
			/// Writes ShieldUsage's single field.
			/// </summary>
			void PackShieldUsage(TableSet ts, ShieldUsage c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.DamageAbsorbed, 32);
			}
			/// <summary>
			/// Writes WeaponUsage's two fields, ActiveTime first.
			/// </summary>
			void PackWeaponUsage(TableSet ts, WeaponUsage c, BitPacker p, StringIntMap stringIntMap)
			{
				p.PackSInt32(c.ActiveTime, 32);
				p.PackSInt32(c.DamageInflicted, 32);
			}

			/// <summary>
			/// Diff section for BarrelUsage. It writes a changed flag, an optional delete/add count
			/// pair, an update count, then positions for deletions, ts2 entity indices for
			/// additions, positions for updates, and finally values for added and updated rows in
			/// ts2's key order. Deletion and update positions refer to ts1's table order. The
			/// counts use _entityBits, which PackDiff must have set.
			/// </summary>
			void PackDiffBarrelUsage(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				// Merge walk over both tables in key order. If ts1 has keys [2,5,9] and ts2 has
				// [2,7,9] with only row 2 changed, this gives updates [0], deletions [1] and
				// additions [7].
				using (var it1 = ts1.BarrelUsage.GetEnumerator())
				using (var it2 = ts2.BarrelUsage.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					// one1 and one2 are true once their enumerator has no more rows.
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// Rows present in both tables are sent only when DifferForPack reports
							// a difference; the rest are left for the reader to copy from ts1.
							if (Aftermath.Common.Score.BarrelUsage.DifferForPack(kvp1.Value, kvp2.Value))
							{
								// The position within ts1's table is recorded, since the reader
								// walks ts1 to apply updates.
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							// This key exists only in ts2, so it is an added row.
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							// This ts1 row has no match in ts2, so its position is recorded as
							// deleted.
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					// Leftover rows are handled as in the entity merge: remaining ts1 rows are
					// deleted and remaining ts2 rows are added.
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				// An unchanged table costs one bit, and the reader then fills ts2's table from
				// ts1.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					// 0 here means only updates follow, which saves the two count fields.
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// The reader computes the new row count from the counts already sent and stops
				// when it is 0, so nothing after this point is written for an emptied table.
				if (ts2.BarrelUsage.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					// Added rows are sent as their index in ts2's entity list, which the reader
					// has already rebuilt.
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				// Writes values by walking ts1's rows while it2 stays aligned with ts2's values.
				// In the example, row 2 is updated and its ts2 value is written; row 5 is deleted
				// and skipped; addition 7 comes before row 9 and its value is written; row 9 is
				// unchanged and nothing is written.
				using (var it2 = ts2.BarrelUsage.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					// This places it2 on ts2's first value before the walk starts.
					it2.MoveNext();
					foreach (var kvp in ts1.BarrelUsage)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							// An added row whose key precedes the current ts1 key: its value is
							// written and it2 moves past it.
							PackBarrelUsage(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						// A deleted ts1 row has no ts2 counterpart, so it2 is not advanced.
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								// Updated row: the ts2 value replaces ts1's and it2 moves on.
								PackBarrelUsage(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						// Unchanged row: it2 moves past its ts2 copy without writing, and the
						// reader copies this value from ts1.
						it2.MoveNext();
						n++;
						k++;
					}
					// Additions beyond the last ts1 key are written at the end, in ascending
					// order.
					for (; ai < _addIds.Count; ai++)
					{
						PackBarrelUsage(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// Bot diff section; same layout and walks as BarrelUsage, with one 32-bit field per
			/// written value.
			/// </summary>
			void PackDiffBot(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.Bot.GetEnumerator())
				using (var it2 = ts2.Bot.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// Bot rows with the same key are compared through Bot.DifferForPack.
							if (Aftermath.Common.Score.Bot.DifferForPack(kvp1.Value, kvp2.Value))
							{
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				// A Bot table with no changes costs one bit.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// When the new Bot table is empty, the section stops after the counts.
				if (ts2.Bot.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				using (var it2 = ts2.Bot.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					it2.MoveNext();
					// Bot values are written for added and changed rows only, in ts2 key order.
					foreach (var kvp in ts1.Bot)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							PackBot(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								PackBot(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						it2.MoveNext();
						n++;
						k++;
					}
					for (; ai < _addIds.Count; ai++)
					{
						PackBot(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// GrenadeUsage diff section; each written value is 128 bits.
			/// </summary>
			void PackDiffGrenadeUsage(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.GrenadeUsage.GetEnumerator())
				using (var it2 = ts2.GrenadeUsage.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// GrenadeUsage rows with the same key are compared through
							// GrenadeUsage.DifferForPack.
							if (Aftermath.Common.Score.GrenadeUsage.DifferForPack(kvp1.Value, kvp2.Value))
							{
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// Nothing follows the counts when the new GrenadeUsage table is empty.
				if (ts2.GrenadeUsage.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				using (var it2 = ts2.GrenadeUsage.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					it2.MoveNext();
					// The value walk keeps it2 aligned with ts2's GrenadeUsage rows.
					foreach (var kvp in ts1.GrenadeUsage)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							PackGrenadeUsage(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								PackGrenadeUsage(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						it2.MoveNext();
						n++;
						k++;
					}
					for (; ai < _addIds.Count; ai++)
					{
						PackGrenadeUsage(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// Healing diff section; each written value is 96 bits.
			/// </summary>
			void PackDiffHealing(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.Healing.GetEnumerator())
				using (var it2 = ts2.Healing.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// Healing rows with the same key are compared through
							// Healing.DifferForPack.
							if (Aftermath.Common.Score.Healing.DifferForPack(kvp1.Value, kvp2.Value))
							{
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// Nothing follows the counts when the new Healing table is empty.
				if (ts2.Healing.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				using (var it2 = ts2.Healing.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					it2.MoveNext();
					// The value walk keeps it2 aligned with ts2's Healing rows.
					foreach (var kvp in ts1.Healing)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							PackHealing(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								PackHealing(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						it2.MoveNext();
						n++;
						k++;
					}
					for (; ai < _addIds.Count; ai++)
					{
						PackHealing(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// InvisibilityUsage diff section; each written value is 32 bits.
			/// </summary>
			void PackDiffInvisibilityUsage(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.InvisibilityUsage.GetEnumerator())
				using (var it2 = ts2.InvisibilityUsage.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// InvisibilityUsage rows with the same key are compared through
							// InvisibilityUsage.DifferForPack.
							if (Aftermath.Common.Score.InvisibilityUsage.DifferForPack(kvp1.Value, kvp2.Value))
							{
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// Nothing follows the counts when the new InvisibilityUsage table is empty.
				if (ts2.InvisibilityUsage.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				using (var it2 = ts2.InvisibilityUsage.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					it2.MoveNext();
					// The value walk keeps it2 aligned with ts2's InvisibilityUsage rows.
					foreach (var kvp in ts1.InvisibilityUsage)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							PackInvisibilityUsage(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								PackInvisibilityUsage(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						it2.MoveNext();
						n++;
						k++;
					}
					for (; ai < _addIds.Count; ai++)
					{
						PackInvisibilityUsage(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// PowerUp diff section; each written value is 32 bits.
			/// </summary>
			void PackDiffPowerUp(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.PowerUp.GetEnumerator())
				using (var it2 = ts2.PowerUp.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// PowerUp rows with the same key are compared through
							// PowerUp.DifferForPack.
							if (Aftermath.Common.Score.PowerUp.DifferForPack(kvp1.Value, kvp2.Value))
							{
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// Nothing follows the counts when the new PowerUp table is empty.
				if (ts2.PowerUp.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				using (var it2 = ts2.PowerUp.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					it2.MoveNext();
					// The value walk keeps it2 aligned with ts2's PowerUp rows.
					foreach (var kvp in ts1.PowerUp)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							PackPowerUp(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								PackPowerUp(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						it2.MoveNext();
						n++;
						k++;
					}
					for (; ai < _addIds.Count; ai++)
					{
						PackPowerUp(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// ShieldUsage diff section; each written value is 32 bits.
			/// </summary>
			void PackDiffShieldUsage(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.ShieldUsage.GetEnumerator())
				using (var it2 = ts2.ShieldUsage.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// ShieldUsage rows with the same key are compared through
							// ShieldUsage.DifferForPack.
							if (Aftermath.Common.Score.ShieldUsage.DifferForPack(kvp1.Value, kvp2.Value))
							{
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// Nothing follows the counts when the new ShieldUsage table is empty.
				if (ts2.ShieldUsage.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				using (var it2 = ts2.ShieldUsage.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					it2.MoveNext();
					// The value walk keeps it2 aligned with ts2's ShieldUsage rows.
					foreach (var kvp in ts1.ShieldUsage)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							PackShieldUsage(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								PackShieldUsage(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						it2.MoveNext();
						n++;
						k++;
					}
					for (; ai < _addIds.Count; ai++)
					{
						PackShieldUsage(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// WeaponUsage diff section, the last one PackDiff writes; each written value is 64
			/// bits.
			/// </summary>
			void PackDiffWeaponUsage(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
			{
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.WeaponUsage.GetEnumerator())
				using (var it2 = ts2.WeaponUsage.GetEnumerator())
				{
					var count1 = 0;
					var count2 = 0;
					var one1 = !it1.MoveNext();
					var one2 = !it2.MoveNext();
					while (!one1 && !one2)
					{
						var kvp1 = it1.Current;
						var kvp2 = it2.Current;
						if (kvp1.Key == kvp2.Key)
						{
							// WeaponUsage rows with the same key are compared through
							// WeaponUsage.DifferForPack.
							if (Aftermath.Common.Score.WeaponUsage.DifferForPack(kvp1.Value, kvp2.Value))
							{
								_updIndices.Add(count1);
							}
							count1++;
							one1 = !it1.MoveNext();
							count2++;
							one2 = !it2.MoveNext();
						}
						else if (kvp1.Key > kvp2.Key)
						{
							_addIds.Add(kvp2.Key);
							count2++;
							one2 = !it2.MoveNext();
						}
						else
						{
							_delIndices.Add(count1);
							count1++;
							one1 = !it1.MoveNext();
						}
					}
					while (!one1)
					{
						_delIndices.Add(count1);
						count1++;
						one1 = !it1.MoveNext();
					}
					while (!one2)
					{
						_addIds.Add(it2.Current.Key);
						count2++;
						one2 = !it2.MoveNext();
					}
				}

				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
				{
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);

				// Deletion and Addition
				if (_delIndices.Count + _addIds.Count == 0)
				{
					p.PackByte(0, 1);
				}
				else
				{
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}

				// Count Updates
				p.PackUInt32((uint)_updIndices.Count, _entityBits);

				// Nothing follows the counts when the new WeaponUsage table is empty.
				if (ts2.WeaponUsage.Count == 0)
				{
					return;
				}

				// Deleted Indices
				for (var i = 0; i < _delIndices.Count; i++)
				{
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}

				// Added IDs
				for (var i = 0; i < _addIds.Count; i++)
				{
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}

				// Updated Indices
				for (var i = 0; i < _updIndices.Count; i++)
				{
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}

				using (var it2 = ts2.WeaponUsage.ComponentValues.GetEnumerator())
				{
					var ai = 0;
					var di = 0;
					var ui = 0;
					var k = 0;
					var n = 0;
					it2.MoveNext();
					// The value walk keeps it2 aligned with ts2's WeaponUsage rows.
					foreach (var kvp in ts1.WeaponUsage)
					{
						for (; ai < _addIds.Count; ai++)
						{
							if (_addIds[ai] >= kvp.Key)
								break;
							PackWeaponUsage(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							n++;
						}
						if (di < _delIndices.Count)
						{
							if (_delIndices[di] == k)
							{
								di++;
								k++;
								continue;
							}
						}
						if (ui < _updIndices.Count)
						{
							if (_updIndices[ui] == k)
							{
								PackWeaponUsage(ts2, it2.Current, p, stringIntMap);
								it2.MoveNext();
								n++;
								ui++;
								k++;
								continue;
							}
						}
						it2.MoveNext();
						n++;
						k++;
					}
					for (; ai < _addIds.Count; ai++)
					{
						PackWeaponUsage(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						n++;
					}
				}
			}

			/// <summary>
			/// Reads the five BarrelUsage fields into c in PackBarrelUsage's order.
			/// </summary>
			void UnpackBarrelUsage(TableSet ts, BarrelUsage c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.BarrelsDestroyed = p.UnpackSInt32(32);
				c.KilledOthersByBarrel = p.UnpackSInt32(32);
				c.KilledTeammates = p.UnpackSInt32(32);
				c.Suicides = p.UnpackSInt32(32);
				c.WasKilledByBarrel = p.UnpackSInt32(32);
			}
			/// <summary>
			/// Reads Bot's single field into c.
			/// </summary>
			void UnpackBot(TableSet ts, Bot c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.TimeControlledByAI = p.UnpackSInt32(32);
			}
			/// <summary>
			/// Reads GrenadeUsage's four fields into c in PackGrenadeUsage's order.
			/// </summary>
			void UnpackGrenadeUsage(TableSet ts, GrenadeUsage c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.GrenadeDamage = p.UnpackSInt32(32);
				c.GrenadeEffectiveUses = p.UnpackSInt32(32);
				c.GrenadeSelect = p.UnpackSInt32(32);
				c.GrenadeUsed = p.UnpackSInt32(32);
			}
			/// <summary>
			/// Reads Healing's three fields into c in PackHealing's order.
			/// </summary>
			void UnpackHealing(TableSet ts, Healing c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.HealingProvided = p.UnpackSInt32(32);
				c.HealingReceived = p.UnpackSInt32(32);
				c.Regeneration = p.UnpackSInt32(32);
			}
			/// <summary>
			/// Reads InvisibilityUsage's single field into c.
			/// </summary>
			void UnpackInvisibilityUsage(TableSet ts, InvisibilityUsage c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.ActiveTime = p.UnpackSInt32(32);
			}
			/// <summary>
			/// Reads PowerUp's single field into c.
			/// </summary>
			void UnpackPowerUp(TableSet ts, PowerUp c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.AmmoCratesPicked = p.UnpackSInt32(32);
			}
			/// <summary>
			/// Reads ShieldUsage's single field into c.
			/// </summary>
			void UnpackShieldUsage(TableSet ts, ShieldUsage c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.DamageAbsorbed = p.UnpackSInt32(32);
			}
			/// <summary>
			/// Reads WeaponUsage's two fields into c, ActiveTime first.
			/// </summary>
			void UnpackWeaponUsage(TableSet ts, WeaponUsage c, BitUnpacker p, StringIntMap stringIntMap)
			{
				c.ActiveTime = p.UnpackSInt32(32);
				c.DamageInflicted = p.UnpackSInt32(32);
			}

			/// <summary>
			/// Reads an index at the given width and checks it against count. With count 0, every
			/// index is rejected, and with count 4, indices 0..3 pass. The check is made on the
			/// unsigned value, so a value that would turn negative as an int is still caught.
			/// </summary>
			private static int UnpackIndex(BitUnpacker p, int bits, int count)
			{
				var index = p.UnpackUInt32(bits);
				if (count < 0 || index >= (uint)count)
				{
					throw new FormatException("Index " + index + " is out of range for count " + count);
				}
				return (int)index;
			}

			/// <summary>
			/// Reads a deletion position and requires it to be strictly greater than the last one
			/// in _delIndices. Callers must clear _delIndices before the first call, or a stale
			/// tail would reject valid input.
			/// </summary>
			private int UnpackDelIndex(BitUnpacker p, int count)
			{
				var index = UnpackIndex(p, _entityBits, count);
				if (_delIndices.Count > 0 && index <= _delIndices[_delIndices.Count - 1])
				{
					throw new FormatException("Deleted indices are not in ascending order");
				}
				return index;
			}

			/// <summary>
			/// Applies one BarrelUsage diff section, rebuilding ts2's table from ts1's rows and the
			/// stream. Added rows are resolved through ts2._entityIds, so UnpackDiff must rebuild
			/// ts2's entity list first.
			/// </summary>
			void UnpackDiffBarrelUsage(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// Changed flag 0: the table is unchanged and ts2 is filled from ts1 through
					// CopyBarrelUsage.
					ts2.CopyBarrelUsage(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				// When the delete/add flag is 0, both counts stay 0 and only updates follow.
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The writer skipped all indices and values when this count is 0, so the reader
				// returns here before reading any of them.
				var total_count = ts1.BarrelUsage.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.BarrelUsage.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					// Deletion positions must be ascending and below ts1's row count.
					var index = UnpackDelIndex(p, ts1.BarrelUsage.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					// Added rows arrive as positions in ts2's rebuilt entity list and are turned
					// back into ids here.
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					// Update positions index ts1's table. The merge below matches them in order,
					// so they must be ascending, as the writer produces them.
					var index = UnpackIndex(p, _entityBits, ts1.BarrelUsage.Count);
					_updIndices.Add(index);
				}


				// The table is resized only after all index lists are read; slot j1 then fills
				// from 0 to total_count-1.
				ts2.BarrelUsage.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				BarrelUsage c;
				// Walks ts1's rows. j0 is the position in ts1 and j1 the next slot in ts2. Using
				// the writer's example (ts1 [2,5,9], updates [0], deletions [1], additions [7]): 2
				// is updated from the stream into slot 0, 5 is dropped, 7 is read into slot 1, and
				// 9 is copied into slot 2.
				foreach (var kvp in ts1.BarrelUsage)
				{
					// Added keys smaller than the current ts1 key go first so ts2 stays in key
					// order; their values come next in the stream.
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.BarrelUsage.SetAtIndex(j1++, _addIds[k1++]);
						UnpackBarrelUsage(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						// A deleted row is skipped; j1 does not move, so no slot is used.
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							// An updated row keeps its key and takes new field values from the
							// stream.
							c = ts2.BarrelUsage.SetAtIndex(j1++, kvp.Key);
							UnpackBarrelUsage(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.BarrelUsage.SetAtIndex(j1++, kvp.Key);
					// An unchanged row takes its value from ts1's row through CopyBarrelUsage.
					ts2.CopyBarrelUsage(c, kvp.Value);
					j0++;
				}
				// The remaining additions sort after every ts1 key, so they fill the last slots.
				while (k1 < add_count)
				{
					c = ts2.BarrelUsage.SetAtIndex(j1++, _addIds[k1++]);
					UnpackBarrelUsage(ts2, c, p, stringIntMap);
				}
			}

			/// <summary>
			/// Applies the Bot diff section, in the same shape as UnpackDiffBarrelUsage.
			/// </summary>
			void UnpackDiffBot(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// An unchanged Bot table is taken from ts1.
					ts2.CopyBot(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The new Bot row count is ts1's count plus additions minus deletions.
				var total_count = ts1.Bot.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.Bot.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					var index = UnpackDelIndex(p, ts1.Bot.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts1.Bot.Count);
					_updIndices.Add(index);
				}


				ts2.Bot.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				Bot c;
				// Merges ts1's Bot rows with additions, skips deletions and reads updates, as in
				// the BarrelUsage case.
				foreach (var kvp in ts1.Bot)
				{
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.Bot.SetAtIndex(j1++, _addIds[k1++]);
						UnpackBot(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							c = ts2.Bot.SetAtIndex(j1++, kvp.Key);
							UnpackBot(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.Bot.SetAtIndex(j1++, kvp.Key);
					ts2.CopyBot(c, kvp.Value);
					j0++;
				}
				while (k1 < add_count)
				{
					c = ts2.Bot.SetAtIndex(j1++, _addIds[k1++]);
					UnpackBot(ts2, c, p, stringIntMap);
				}
			}

			/// <summary>
			/// Applies the GrenadeUsage diff section.
			/// </summary>
			void UnpackDiffGrenadeUsage(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// An unchanged GrenadeUsage table is taken from ts1.
					ts2.CopyGrenadeUsage(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The new GrenadeUsage row count; at 0 the table is cleared and nothing more is
				// read.
				var total_count = ts1.GrenadeUsage.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.GrenadeUsage.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					var index = UnpackDelIndex(p, ts1.GrenadeUsage.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts1.GrenadeUsage.Count);
					_updIndices.Add(index);
				}


				ts2.GrenadeUsage.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				GrenadeUsage c;
				// The GrenadeUsage merge reads four fields for each added or updated row.
				foreach (var kvp in ts1.GrenadeUsage)
				{
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.GrenadeUsage.SetAtIndex(j1++, _addIds[k1++]);
						UnpackGrenadeUsage(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							c = ts2.GrenadeUsage.SetAtIndex(j1++, kvp.Key);
							UnpackGrenadeUsage(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.GrenadeUsage.SetAtIndex(j1++, kvp.Key);
					ts2.CopyGrenadeUsage(c, kvp.Value);
					j0++;
				}
				while (k1 < add_count)
				{
					c = ts2.GrenadeUsage.SetAtIndex(j1++, _addIds[k1++]);
					UnpackGrenadeUsage(ts2, c, p, stringIntMap);
				}
			}

			/// <summary>
			/// Applies the Healing diff section.
			/// </summary>
			void UnpackDiffHealing(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// An unchanged Healing table is taken from ts1.
					ts2.CopyHealing(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The new Healing row count; at 0 the table is cleared and nothing more is read.
				var total_count = ts1.Healing.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.Healing.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					var index = UnpackDelIndex(p, ts1.Healing.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts1.Healing.Count);
					_updIndices.Add(index);
				}


				ts2.Healing.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				Healing c;
				// The Healing merge reads three fields for each added or updated row.
				foreach (var kvp in ts1.Healing)
				{
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.Healing.SetAtIndex(j1++, _addIds[k1++]);
						UnpackHealing(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							c = ts2.Healing.SetAtIndex(j1++, kvp.Key);
							UnpackHealing(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.Healing.SetAtIndex(j1++, kvp.Key);
					ts2.CopyHealing(c, kvp.Value);
					j0++;
				}
				while (k1 < add_count)
				{
					c = ts2.Healing.SetAtIndex(j1++, _addIds[k1++]);
					UnpackHealing(ts2, c, p, stringIntMap);
				}
			}

			/// <summary>
			/// Applies the InvisibilityUsage diff section.
			/// </summary>
			void UnpackDiffInvisibilityUsage(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// An unchanged InvisibilityUsage table is taken from ts1.
					ts2.CopyInvisibilityUsage(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The new InvisibilityUsage row count; at 0 the table is cleared and nothing more
				// is read.
				var total_count = ts1.InvisibilityUsage.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.InvisibilityUsage.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					var index = UnpackDelIndex(p, ts1.InvisibilityUsage.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts1.InvisibilityUsage.Count);
					_updIndices.Add(index);
				}


				ts2.InvisibilityUsage.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				InvisibilityUsage c;
				// The InvisibilityUsage merge reads one field for each added or updated row.
				foreach (var kvp in ts1.InvisibilityUsage)
				{
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.InvisibilityUsage.SetAtIndex(j1++, _addIds[k1++]);
						UnpackInvisibilityUsage(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							c = ts2.InvisibilityUsage.SetAtIndex(j1++, kvp.Key);
							UnpackInvisibilityUsage(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.InvisibilityUsage.SetAtIndex(j1++, kvp.Key);
					ts2.CopyInvisibilityUsage(c, kvp.Value);
					j0++;
				}
				while (k1 < add_count)
				{
					c = ts2.InvisibilityUsage.SetAtIndex(j1++, _addIds[k1++]);
					UnpackInvisibilityUsage(ts2, c, p, stringIntMap);
				}
			}

			/// <summary>
			/// Applies the PowerUp diff section.
			/// </summary>
			void UnpackDiffPowerUp(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// An unchanged PowerUp table is taken from ts1.
					ts2.CopyPowerUp(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The new PowerUp row count; at 0 the table is cleared and nothing more is read.
				var total_count = ts1.PowerUp.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.PowerUp.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					var index = UnpackDelIndex(p, ts1.PowerUp.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts1.PowerUp.Count);
					_updIndices.Add(index);
				}


				ts2.PowerUp.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				PowerUp c;
				// The PowerUp merge reads one field for each added or updated row.
				foreach (var kvp in ts1.PowerUp)
				{
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.PowerUp.SetAtIndex(j1++, _addIds[k1++]);
						UnpackPowerUp(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							c = ts2.PowerUp.SetAtIndex(j1++, kvp.Key);
							UnpackPowerUp(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.PowerUp.SetAtIndex(j1++, kvp.Key);
					ts2.CopyPowerUp(c, kvp.Value);
					j0++;
				}
				while (k1 < add_count)
				{
					c = ts2.PowerUp.SetAtIndex(j1++, _addIds[k1++]);
					UnpackPowerUp(ts2, c, p, stringIntMap);
				}
			}

			/// <summary>
			/// Applies the ShieldUsage diff section.
			/// </summary>
			void UnpackDiffShieldUsage(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// An unchanged ShieldUsage table is taken from ts1.
					ts2.CopyShieldUsage(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The new ShieldUsage row count; at 0 the table is cleared and nothing more is
				// read.
				var total_count = ts1.ShieldUsage.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.ShieldUsage.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					var index = UnpackDelIndex(p, ts1.ShieldUsage.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts1.ShieldUsage.Count);
					_updIndices.Add(index);
				}


				ts2.ShieldUsage.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				ShieldUsage c;
				// The ShieldUsage merge reads one field for each added or updated row.
				foreach (var kvp in ts1.ShieldUsage)
				{
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.ShieldUsage.SetAtIndex(j1++, _addIds[k1++]);
						UnpackShieldUsage(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							c = ts2.ShieldUsage.SetAtIndex(j1++, kvp.Key);
							UnpackShieldUsage(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.ShieldUsage.SetAtIndex(j1++, kvp.Key);
					ts2.CopyShieldUsage(c, kvp.Value);
					j0++;
				}
				while (k1 < add_count)
				{
					c = ts2.ShieldUsage.SetAtIndex(j1++, _addIds[k1++]);
					UnpackShieldUsage(ts2, c, p, stringIntMap);
				}
			}

			/// <summary>
			/// Applies the WeaponUsage diff section, the last one in a diff stream.
			/// </summary>
			void UnpackDiffWeaponUsage(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					// An unchanged WeaponUsage table is taken from ts1.
					ts2.CopyWeaponUsage(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				var add_count = 0;
				var del_count = 0;
				if (p.UnpackByte(1) != 0)
				{
					del_count = (int)p.UnpackUInt32(_entityBits);
					add_count = (int)p.UnpackUInt32(_entityBits);
				}
				var upd_count = (int)p.UnpackUInt32(_entityBits);
				// The new WeaponUsage row count; at 0 the table is cleared and nothing more is
				// read.
				var total_count = ts1.WeaponUsage.Count + add_count - del_count;
				if (total_count == 0)
				{
					ts2.WeaponUsage.Clear();
					return;
				}
				for (var i = 0; i < del_count; i++)
				{
					var index = UnpackDelIndex(p, ts1.WeaponUsage.Count);
					_delIndices.Add(index);
				}
				for (var i = 0; i < add_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts2._entityCount);
					var id = ts2._entityIds[index];
					_addIds.Add(id);
				}
				for (var i = 0; i < upd_count; i++)
				{
					var index = UnpackIndex(p, _entityBits, ts1.WeaponUsage.Count);
					_updIndices.Add(index);
				}


				ts2.WeaponUsage.DestructiveResize(total_count);
				var k1 = 0;
				var k2 = 0;
				var k3 = 0;
				var j0 = 0;
				var j1 = 0;
				WeaponUsage c;
				// The WeaponUsage merge reads two fields for each added or updated row.
				foreach (var kvp in ts1.WeaponUsage)
				{
					while (k1 < add_count && _addIds[k1] < kvp.Key)
					{
						c = ts2.WeaponUsage.SetAtIndex(j1++, _addIds[k1++]);
						UnpackWeaponUsage(ts2, c, p, stringIntMap);
					}
					if (k2 < del_count)
					{
						if (_delIndices[k2] == j0)
						{
							k2++;
							j0++;
							continue;
						}
					}
					if (k3 < upd_count)
					{
						if (_updIndices[k3] == j0)
						{
							c = ts2.WeaponUsage.SetAtIndex(j1++, kvp.Key);
							UnpackWeaponUsage(ts2, c, p, stringIntMap);
							k3++;
							j0++;
							continue;
						}
					}
					c = ts2.WeaponUsage.SetAtIndex(j1++, kvp.Key);
					ts2.CopyWeaponUsage(c, kvp.Value);
					j0++;
				}
				// The final additions complete ts2's WeaponUsage table and end the diff.
				while (k1 < add_count)
				{
					c = ts2.WeaponUsage.SetAtIndex(j1++, _addIds[k1++]);
					UnpackWeaponUsage(ts2, c, p, stringIntMap);
				}
			}
		}
	}
}
