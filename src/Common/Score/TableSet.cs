/*
 * Keeps score data as a set of entity ids plus eight per-type component tables. Entities live in
 * two parallel arrays sorted by id, so lookups and inserts use binary search. Entities are created
 * by id, found through the indexer, and removed in bulk by DeleteEmptyEntities once no table holds
 * a component for them. Copy and Interpolate rebuild this set from another:
 * DiscardAndResizeEntities first sizes the entity arrays, reusing or releasing pooled Entity
 * objects, and then the ids and each table's ids and component fields are copied across in order.
 * Entity objects and scratch buffers come from the shared Pools passed to the constructor.
 */
using System;
using Aftermath.Common.ECS;
using Aftermath.Common.Packer;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.Score
{
	public sealed partial class TableSet
	{

		public sealed partial class Pools
		{
			/// <summary>
			/// CreateEntity and DiscardAndResizeEntities take Entity objects from this pool, and
			/// DeleteEmptyEntities and DiscardAndResizeEntities return them, so one object can
			/// serve many ids over its life.
			/// </summary>
			public Pool<Entity> Entity = new Pool<Entity>(300);
			/// <summary>
			/// Scratch component counts for DeleteEmptyEntities, indexed like _entityIds. It is
			/// replaced by a larger array when the set holds more live entities than this has
			/// slots.
			/// </summary>
			public uint[] EntityUseCount = new uint[1024];
		}

		public sealed partial class Packer
		{
			/// <summary>
			/// Holds one count for entities and one for each of the eight component types.
			/// </summary>
			public struct Stats
			{
				public int Entities;
				public int BarrelUsage;
				public int Bot;
				public int GrenadeUsage;
				public int Healing;
				public int InvisibilityUsage;
				public int PowerUp;
				public int ShieldUsage;
				public int WeaponUsage;
			}

			private Stats dummyStat;

			public Packer()
			{
			}
		}

		/// <summary>
		/// Next id that the parameterless CreateEntity hands out. Starting at 1 means that overload
		/// never yields 0, and Copy overwrites it with the source set's value.
		/// </summary>
		public uint NextId = 1;

		public Table<BarrelUsage> BarrelUsage;
		public Table<Bot> Bot;
		public Table<GrenadeUsage> GrenadeUsage;
		public Table<Healing> Healing;
		public Table<InvisibilityUsage> InvisibilityUsage;
		public Table<PowerUp> PowerUp;
		public Table<ShieldUsage> ShieldUsage;
		public Table<WeaponUsage> WeaponUsage;

		private const int EntityCountBits = 10;

		private int _entityCount = 0;
		/// <summary>
		/// _entityIds and _entityData are parallel: slot i of each belongs to the same entity. Only
		/// the first _entityCount slots are live, and the ids there stay in ascending order so
		/// BinarySearch over them works.
		/// </summary>
		private uint[] _entityIds = new uint[2000];
		private Entity[] _entityData = new Entity[2000];

		private readonly Pools _pools;

		/// <summary>
		/// Each table receives its component pool and its three enumerator pools from the shared
		/// Pools, in the order Pools declares them.
		/// </summary>
		public TableSet(Pools pools)
		{
			_pools = pools;

			BarrelUsage = new Table<BarrelUsage>(_pools.BarrelUsage, _pools.BarrelUsageKeyValEnumerator, _pools.BarrelUsageIdEnumerator, _pools.BarrelUsageComponentEnumerator);
			Bot = new Table<Bot>(_pools.Bot, _pools.BotKeyValEnumerator, _pools.BotIdEnumerator, _pools.BotComponentEnumerator);
			GrenadeUsage = new Table<GrenadeUsage>(_pools.GrenadeUsage, _pools.GrenadeUsageKeyValEnumerator, _pools.GrenadeUsageIdEnumerator, _pools.GrenadeUsageComponentEnumerator);
			Healing = new Table<Healing>(_pools.Healing, _pools.HealingKeyValEnumerator, _pools.HealingIdEnumerator, _pools.HealingComponentEnumerator);
			InvisibilityUsage = new Table<InvisibilityUsage>(_pools.InvisibilityUsage, _pools.InvisibilityUsageKeyValEnumerator, _pools.InvisibilityUsageIdEnumerator, _pools.InvisibilityUsageComponentEnumerator);
			PowerUp = new Table<PowerUp>(_pools.PowerUp, _pools.PowerUpKeyValEnumerator, _pools.PowerUpIdEnumerator, _pools.PowerUpComponentEnumerator);
			ShieldUsage = new Table<ShieldUsage>(_pools.ShieldUsage, _pools.ShieldUsageKeyValEnumerator, _pools.ShieldUsageIdEnumerator, _pools.ShieldUsageComponentEnumerator);
			WeaponUsage = new Table<WeaponUsage>(_pools.WeaponUsage, _pools.WeaponUsageKeyValEnumerator, _pools.WeaponUsageIdEnumerator, _pools.WeaponUsageComponentEnumerator);
		}

		public void Copy(TableSet ts2)
		{
			if (this == ts2) return;
			NextId = ts2.NextId;

			// After this call the slot count matches ts2, but the Entity objects remain this set's
			// own pooled instances; only their ids are taken from ts2.
			DiscardAndResizeEntities(ts2._entityCount);

			for (var i = 0; i < ts2._entityCount; i++)
			{
				_entityData[i].Id = ts2._entityIds[i];
			}
			// Buffer.BlockCopy counts bytes and each uint id takes 4, so copying 3 ids moves 12
			// bytes.
			Buffer.BlockCopy(ts2._entityIds, 0, _entityIds, 0, ts2._entityCount * 4);

			CopyBarrelUsage(ts2);
			CopyBot(ts2);
			CopyGrenadeUsage(ts2);
			CopyHealing(ts2);
			CopyInvisibilityUsage(ts2);
			CopyPowerUp(ts2);
			CopyShieldUsage(ts2);
			CopyWeaponUsage(ts2);
		}
		/// <summary>
		/// Counts how many components across all tables belong to each entity. It then compacts the
		/// parallel arrays in place, releasing to the pool every entity whose count is zero while
		/// the survivors keep their sorted order.
		/// </summary>
		public void DeleteEmptyEntities()
		{
			// A freshly allocated array is already zeroed, so only a reused array needs clearing
			// over the live range.
			if (_entityCount > _pools.EntityUseCount.Length)
			{
				_pools.EntityUseCount = new uint[_entityCount + 64];
			}
			else
			{
				Array.Clear(_pools.EntityUseCount, 0, _entityCount);
			}
			uint[] arr = _pools.EntityUseCount;

			foreach (var kvp in BarrelUsage)
			{
				// Every component key must be a live entity id. A missing key gives a negative
				// index here, and indexing arr with it throws.
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}
			foreach (var kvp in Bot)
			{
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}
			foreach (var kvp in GrenadeUsage)
			{
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}
			foreach (var kvp in Healing)
			{
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}
			foreach (var kvp in InvisibilityUsage)
			{
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}
			foreach (var kvp in PowerUp)
			{
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}
			foreach (var kvp in ShieldUsage)
			{
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}
			foreach (var kvp in WeaponUsage)
			{
				int idx = _entityIds.BinarySearch(_entityCount, kvp.Key);
				arr[idx]++;
			}

			// w is the write slot and r the read slot. Because w never passes r, survivors move
			// down without overwriting entries not yet read. For example, counts [2,0,1] over ids
			// [3,5,8] release entity 5 and leave ids [3,8] with a count of 2.
			var w = 0;
			for (var r = 0; r < _entityCount; r++)
			{
				if (arr[r] == 0)
				{
					_pools.Entity.Release(_entityData[r]);
				}
				else
				{
					_entityIds[w] = _entityIds[r];
					_entityData[w] = _entityData[r];
					w++;
				}
			}
			_entityCount = w;
		}
		/// <summary>
		/// Finds an entity by binary search over the live slots, returning null when the id is
		/// absent.
		/// </summary>
		public Entity this[uint id]
		{
			get
			{
				int idx = _entityIds.BinarySearch(_entityCount, id);
				if (idx < 0) return null;
				return _entityData[idx];
			}
		}
		/// <summary>
		/// Post-increment hands out the current NextId and then advances it, so a fresh set yields
		/// ids 1, 2, 3 in turn.
		/// </summary>
		public Entity CreateEntity()
		{
			var id = NextId++;
			return CreateEntity(id);
		}
		/// <summary>
		/// Returns the existing entity when the id is already present. An explicit id does not
		/// advance NextId, so the parameterless overload may later reach that id and get this same
		/// entity back.
		/// </summary>
		public Entity CreateEntity(uint id)
		{
			int idx = _entityIds.BinarySearch(_entityCount, id);
			if (idx >= 0) return _entityData[idx];
			// A negative result is treated as the complement of the insertion point. For example,
			// inserting 7 into ids [2,5,9] gives ~2, so idx is 2 and 9 moves one slot right.
			idx = ~idx;

			// When the arrays are full, both grow by 16 slots and the old contents are copied
			// around the gap at idx. Otherwise the tail from idx is shifted right within the same
			// arrays.
			if (_entityCount == _entityIds.Length)
			{
				var oldEntityIds = _entityIds;
				var oldEntityData = _entityData;
				_entityIds = new uint[_entityCount + 16];
				_entityData = new Entity[_entityCount + 16];
				Buffer.BlockCopy(oldEntityIds, 0, _entityIds, 0, idx * 4);
				Buffer.BlockCopy(oldEntityIds, idx * 4, _entityIds, (idx + 1) * 4, (_entityCount - idx) * 4);
				Array.Copy(oldEntityData, _entityData, idx);
				Array.Copy(oldEntityData, idx, _entityData, idx + 1, _entityCount - idx);
			}
			else
			{
				Buffer.BlockCopy(_entityIds, idx * 4, _entityIds, (idx + 1) * 4, (_entityCount - idx) * 4);
				Array.Copy(_entityData, idx, _entityData, idx + 1, _entityCount - idx);
			}

			var entity = _pools.Entity.Get();

			entity.TableSet = this;
			entity.Id = id;

			_entityIds[idx] = id;
			_entityData[idx] = entity;

			_entityCount++;

			return entity;
		}

		/// <summary>
		/// Rebuilds this set from ts1. The entity slots are sized and given ts1's ids, then each
		/// table takes ts1's ids, and every value field is copied from ts1's component at the same
		/// position.
		/// </summary>
		public void Interpolate(TableSet ts1, float w1, TableSet ts2, float w2)
		{
			DiscardAndResizeEntities(ts1._entityCount);

			for (var i = 0; i < ts1._entityCount; i++)
			{
				_entityData[i].Id = ts1._entityIds[i];
			}
			Buffer.BlockCopy(ts1._entityIds, 0, _entityIds, 0, ts1._entityCount * 4);

			BarrelUsage.CopyIds(ts1.BarrelUsage);
			// The loop walks ts1's components and this table's entries in lockstep, advancing this
			// table's enumerator once per ts1 component. That pairing relies on CopyIds having
			// left both tables with the same keys in the same order.
			using (var it1 = BarrelUsage.GetEnumerator())
			{
				foreach (var c1 in ts1.BarrelUsage.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.BarrelsDestroyed = c1.BarrelsDestroyed;
					c2.KilledOthersByBarrel = c1.KilledOthersByBarrel;
					c2.KilledTeammates = c1.KilledTeammates;
					c2.Suicides = c1.Suicides;
					c2.WasKilledByBarrel = c1.WasKilledByBarrel;
				}
			}
			Bot.CopyIds(ts1.Bot);
			using (var it1 = Bot.GetEnumerator())
			{
				foreach (var c1 in ts1.Bot.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.TimeControlledByAI = c1.TimeControlledByAI;
				}
			}
			GrenadeUsage.CopyIds(ts1.GrenadeUsage);
			using (var it1 = GrenadeUsage.GetEnumerator())
			{
				foreach (var c1 in ts1.GrenadeUsage.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.GrenadeDamage = c1.GrenadeDamage;
					c2.GrenadeEffectiveUses = c1.GrenadeEffectiveUses;
					c2.GrenadeSelect = c1.GrenadeSelect;
					c2.GrenadeUsed = c1.GrenadeUsed;
				}
			}
			Healing.CopyIds(ts1.Healing);
			using (var it1 = Healing.GetEnumerator())
			{
				foreach (var c1 in ts1.Healing.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.HealingProvided = c1.HealingProvided;
					c2.HealingReceived = c1.HealingReceived;
					c2.Regeneration = c1.Regeneration;
				}
			}
			InvisibilityUsage.CopyIds(ts1.InvisibilityUsage);
			using (var it1 = InvisibilityUsage.GetEnumerator())
			{
				foreach (var c1 in ts1.InvisibilityUsage.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.ActiveTime = c1.ActiveTime;
				}
			}
			PowerUp.CopyIds(ts1.PowerUp);
			using (var it1 = PowerUp.GetEnumerator())
			{
				foreach (var c1 in ts1.PowerUp.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.AmmoCratesPicked = c1.AmmoCratesPicked;
				}
			}
			ShieldUsage.CopyIds(ts1.ShieldUsage);
			using (var it1 = ShieldUsage.GetEnumerator())
			{
				foreach (var c1 in ts1.ShieldUsage.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.DamageAbsorbed = c1.DamageAbsorbed;
				}
			}
			WeaponUsage.CopyIds(ts1.WeaponUsage);
			using (var it1 = WeaponUsage.GetEnumerator())
			{
				foreach (var c1 in ts1.WeaponUsage.ComponentValues)
				{
					it1.MoveNext();
					var kvp1 = it1.Current;
					var c2 = kvp1.Value;

					c2.ActiveTime = c1.ActiveTime;
					c2.DamageInflicted = c1.DamageInflicted;
				}
			}
		}

		/// <summary>
		/// These overloads copy each field from the second argument into the first. The table-level
		/// callers pass this set's component first and ts2's component second.
		/// </summary>
		private void CopyBarrelUsage(BarrelUsage c1, BarrelUsage c2)
		{
			c1.BarrelsDestroyed = c2.BarrelsDestroyed;
			c1.KilledOthersByBarrel = c2.KilledOthersByBarrel;
			c1.KilledTeammates = c2.KilledTeammates;
			c1.Suicides = c2.Suicides;
			c1.WasKilledByBarrel = c2.WasKilledByBarrel;
		}
		private void CopyBot(Bot c1, Bot c2)
		{
			c1.TimeControlledByAI = c2.TimeControlledByAI;
		}
		private void CopyGrenadeUsage(GrenadeUsage c1, GrenadeUsage c2)
		{
			c1.GrenadeDamage = c2.GrenadeDamage;
			c1.GrenadeEffectiveUses = c2.GrenadeEffectiveUses;
			c1.GrenadeSelect = c2.GrenadeSelect;
			c1.GrenadeUsed = c2.GrenadeUsed;
		}
		private void CopyHealing(Healing c1, Healing c2)
		{
			c1.HealingProvided = c2.HealingProvided;
			c1.HealingReceived = c2.HealingReceived;
			c1.Regeneration = c2.Regeneration;
		}
		private void CopyInvisibilityUsage(InvisibilityUsage c1, InvisibilityUsage c2)
		{
			c1.ActiveTime = c2.ActiveTime;
		}
		private void CopyPowerUp(PowerUp c1, PowerUp c2)
		{
			c1.AmmoCratesPicked = c2.AmmoCratesPicked;
		}
		private void CopyShieldUsage(ShieldUsage c1, ShieldUsage c2)
		{
			c1.DamageAbsorbed = c2.DamageAbsorbed;
		}
		private void CopyWeaponUsage(WeaponUsage c1, WeaponUsage c2)
		{
			c1.ActiveTime = c2.ActiveTime;
			c1.DamageInflicted = c2.DamageInflicted;
		}

		/// <summary>
		/// Makes this table hold the same ids as ts2's table, then pairs the two tables' components
		/// by position and copies their field values. The pairing depends on CopyIds producing a
		/// matching count and order.
		/// </summary>
		private void CopyBarrelUsage(TableSet ts2)
		{
			BarrelUsage.CopyIds(ts2.BarrelUsage);

			using (var it2 = BarrelUsage.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.BarrelUsage.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyBarrelUsage(c1, c2);
				}
			}
		}
		private void CopyBot(TableSet ts2)
		{
			Bot.CopyIds(ts2.Bot);

			using (var it2 = Bot.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.Bot.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyBot(c1, c2);
				}
			}
		}
		private void CopyGrenadeUsage(TableSet ts2)
		{
			GrenadeUsage.CopyIds(ts2.GrenadeUsage);

			using (var it2 = GrenadeUsage.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.GrenadeUsage.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyGrenadeUsage(c1, c2);
				}
			}
		}
		private void CopyHealing(TableSet ts2)
		{
			Healing.CopyIds(ts2.Healing);

			using (var it2 = Healing.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.Healing.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyHealing(c1, c2);
				}
			}
		}
		private void CopyInvisibilityUsage(TableSet ts2)
		{
			InvisibilityUsage.CopyIds(ts2.InvisibilityUsage);

			using (var it2 = InvisibilityUsage.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.InvisibilityUsage.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyInvisibilityUsage(c1, c2);
				}
			}
		}
		private void CopyPowerUp(TableSet ts2)
		{
			PowerUp.CopyIds(ts2.PowerUp);

			using (var it2 = PowerUp.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.PowerUp.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyPowerUp(c1, c2);
				}
			}
		}
		private void CopyShieldUsage(TableSet ts2)
		{
			ShieldUsage.CopyIds(ts2.ShieldUsage);

			using (var it2 = ShieldUsage.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.ShieldUsage.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyShieldUsage(c1, c2);
				}
			}
		}
		private void CopyWeaponUsage(TableSet ts2)
		{
			WeaponUsage.CopyIds(ts2.WeaponUsage);

			using (var it2 = WeaponUsage.ComponentValues.GetEnumerator())
			{
				foreach (var c2 in ts2.WeaponUsage.ComponentValues)
				{
					it2.MoveNext();
					var c1 = it2.Current;
					CopyWeaponUsage(c1, c2);
				}
			}
		}

		/// <summary>
		/// Sets the live entity count to size without writing any ids. Shrinking releases the tail
		/// Entity objects to the pool; growing keeps the existing objects and takes new pooled
		/// ones, bound to this set, for the extra slots. Callers must then write every id in the
		/// first size slots, because kept and new objects still hold old or unset ids.
		/// </summary>
		private void DiscardAndResizeEntities(int size)
		{
			if (size < _entityCount)
			{
				for (var i = size; i < _entityCount; i++)
				{
					_pools.Entity.Release(_entityData[i]);
				}
			}
			else
			{
				// Only _entityData is carried over when reallocating, because every caller
				// rewrites the ids afterwards. The new arrays are exactly size long: growing from
				// 2000 to 2100 allocates 2100 slots.
				if (_entityIds.Length < size)
				{
					var oldEntityData = _entityData;
					_entityIds = new uint[size];
					_entityData = new Entity[size];
					Array.Copy(oldEntityData, _entityData, _entityCount);
				}
				for (var i = _entityCount; i < size; i++)
				{
					_entityData[i] = _pools.Entity.Get();
					_entityData[i].TableSet = this;
				}
			}
			_entityCount = size;
		}
	}
}
