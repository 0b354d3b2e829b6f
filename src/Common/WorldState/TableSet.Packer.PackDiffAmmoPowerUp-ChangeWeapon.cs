/*
 * Writes the difference between two TableSet snapshots to a BitPacker, one component table at a
 * time. Each method walks the old (ts1) and new (ts2) table together in key order and sorts every
 * key into deleted, added or changed. The results go into the Packer's shared _delIndices, _addIds
 * and _updIndices lists, which each call clears first. The method then writes presence flags, the
 * counts and the three index lists, each number at width _entityBits. Most methods then make a
 * second pass that writes each added or changed ts2 value in ts2 order; the AssistedAimingUser and
 * Avatar methods stop after the index lists.
 */
using Google.Protobuf;
using System;
using System.Collections.Generic;

using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Diffs ts1's AmmoPowerUp table against ts2's and writes the result to p. Deletions
            /// and updates are recorded as positions in ts1's enumeration order. Additions are
            /// recorded as entity keys, which are later turned into positions in ts2's entity id
            /// list. The merge needs both tables to enumerate in ascending key order; otherwise
            /// matching keys would be misfiled as a delete plus an add.
            /// </summary>
            private void PackDiffAmmoPowerUp(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // These lists are Packer fields reused by every PackDiff method, so entries left
                // by the previous table must be cleared before this merge fills them.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                using (var e1 = ts1.AmmoPowerUp.GetEnumerator())
                using (var e2 = ts2.AmmoPowerUp.GetEnumerator())
                {
                    // i1 is the position of e1's current entry in ts1's enumeration, and it is the
                    // value stored in _delIndices and _updIndices.
                    int i1 = 0, i2 = 0;
                    // stop1 and stop2 mean "enumerator exhausted". An empty table starts out exhausted,
                    // so all of its counterpart's entries fall through to the tail loops below.
                    bool stop1 = !e1.MoveNext(), stop2 = !e2.MoveNext();
                    // Sorted merge: the smaller key is consumed on its own, while equal keys
                    // consume one entry from each side.
                    while (!stop1 && !stop2)
                    {
                        var kv1 = e1.Current; var kv2 = e2.Current;
                        // A key in both tables counts as an update only when DifferForPack reports
                        // a change, and it is recorded by its ts1 position.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.AmmoPowerUp.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // ts2's key is smaller, so ts1 has already moved past it and the
                            // entity is new in ts2. The key itself is stored because ts1 has no
                            // position for it.
                            _addIds.Add(kv2.Key);
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else
                        {
                            // ts1's key is smaller and absent from ts2, so the entry was removed;
                            // it is recorded by its ts1 position.
                            _delIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                        }
                    }
                    // Once ts2 is exhausted, every remaining ts1 entry was deleted.
                    while (!stop1) { _delIndices.Add(i1); ++i1; stop1 = !e1.MoveNext(); }
                    // Once ts1 is exhausted, every remaining ts2 key was added.
                    while (!stop2) { _addIds.Add(e2.Current.Key); ++i2; stop2 = !e2.MoveNext(); }
                }

                // With no change of any kind, a single 0 flag of width 1 is the whole output for
                // this table.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                // The layout from here is: change flag, add/delete flag, optional delete and add
                // counts, update count, then delete positions, add positions, update positions,
                // then values.
                p.PackByte(1, 1);
                // When only updates happened, the delete and add counts are left out and a 0 flag
                // stands in for both.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                // The update count is written whenever the change flag is 1, even when it is 0
                // because only adds or deletes occurred.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty ts2 table means the merge put every ts1 entry into _delIndices and
                // produced no adds or updates. The delete count then covers the whole table, so
                // the lists and values are skipped. This guard also gives the value pass below a
                // first element to start on.
                if (ts2.AmmoPowerUp.Count == 0) return;

                // Delete positions come out ascending because the merge visited ts1 in order.
                for (int i = 0; i < _delIndices.Count; ++i)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                // Each added entity is written as its index within the first _entityCount entries
                // of ts2._entityIds, found by binary search, so that range must be sorted by id.
                for (int i = 0; i < _addIds.Count; ++i)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                // Update positions are ts1 positions and are also ascending.
                for (int i = 0; i < _updIndices.Count; ++i)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // The second pass walks ts1 again while e steps through ts2's values in ts2 order.
                // Each ts2 value is thereby matched to an add, an update or an unchanged entry,
                // and only adds and updates are written. Example: ts1 keys 3,5,8 and ts2 keys
                // 3,6,8 with 8 changed give delete position 1, added key 6 and update position 2.
                // Key 3 skips e past the unchanged value. Key 5 is deleted and leaves e on 6. Key
                // 8 first writes the added 6, then the changed 8.
                using (var e = ts2.AmmoPowerUp.ComponentValues.GetEnumerator())
                {
                    // ia, idel and iupd are cursors into _addIds, _delIndices and _updIndices.
                    // Here i2 is the ts1 position that is compared with the stored delete and
                    // update positions.
                    int ia = 0, idel = 0, iupd = 0, i2 = 0, outcount = 0;
                    // Positions e on ts2's first value; the Count check above guarantees there is
                    // one.
                    e.MoveNext();
                    foreach (var kv1 in ts1.AmmoPowerUp)
                    {
                        // Added keys smaller than the current ts1 key come before it in ts2's
                        // order, so their values are next under e and are written first.
                        while (ia < _addIds.Count && _addIds[ia] < kv1.Key)
                        {
                            PackAmmoPowerUp(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++ia; ++outcount;
                        }
                        // A deleted ts1 entry has no value in ts2, so e stays where it is and only
                        // the ts1 position advances.
                        if (idel < _delIndices.Count && _delIndices[idel] == i2)
                        {
                            ++idel; ++i2;
                        }
                        else if (iupd < _updIndices.Count && _updIndices[iupd] == i2)
                        {
                            // For a changed entry, the ts2 value under e is written and e moves on
                            // to the next value.
                            PackAmmoPowerUp(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++outcount;
                            ++iupd; ++i2;
                        }
                        else
                        {
                            // An unchanged entry's ts2 value is stepped over without being
                            // written, which keeps e aligned with the ts1 walk.
                            e.MoveNext(); ++outcount;
                            ++i2;
                        }
                    }
                    // Added keys larger than every ts1 key sit after all of them in ts2, so they
                    // are written last.
                    while (ia < _addIds.Count)
                    {
                        PackAmmoPowerUp(ts2, e.Current, p, stringIntMap);
                        e.MoveNext(); ++ia; ++outcount;
                    }
                }
            }
            /// <summary>
            /// Runs the same merge and writes the same header and index lists as the AmmoPowerUp
            /// method, for the AssistedAimingUser table. Output for this table ends after the
            /// update positions, with no value pass.
            /// </summary>
            private void PackDiffAssistedAimingUser(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the scratch lists filled by whichever PackDiff method ran before.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                using (var e1 = ts1.AssistedAimingUser.GetEnumerator())
                using (var e2 = ts2.AssistedAimingUser.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    // An empty table starts exhausted, so its counterpart is handled entirely by
                    // the tail loops.
                    bool stop1 = !e1.MoveNext(), stop2 = !e2.MoveNext();
                    while (!stop1 && !stop2)
                    {
                        var kv1 = e1.Current; var kv2 = e2.Current;
                        if (kv1.Key == kv2.Key)
                        {
                            // Only DifferForPack decides whether a shared key counts as an update.
                            if (Aftermath.Common.WorldState.AssistedAimingUser.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // ts2's key has no ts1 counterpart yet, so it is an addition.
                            _addIds.Add(kv2.Key);
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else
                        {
                            // ts1's key has no ts2 counterpart, so it is a deletion at position
                            // i1.
                            _delIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                        }
                    }
                    // The tail loops drain whichever side is left after the other side runs out.
                    while (!stop1) { _delIndices.Add(i1); ++i1; stop1 = !e1.MoveNext(); }
                    while (!stop2) { _addIds.Add(e2.Current.Key); ++i2; stop2 = !e2.MoveNext(); }
                }

                // With no changes, only a 0 flag is written.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                // When there are no adds or deletes, a 0 flag replaces both counts.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With an empty ts2 table, every ts1 entry is a delete and the count alone is
                // written.
                if (ts2.AssistedAimingUser.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; ++i)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                // Added keys become their index in ts2's sorted entity id range.
                for (int i = 0; i < _addIds.Count; ++i)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; ++i)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
            }
            /// <summary>
            /// Diffs the Avatar table in the same way and writes flags, counts and the delete, add
            /// and update positions. Nothing follows the update positions for this table.
            /// </summary>
            private void PackDiffAvatar(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared lists must be empty before the merge appends to them.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                using (var e1 = ts1.Avatar.GetEnumerator())
                using (var e2 = ts2.Avatar.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    bool stop1 = !e1.MoveNext(), stop2 = !e2.MoveNext();
                    while (!stop1 && !stop2)
                    {
                        var kv1 = e1.Current; var kv2 = e2.Current;
                        if (kv1.Key == kv2.Key)
                        {
                            // A shared key is an update only if DifferForPack reports a
                            // difference.
                            if (Aftermath.Common.WorldState.Avatar.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // Adds are stored by key and converted to ts2 positions when written.
                            _addIds.Add(kv2.Key);
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else
                        {
                            // Deletes and updates both use ts1 positions.
                            _delIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                        }
                    }
                    while (!stop1) { _delIndices.Add(i1); ++i1; stop1 = !e1.MoveNext(); }
                    while (!stop2) { _addIds.Add(e2.Current.Key); ++i2; stop2 = !e2.MoveNext(); }
                }

                // No adds, deletes or updates results in a single 0 flag.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    // The delete count is written before the add count, and the lists below follow
                    // the same order.
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // When ts2's Avatar table is empty, only the counts describe it.
                if (ts2.Avatar.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; ++i)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                // Binary search over ts2._entityIds requires that id range to be sorted.
                for (int i = 0; i < _addIds.Count; ++i)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; ++i)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
            }
            /// <summary>
            /// Diffs the BarrierShield table and then writes the values of added and changed
            /// entries, in ts2 order, through PackBarrierShield.
            /// </summary>
            private void PackDiffBarrierShield(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Resets the shared delete, add and update lists.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                using (var e1 = ts1.BarrierShield.GetEnumerator())
                using (var e2 = ts2.BarrierShield.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    bool stop1 = !e1.MoveNext(), stop2 = !e2.MoveNext();
                    // The merge depends on both tables yielding keys in ascending order.
                    while (!stop1 && !stop2)
                    {
                        var kv1 = e1.Current; var kv2 = e2.Current;
                        if (kv1.Key == kv2.Key)
                        {
                            // Equal keys whose values DifferForPack considers the same produce no
                            // output.
                            if (Aftermath.Common.WorldState.BarrierShield.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                        }
                    }
                    while (!stop1) { _delIndices.Add(i1); ++i1; stop1 = !e1.MoveNext(); }
                    while (!stop2) { _addIds.Add(e2.Current.Key); ++i2; stop2 = !e2.MoveNext(); }
                }

                // When nothing differs, only a 0 flag of width 1 is written.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty ts2 table means all entries were deleted, so the lists and value pass
                // are skipped.
                if (ts2.BarrierShield.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; ++i)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                for (int i = 0; i < _addIds.Count; ++i)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; ++i)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // e runs over ts2's BarrierShield values in step with the ts1 walk, so every ts2
                // value is consumed exactly once.
                using (var e = ts2.BarrierShield.ComponentValues.GetEnumerator())
                {
                    int ia = 0, idel = 0, iupd = 0, i2 = 0, outcount = 0;
                    // The Count check above ensures this first MoveNext lands on a value.
                    e.MoveNext();
                    foreach (var kv1 in ts1.BarrierShield)
                    {
                        // Added keys below the current ts1 key are written before that entry is
                        // handled.
                        while (ia < _addIds.Count && _addIds[ia] < kv1.Key)
                        {
                            PackBarrierShield(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++ia; ++outcount;
                        }
                        // Deleted entries consume a ts1 position but no ts2 value.
                        if (idel < _delIndices.Count && _delIndices[idel] == i2)
                        {
                            ++idel; ++i2;
                        }
                        else if (iupd < _updIndices.Count && _updIndices[iupd] == i2)
                        {
                            // A changed entry writes the ts2 value now under e.
                            PackBarrierShield(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++outcount;
                            ++iupd; ++i2;
                        }
                        else
                        {
                            // An unchanged entry advances e without writing it.
                            e.MoveNext(); ++outcount;
                            ++i2;
                        }
                    }
                    // Added keys beyond the last ts1 key are written here.
                    while (ia < _addIds.Count)
                    {
                        PackBarrierShield(ts2, e.Current, p, stringIntMap);
                        e.MoveNext(); ++ia; ++outcount;
                    }
                }
            }
            /// <summary>
            /// Diffs the Beacon table with the same merge, header and index lists, then writes
            /// added and changed values through PackBeacon.
            /// </summary>
            private void PackDiffBeacon(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                using (var e1 = ts1.Beacon.GetEnumerator())
                using (var e2 = ts2.Beacon.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    bool stop1 = !e1.MoveNext(), stop2 = !e2.MoveNext();
                    while (!stop1 && !stop2)
                    {
                        var kv1 = e1.Current; var kv2 = e2.Current;
                        if (kv1.Key == kv2.Key)
                        {
                            // Beacon.DifferForPack decides which shared keys become update
                            // positions.
                            if (Aftermath.Common.WorldState.Beacon.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                        }
                    }
                    while (!stop1) { _delIndices.Add(i1); ++i1; stop1 = !e1.MoveNext(); }
                    while (!stop2) { _addIds.Add(e2.Current.Key); ++i2; stop2 = !e2.MoveNext(); }
                }

                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // The position lists and values exist only when ts2 still has Beacon entries.
                if (ts2.Beacon.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; ++i)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                for (int i = 0; i < _addIds.Count; ++i)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; ++i)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // The value pass interleaves adds by key order with ts1's update and unchanged
                // entries, so the writes follow ts2's order.
                using (var e = ts2.Beacon.ComponentValues.GetEnumerator())
                {
                    int ia = 0, idel = 0, iupd = 0, i2 = 0, outcount = 0;
                    e.MoveNext();
                    foreach (var kv1 in ts1.Beacon)
                    {
                        while (ia < _addIds.Count && _addIds[ia] < kv1.Key)
                        {
                            PackBeacon(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++ia; ++outcount;
                        }
                        // A delete position matches i2 only for an entry absent from ts2, so e is
                        // left unchanged.
                        if (idel < _delIndices.Count && _delIndices[idel] == i2)
                        {
                            ++idel; ++i2;
                        }
                        else if (iupd < _updIndices.Count && _updIndices[iupd] == i2)
                        {
                            PackBeacon(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++outcount;
                            ++iupd; ++i2;
                        }
                        else
                        {
                            // Skipping this step would shift every later write to the wrong ts2
                            // value.
                            e.MoveNext(); ++outcount;
                            ++i2;
                        }
                    }
                    while (ia < _addIds.Count)
                    {
                        PackBeacon(ts2, e.Current, p, stringIntMap);
                        e.MoveNext(); ++ia; ++outcount;
                    }
                }
            }
            /// <summary>
            /// Diffs the BeaconInvader table and writes its added and changed values through
            /// PackBeaconInvader after the index lists.
            /// </summary>
            private void PackDiffBeaconInvader(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                using (var e1 = ts1.BeaconInvader.GetEnumerator())
                using (var e2 = ts2.BeaconInvader.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    bool stop1 = !e1.MoveNext(), stop2 = !e2.MoveNext();
                    while (!stop1 && !stop2)
                    {
                        var kv1 = e1.Current; var kv2 = e2.Current;
                        if (kv1.Key == kv2.Key)
                        {
                            // Only entries that BeaconInvader.DifferForPack reports as changed are
                            // listed as updates.
                            if (Aftermath.Common.WorldState.BeaconInvader.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                        }
                    }
                    while (!stop1) { _delIndices.Add(i1); ++i1; stop1 = !e1.MoveNext(); }
                    while (!stop2) { _addIds.Add(e2.Current.Key); ++i2; stop2 = !e2.MoveNext(); }
                }

                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty ts2 table leaves nothing after the counts.
                if (ts2.BeaconInvader.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; ++i)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                for (int i = 0; i < _addIds.Count; ++i)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; ++i)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                using (var e = ts2.BeaconInvader.ComponentValues.GetEnumerator())
                {
                    int ia = 0, idel = 0, iupd = 0, i2 = 0, outcount = 0;
                    e.MoveNext();
                    foreach (var kv1 in ts1.BeaconInvader)
                    {
                        // Values of added keys that precede the current ts1 key are written first.
                        while (ia < _addIds.Count && _addIds[ia] < kv1.Key)
                        {
                            PackBeaconInvader(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++ia; ++outcount;
                        }
                        if (idel < _delIndices.Count && _delIndices[idel] == i2)
                        {
                            ++idel; ++i2;
                        }
                        else if (iupd < _updIndices.Count && _updIndices[iupd] == i2)
                        {
                            PackBeaconInvader(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++outcount;
                            ++iupd; ++i2;
                        }
                        else
                        {
                            // An unchanged value is stepped over but not written.
                            e.MoveNext(); ++outcount;
                            ++i2;
                        }
                    }
                    while (ia < _addIds.Count)
                    {
                        PackBeaconInvader(ts2, e.Current, p, stringIntMap);
                        e.MoveNext(); ++ia; ++outcount;
                    }
                }
            }
            /// <summary>
            /// Diffs the ChangeWeapon table and writes its added and changed values through
            /// PackChangeWeapon.
            /// </summary>
            private void PackDiffChangeWeapon(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                using (var e1 = ts1.ChangeWeapon.GetEnumerator())
                using (var e2 = ts2.ChangeWeapon.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    bool stop1 = !e1.MoveNext(), stop2 = !e2.MoveNext();
                    while (!stop1 && !stop2)
                    {
                        var kv1 = e1.Current; var kv2 = e2.Current;
                        if (kv1.Key == kv2.Key)
                        {
                            // ChangeWeapon.DifferForPack decides which shared keys become update
                            // positions.
                            if (Aftermath.Common.WorldState.ChangeWeapon.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            ++i2; stop2 = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            ++i1; stop1 = !e1.MoveNext();
                        }
                    }
                    while (!stop1) { _delIndices.Add(i1); ++i1; stop1 = !e1.MoveNext(); }
                    while (!stop2) { _addIds.Add(e2.Current.Key); ++i2; stop2 = !e2.MoveNext(); }
                }

                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // When ts2 has no ChangeWeapon entries, all of ts1 was deleted and the counts
                // already say so.
                if (ts2.ChangeWeapon.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; ++i)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                for (int i = 0; i < _addIds.Count; ++i)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; ++i)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // The values are written in ts2 order: adds are placed by key between ts1 entries,
                // and updates are placed at their ts1 position.
                using (var e = ts2.ChangeWeapon.ComponentValues.GetEnumerator())
                {
                    int ia = 0, idel = 0, iupd = 0, i2 = 0, outcount = 0;
                    e.MoveNext();
                    foreach (var kv1 in ts1.ChangeWeapon)
                    {
                        while (ia < _addIds.Count && _addIds[ia] < kv1.Key)
                        {
                            PackChangeWeapon(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++ia; ++outcount;
                        }
                        // A delete consumes a ts1 position without reading a ts2 value.
                        if (idel < _delIndices.Count && _delIndices[idel] == i2)
                        {
                            ++idel; ++i2;
                        }
                        else if (iupd < _updIndices.Count && _updIndices[iupd] == i2)
                        {
                            // The changed entry's new value is written, then e advances.
                            PackChangeWeapon(ts2, e.Current, p, stringIntMap);
                            e.MoveNext(); ++outcount;
                            ++iupd; ++i2;
                        }
                        else
                        {
                            e.MoveNext(); ++outcount;
                            ++i2;
                        }
                    }
                    // Any adds with keys above ts1's last key remain, and they come last in ts2.
                    while (ia < _addIds.Count)
                    {
                        PackChangeWeapon(ts2, e.Current, p, stringIntMap);
                        e.MoveNext(); ++ia; ++outcount;
                    }
                }
            }
        }
    }
}
