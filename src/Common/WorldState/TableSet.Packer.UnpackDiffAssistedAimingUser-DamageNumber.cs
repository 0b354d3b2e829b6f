/*
 * Rebuilds each per-table state in ts2 from the matching table in ts1 plus a diff read bit by bit
 * from a BitUnpacker. Every UnpackDiff method follows the same stream layout: a changed flag, an
 * optional membership flag with delete and add counts, an update count, then delete positions,
 * added entity indices and update positions. After those lists it merges the old rows with the
 * added ids in key order, reading row payloads inline. The scratch lists _addIds, _delIndices and
 * _updIndices are shared by every table, so one table's diff must be fully applied before the next
 * is read. ts2._entityIds must already hold the new entity list.
 */
using Aftermath.Common.Packer;
using System.Collections.Generic;
using System.IO;

namespace Aftermath.Common.WorldState
{
	public sealed partial class TableSet
	{
		public sealed partial class Packer
		{


			/// <summary>
			/// Reads delCount delete positions into _delIndices, which the caller must have cleared
			/// first. Each position indexes ts1's table in iteration order, not by key, and must
			/// lie in [0, count).
			/// </summary>
			private void UnpackDelIndices(BitUnpacker p, int delCount, int count)
			{
				// Starting below zero lets position 0 be accepted as the first entry.
				int prev = -1;
				for (int i = 0; i < delCount; i++)
				{
					int delIndex = (int)p.UnpackUInt32(_entityBits);
					// Positions must be strictly increasing. With count 4, the sequence 0, 2, 3 is
					// accepted, while 2, 2 or 1, 0 or 4 throws. The merge depends on this order
					// because it only ever compares the next pending position against the current
					// row.
					if (delIndex <= prev || delIndex >= count)
						throw new InvalidDataException("Invalid table diff delete index");
					_delIndices.Add(delIndex);
					prev = delIndex;
				}
			}

			/// <summary>
			/// Applies the AssistedAimingUser diff. Unlike the other tables here, added and updated
			/// rows get only their key set and no payload is read from p. So for this table the
			/// diff carries membership alone, and only unchanged rows copy their values from ts1.
			/// </summary>
			private void UnpackDiffAssistedAimingUser(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				// A zero flag means the table did not change. The whole table is copied from ts1
				// and nothing more of this table is read.
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyAssistedAimingUser(ts1);
					return;
				}

				// These lists are reused by every UnpackDiff method, so leftovers from the
				// previous table must be dropped before filling them.
				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				// The membership flag decides whether delete and add counts follow. When it is
				// zero, both stay 0 and only updates can occur, so the row count cannot change.
				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				// The update count is always present once the changed flag is set, even if it is
				// zero.
				int updCount = (int)p.UnpackUInt32(_entityBits);
				// The counts are validated against the old row count before any index is read or
				// any list is sized from them.
				CheckDiffCounts(ts1.AssistedAimingUser.Count, delCount, addCount, updCount);
				// For example, 3 old rows, 1 delete and 2 adds give 3 + 2 - 1 = 4 rows in ts2.
				int finalCount = ts1.AssistedAimingUser.Count + addCount - delCount;

				// An empty result returns before the delete, add and update lists are read. The
				// stream therefore ends this table's section right after the counts.
				if (finalCount == 0)
				{
					ts2.AssistedAimingUser.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.AssistedAimingUser.Count);

				for (int i = 0; i < addCount; i++)
				{
					// Each add is sent as an index into ts2._entityIds rather than as a raw id.
					// The resulting ids must ascend, because the merge below emits an add as soon
					// as its id is smaller than the current old key.
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					// Update positions, like delete positions, count rows of ts1 in iteration
					// order. The merge only checks the next pending one, so they are expected in
					// ascending order.
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				// Sizes ts2's table to exactly finalCount. The merge writes slots 0 to
				// finalCount-1 once each: kept rows, updated rows and adds together total old
				// count - delCount + addCount.
				ts2.AssistedAimingUser.DestructiveResize(finalCount);

				// addCounter, delCounter and updCounter track progress through the three lists.
				// entCounter is the position of the current ts1 row, and compCounter is the next
				// slot to write in ts2.
				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.AssistedAimingUser)
				{
					// Adds whose ids fall before the current old key are emitted first, keeping
					// ts2 in ascending key order.
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						// In this table an added row receives its key only, with no fields read.
						ts2.AssistedAimingUser.SetAtIndex(compCounter++, _addIds[addCounter++]);
					}

					// A deleted row writes nothing. Only entCounter advances, so the following
					// rows shift down one slot in ts2.
					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					// An updated row keeps its key. Here it is written again without copying the
					// old value or reading new data.
					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						ts2.AssistedAimingUser.SetAtIndex(compCounter++, element.Key);
						++updCounter;
						++entCounter;
						continue;
					}

					// A row that is neither deleted nor updated keeps its key and has its value
					// copied from ts1.
					var assistedAimingUser1 = ts2.AssistedAimingUser.SetAtIndex(compCounter++, element.Key);
					ts2.CopyAssistedAimingUser(assistedAimingUser1, element.Value);
					++entCounter;
				}

				// Adds with ids above every old key, or every add when ts1's table is empty, are
				// appended here in order.
				while (addCounter < addCount)
				{
					ts2.AssistedAimingUser.SetAtIndex(compCounter++, _addIds[addCounter++]);
				}
			}
			/// <summary>
			/// Applies the Avatar diff. Added and updated rows read their fields from p through
			/// UnpackAvatar at the moment they are placed. Their payloads are therefore consumed in
			/// final key order, with adds and updates interleaved, and not grouped by kind.
			/// </summary>
			private void UnpackDiffAvatar(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyAvatar(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.Avatar.Count, delCount, addCount, updCount);
				int finalCount = ts1.Avatar.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.Avatar.Clear();
					return;
				}

				// Delete positions must come before add indices and update positions, matching the
				// order in which they were written.
				UnpackDelIndices(p, delCount, ts1.Avatar.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				// From here on, every row written into ts2's Avatar table is either copied from
				// ts1 or unpacked from p.
				ts2.Avatar.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.Avatar)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						// The payload for this add is read immediately after its slot is set.
						// Moving it later would misalign every following read from p.
						var avatar = ts2.Avatar.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackAvatar(ts2, avatar, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var avatar = ts2.Avatar.SetAtIndex(compCounter++, element.Key);
						// The new Avatar fields replace the old ones entirely. The ts1 value is
						// not consulted for an updated row.
						UnpackAvatar(ts2, avatar, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var avatar1 = ts2.Avatar.SetAtIndex(compCounter++, element.Key);
					ts2.CopyAvatar(avatar1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					// Trailing adds still read their payloads, so these are the last bits of the
					// Avatar section.
					var avatar = ts2.Avatar.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackAvatar(ts2, avatar, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the BarrierShield diff with the same layout as Avatar. Each added or updated
			/// row reads its fields through UnpackBarrierShield, in merged key order.
			/// </summary>
			private void UnpackDiffBarrierShield(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyBarrierShield(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				// Counts are checked against ts1's BarrierShield row count, which is also the
				// range passed for delete positions below.
				CheckDiffCounts(ts1.BarrierShield.Count, delCount, addCount, updCount);
				int finalCount = ts1.BarrierShield.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.BarrierShield.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.BarrierShield.Count);

				for (int i = 0; i < addCount; i++)
				{
					// The decoded index selects an id from ts2's entity list, so that list must
					// match the one the writer used.
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.BarrierShield.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.BarrierShield)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var barrierShield = ts2.BarrierShield.SetAtIndex(compCounter++, _addIds[addCounter++]);
						// For example, with old keys 4 and 9 and an add of 6, this loop runs when
						// the row with key 9 is reached. It writes 6 into slot 1 and reads its
						// payload before key 9 is handled.
						UnpackBarrierShield(ts2, barrierShield, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var barrierShield = ts2.BarrierShield.SetAtIndex(compCounter++, element.Key);
						UnpackBarrierShield(ts2, barrierShield, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var barrierShield1 = ts2.BarrierShield.SetAtIndex(compCounter++, element.Key);
					// Unchanged shields keep their data by copying, with no bits consumed.
					ts2.CopyBarrierShield(barrierShield1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var barrierShield = ts2.BarrierShield.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackBarrierShield(ts2, barrierShield, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the Beacon diff. Fields for new and changed beacons are read through
			/// UnpackBeacon as each row is placed.
			/// </summary>
			private void UnpackDiffBeacon(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyBeacon(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.Beacon.Count, delCount, addCount, updCount);
				// With a single old beacon and one delete and no adds, this is 0 and the table is
				// cleared below.
				int finalCount = ts1.Beacon.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.Beacon.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.Beacon.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.Beacon.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				// ts1 is walked in its own iteration order, which is also the order that delete
				// and update positions refer to.
				foreach (var element in ts1.Beacon)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var beacon = ts2.Beacon.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackBeacon(ts2, beacon, p, stringIntMap);
					}

					// For example, with old keys 3, 7 and 9 and delete position 1, key 7 is
					// dropped and key 9 moves into slot 1 of ts2.
					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var beacon = ts2.Beacon.SetAtIndex(compCounter++, element.Key);
						// The updated beacon's payload is read in place, so its bits sit between
						// those of any adds around it.
						UnpackBeacon(ts2, beacon, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var beacon1 = ts2.Beacon.SetAtIndex(compCounter++, element.Key);
					ts2.CopyBeacon(beacon1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var beacon = ts2.Beacon.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackBeacon(ts2, beacon, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the BeaconInvader diff. Added and updated rows read their fields through
			/// UnpackBeaconInvader in merged key order.
			/// </summary>
			private void UnpackDiffBeaconInvader(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyBeaconInvader(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				// No index list for BeaconInvader is read before this validation.
				CheckDiffCounts(ts1.BeaconInvader.Count, delCount, addCount, updCount);
				int finalCount = ts1.BeaconInvader.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.BeaconInvader.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.BeaconInvader.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.BeaconInvader.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				// Tracing old keys 3, 7, 9 with add 5, delete position 1 and update position 2
				// gives: 3 is copied, 5 is added, 7 is dropped and 9 is re-read. That yields 3, 5,
				// 9 in three slots.
				foreach (var element in ts1.BeaconInvader)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var beaconInvader = ts2.BeaconInvader.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackBeaconInvader(ts2, beaconInvader, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var beaconInvader = ts2.BeaconInvader.SetAtIndex(compCounter++, element.Key);
						UnpackBeaconInvader(ts2, beaconInvader, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var beaconInvader1 = ts2.BeaconInvader.SetAtIndex(compCounter++, element.Key);
					ts2.CopyBeaconInvader(beaconInvader1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var beaconInvader = ts2.BeaconInvader.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackBeaconInvader(ts2, beaconInvader, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the ChangeWeapon diff. Fields for added and updated rows come from
			/// UnpackChangeWeapon, read as each slot is filled.
			/// </summary>
			private void UnpackDiffChangeWeapon(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyChangeWeapon(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.ChangeWeapon.Count, delCount, addCount, updCount);
				// The result count leaves out update positions, since updates replace rows without
				// changing how many there are.
				int finalCount = ts1.ChangeWeapon.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.ChangeWeapon.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.ChangeWeapon.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.ChangeWeapon.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.ChangeWeapon)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var changeWeapon = ts2.ChangeWeapon.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackChangeWeapon(ts2, changeWeapon, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var changeWeapon = ts2.ChangeWeapon.SetAtIndex(compCounter++, element.Key);
						UnpackChangeWeapon(ts2, changeWeapon, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var changeWeapon1 = ts2.ChangeWeapon.SetAtIndex(compCounter++, element.Key);
					ts2.CopyChangeWeapon(changeWeapon1, element.Value);
					++entCounter;
				}

				// Leaving this loop with addCounter equal to addCount means every add was placed
				// and compCounter has reached finalCount.
				while (addCounter < addCount)
				{
					var changeWeapon = ts2.ChangeWeapon.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackChangeWeapon(ts2, changeWeapon, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the CharacterRotation diff. Added and updated rows read their fields through
			/// UnpackCharacterRotation as they are merged.
			/// </summary>
			private void UnpackDiffCharacterRotation(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyCharacterRotation(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				// When this flag is zero, the delete and add lists are empty and the loops filling
				// them run zero times.
				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.CharacterRotation.Count, delCount, addCount, updCount);
				int finalCount = ts1.CharacterRotation.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.CharacterRotation.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.CharacterRotation.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.CharacterRotation.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.CharacterRotation)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var characterRotation = ts2.CharacterRotation.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackCharacterRotation(ts2, characterRotation, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					// Because the delete test runs first, this branch only sees rows that survived
					// deletion.
					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var characterRotation = ts2.CharacterRotation.SetAtIndex(compCounter++, element.Key);
						UnpackCharacterRotation(ts2, characterRotation, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var characterRotation1 = ts2.CharacterRotation.SetAtIndex(compCounter++, element.Key);
					ts2.CopyCharacterRotation(characterRotation1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var characterRotation = ts2.CharacterRotation.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackCharacterRotation(ts2, characterRotation, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the CharacterStats diff. Added and updated rows take their fields from
			/// UnpackCharacterStats in merged order.
			/// </summary>
			private void UnpackDiffCharacterStats(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyCharacterStats(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.CharacterStats.Count, delCount, addCount, updCount);
				int finalCount = ts1.CharacterStats.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.CharacterStats.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.CharacterStats.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				// After this resize, slots are filled strictly by increasing compCounter, never
				// out of order.
				ts2.CharacterStats.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.CharacterStats)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var characterStats = ts2.CharacterStats.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackCharacterStats(ts2, characterStats, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var characterStats = ts2.CharacterStats.SetAtIndex(compCounter++, element.Key);
						UnpackCharacterStats(ts2, characterStats, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					// The kept row is copied from ts1's value, so ts1 must stay intact while this
					// diff is applied.
					var characterStats1 = ts2.CharacterStats.SetAtIndex(compCounter++, element.Key);
					ts2.CopyCharacterStats(characterStats1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var characterStats = ts2.CharacterStats.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackCharacterStats(ts2, characterStats, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the CurrentTarget diff. Added and updated rows read their fields through
			/// UnpackCurrentTarget as they are placed.
			/// </summary>
			private void UnpackDiffCurrentTarget(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyCurrentTarget(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.CurrentTarget.Count, delCount, addCount, updCount);
				int finalCount = ts1.CurrentTarget.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.CurrentTarget.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.CurrentTarget.Count);

				for (int i = 0; i < addCount; i++)
				{
					// Adds are resolved to ids up front so the merge can compare them with old
					// keys before any row payload is read.
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.CurrentTarget.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.CurrentTarget)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var currentTarget = ts2.CurrentTarget.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackCurrentTarget(ts2, currentTarget, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var currentTarget = ts2.CurrentTarget.SetAtIndex(compCounter++, element.Key);
						UnpackCurrentTarget(ts2, currentTarget, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var currentTarget1 = ts2.CurrentTarget.SetAtIndex(compCounter++, element.Key);
					ts2.CopyCurrentTarget(currentTarget1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var currentTarget = ts2.CurrentTarget.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackCurrentTarget(ts2, currentTarget, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the CurrentWeapon diff. Added and updated rows read their fields through
			/// UnpackCurrentWeapon in merged key order.
			/// </summary>
			private void UnpackDiffCurrentWeapon(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyCurrentWeapon(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.CurrentWeapon.Count, delCount, addCount, updCount);
				int finalCount = ts1.CurrentWeapon.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.CurrentWeapon.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.CurrentWeapon.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.CurrentWeapon.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				// With an empty ts1 table this loop does nothing, and every add is placed by the
				// trailing loop.
				foreach (var element in ts1.CurrentWeapon)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var currentWeapon = ts2.CurrentWeapon.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackCurrentWeapon(ts2, currentWeapon, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var currentWeapon = ts2.CurrentWeapon.SetAtIndex(compCounter++, element.Key);
						UnpackCurrentWeapon(ts2, currentWeapon, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var currentWeapon1 = ts2.CurrentWeapon.SetAtIndex(compCounter++, element.Key);
					ts2.CopyCurrentWeapon(currentWeapon1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var currentWeapon = ts2.CurrentWeapon.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackCurrentWeapon(ts2, currentWeapon, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the DamageMarker diff. Added and updated rows read their fields through
			/// UnpackDamageMarker as each slot is set.
			/// </summary>
			private void UnpackDiffDamageMarker(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyDamageMarker(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				// Validation uses ts1's DamageMarker count. ts2's table is only touched after all
				// index lists are read.
				CheckDiffCounts(ts1.DamageMarker.Count, delCount, addCount, updCount);
				int finalCount = ts1.DamageMarker.Count + addCount - delCount;

				if (finalCount == 0)
				{
					ts2.DamageMarker.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.DamageMarker.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.DamageMarker.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.DamageMarker)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var damageMarker = ts2.DamageMarker.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackDamageMarker(ts2, damageMarker, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var damageMarker = ts2.DamageMarker.SetAtIndex(compCounter++, element.Key);
						UnpackDamageMarker(ts2, damageMarker, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var damageMarker1 = ts2.DamageMarker.SetAtIndex(compCounter++, element.Key);
					ts2.CopyDamageMarker(damageMarker1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					var damageMarker = ts2.DamageMarker.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackDamageMarker(ts2, damageMarker, p, stringIntMap);
				}
			}
			/// <summary>
			/// Applies the DamageNumber diff, the last table handled here. Added and updated rows
			/// read their fields through UnpackDamageNumber in merged key order.
			/// </summary>
			private void UnpackDiffDamageNumber(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
			{
				if (p.UnpackByte(1) == 0)
				{
					ts2.CopyDamageNumber(ts1);
					return;
				}

				_addIds.Clear();
				_delIndices.Clear();
				_updIndices.Clear();

				int delCount = 0;
				int addCount = 0;

				if (p.UnpackByte(1) != 0)
				{
					delCount = (int)p.UnpackUInt32(_entityBits);
					addCount = (int)p.UnpackUInt32(_entityBits);
				}

				int updCount = (int)p.UnpackUInt32(_entityBits);
				CheckDiffCounts(ts1.DamageNumber.Count, delCount, addCount, updCount);
				int finalCount = ts1.DamageNumber.Count + addCount - delCount;

				if (finalCount == 0)
				{
					// Clearing covers the case where every old row is deleted and nothing is
					// added, for example 2 old rows and 2 deletes.
					ts2.DamageNumber.Clear();
					return;
				}

				UnpackDelIndices(p, delCount, ts1.DamageNumber.Count);

				for (int i = 0; i < addCount; i++)
				{
					uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
					_addIds.Add(addId);
				}

				for (int i = 0; i < updCount; i++)
				{
					int updIndex = (int)p.UnpackUInt32(_entityBits);
					_updIndices.Add(updIndex);
				}

				ts2.DamageNumber.DestructiveResize(finalCount);

				int addCounter = 0;
				int delCounter = 0;
				int updCounter = 0;
				int entCounter = 0;
				int compCounter = 0;

				foreach (var element in ts1.DamageNumber)
				{
					while (addCounter < addCount && _addIds[addCounter] < element.Key)
					{
						var damageNumber = ts2.DamageNumber.SetAtIndex(compCounter++, _addIds[addCounter++]);
						UnpackDamageNumber(ts2, damageNumber, p, stringIntMap);
					}

					if (delCounter < delCount && _delIndices[delCounter] == entCounter)
					{
						++delCounter;
						++entCounter;
						continue;
					}

					if (updCounter < updCount && _updIndices[updCounter] == entCounter)
					{
						var damageNumber = ts2.DamageNumber.SetAtIndex(compCounter++, element.Key);
						UnpackDamageNumber(ts2, damageNumber, p, stringIntMap);
						++updCounter;
						++entCounter;
						continue;
					}

					var damageNumber1 = ts2.DamageNumber.SetAtIndex(compCounter++, element.Key);
					ts2.CopyDamageNumber(damageNumber1, element.Value);
					++entCounter;
				}

				while (addCounter < addCount)
				{
					// Remaining adds consume the last payloads of the DamageNumber section from p.
					var damageNumber = ts2.DamageNumber.SetAtIndex(compCounter++, _addIds[addCounter++]);
					UnpackDamageNumber(ts2, damageNumber, p, stringIntMap);
				}
			}
		}
	}
}
