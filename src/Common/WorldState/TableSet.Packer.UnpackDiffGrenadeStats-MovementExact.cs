/*
 * Rebuilds one table of a TableSet at a time from a bit-packed diff: ts1 is the baseline, ts2
 * receives the result and p supplies the stream. Every UnpackDiff method follows the same steps.
 * It reads a changed flag, then the delete, add and update counts, then the three index or id
 * lists, and finally walks ts1's rows once. During that walk it merges in added rows, reads fresh
 * data for added and updated rows, and copies every other row. CheckRowIndex validates delete and
 * update positions as they are read. The shared scratch lists _addIds, _delIndices and _updIndices
 * carry those lists from the reading phase into the merge. Row data is read during the merge, so
 * the stream must hold it in the order the rows land in the new table.
 */
using Aftermath.Common.Packer;
using System;
using System.Collections.Generic;

namespace Aftermath.Common.WorldState
{
	public sealed partial class TableSet
	{
		public sealed partial class Packer
		{


			/// <summary>
			/// Validates one row position read from a diff and returns it unchanged, so the caller
			/// can read, check and store it in one expression. A position passes only if it lies in
			/// [0, count) and is strictly greater than the last entry already in indices, which
			/// makes each list strictly ascending with no duplicates. For count 5 and indices [1,
			/// 3], the value 4 is accepted while 3, 2 and 5 all throw.
			/// </summary>
			private static int CheckRowIndex(int index, List<int> indices, int count)
			{
				// Because each list only grows, the merge can keep one cursor per list and compare
				// just its next entry with the current baseline position. An empty list skips the
				// ordering test, so any in-range first position is allowed.
				if (index < 0 || index >= count || (indices.Count > 0 && index <= indices[indices.Count - 1]))
				{
					// This throw happens while the index lists are still being read, before
					// DestructiveResize, so the target table in ts2 has not yet been modified by
					// the current call.
					throw new FormatException("Table diff row index is out of order or out of range.");
				}
				return index;
			}

			////////////////////
			// TableGrenadeStats

			private void UnpackDiffGrenadeStats(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					// A cleared changed flag means this table matches the baseline, so the whole
					// table is copied from ts1 and no further bits are read for it.
					ts2.CopyGrenadeStats(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				// The three scratch lists are instance fields shared by every UnpackDiff method,
				// so each changed path clears them first and one Packer can decode only one table
				// at a time.
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				// A second flag says whether delete and add counts follow; when it is clear both
				// stay 0, only updates are sent, and the table keeps its old row count.
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				// All three counts use the same _entityBits width as the positions and entity
				// indices that follow them.
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.GrenadeStats.Count, numDel, numAdd, numUpd);
				// Example: a baseline of 3 rows with 1 delete and 2 adds gives 3 + 2 - 1 = 4 rows.
				int newCount = ts1.GrenadeStats.Count + numAdd - numDel;
				// An empty result returns before any index is read, so the stream carries no index
				// lists or row data for this case; for example 3 old rows with 3 deletes and no
				// adds stops here.
				if (newCount == 0)
				{
					ts2.GrenadeStats.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					// Delete entries are positions in ts1's enumeration order, not entity ids. A
					// value above int.MaxValue turns negative in the cast and is then rejected by
					// the index < 0 test in CheckRowIndex.
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.GrenadeStats.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					// Added rows arrive as positions in ts2._entityIds and are turned into ids
					// here, so ts2's entity id list must already be filled when this table is
					// unpacked. These ids get no order or range check of their own.
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					// Update positions, like deletes, refer to ts1's rows as they stood before
					// this diff, so they are not shifted by rows added ahead of them.
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.GrenadeStats.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.GrenadeStats.DestructiveResize(newCount);

				// iAdd, iDel and iUpd each point at the next unconsumed entry of their list; ixOld
				// counts ts1 rows visited and ixNew is the next slot of ts2 to fill, ending at
				// newCount when the counts agree.
				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				// Example: ts1 keys 10, 20, 30 with deletes [1], adds [15, 40] and updates [2].
				// Key 10 is copied to slot 0. Before key 20, id 15 is read into slot 1, and key 20
				// is then dropped. Key 30 is read fresh into slot 2, and after the loop id 40
				// fills slot 3. Row data is therefore read in the order 15, 30, 40.
				GrenadeStats row2;
				foreach (KeyValuePair<uint, GrenadeStats> kvp in ts1.GrenadeStats)
				{
					// Every pending add with an id below the current key is written first. This
					// keeps the new table in key order as long as ts1's rows and the add ids both
					// ascend. An added id equal to the current key is not placed before it. The
					// step runs even when the current baseline row is about to be deleted.
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.GrenadeStats.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackGrenadeStats(ts2, row2, p, stringIntMap);
					}
					// Deletion is tested before update, and a deleted row advances ixOld without
					// touching ixNew, so the new table closes the gap.
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					// An updated row keeps its key from ts1, but its fields are read whole from
					// the stream rather than patched over the old values.
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.GrenadeStats.SetAtIndex(ixNew++, kvp.Key);
						UnpackGrenadeStats(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					// Rows named in neither list are copied from the baseline row and consume no
					// bits.
					row2 = ts2.GrenadeStats.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyGrenadeStats(row2, kvp.Value);
					ixOld++;
				}
				// Adds whose ids exceed every old key are appended here; when ts1's table is
				// empty, every add goes through this loop.
				while (iAdd < numAdd)
				{
					row2 = ts2.GrenadeStats.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackGrenadeStats(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableHeal

			private void UnpackDiffHeal(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					// Nothing is read past the flag on this path, so the next bits in p belong to
					// the following table.
					ts2.CopyHeal(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				// The update count is read whether or not the delete/add flag was set, so a diff
				// with only adds or deletes still carries a zero update count.
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.Heal.Count, numDel, numAdd, numUpd);
				int newCount = ts1.Heal.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.Heal.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.Heal.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					// The unpacked value is only a position in ts2._entityIds; the id found there
					// is what SetAtIndex later receives as the new row's key.
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.Heal.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.Heal.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				Heal row2;
				// Enumerating ts1.Heal visits each baseline row exactly once, and ixOld mirrors
				// that enumeration so it can be compared with the delete and update positions.
				foreach (KeyValuePair<uint, Heal> kvp in ts1.Heal)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.Heal.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackHeal(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.Heal.SetAtIndex(ixNew++, kvp.Key);
						UnpackHeal(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.Heal.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyHeal(row2, kvp.Value);
					ixOld++;
				}
				// stringIntMap is only passed through to the row unpacker, for added and updated
				// rows alike.
				while (iAdd < numAdd)
				{
					row2 = ts2.Heal.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackHeal(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableHealer

			private void UnpackDiffHealer(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyHealer(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.Healer.Count, numDel, numAdd, numUpd);
				int newCount = ts1.Healer.Count + numAdd - numDel;
				if (newCount == 0)
				{
					// With an empty result no merge is needed, so the baseline rows are never
					// visited.
					ts2.Healer.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.Healer.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					// Duplicated or descending update positions throw here, before any slot of
					// ts2.Healer is touched.
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.Healer.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.Healer.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				Healer row2;
				// Since row data is read as the merge goes, a stream whose row order disagrees
				// with the index lists shifts the bits for every table read after this one.
				foreach (KeyValuePair<uint, Healer> kvp in ts1.Healer)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.Healer.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackHealer(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.Healer.SetAtIndex(ixNew++, kvp.Key);
						UnpackHealer(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.Healer.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyHealer(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.Healer.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackHealer(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableHealingPool

			private void UnpackDiffHealingPool(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyHealingPool(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.HealingPool.Count, numDel, numAdd, numUpd);
				int newCount = ts1.HealingPool.Count + numAdd - numDel;
				// Example: 2 rows with 1 delete and 1 add leave 2 rows and continue; 2 rows with 2
				// deletes and no adds stop here.
				if (newCount == 0)
				{
					ts2.HealingPool.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.HealingPool.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.HealingPool.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.HealingPool.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				HealingPool row2;
				foreach (KeyValuePair<uint, HealingPool> kvp in ts1.HealingPool)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.HealingPool.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackHealingPool(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					// Updates and deletes are matched by position, not by key, so both lists must
					// follow ts1's order exactly as enumerated here.
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.HealingPool.SetAtIndex(ixNew++, kvp.Key);
						UnpackHealingPool(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.HealingPool.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyHealingPool(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.HealingPool.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackHealingPool(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableHealth

			private void UnpackDiffHealth(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyHealth(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.Health.Count, numDel, numAdd, numUpd);
				int newCount = ts1.Health.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.Health.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					// Each accepted position is appended right away, because CheckRowIndex
					// compares the next one against the list's last entry.
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.Health.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.Health.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.Health.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				Health row2;
				foreach (KeyValuePair<uint, Health> kvp in ts1.Health)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.Health.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackHealth(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.Health.SetAtIndex(ixNew++, kvp.Key);
						UnpackHealth(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.Health.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyHealth(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.Health.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackHealth(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableHostilityGroup

			private void UnpackDiffHostilityGroup(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyHostilityGroup(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.HostilityGroup.Count, numDel, numAdd, numUpd);
				int newCount = ts1.HostilityGroup.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.HostilityGroup.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.HostilityGroup.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.HostilityGroup.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.HostilityGroup.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				HostilityGroup row2;
				foreach (KeyValuePair<uint, HostilityGroup> kvp in ts1.HostilityGroup)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.HostilityGroup.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackHostilityGroup(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.HostilityGroup.SetAtIndex(ixNew++, kvp.Key);
						UnpackHostilityGroup(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.HostilityGroup.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyHostilityGroup(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.HostilityGroup.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackHostilityGroup(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableInvincibility

			private void UnpackDiffInvincibility(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyInvincibility(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.Invincibility.Count, numDel, numAdd, numUpd);
				int newCount = ts1.Invincibility.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.Invincibility.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					// The bound is ts1's row count, so delete positions address baseline rows
					// only; a row added by this same diff can never be deleted by it.
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.Invincibility.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.Invincibility.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.Invincibility.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				Invincibility row2;
				foreach (KeyValuePair<uint, Invincibility> kvp in ts1.Invincibility)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.Invincibility.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackInvincibility(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.Invincibility.SetAtIndex(ixNew++, kvp.Key);
						UnpackInvincibility(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					// A copied row's new slot ixNew equals ixOld minus the deletes seen so far
					// plus the adds placed so far; for example, after one add and one delete it
					// lands in the same slot it had before.
					row2 = ts2.Invincibility.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyInvincibility(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.Invincibility.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackInvincibility(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableInvisible

			private void UnpackDiffInvisible(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyInvisible(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.Invisible.Count, numDel, numAdd, numUpd);
				int newCount = ts1.Invisible.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.Invisible.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.Invisible.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.Invisible.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.Invisible.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				Invisible row2;
				foreach (KeyValuePair<uint, Invisible> kvp in ts1.Invisible)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						// In this table, added and updated rows are placed by key alone and no
						// fields are read from the stream for them, so its diff carries only
						// counts and indices.
						row2 = ts2.Invisible.SetAtIndex(ixNew++, _addIds[iAdd++]);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.Invisible.SetAtIndex(ixNew++, kvp.Key);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.Invisible.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyInvisible(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.Invisible.SetAtIndex(ixNew++, _addIds[iAdd++]);
				}
			}


			////////////////////
			// TableKill

			private void UnpackDiffKill(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyKill(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.Kill.Count, numDel, numAdd, numUpd);
				int newCount = ts1.Kill.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.Kill.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.Kill.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.Kill.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.Kill.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				Kill row2;
				foreach (KeyValuePair<uint, Kill> kvp in ts1.Kill)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.Kill.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackKill(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.Kill.SetAtIndex(ixNew++, kvp.Key);
						UnpackKill(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.Kill.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyKill(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.Kill.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackKill(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableLastDamageDirection

			private void UnpackDiffLastDamageDirection(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyLastDamageDirection(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				// When this flag is clear, the delete and add loops run zero times and only
				// updated rows differ from the baseline.
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.LastDamageDirection.Count, numDel, numAdd, numUpd);
				int newCount = ts1.LastDamageDirection.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.LastDamageDirection.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.LastDamageDirection.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.LastDamageDirection.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.LastDamageDirection.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				LastDamageDirection row2;
				foreach (KeyValuePair<uint, LastDamageDirection> kvp in ts1.LastDamageDirection)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.LastDamageDirection.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackLastDamageDirection(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.LastDamageDirection.SetAtIndex(ixNew++, kvp.Key);
						UnpackLastDamageDirection(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.LastDamageDirection.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyLastDamageDirection(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.LastDamageDirection.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackLastDamageDirection(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableMatchResult

			private void UnpackDiffMatchResult(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyMatchResult(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.MatchResult.Count, numDel, numAdd, numUpd);
				int newCount = ts1.MatchResult.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.MatchResult.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.MatchResult.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.MatchResult.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.MatchResult.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				MatchResult row2;
				foreach (KeyValuePair<uint, MatchResult> kvp in ts1.MatchResult)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						// As in the Invisible table, rows here are placed by key only and no row
						// fields are read.
						row2 = ts2.MatchResult.SetAtIndex(ixNew++, _addIds[iAdd++]);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.MatchResult.SetAtIndex(ixNew++, kvp.Key);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.MatchResult.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyMatchResult(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.MatchResult.SetAtIndex(ixNew++, _addIds[iAdd++]);
				}
			}


			////////////////////
			// TableMovement

			private void UnpackDiffMovement(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyMovement(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.Movement.Count, numDel, numAdd, numUpd);
				int newCount = ts1.Movement.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.Movement.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.Movement.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					// An entity position past the end of ts2._entityIds throws from the indexer,
					// which also stops decoding before ts2.Movement is resized.
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.Movement.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.Movement.DestructiveResize(newCount);

				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				Movement row2;
				foreach (KeyValuePair<uint, Movement> kvp in ts1.Movement)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						// Each add consumes its row data from p right after its slot is assigned,
						// and the row object returned by SetAtIndex is the one the unpacker fills.
						row2 = ts2.Movement.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackMovement(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.Movement.SetAtIndex(ixNew++, kvp.Key);
						// The row unpacker is handed ts2 and the new row, never the baseline row.
						UnpackMovement(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.Movement.SetAtIndex(ixNew++, kvp.Key);
					// CopyMovement takes the destination row first and the baseline row second.
					ts2.CopyMovement(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.Movement.SetAtIndex(ixNew++, _addIds[iAdd++]);
					UnpackMovement(ts2, row2, p, stringIntMap);
				}
			}


			////////////////////
			// TableMovementExact

			private void UnpackDiffMovementExact(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// same
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyMovementExact(ts1);
					return;
				}

				// changed
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int numDel = 0, numAdd = 0;
				if (p.UnpackByte(1) != 0)
				{
					numDel = (int)p.UnpackUInt32(_entityBits);
					numAdd = (int)p.UnpackUInt32(_entityBits);
				}
				int numUpd = (int)p.UnpackUInt32(_entityBits);

				// verify
				CheckDiffCounts(ts1.MovementExact.Count, numDel, numAdd, numUpd);
				// Example: 0 old rows with 2 adds gives 2, and the foreach does nothing, so the
				// whole result is built by the trailing add loop.
				int newCount = ts1.MovementExact.Count + numAdd - numDel;
				if (newCount == 0)
				{
					ts2.MovementExact.Clear();
					return;
				}

				// unpack data set indices
				for (int ix = 0; ix < numDel; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _delIndices, ts1.MovementExact.Count);
					_delIndices.Add(id);
				}
				for (int ix = 0; ix < numAdd; ix++)
				{
					uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(id);
				}
				for (int ix = 0; ix < numUpd; ix++)
				{
					var id = CheckRowIndex((int)p.UnpackUInt32(_entityBits), _updIndices, ts1.MovementExact.Count);
					_updIndices.Add(id);
				}


				// resize/clear
				ts2.MovementExact.DestructiveResize(newCount);

				// All five cursors start at zero on every call, so nothing carries over from the
				// table decoded before this one.
				int iAdd = 0, iDel = 0, iUpd = 0;
				int ixOld = 0, ixNew = 0;

				MovementExact row2;
				foreach (KeyValuePair<uint, MovementExact> kvp in ts1.MovementExact)
				{
					while (iAdd < numAdd && _addIds[iAdd] < kvp.Key)
					{
						row2 = ts2.MovementExact.SetAtIndex(ixNew++, _addIds[iAdd++]);
						UnpackMovementExact(ts2, row2, p, stringIntMap);
					}
					if (iDel < numDel && _delIndices[iDel] == ixOld)
					{
						iDel++;
						ixOld++;
						continue;
					}
					if (iUpd < numUpd && _updIndices[iUpd] == ixOld)
					{
						row2 = ts2.MovementExact.SetAtIndex(ixNew++, kvp.Key);
						UnpackMovementExact(ts2, row2, p, stringIntMap);
						iUpd++;
						ixOld++;
						continue;
					}
					row2 = ts2.MovementExact.SetAtIndex(ixNew++, kvp.Key);
					ts2.CopyMovementExact(row2, kvp.Value);
					ixOld++;
				}
				while (iAdd < numAdd)
				{
					row2 = ts2.MovementExact.SetAtIndex(ixNew++, _addIds[iAdd++]);
					// Remaining adds are read last, so their row data forms the final bits of this
					// table's diff.
					UnpackMovementExact(ts2, row2, p, stringIntMap);
				}
			}
		}
	}
}
