/*
 * Writes the difference between an older table set ts1 and a newer table set ts2 into a BitPacker,
 * for six component tables. Each PackDiff method first merges the two tables' key-ordered
 * enumerations to fill the Packer's shared _addIds, _delIndices and _updIndices lists. It then
 * writes a change flag, the counts, the index lists and finally the new values of added and
 * updated entries, in ts2's key order. The three lists are Packer fields that every method reuses
 * and clears on entry, so calls on one Packer must not overlap. The CharacterStats method stops
 * after its index lists and writes no component values.
 */
namespace Aftermath.Common.WorldState {
	using System.Collections.Generic;
	using Aftermath.Common.Packer;
	using Aftermath.Common.Extensions;
	
	partial class TableSet {
		public sealed partial class Packer {


			/// <summary>
			/// Diffs CharacterRotation from ts1 to ts2 and packs the result. Example: ts1 has keys
			/// 3, 5, 8 and ts2 has keys 3, 6, 8, with only entity 8 changed. That gives deletions
			/// [1], the position of 5 in ts1; additions [6], an entity id rather than a position;
			/// and updates [2], the position of 8 in ts1.
			/// </summary>
			private void PackDiffCharacterRotation(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				// The lists still hold whatever the previous PackDiff call left in them, so they
				// must be emptied before this table is merged.
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.CharacterRotation.GetEnumerator())
				using (var it2 = ts2.CharacterRotation.GetEnumerator()) {
					int index1 = 0, index2 = 0;
					// A moved flag is true once its enumerator is exhausted. An empty table starts
					// out exhausted, so the merge loop is skipped and one of the tail loops
					// classifies every entry.
					bool moved1 = !it1.MoveNext(), moved2 = !it2.MoveNext();
					// This two-pointer merge relies on both tables enumerating in ascending key
					// order. Out of order, a key present in both tables would be recorded as a
					// delete plus an add.
					while (!moved1 && !moved2) {
						var e1 = it1.Current;
						var e2 = it2.Current;
						// The same entity is in both tables. It becomes an update only when
						// DifferForPack reports a difference, and it is recorded by its position
						// in ts1, so unchanged entities add nothing to any list.
						if (e1.Key == e2.Key) {
							if (Aftermath.Common.WorldState.CharacterRotation.DifferForPack(e1.Value, e2.Value)) {
								_updIndices.Add(index1);
							}
							++index1;
							moved1 = !it1.MoveNext();
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key > e2.Key) {
							// extra entity in the second table
							_addIds.Add(e2.Key);
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key < e2.Key) {
							// missing entity in the second table
							_delIndices.Add(index1);
							++index1;
							moved1 = !it1.MoveNext();
						}
					}
					// remaining entities in the first table (removed)
					while (!moved1) {
						// index1 carries on from where the merge stopped, so these deletion
						// positions stay ascending after the ones found inside the loop.
						_delIndices.Add(index1);
						++index1;
						moved1 = !it1.MoveNext();
					}
					// remaining entities in the second table (added)
					while (!moved2) {
						_addIds.Add(it2.Current.Key);
						++index2;
						moved2 = !it2.MoveNext();
					}
				}
				// Nothing was added, deleted or updated, so a single 0 written with width 1 is the
				// whole output for this table.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);
				// The second flag says whether the delete and add counts follow. When only updates
				// exist it is 0 and both counts are left out, so an update-only diff costs two
				// flags, one count, the indices and the values.
				if (_delIndices.Count + _addIds.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}
				// Once anything has changed, the update count is written even when it is zero. For
				// example, an add-only diff writes 1, 1, the delete count, the add count, then a
				// 0.
				p.PackUInt32((uint)_updIndices.Count, _entityBits);
				// If the new table is empty, the output ends after the counts, and no index lists
				// or values follow them.
				if (ts2.CharacterRotation.Count == 0) {
					return;
				}
				// The lists are written in the order deletions, additions, updates, each entry
				// using _entityBits.
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				for (int i = 0; i < _addIds.Count; ++i) {
					// An addition is written as the entity's position in ts2's _entityIds array
					// rather than as the raw id. The position is found by binary search over the
					// first _entityCount slots of that array.
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}
				for (int i = 0; i < _updIndices.Count; ++i) {
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}
				
				// This values walk steps comp2 through ts2's component values while ts1 is
				// enumerated. The values therefore come out in ts2 key order, with added and
				// updated entries interleaved.
				using (var comp2 = ts2.CharacterRotation.ComponentValues.GetEnumerator()) {
					int addIndex = 0, delIndex = 0, updIndex = 0;
					int packOffset = 0;
					int index2 = 0;
					// This puts comp2 on the first value in ts2. An empty ts2 has already returned
					// above, so a current value exists here.
					comp2.MoveNext();
					foreach (var e1 in ts1.CharacterRotation) {
						// Every added entity whose key is below the current ts1 key is packed
						// first. In the example, on reaching ts1 key 8 the added 6 is packed, and
						// comp2 moves on to 8's value.
						for (; addIndex < _addIds.Count; ++addIndex) {
							if (_addIds[addIndex] >= e1.Key) {
								break;
							}
							PackCharacterRotation(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
						}
						// A deleted ts1 entry has no value in ts2. index2 counts ts1 positions
						// here, to match _delIndices, and it advances without moving comp2.
						if (delIndex < _delIndices.Count && _delIndices[delIndex] == index2) {
							++ delIndex;
							++ index2;
							continue;
						}
						// For an updated entry, its new value is taken from ts2 and packed, and
						// the update cursor, comp2 and index2 each advance by one.
						if (updIndex < _updIndices.Count && _updIndices[updIndex] == index2) {
							PackCharacterRotation(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
							++updIndex;
							++index2;
							continue;
						}
						// An unchanged entry still has a value in ts2. comp2 must step past that
						// value to stay aligned, even though nothing is written.
						comp2.MoveNext();
						++packOffset;
						++index2;
					}
					// Additions whose keys are above every ts1 key are packed here, or all
					// additions if ts1 is empty. In the example nothing is left, because 6 was
					// packed before 8.
					for (; addIndex < _addIds.Count; ++addIndex) {
						PackCharacterRotation(ts2, comp2.Current, p, stringIntMap);
						comp2.MoveNext();
						++packOffset;
					}
				}
			}

			/// <summary>
			/// Builds the three lists for CharacterStats and writes the flags, counts and index
			/// lists in the same layout as PackDiffCharacterRotation. It ends after the update
			/// indices without packing any component values, so the output carries positions only.
			/// </summary>
			private void PackDiffCharacterStats(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.CharacterStats.GetEnumerator())
				using (var it2 = ts2.CharacterStats.GetEnumerator()) {
					int index1 = 0, index2 = 0;
					bool moved1 = !it1.MoveNext(), moved2 = !it2.MoveNext();
					while (!moved1 && !moved2) {
						var e1 = it1.Current;
						var e2 = it2.Current;
						if (e1.Key == e2.Key) {
							// Whether a shared entity counts as updated is decided by
							// CharacterStats.DifferForPack.
							if (Aftermath.Common.WorldState.CharacterStats.DifferForPack(e1.Value, e2.Value)) {
								_updIndices.Add(index1);
							}
							++index1;
							moved1 = !it1.MoveNext();
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key > e2.Key) {
							// extra entity in the second table
							_addIds.Add(e2.Key);
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key < e2.Key) {
							// missing entity in the second table
							_delIndices.Add(index1);
							++index1;
							moved1 = !it1.MoveNext();
						}
					}
					// remaining entities in the first table (removed)
					while (!moved1) {
						_delIndices.Add(index1);
						++index1;
						moved1 = !it1.MoveNext();
					}
					// remaining entities in the second table (added)
					while (!moved2) {
						_addIds.Add(it2.Current.Key);
						++index2;
						moved2 = !it2.MoveNext();
					}
				}
				// With no adds, deletes or updates, the single 0 flag is all that is written for
				// this table.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);
				if (_delIndices.Count + _addIds.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}
				p.PackUInt32((uint)_updIndices.Count, _entityBits);
				// An empty ts2 ends the output after the counts. Every entry in ts1 would then be
				// a deletion, yet no deletion indices are written.
				if (ts2.CharacterStats.Count == 0) {
					return;
				}
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				// Added ids are converted to positions in ts2's entity array, exactly as for
				// CharacterRotation.
				for (int i = 0; i < _addIds.Count; ++i) {
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}
				for (int i = 0; i < _updIndices.Count; ++i) {
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}
				
			}

			/// <summary>
			/// Diffs CurrentTarget with the same merge and output layout as
			/// PackDiffCharacterRotation. It uses CurrentTarget.DifferForPack to decide updates and
			/// PackCurrentTarget to write each added or updated value.
			/// </summary>
			private void PackDiffCurrentTarget(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.CurrentTarget.GetEnumerator())
				using (var it2 = ts2.CurrentTarget.GetEnumerator()) {
					int index1 = 0, index2 = 0;
					// The enumerators are advanced once up front, so the loop condition can test
					// for exhaustion before reading Current.
					bool moved1 = !it1.MoveNext(), moved2 = !it2.MoveNext();
					while (!moved1 && !moved2) {
						var e1 = it1.Current;
						var e2 = it2.Current;
						if (e1.Key == e2.Key) {
							if (Aftermath.Common.WorldState.CurrentTarget.DifferForPack(e1.Value, e2.Value)) {
								_updIndices.Add(index1);
							}
							++index1;
							moved1 = !it1.MoveNext();
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key > e2.Key) {
							// extra entity in the second table
							_addIds.Add(e2.Key);
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key < e2.Key) {
							// missing entity in the second table
							_delIndices.Add(index1);
							++index1;
							moved1 = !it1.MoveNext();
						}
					}
					// remaining entities in the first table (removed)
					while (!moved1) {
						_delIndices.Add(index1);
						++index1;
						moved1 = !it1.MoveNext();
					}
					// remaining entities in the second table (added)
					while (!moved2) {
						_addIds.Add(it2.Current.Key);
						++index2;
						moved2 = !it2.MoveNext();
					}
				}
				// The early return after a 0 flag keeps an unchanged table down to a single 0 in
				// the stream.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);
				if (_delIndices.Count + _addIds.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}
				p.PackUInt32((uint)_updIndices.Count, _entityBits);
				// Example: ts1 holds four entries and ts2 holds none. The output is 1, 1, delete
				// count 4, add count 0, update count 0, and it stops here without the deletion
				// positions 0 to 3.
				if (ts2.CurrentTarget.Count == 0) {
					return;
				}
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				for (int i = 0; i < _addIds.Count; ++i) {
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}
				for (int i = 0; i < _updIndices.Count; ++i) {
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}
				
				// A fresh enumerator over ts2's values is needed, because it and comp2 must move
				// in lockstep with the merge result rather than with it2.
				using (var comp2 = ts2.CurrentTarget.ComponentValues.GetEnumerator()) {
					int addIndex = 0, delIndex = 0, updIndex = 0;
					int packOffset = 0;
					int index2 = 0;
					comp2.MoveNext();
					foreach (var e1 in ts1.CurrentTarget) {
						for (; addIndex < _addIds.Count; ++addIndex) {
							if (_addIds[addIndex] >= e1.Key) {
								break;
							}
							PackCurrentTarget(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
						}
						// Deleted entries are checked before updated ones. A position can never be
						// in both lists, because the merge puts each ts1 entry into at most one of
						// them.
						if (delIndex < _delIndices.Count && _delIndices[delIndex] == index2) {
							++ delIndex;
							++ index2;
							continue;
						}
						if (updIndex < _updIndices.Count && _updIndices[updIndex] == index2) {
							PackCurrentTarget(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
							++updIndex;
							++index2;
							continue;
						}
						// Skipping this MoveNext would make every later packed value come from the
						// wrong entity.
						comp2.MoveNext();
						++packOffset;
						++index2;
					}
					// Additions whose keys are larger than the last ts1 key are emitted after the
					// ts1 walk.
					for (; addIndex < _addIds.Count; ++addIndex) {
						PackCurrentTarget(ts2, comp2.Current, p, stringIntMap);
						comp2.MoveNext();
						++packOffset;
					}
				}
			}

			/// <summary>
			/// Diffs CurrentWeapon the same way, using CurrentWeapon.DifferForPack and
			/// PackCurrentWeapon.
			/// </summary>
			private void PackDiffCurrentWeapon(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.CurrentWeapon.GetEnumerator())
				using (var it2 = ts2.CurrentWeapon.GetEnumerator()) {
					int index1 = 0, index2 = 0;
					bool moved1 = !it1.MoveNext(), moved2 = !it2.MoveNext();
					// Each step of the loop advances at least one enumerator, so it runs at most
					// the sum of the two table sizes.
					while (!moved1 && !moved2) {
						var e1 = it1.Current;
						var e2 = it2.Current;
						if (e1.Key == e2.Key) {
							if (Aftermath.Common.WorldState.CurrentWeapon.DifferForPack(e1.Value, e2.Value)) {
								_updIndices.Add(index1);
							}
							++index1;
							moved1 = !it1.MoveNext();
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key > e2.Key) {
							// extra entity in the second table
							_addIds.Add(e2.Key);
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key < e2.Key) {
							// missing entity in the second table
							_delIndices.Add(index1);
							++index1;
							moved1 = !it1.MoveNext();
						}
					}
					// remaining entities in the first table (removed)
					while (!moved1) {
						_delIndices.Add(index1);
						++index1;
						moved1 = !it1.MoveNext();
					}
					// remaining entities in the second table (added)
					while (!moved2) {
						_addIds.Add(it2.Current.Key);
						++index2;
						moved2 = !it2.MoveNext();
					}
				}
				// Changes are counted across all three lists; any one of them being non-zero
				// produces the full header.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);
				if (_delIndices.Count + _addIds.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}
				p.PackUInt32((uint)_updIndices.Count, _entityBits);
				// The header goes out before this check, so an emptied table still reports its
				// counts.
				if (ts2.CurrentWeapon.Count == 0) {
					return;
				}
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				// The add positions refer to ts2's entity array, while the delete and update
				// positions count entries of ts1's CurrentWeapon table.
				for (int i = 0; i < _addIds.Count; ++i) {
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}
				for (int i = 0; i < _updIndices.Count; ++i) {
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}
				
				using (var comp2 = ts2.CurrentWeapon.ComponentValues.GetEnumerator()) {
					int addIndex = 0, delIndex = 0, updIndex = 0;
					int packOffset = 0;
					int index2 = 0;
					comp2.MoveNext();
					// The ts1 enumeration drives the walk. The comparison at the add loop works
					// because no added key can equal a ts1 key; equal keys were matched during the
					// merge.
					foreach (var e1 in ts1.CurrentWeapon) {
						for (; addIndex < _addIds.Count; ++addIndex) {
							if (_addIds[addIndex] >= e1.Key) {
								break;
							}
							PackCurrentWeapon(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
						}
						if (delIndex < _delIndices.Count && _delIndices[delIndex] == index2) {
							++ delIndex;
							++ index2;
							continue;
						}
						// The update list is ascending, like the delete list, so one cursor per
						// list that only moves forward is enough.
						if (updIndex < _updIndices.Count && _updIndices[updIndex] == index2) {
							PackCurrentWeapon(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
							++updIndex;
							++index2;
							continue;
						}
						comp2.MoveNext();
						++packOffset;
						++index2;
					}
					for (; addIndex < _addIds.Count; ++addIndex) {
						PackCurrentWeapon(ts2, comp2.Current, p, stringIntMap);
						comp2.MoveNext();
						++packOffset;
					}
				}
			}

			/// <summary>
			/// Diffs DamageMarker with the same two passes: a key merge to build the lists, then a
			/// values walk that writes new values through PackDamageMarker.
			/// </summary>
			private void PackDiffDamageMarker(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.DamageMarker.GetEnumerator())
				using (var it2 = ts2.DamageMarker.GetEnumerator()) {
					int index1 = 0, index2 = 0;
					// When both tables are empty, both flags start true and every loop is skipped.
					// Only the 0 change flag is written.
					bool moved1 = !it1.MoveNext(), moved2 = !it2.MoveNext();
					while (!moved1 && !moved2) {
						var e1 = it1.Current;
						var e2 = it2.Current;
						if (e1.Key == e2.Key) {
							if (Aftermath.Common.WorldState.DamageMarker.DifferForPack(e1.Value, e2.Value)) {
								_updIndices.Add(index1);
							}
							++index1;
							moved1 = !it1.MoveNext();
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key > e2.Key) {
							// extra entity in the second table
							_addIds.Add(e2.Key);
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key < e2.Key) {
							// missing entity in the second table
							_delIndices.Add(index1);
							++index1;
							moved1 = !it1.MoveNext();
						}
					}
					// remaining entities in the first table (removed)
					while (!moved1) {
						_delIndices.Add(index1);
						++index1;
						moved1 = !it1.MoveNext();
					}
					// remaining entities in the second table (added)
					while (!moved2) {
						_addIds.Add(it2.Current.Key);
						++index2;
						moved2 = !it2.MoveNext();
					}
				}
				// The header bits are written only after the merge, because the counts must be
				// known first.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);
				if (_delIndices.Count + _addIds.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}
				p.PackUInt32((uint)_updIndices.Count, _entityBits);
				if (ts2.DamageMarker.Count == 0) {
					return;
				}
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				for (int i = 0; i < _addIds.Count; ++i) {
					// The same binary search is used for additions, so ts2's _entityIds must be
					// sorted for these positions to hold.
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}
				for (int i = 0; i < _updIndices.Count; ++i) {
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}
				
				using (var comp2 = ts2.DamageMarker.ComponentValues.GetEnumerator()) {
					int addIndex = 0, delIndex = 0, updIndex = 0;
					int packOffset = 0;
					int index2 = 0;
					comp2.MoveNext();
					// Each ts1 entry is classified in order as preceded by additions, deleted,
					// updated, or unchanged.
					foreach (var e1 in ts1.DamageMarker) {
						for (; addIndex < _addIds.Count; ++addIndex) {
							if (_addIds[addIndex] >= e1.Key) {
								break;
							}
							PackDamageMarker(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
						}
						if (delIndex < _delIndices.Count && _delIndices[delIndex] == index2) {
							++ delIndex;
							++ index2;
							continue;
						}
						// An updated DamageMarker is written in full with PackDamageMarker, using
						// its ts2 value.
						if (updIndex < _updIndices.Count && _updIndices[updIndex] == index2) {
							PackDamageMarker(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
							++updIndex;
							++index2;
							continue;
						}
						comp2.MoveNext();
						++packOffset;
						++index2;
					}
					for (; addIndex < _addIds.Count; ++addIndex) {
						PackDamageMarker(ts2, comp2.Current, p, stringIntMap);
						comp2.MoveNext();
						++packOffset;
					}
				}
			}

			/// <summary>
			/// Diffs DamageNumber the same way, deciding updates with DamageNumber.DifferForPack
			/// and packing values with PackDamageNumber.
			/// </summary>
			private void PackDiffDamageNumber(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.DamageNumber.GetEnumerator())
				using (var it2 = ts2.DamageNumber.GetEnumerator()) {
					int index1 = 0, index2 = 0;
					bool moved1 = !it1.MoveNext(), moved2 = !it2.MoveNext();
					while (!moved1 && !moved2) {
						var e1 = it1.Current;
						var e2 = it2.Current;
						if (e1.Key == e2.Key) {
							// Only a shared key whose values differ is recorded, as its position
							// in ts1.
							if (Aftermath.Common.WorldState.DamageNumber.DifferForPack(e1.Value, e2.Value)) {
								_updIndices.Add(index1);
							}
							++index1;
							moved1 = !it1.MoveNext();
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key > e2.Key) {
							// extra entity in the second table
							_addIds.Add(e2.Key);
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key < e2.Key) {
							// missing entity in the second table
							_delIndices.Add(index1);
							++index1;
							moved1 = !it1.MoveNext();
						}
					}
					// remaining entities in the first table (removed)
					while (!moved1) {
						_delIndices.Add(index1);
						++index1;
						moved1 = !it1.MoveNext();
					}
					// remaining entities in the second table (added)
					while (!moved2) {
						_addIds.Add(it2.Current.Key);
						++index2;
						moved2 = !it2.MoveNext();
					}
				}
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);
				if (_delIndices.Count + _addIds.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}
				// The update count uses _entityBits, like the delete and add counts.
				p.PackUInt32((uint)_updIndices.Count, _entityBits);
				if (ts2.DamageNumber.Count == 0) {
					return;
				}
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				for (int i = 0; i < _addIds.Count; ++i) {
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}
				for (int i = 0; i < _updIndices.Count; ++i) {
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}
				
				using (var comp2 = ts2.DamageNumber.ComponentValues.GetEnumerator()) {
					int addIndex = 0, delIndex = 0, updIndex = 0;
					int packOffset = 0;
					int index2 = 0;
					comp2.MoveNext();
					// The values follow the same rule as elsewhere: one value per added or updated
					// entity, ordered by key in ts2.
					foreach (var e1 in ts1.DamageNumber) {
						for (; addIndex < _addIds.Count; ++addIndex) {
							if (_addIds[addIndex] >= e1.Key) {
								break;
							}
							PackDamageNumber(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
						}
						if (delIndex < _delIndices.Count && _delIndices[delIndex] == index2) {
							++ delIndex;
							++ index2;
							continue;
						}
						if (updIndex < _updIndices.Count && _updIndices[updIndex] == index2) {
							PackDamageNumber(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
							++updIndex;
							++index2;
							continue;
						}
						comp2.MoveNext();
						++packOffset;
						++index2;
					}
					for (; addIndex < _addIds.Count; ++addIndex) {
						PackDamageNumber(ts2, comp2.Current, p, stringIntMap);
						comp2.MoveNext();
						++packOffset;
					}
				}
			}

			/// <summary>
			/// Diffs the DynamicBoxCollider table. Values are compared with
			/// BoxCollider.DifferForPack but written with PackDynamicBoxCollider.
			/// </summary>
			private void PackDiffDynamicBoxCollider(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap) {
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();
				using (var it1 = ts1.DynamicBoxCollider.GetEnumerator())
				using (var it2 = ts2.DynamicBoxCollider.GetEnumerator()) {
					int index1 = 0, index2 = 0;
					bool moved1 = !it1.MoveNext(), moved2 = !it2.MoveNext();
					while (!moved1 && !moved2) {
						var e1 = it1.Current;
						var e2 = it2.Current;
						if (e1.Key == e2.Key) {
							// The comparison goes through BoxCollider, which is the value type
							// this table holds.
							if (Aftermath.Common.WorldState.BoxCollider.DifferForPack(e1.Value, e2.Value)) {
								_updIndices.Add(index1);
							}
							++index1;
							moved1 = !it1.MoveNext();
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key > e2.Key) {
							// extra entity in the second table
							_addIds.Add(e2.Key);
							++index2;
							moved2 = !it2.MoveNext();
						}
						else if (e1.Key < e2.Key) {
							// missing entity in the second table
							_delIndices.Add(index1);
							++index1;
							moved1 = !it1.MoveNext();
						}
					}
					// remaining entities in the first table (removed)
					while (!moved1) {
						_delIndices.Add(index1);
						++index1;
						moved1 = !it1.MoveNext();
					}
					// remaining entities in the second table (added)
					while (!moved2) {
						_addIds.Add(it2.Current.Key);
						++index2;
						moved2 = !it2.MoveNext();
					}
				}
				// The change flag and counts follow the same layout as the other tables.
				if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0) {
					p.PackByte(0, 1);
					return;
				}
				p.PackByte(1, 1);
				if (_delIndices.Count + _addIds.Count == 0) {
					p.PackByte(0, 1);
				} else {
					p.PackByte(1, 1);
					p.PackUInt32((uint)_delIndices.Count, _entityBits);
					p.PackUInt32((uint)_addIds.Count, _entityBits);
				}
				p.PackUInt32((uint)_updIndices.Count, _entityBits);
				// Returns after the counts when ts2 has no DynamicBoxCollider entries.
				if (ts2.DynamicBoxCollider.Count == 0) {
					return;
				}
				for (int i = 0; i < _delIndices.Count; ++i) {
					p.PackUInt32((uint)_delIndices[i], _entityBits);
				}
				for (int i = 0; i < _addIds.Count; ++i) {
					p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
				}
				for (int i = 0; i < _updIndices.Count; ++i) {
					p.PackUInt32((uint)_updIndices[i], _entityBits);
				}
				
				using (var comp2 = ts2.DynamicBoxCollider.ComponentValues.GetEnumerator()) {
					int addIndex = 0, delIndex = 0, updIndex = 0;
					int packOffset = 0;
					int index2 = 0;
					comp2.MoveNext();
					// The values walk over ts1 is the same as the one in
					// PackDiffCharacterRotation, with comp2 reading DynamicBoxCollider values from
					// ts2.
					foreach (var e1 in ts1.DynamicBoxCollider) {
						for (; addIndex < _addIds.Count; ++addIndex) {
							if (_addIds[addIndex] >= e1.Key) {
								break;
							}
							PackDynamicBoxCollider(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
						}
						// A deleted collider only advances index2; comp2 stays on the next value
						// in ts2.
						if (delIndex < _delIndices.Count && _delIndices[delIndex] == index2) {
							++ delIndex;
							++ index2;
							continue;
						}
						if (updIndex < _updIndices.Count && _updIndices[updIndex] == index2) {
							PackDynamicBoxCollider(ts2, comp2.Current, p, stringIntMap);
							comp2.MoveNext();
							++packOffset;
							++updIndex;
							++index2;
							continue;
						}
						comp2.MoveNext();
						++packOffset;
						++index2;
					}
					// Colliders added after the last ts1 key are packed last, in ascending key
					// order.
					for (; addIndex < _addIds.Count; ++addIndex) {
						PackDynamicBoxCollider(ts2, comp2.Current, p, stringIntMap);
						comp2.MoveNext();
						++packOffset;
					}
				}
			}

		}
	}
}
