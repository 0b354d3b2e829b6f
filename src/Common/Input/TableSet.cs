/*
 * Holds one snapshot of entities and their Input components, and turns it into compact bit streams
 * and back. A TableSet keeps a sorted array of entity ids with a parallel array of pooled Entity
 * objects, plus an Input table keyed by entity id. Several TableSets can share one Pools object,
 * which supplies the pooled Entity and Input objects and a scratch buffer. The nested Packer
 * writes full snapshots in a naive or a narrower format, or a diff against a baseline TableSet.
 * Every reader has to mirror its writer bit for bit, and a diff must be read against the same
 * baseline it was written from.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;

namespace Aftermath.Common.Input {
	public sealed class TableSet {
		public Table<Input> Input;
		/// <summary>
		/// Number of live slots at the front of _entityIds and _entityData; slots past it are
		/// unused capacity.
		/// </summary>
		private int _entityCount;
		private readonly Pools _pools;
		/// <summary>
		/// Width of the entity count in the full formats, so at most 1023 entities can be written
		/// there.
		/// </summary>
		private const int EntityCountBits = 10;
		/// <summary>
		/// Next id handed out by CreateEntity(); it is written to every stream so the receiver
		/// keeps handing out the same ids.
		/// </summary>
		public uint NextId = 1u;
		/// <summary>
		/// Kept sorted ascending over the first _entityCount slots, because every lookup and every
		/// merge walk relies on BinarySearch and ordered comparison.
		/// </summary>
		private uint[] _entityIds = new uint[2000];
		/// <summary>
		/// Parallel to _entityIds: slot i holds the pooled Entity whose Id equals _entityIds[i].
		/// </summary>
		private Entity[] _entityData = new Entity[2000];

		/// <summary>
		/// The Input table and all its enumerators come from the shared pools, so TableSets built
		/// on one Pools object draw on the same pooled objects.
		/// </summary>
		public TableSet(Pools pools) {
			this._pools = pools;
			this.Input = new Table<Input>(this._pools.Input, this._pools.InputKeyValEnumerator, this._pools.InputIdEnumerator, this._pools.InputComponentEnumerator);
		} // end of constructor

		/// <summary>
		/// Makes this set a value copy of ts2: NextId, the entity id list and every Input field.
		/// This set keeps its own Entity objects and only rewrites their ids.
		/// </summary>
		public void Copy(TableSet ts2) {
			// Copying onto itself would change nothing, so it returns at once.
			if (object.ReferenceEquals(this, ts2))
				return;
			this.NextId = ts2.NextId;
			// Reuses as many existing Entity objects as possible, releasing or fetching pooled
			// ones to match the count; the loop then rewrites their ids.
			this.DiscardAndResizeEntities(ts2._entityCount);
			for (int i = 0; i < ts2._entityCount; ++i) {
				this._entityData[i].Id = ts2._entityIds[i];
			}
			Array.Copy(ts2._entityIds, this._entityIds, ts2._entityCount);
			this.CopyInput(ts2);
		} // end of Copy method

		/// <summary>
		/// Releases every entity that no Input entry refers to. Each Input key is expected to be an
		/// entity id in this set, because the key is mapped to its slot by binary search.
		/// </summary>
		public void DeleteEmptyEntities() {
			// The shared scratch buffer gets 64 spare slots when it grows; otherwise only the
			// slots this call reads are cleared, since stale counts from another set would keep
			// dead entities alive.
			if (this._entityCount > this._pools.EntityUseCount.Length) {
				this._pools.EntityUseCount = new uint[this._entityCount + 64];
			} else {
				Array.Clear(this._pools.EntityUseCount, 0, this._entityCount);
			}
			uint[] useCount = this._pools.EntityUseCount;
			foreach (var entry in this.Input) {
				int index = this._entityIds.BinarySearch(this._entityCount, entry.Key);
				useCount[index]++;
			}
			// Survivors are moved forward in their original order, so the ids stay sorted. For
			// example, ids [3,5,8] with no Input on 5 become [3,8] and the count becomes 2.
			int kept = 0;
			for (int i = 0; i < this._entityCount; ++i) {
				if (useCount[i] == 0) {
					this._pools.Entity.Release(this._entityData[i]);
				} else {
					this._entityIds[kept] = this._entityIds[i];
					this._entityData[kept] = this._entityData[i];
					++kept;
				}
			}
			this._entityCount = kept;
		} // end of DeleteEmptyEntities method

		/// <summary>
		/// Looks up an entity by id with a binary search over the sorted ids and gives null when
		/// the id is not present.
		/// </summary>
		public Entity this[uint id] {
			get {
				int index = this._entityIds.BinarySearch(this._entityCount, id);
				return index < 0 ? null : this._entityData[index];
			}
		} // end of indexer

		/// <summary>
		/// NextId is advanced even when that id already exists, in which case the existing entity
		/// is returned.
		/// </summary>
		public Entity CreateEntity() {
			return this.CreateEntity(this.NextId++);
		} // end of CreateEntity method

		/// <summary>
		/// Inserts a new pooled entity at its sorted position, or returns the existing one if the
		/// id is already present.
		/// </summary>
		public Entity CreateEntity(uint id) {
			int index = this._entityIds.BinarySearch(this._entityCount, id);
			if (index >= 0)
				return this._entityData[index];
			// A negative search result is complemented to get the insertion point. For ids [3,7,9]
			// and id 5, index becomes 1 and tail is 2, so 7 and 9 move up one slot.
			index = ~index;
			int tail = this._entityCount - index;
			// When full, both arrays grow by 16 slots, and the copies already leave a one-slot gap
			// at index so no second shift is needed.
			if (this._entityCount == this._entityIds.Length) {
				// grow storage and leave a gap at the insertion point
				uint[] oldIds = this._entityIds;
				Entity[] oldData = this._entityData;
				this._entityIds = new uint[this._entityCount + 16];
				this._entityData = new Entity[this._entityCount + 16];
				Array.Copy(oldIds, this._entityIds, index);
				Array.Copy(oldIds, index, this._entityIds, index + 1, tail);
				Array.Copy(oldData, this._entityData, index);
				Array.Copy(oldData, index, this._entityData, index + 1, tail);
			} else {
				// shift the tail to make room
				Array.Copy(this._entityIds, index, this._entityIds, index + 1, tail);
				Array.Copy(this._entityData, index, this._entityData, index + 1, tail);
			}
			// The new entity is bound to this set before it is stored at the gap, which keeps ids
			// and data in step.
			Entity entity = this._pools.Entity.Get();
			entity.TableSet = this;
			entity.Id = id;
			this._entityIds[index] = id;
			this._entityData[index] = entity;
			++this._entityCount;
			return entity;
		} // end of CreateEntity method

		/// <summary>
		/// The result takes the entity list and Input values of ts1.
		/// </summary>
		public void Interpolate(TableSet ts1, float w1, TableSet ts2, float w2) {
			this.DiscardAndResizeEntities(ts1._entityCount);
			for (int i = 0; i < ts1._entityCount; ++i) {
				this._entityData[i].Id = ts1._entityIds[i];
			}
			Array.Copy(ts1._entityIds, this._entityIds, ts1._entityCount);
			// CopyIds lines up this table's keys with ts1's, so both tables can then be walked in
			// the same order and paired one to one.
			this.Input.CopyIds(ts1.Input);
			using (var it = this.Input.GetEnumerator()) {
				foreach (var source in ts1.Input.ComponentValues) {
					it.MoveNext();
					this.CopyInput(it.Current.Value, source);
				}
			}
		} // end of Interpolate method

		/// <summary>
		/// Copies every Input field from c2 into c1; a field added to Input has to be added here
		/// and to every pack and unpack method as well.
		/// </summary>
		private void CopyInput(Input c1, Input c2) {
			c1.AimAngle = c2.AimAngle;
			c1.AimMagnitude = c2.AimMagnitude;
			c1.AimMagnitudeCompressed = c2.AimMagnitudeCompressed;
			c1.Buttons = c2.Buttons;
			c1.GrenadeIsCanceled = c2.GrenadeIsCanceled;
			c1.MovementAngle = c2.MovementAngle;
			c1.MovementMagnitude = c2.MovementMagnitude;
			c1.ShotTargetId = c2.ShotTargetId;
			c1.Time = c2.Time;
			c1.WorldTime = c2.WorldTime;
		} // end of CopyInput method

		/// <summary>
		/// Mirrors ts2's Input table: the keys come from CopyIds, then the component values are
		/// paired by position because both tables now hold the same keys in the same order.
		/// </summary>
		private void CopyInput(TableSet ts2) {
			this.Input.CopyIds(ts2.Input);
			using (var it = this.Input.ComponentValues.GetEnumerator()) {
				foreach (var source in ts2.Input.ComponentValues) {
					it.MoveNext();
					this.CopyInput(it.Current, source);
				}
			}
		} // end of CopyInput method

		/// <summary>
		/// Sets the entity count to size. Shrinking returns the tail Entity objects to the pool.
		/// Growing keeps the existing Entity objects and fetches new ones bound to this set. The
		/// contents of _entityIds are not kept, so every caller rewrites all size ids and Entity
		/// ids afterwards.
		/// </summary>
		private void DiscardAndResizeEntities(int size) {
			if (size < this._entityCount) {
				for (int i = size; i < this._entityCount; ++i) {
					this._pools.Entity.Release(this._entityData[i]);
				}
			} else {
				// Only the Entity array is carried over into the new arrays; the new id array is
				// left for the caller to fill.
				if (this._entityIds.Length < size) {
					Entity[] oldData = this._entityData;
					this._entityIds = new uint[size];
					this._entityData = new Entity[size];
					Array.Copy(oldData, this._entityData, this._entityCount);
				}
				for (int i = this._entityCount; i < size; ++i) {
					this._entityData[i] = this._pools.Entity.Get();
					this._entityData[i].TableSet = this;
				}
			}
			this._entityCount = size;
		} // end of DiscardAndResizeEntities method

		/// <summary>
		/// Shared by all TableSets built with it, so objects released by one set can be reused by
		/// another.
		/// </summary>
		public sealed class Pools {
			public Pool<Entity> Entity = new Pool<Entity>(300);
			/// <summary>
			/// Scratch per-entity counters for DeleteEmptyEntities; it is replaced when too small.
			/// </summary>
			public uint[] EntityUseCount = new uint[1024];
			public Pool<Input> Input = new Pool<Input>(300);
			public Pool<Table<Input>.EnumeratorKeyVal> InputKeyValEnumerator = new Pool<Table<Input>.EnumeratorKeyVal>(0);
			public Pool<Table<Input>.EnumeratorId> InputIdEnumerator = new Pool<Table<Input>.EnumeratorId>(0);
			public Pool<Table<Input>.EnumeratorComponent> InputComponentEnumerator = new Pool<Table<Input>.EnumeratorComponent>(0);
		}
		/// <summary>
		/// The scratch lists and _entityBits are instance state that is reused by each call, so one
		/// Packer can only run one pack or unpack at a time.
		/// </summary>
		public sealed class Packer {
			public struct Stats {
				public int	Entities;
				public int	Input;
			} // end of struct Stats
			/// <summary>
			/// Sink for the overloads that take no Stats, so the counting code can always write
			/// through a ref.
			/// </summary>
			private Stats	dummyStat;

			private List<uint> _addIds = new List<uint>();
			private List<int> _delIndices = new List<int>();
			private List<int> _updIndices = new List<int>();
			/// <summary>
			/// Width of entity counts and indices in the current diff; PackDiff and UnpackDiff set
			/// it, and PackDiffInput and UnpackDiffInput then read it.
			/// </summary>
			private int _entityBits;

			public static void AddStrings(TableSet ts, StringIntMap stringIntMap) {
			} // end of AddStrings method

			#region Naive methods
			public void NaiveFullPack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null) { this.NaiveFullPack(ts, p, ref this.dummyStat, stringIntMap); }
			/// <summary>
			/// Full snapshot at full field widths: NextId, the entity count and raw 32-bit ids,
			/// then a presence bit and the Input entries with 32-bit keys.
			/// </summary>
			public void NaiveFullPack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null) {
				// write NextId
				p.PackUInt32(ts.NextId, 32);
				// Each Stats field is set to minus the bit position before its section and then
				// has the position after it added, leaving that section's size in bits.
				stats.Entities = -p.BitCount;

				// write entities
				p.PackUInt32((uint)ts._entityCount, EntityCountBits);
				for (int i = 0; i < ts._entityCount; ++i) {
					p.PackUInt32(ts._entityIds[i], 32);
				}
				stats.Entities += p.BitCount;

				// write Input
				stats.Input = -p.BitCount;
				if (ts.Input.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					// An empty table is already marked by the zero bit, so count minus one is sent
					// and 1024 entries fit in 10 bits.
					p.PackUInt32((uint)ts.Input.Count - 1, EntityCountBits);
					foreach (var entry in ts.Input) {
						p.PackUInt32(entry.Key, 32);
						var c = entry.Value;
						p.PackFloat(c.AimAngle);
						p.PackUInt32((uint)c.AimMagnitude, 32);
						p.PackFloat(c.AimMagnitudeCompressed);
						p.PackUInt32((uint)c.Buttons, 32);
						p.PackBool(c.GrenadeIsCanceled);
						p.PackFloat(c.MovementAngle);
						p.PackUInt32((uint)c.MovementMagnitude, 32);
						p.PackUInt32(c.ShotTargetId, 32);
						p.PackUInt32(c.Time, 32);
						p.PackUInt32(c.WorldTime, 32);
					}
				}
				stats.Input += p.BitCount;

			} // end of NaiveFullPack method

			/// <summary>
			/// Reader for NaiveFullPack; every read must match the writer's order and widths, or
			/// all later fields are misread.
			/// </summary>
			public void NaiveFullUnpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null) {
				// read NextId
				ts.NextId = p.UnpackUInt32(32);

				// read entities
				int c = (int)p.UnpackUInt32(EntityCountBits);
				// The entity arrays are sized before the ids are read; each id goes into both the
				// id array and its Entity object.
				ts.DiscardAndResizeEntities(c);
				for (int i = 0; i < c; ++i) {
					uint id = p.UnpackUInt32(32);
					ts._entityData[i].Id = id;
					ts._entityIds[i] = id;
				}

				// read Input
				if (p.UnpackByte(1) == 0) {
					ts.Input.Clear();
				} else {
					// Adds back the one that the writer took off.
					c = (int)p.UnpackUInt32(EntityCountBits) + 1;
					// The table is sized first, and then each slot is filled in stream order; the
					// writer emitted the entries in table iteration order.
					ts.Input.DestructiveResize(c);
					for (int i = 0; i < c; ++i) {
						uint id = p.UnpackUInt32(32);
						var component = ts.Input.SetAtIndex(i, id);
						component.AimAngle = p.UnpackFloat();
						component.AimMagnitude = (AimMagnitude)p.UnpackUInt32(32);
						component.AimMagnitudeCompressed = p.UnpackFloat();
						component.Buttons = (Buttons)p.UnpackUInt32(32);
						component.GrenadeIsCanceled = p.UnpackBool();
						component.MovementAngle = p.UnpackFloat();
						component.MovementMagnitude = (MovementMagnitude)p.UnpackUInt32(32);
						component.ShotTargetId = p.UnpackUInt32(32);
						component.Time = p.UnpackUInt32(32);
						component.WorldTime = p.UnpackUInt32(32);
					}
				}
			} // end of NaiveFullUnpack method

			public void NaivePack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null) { this.NaivePack(ts, p, ref this.dummyStat, stringIntMap); }
			/// <summary>
			/// Writes the same layout as NaiveFullPack and is read by NaiveUnpack.
			/// </summary>
			public void NaivePack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null) {
				p.PackUInt32(ts.NextId, 32);
				stats.Entities = -p.BitCount;
				p.PackUInt32((uint)ts._entityCount, EntityCountBits);
				for (int i = 0; i < ts._entityCount; ++i) {
					p.PackUInt32(ts._entityIds[i], 32);
				}
				stats.Entities += p.BitCount;

				// write Input
				stats.Input = -p.BitCount;
				if (ts.Input.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)ts.Input.Count - 1, EntityCountBits);
					foreach (var entry in ts.Input) {
						p.PackUInt32(entry.Key, 32);
						var c = entry.Value;
						p.PackFloat(c.AimAngle);
						p.PackUInt32((uint)c.AimMagnitude, 32);
						p.PackFloat(c.AimMagnitudeCompressed);
						p.PackUInt32((uint)c.Buttons, 32);
						p.PackBool(c.GrenadeIsCanceled);
						p.PackFloat(c.MovementAngle);
						p.PackUInt32((uint)c.MovementMagnitude, 32);
						p.PackUInt32(c.ShotTargetId, 32);
						p.PackUInt32(c.Time, 32);
						p.PackUInt32(c.WorldTime, 32);
					}
				}
				stats.Input += p.BitCount;
			} // end of NaivePack method

			/// <summary>
			/// Reader for NaivePack, with the same layout as NaiveFullUnpack.
			/// </summary>
			public void NaiveUnpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null) {
				// read NextId
				ts.NextId = p.UnpackUInt32(32);

				// read entities
				int c = (int)p.UnpackUInt32(EntityCountBits);
				ts.DiscardAndResizeEntities(c);
				for (int i = 0; i < c; ++i) {
					uint id = p.UnpackUInt32(32);
					ts._entityData[i].Id = id;
					ts._entityIds[i] = id;
				}

				// read Input
				if (p.UnpackByte(1) == 0) {
					ts.Input.Clear();
				} else {
					c = (int)p.UnpackUInt32(EntityCountBits) + 1;
					ts.Input.DestructiveResize(c);
					for (int i = 0; i < c; ++i) {
						uint id = p.UnpackUInt32(32);
						var component = ts.Input.SetAtIndex(i, id);
						component.AimAngle = p.UnpackFloat();
						component.AimMagnitude = (AimMagnitude)p.UnpackUInt32(32);
						component.AimMagnitudeCompressed = p.UnpackFloat();
						component.Buttons = (Buttons)p.UnpackUInt32(32);
						component.GrenadeIsCanceled = p.UnpackBool();
						component.MovementAngle = p.UnpackFloat();
						component.MovementMagnitude = (MovementMagnitude)p.UnpackUInt32(32);
						component.ShotTargetId = p.UnpackUInt32(32);
						component.Time = p.UnpackUInt32(32);
						component.WorldTime = p.UnpackUInt32(32);
					}
				}
			} // end of NaiveUnpack method
			#endregion // end of Naive methods

			#region Optimized methods
			public void Pack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null) { this.Pack(ts, p, ref this.dummyStat, stringIntMap); }
			/// <summary>
			/// Narrower full snapshot: ids are delta coded, Input keys become entity slot indices,
			/// and the enum fields use only their needed bit widths.
			/// </summary>
			public void Pack(TableSet ts, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null) {
				p.PackUInt32(ts.NextId, 32);
				stats.Entities = -p.BitCount;
				p.PackUInt32((uint)ts._entityCount, EntityCountBits);
				uint prevId = 0;
				for (int i = 0; i < ts._entityCount; ++i) {
					uint cur = ts._entityIds[i];
					// A gap of 1 to 15 from the previous id takes 4 bits; otherwise a zero nibble
					// is followed by the full id. For ids [1,2,5,40] this gives 4+4+4+(4+32) = 48
					// bits instead of 128.
					uint diff = cur - prevId;
					if (diff > 0 && diff < 16) {
						p.PackByte((byte)diff, 4);
					} else {
						p.PackByte(0, 4);
						p.PackUInt32(cur, 32);
					}
					prevId = cur;
				}
				stats.Entities += p.BitCount;
				// Both sides derive this width from the entity count alone, so the reader gets the
				// same value after it has read the entity section.
				int entitiesBits = BitMath.CalcUsedBits((uint)ts._entityCount);

				// write Input
				stats.Input = -p.BitCount;
				if (ts.Input.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					// The full count is sent here, not count minus one, in a width that depends on
					// the entity count.
					p.PackUInt32((uint)ts.Input.Count, entitiesBits);
					foreach (var e in ts.Input) {
						// Each key is sent as its slot in the sorted entity ids, which the reader
						// turns back into an id; this requires every Input key to be an entity of
						// the set.
						p.PackUInt32(
							(uint)ts._entityIds.BinarySearch(ts._entityCount, e.Key),
							entitiesBits
						);
						var c = e.Value;
						p.PackFloat(c.AimAngle);
						// The widths 1, 6 and 2 must match Unpack and PackInput/UnpackInput;
						// values wider than this would be cut off.
						p.PackUInt32((uint)c.AimMagnitude, 1);
						p.PackFloat(c.AimMagnitudeCompressed);
						p.PackUInt32((uint)c.Buttons, 6);
						p.PackBool(c.GrenadeIsCanceled);
						p.PackFloat(c.MovementAngle);
						p.PackUInt32((uint)c.MovementMagnitude, 2);
						p.PackUInt32(c.ShotTargetId, 32);
						p.PackUInt32(c.Time, 32);
						p.PackUInt32(c.WorldTime, 32);
					}
				}
				stats.Input += p.BitCount;
			} // end of Pack method

			/// <summary>
			/// Reader for Pack; it rebuilds the entities first because the Input keys arrive as
			/// slots into them.
			/// </summary>
			public void Unpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null) {
				// read NextId
				ts.NextId = p.UnpackUInt32(32);

				// read entities
				int c = (int)p.UnpackUInt32(EntityCountBits);
				ts.DiscardAndResizeEntities(c);
				uint prevId = 0;
				for (int i = 0; i < c; ++i) {
					// A nonzero nibble is a gap added to the previous id; a zero nibble means a
					// full 32-bit id follows.
					uint id = p.UnpackByte(4);
					if (id > 0)
						id += prevId;
					else
						id = p.UnpackUInt32(32);
					ts._entityData[i].Id = id;
					ts._entityIds[i] = id;
					prevId = id;
				}
				int entitiesBits = BitMath.CalcUsedBits((uint)ts._entityCount);

				// read Input
				if (p.UnpackByte(1) == 0) {
					ts.Input.Clear();
				} else {
					c = (int)p.UnpackUInt32(entitiesBits);
					ts.Input.DestructiveResize(c);
					for (int i = 0; i < c; ++i) {
						uint entityIndex = p.UnpackUInt32(entitiesBits);
						// A slot past the decoded entities is rejected before it is used as an
						// array index.
						if (entityIndex >= (uint)ts._entityCount)
							throw new FormatException("Entity index out of range.");
						uint id = ts._entityIds[entityIndex];
						var component = ts.Input.SetAtIndex(i, id);
						component.AimAngle = p.UnpackFloat();
						component.AimMagnitude = (AimMagnitude)p.UnpackUInt32(1);
						component.AimMagnitudeCompressed = p.UnpackFloat();
						component.Buttons = (Buttons)p.UnpackUInt32(6);
						component.GrenadeIsCanceled = p.UnpackBool();
						component.MovementAngle = p.UnpackFloat();
						component.MovementMagnitude = (MovementMagnitude)p.UnpackUInt32(2);
						component.ShotTargetId = p.UnpackUInt32(32);
						component.Time = p.UnpackUInt32(32);
						component.WorldTime = p.UnpackUInt32(32);
					}
				}
			} // end of Unpack method
			#endregion // end of Optimized methods

			#region FakePackDiff and FakeUnpackDiff methods
			public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null) { this.FakePackDiff(ts1, ts2, p, ref this.dummyStat, stringIntMap); }
			/// <summary>
			/// Writes a full Pack of ts2 and does not use ts1; only FakeUnpackDiff can read it.
			/// </summary>
			public void FakePackDiff(TableSet ts1, TableSet ts2, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null) {
				this.Pack(ts2, p, ref stats, stringIntMap);
			} // end of FakePackDiff method

			/// <summary>
			/// Reads the full Pack written by FakePackDiff into ts2; ts1 plays no part.
			/// </summary>
			public void FakeUnpackDiff(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap = null) {
				this.Unpack(ts2, p, stringIntMap);
			} // end of FakeUnpackDiff
			#endregion // end of FakePackDiff and FakeUnpackDiff methods

			#region Main diff methods
			public void PackDiff(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap = null) { this.PackDiff(ts1, ts2, p, ref this.dummyStat, stringIntMap); }
			/// <summary>
			/// Writes ts2 as changes against ts1: deleted entity slots of ts1, added ids, then the
			/// Input changes. The reader must hold the same ts1 to rebuild ts2.
			/// </summary>
			public void PackDiff(TableSet ts1, TableSet ts2, BitPacker p, ref Stats stats, StringIntMap stringIntMap = null) {
				p.PackUInt32(ts2.NextId, 32);
				stats.Entities = -p.BitCount;
				// One width, taken from the larger of the two counts, covers every count and index
				// in this diff; it is sent in 4 bits so the reader can size its reads.
				_entityBits = BitMath.CalcUsedBits((uint)Math.Max(ts1._entityCount, ts2._entityCount));
				p.PackByte((byte)_entityBits, 4);

				// find deleted and added entities
				_delIndices.Clear();
				_addIds.Clear();
				// Merge walk over the two sorted id lists. For ts1 [2,4,6] and ts2 [2,5,6,9], slot
				// 1 of ts1 (id 4) is deleted, and ids 5 and 9 are added.
				int ind1 = 0, ind2 = 0;
				while (ind1 < ts1._entityCount && ind2 < ts2._entityCount) {
					if (ts1._entityIds[ind1] == ts2._entityIds[ind2]) {
						++ind1;
						++ind2;
					} else if (ts1._entityIds[ind1] > ts2._entityIds[ind2]) {
						_addIds.Add(ts2._entityIds[ind2]);
						++ind2;
					} else {
						_delIndices.Add(ind1);
						++ind1;
					}
				}
				while (ind1 < ts1._entityCount) {
					_delIndices.Add(ind1);
					++ind1;
				}
				while (ind2 < ts2._entityCount) {
					_addIds.Add(ts2._entityIds[ind2]);
					++ind2;
				}

				// Both counts come before any list, so the reader knows how many of each to read.
				p.PackUInt32((uint)_delIndices.Count, _entityBits);
				p.PackUInt32((uint)_addIds.Count, _entityBits);
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				// Added ids are sorted, so they use the same 4-bit delta coding as Pack.
				uint prevId = 0;
				for (int i = 0; i < _addIds.Count; ++i) {
					uint cur = _addIds[i];
					uint diff = cur - prevId;
					if (diff > 0 && diff < 16) {
						p.PackByte((byte)diff, 4);
					} else {
						p.PackByte(0, 4);
						p.PackUInt32(cur, 32);
					}
					prevId = cur;
				}
				stats.Entities += p.BitCount;

				// write Input
				stats.Input = -p.BitCount;
				// PackDiffInput relies on _entityBits set above, so this call has to stay after
				// it.
				this.PackDiffInput(ts1, ts2, p, stringIntMap);
				stats.Input += p.BitCount;
			} // end of PackDiff methos

			/// <summary>
			/// Rebuilds ts2's entities from ts1 plus the diff, then reads the Input diff. ts1 must
			/// be the baseline that the writer used.
			/// </summary>
			public void UnpackDiff(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap = null) {
				ts2.NextId = p.UnpackUInt32(32);
				_entityBits = (int)p.UnpackUInt32(4);
				_addIds.Clear();
				_delIndices.Clear();
				int deleteCount = (int)p.UnpackUInt32(_entityBits);
				int addCount = (int)p.UnpackUInt32(_entityBits);
				// More deletions than baseline entities cannot come from a valid stream, and would
				// also give a negative count.
				if (deleteCount > ts1._entityCount)
					throw new FormatException("Deleted entity count out of range.");
				int entitiesCount = ts1._entityCount + addCount - deleteCount;
				for (int i = 0; i < deleteCount; ++i) {
					int id = (int)p.UnpackUInt32(_entityBits);
					// Deleted slots must lie within ts1 and rise strictly, because the merge below
					// reads them in order.
					if (id >= ts1._entityCount || (i > 0 && id <= _delIndices[i - 1]))
						throw new FormatException("Deleted entity index out of range.");
					_delIndices.Add(id);
				}
				uint prevId = 0;
				for (int i = 0; i < addCount; ++i) {
					uint id = p.UnpackByte(4);
					if (id > 0)
						id += prevId;
					else
						id = p.UnpackUInt32(32);
					_addIds.Add(id);
					prevId = id;
				}
				// Sized to the final count before the merge writes ids from slot 0 up.
				ts2.DiscardAndResizeEntities(entitiesCount);
				int addInd = 0, delInd = 0, ind = 0;
				// Interleaves the added ids with the kept ts1 ids in sorted order. For ts1
				// [2,4,6], deleted [1] and added [5,9], this gives [2,5,6,9].
				for (int i = 0; i < ts1._entityCount; ++i) {
					while (addInd < addCount && _addIds[addInd] < ts1._entityIds[i]) {
						ts2._entityIds[ind++] = _addIds[addInd++];
					}
					if (delInd < deleteCount && _delIndices[delInd] == i) {
						++delInd;
					} else {
						ts2._entityIds[ind] = ts1._entityIds[i];
						++ind;
					}
				}
				while (addInd < addCount) {
					ts2._entityIds[ind++] = _addIds[addInd++];
				}
				// The ids were rebuilt only in the id array, so each Entity is given the id of its
				// slot here.
				for (int i = 0; i < ts2._entityCount; ++i) {
					ts2._entityData[i].Id = ts2._entityIds[i];
				}

				// read Input
				this.UnpackDiffInput(ts1, ts2, p, stringIntMap);
			} // end of UnpackDiff method
			#endregion // end of Diff methods

			#region Input pack methods
			/// <summary>
			/// Same field order and widths as Pack and Unpack, written without the key.
			/// </summary>
			private void PackInput(TableSet ts, Input c, BitPacker p, StringIntMap stringIntMap) {
				p.PackFloat(c.AimAngle);
				p.PackUInt32((uint)c.AimMagnitude, 1);
				p.PackFloat(c.AimMagnitudeCompressed);
				p.PackUInt32((uint)c.Buttons, 6);
				p.PackBool(c.GrenadeIsCanceled);
				p.PackFloat(c.MovementAngle);
				p.PackUInt32((uint)c.MovementMagnitude, 2);
				p.PackUInt32(c.ShotTargetId, 32);
				p.PackUInt32(c.Time, 32);
				p.PackUInt32(c.WorldTime, 32);
			} // end of PackInput method

			/// <summary>
			/// Compares the two Input tables by key and writes flags, counts, indices and then the
			/// data of the added and changed components. It relies on both tables iterating in
			/// ascending key order.
			/// </summary>
			private void PackDiffInput(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				// calculate diffs
				this._addIds.Clear();
				this._delIndices.Clear();
				this._updIndices.Clear();
				using (var enum1 = ts1.Input.GetEnumerator())
				using (var enum2 = ts2.Input.GetEnumerator()) {
					int ind1 = 0, ind2 = 0;
					// These flags are true once their enumerator has run out, so the loop runs
					// while both still have entries.
					bool has1 = !enum1.MoveNext();
					bool has2 = !enum2.MoveNext();
					while (!has1 && !has2) {
						var c1 = enum1.Current;
						var c2 = enum2.Current;
						if (c1.Key == c2.Key) {
							// An entry present in both tables is sent only when DifferForPack
							// reports a difference; it is recorded by its position in ts1's table.
							if (Aftermath.Common.Input.Input.DifferForPack(c1.Value, c2.Value))
								_updIndices.Add(ind1);
							++ind1;
							has1 = !enum1.MoveNext();
							++ind2;
							has2 = !enum2.MoveNext();
						} else if (c1.Key > c2.Key) {
							// A key missing from ts1 is an addition; a smaller key in ts1 is a
							// deletion of that position.
							_addIds.Add(c2.Key);
							++ind2;
							has2 = !enum2.MoveNext();
						} else {
							this._delIndices.Add(ind1);
							++ind1;
							has1 = !enum1.MoveNext();
						}
					} // end of loop while
					while (!has1) {
						this._delIndices.Add(ind1);
						++ind1;
						has1 = !enum1.MoveNext();
					} // end of loop while
					while (!has2) {
						this._addIds.Add(enum2.Current.Key);
						++ind2;
						has2 = !enum2.MoveNext();
					} // end of loop
				}
				// pack diffs
				// check companents difference
				if (this._delIndices.Count + this._addIds.Count + this._updIndices.Count == 0) {
					// no difference
					p.PackByte(0, 1);
					// A single zero bit means the tables match, and the reader copies ts1's Input.
					return;
				} else {
					p.PackByte(1, 1);
				}
				// check deleted and added entities
				if (this._delIndices.Count + this._addIds.Count == 0) {
					// no deleted or added entities
					p.PackByte(0, 1);
				} else {
					// The second flag spares both counts when entries were only updated.
					p.PackByte(1, 1);
					p.PackUInt32((uint)this._delIndices.Count, this._entityBits);
					p.PackUInt32((uint)this._addIds.Count, this._entityBits);
				}
				// pack counts
				p.PackUInt32((uint)this._updIndices.Count, this._entityBits);
				// no added or updated entities - stop packing
				if (ts2.Input.Count == 0) {
					// When ts2 has no Input the reader computes a count of zero and stops here
					// too, so nothing more is written.
					return;
				}
				// pack deleted indices
				for (int i = 0; i < this._delIndices.Count; ++i) {
					p.PackUInt32((uint)this._delIndices[i], this._entityBits);
				}
				// pack added entities
				for (int i = 0; i < this._addIds.Count; ++i) {
					// Added entries are sent as their slot in ts2's entity ids; the reader has
					// already rebuilt those ids in UnpackDiff.
					p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, this._addIds[i]), this._entityBits);
				}
				// pack updated entities
				for (int i = 0; i < this._updIndices.Count; ++i) {
					p.PackUInt32((uint)this._updIndices[i], this._entityBits);
				}
				// pack added and updated components
				using (var it2 = ts2.Input.ComponentValues.GetEnumerator()) {
					int addInd = 0, updInd = 0, delInd = 0, eInd = 0, ind2 = 0;
					it2.MoveNext();
					foreach (var entry1 in ts1.Input) {
						while (addInd < this._addIds.Count && this._addIds[addInd] < entry1.Key) {
							this.PackInput(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							++ind2;
							++addInd;
						}
						// A deleted ts1 entry has no match in ts2, so it2 does not move.
						if (delInd < this._delIndices.Count && this._delIndices[delInd] == eInd) {
							++eInd;
							++delInd;
						} else if (updInd < this._updIndices.Count && this._updIndices[updInd] == eInd) {
							this.PackInput(ts2, it2.Current, p, stringIntMap);
							it2.MoveNext();
							++ind2;
							++updInd;
							++eInd;
						} else {
							// An unchanged entry writes nothing, but it2 still steps past its ts2
							// counterpart.
							it2.MoveNext();
							++ind2;
							++eInd;
						}
					}
					while (addInd < this._addIds.Count) {
						this.PackInput(ts2, it2.Current, p, stringIntMap);
						it2.MoveNext();
						++ind2;
						++addInd;
					}
				}
			} // end of PackDiffInput methos
			#endregion // end of Input pack methods

			#region Input unpack methods
			/// <summary>
			/// Reads fields in PackInput's order and widths.
			/// </summary>
			private void UnpackInput(TableSet ts, Input c, BitUnpacker p, StringIntMap stringIntMap) {
				c.AimAngle = p.UnpackFloat();
				c.AimMagnitude = (AimMagnitude)p.UnpackUInt32(1);
				c.AimMagnitudeCompressed = p.UnpackFloat();
				c.Buttons = (Buttons)p.UnpackUInt32(6);
				c.GrenadeIsCanceled = p.UnpackBool();
				c.MovementAngle = p.UnpackFloat();
				c.MovementMagnitude = (MovementMagnitude)p.UnpackUInt32(2);
				c.ShotTargetId = p.UnpackUInt32(32);
				c.Time = p.UnpackUInt32(32);
				c.WorldTime = p.UnpackUInt32(32);
			} // end of UnpackInput method

			/// <summary>
			/// Builds ts2's Input from ts1's plus the diff. It has to run after UnpackDiff, which
			/// sets _entityBits and rebuilds the ts2 entity ids that the added entries index into.
			/// </summary>
			private void UnpackDiffInput(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap) {
				// A zero first bit means no changes, so ts1's table is copied whole.
				if (p.UnpackByte(1) == 0) {
					// full copy
					ts2.CopyInput(ts1);
					return;
				} // end of if
				// read count of deleted, updated and changed entities
				this._addIds.Clear();
				this._delIndices.Clear();
				this._updIndices.Clear();
				int addCount = 0, delCount = 0;
				// The counts of deletions and additions are present only when their flag bit is
				// set; otherwise both stay zero.
				if (p.UnpackByte(1) != 0) {
					delCount = (int)p.UnpackUInt32(this._entityBits);
					addCount = (int)p.UnpackUInt32(this._entityBits);
				} // end of if
				int updCount = (int)p.UnpackUInt32(this._entityBits);
				// More deletions than baseline entries would give a negative final count.
				if (delCount > ts1.Input.Count)
					throw new FormatException("Deleted component count out of range.");
				int entitiesCount = ts1.Input.Count + addCount - delCount;
				// The writer stops at the same point when ts2 has no Input, so nothing more is
				// read.
				if (entitiesCount == 0) {
					ts2.Input.Clear();
					return;
				} // end of if
				// read deleted entities' indices
				for (int i = 0; i < delCount; ++i) {
					int ix = (int)p.UnpackUInt32(this._entityBits);
					// Deleted positions must lie within ts1's table and rise strictly, because the
					// merge walk meets them in order.
					if (ix >= ts1.Input.Count || (i > 0 && ix <= this._delIndices[i - 1]))
						throw new FormatException("Deleted component index out of range.");
					this._delIndices.Add(ix);
				}
				// read added entities' identifiers
				for (int i = 0; i < addCount; ++i) {
					uint ix = (uint)p.UnpackUInt32(this._entityBits);
					// Slot indices are checked against the rebuilt entity list and then turned
					// into ids.
					if (ix >= (uint)ts2._entityCount)
						throw new FormatException("Added component index out of range.");
					ix = ts2._entityIds[ix];
					this._addIds.Add(ix);
				}
				// read updated entities' indices
				for (int i = 0; i < updCount; ++i) {
					int ix = (int)p.UnpackUInt32(this._entityBits);
					// Updated positions are matched against ts1 positions during the merge.
					this._updIndices.Add(ix);
				}
				// Sized to the final count, then filled slot by slot in ascending key order.
				ts2.Input.DestructiveResize(entitiesCount);
				int addInd = 0, updInd = 0, delInd = 0, re1Ind = 0, re2Ind = 0;
				Input cmp;
				foreach (var entry1 in ts1.Input) {
					// add added entities
					while (addInd < addCount && this._addIds[addInd] < entry1.Key) {
						cmp = ts2.Input.SetAtIndex(re2Ind++, this._addIds[addInd++]);
						this.UnpackInput(ts2, cmp, p, stringIntMap);
					}
					// Deleted entries take no slot in ts2; updated entries keep their key and read
					// new data from the stream; all others copy the ts1 values.
					if (delInd < delCount && this._delIndices[delInd] == re1Ind) {
						++delInd;
						++re1Ind;
					} else if (updInd < updCount && this._updIndices[updInd] == re1Ind) {
						cmp = ts2.Input.SetAtIndex(re2Ind++, entry1.Key);
						this.UnpackInput(ts2, cmp, p, stringIntMap);
						++updInd;
						++re1Ind;
					} else {
						cmp = ts2.Input.SetAtIndex(re2Ind++, entry1.Key);
						ts2.CopyInput(cmp, entry1.Value);
						++re1Ind;
					}
				}
				// add the rest of added entities
				while (addInd < addCount) {
					// Added keys larger than every ts1 key come last, in the same order the writer
					// emitted them.
					cmp = ts2.Input.SetAtIndex(re2Ind++, this._addIds[addInd++]);
					this.UnpackInput(ts2, cmp, p, stringIntMap);
				}
			} // end of UnpackDiffInput method
			#endregion // end of Input unpack methods
		} // end of class Packer
	} // end of class TableSet
}
