/*
 * Encodes the changes between two snapshots of several per-entity component tables into a bit
 * stream, with one method per table, all built the same way. Each method walks the old table (ts1)
 * and the new table (ts2) together in key order and sorts the differences into three Packer lists:
 * positions in ts1 that were removed, keys found only in ts2, and positions in ts1 whose value the
 * component's DifferForPack reports as changed. It then writes a changed bit, an add/remove bit
 * with counts, and the update count, then the index lists, each sized by _entityBits. All methods
 * here except the ExplosiveBarrel one then walk ts1 again beside ts2's values and write the full
 * value of every added or changed entry, in ts2 key order, through the matching Pack method. Every
 * method clears the shared lists before it starts, so their contents only describe the table
 * diffed most recently.
 */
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
            /// Writes the DynamicCircleCollider diff from ts1 (old) to ts2 (new). Both tables must
            /// enumerate in ascending key order, because the merge decides add versus remove by
            /// comparing keys. Worked case: old keys 3,5,8 and new keys 3,6,8,9, with 8 changed,
            /// give removals [1], adds [6,9] and updates [2]. The stream then holds bit 1, bit 1,
            /// counts 1, 2 and 1, removal position 1, the entity indices of 6 and 9, update
            /// position 2, and last the values for 6, 8 and 9.
            /// </summary>
            private void PackDiffDynamicCircleCollider(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // These lists are Packer fields that every PackDiff method reuses, so entries left
                // from the previous table must be dropped before collecting.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var iter1 = ts1.DynamicCircleCollider.GetEnumerator())
                using (var iter2 = ts2.DynamicCircleCollider.GetEnumerator())
                {
                    // index1 is the position within ts1's enumeration, and removals and updates
                    // are recorded in that form.
                    int index1 = 0, index2 = 0;
                    // Both end flags are set before the loop, so an empty table on either side
                    // goes straight to the tail loops.
                    bool end1 = !iter1.MoveNext();
                    bool end2 = !iter2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var a = iter1.Current;
                        var b = iter2.Current;
                        // The same key on both sides means the entry survived. It counts as an
                        // update only when DifferForPack reports a change, and both cursors
                        // advance either way.
                        if (a.Key == b.Key)
                        {
                            if (Aftermath.Common.WorldState.CircleCollider.DifferForPack(a.Value, b.Value))
                            {
                                _updIndices.Add(index1);
                            }

                            index1++;
                            end1 = !iter1.MoveNext();
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else if (a.Key > b.Key)
                        {
                            // ts2's key is the smaller one, and with ascending order it cannot
                            // turn up later in ts1, so it is new. Adds are kept as keys rather
                            // than positions because they are resolved against ts2's entity table
                            // when written.
                            _addIds.Add(b.Key);
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else
                        {
                            // ts1's key is the smaller one, so ts2 lacks it. Its old position is
                            // recorded as removed and only ts1 advances.
                            _delIndices.Add(index1);
                            index1++;
                            end1 = !iter1.MoveNext();
                        }
                    }

                    // Once ts2 runs out, every remaining ts1 entry has been removed.
                    while (!end1)
                    {
                        _delIndices.Add(index1);
                        index1++;
                        end1 = !iter1.MoveNext();
                    }

                    // Once ts1 runs out, every remaining ts2 entry is an addition. At most one of
                    // these two tail loops does any work, because the main loop only exits when
                    // one side has ended.
                    while (!end2)
                    {
                        _addIds.Add(iter2.Current.Key);
                        index2++;
                        end2 = !iter2.MoveNext();
                    }
                }

                // Nothing was added, removed or changed. A single 0 bit marks the table as
                // unchanged, and nothing more is written for it.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // The second bit says whether membership changed. When only values changed, the
                // removal and add counts are left out of the stream.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    // The removal count comes before the add count. Both are written in
                    // _entityBits bits, the same width used for every count and index below.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                // The update count is written whenever the table changed, even when it is zero
                // because only membership changed.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty new table cannot have adds or updates, and every old entry in it is a
                // removal. The removal count alone then describes the change, so no lists or
                // values follow.
                if (ts2.DynamicCircleCollider.Count == 0)
                {
                    return;
                }

                // Removal positions refer to ts1's enumeration order. They come out ascending
                // because the merge visits ts1 in order.
                for (int i = 0; i < _delIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; ++i)
                {
                    // Added entries are written as the entity's position in ts2's entity id array,
                    // found by binary search over its first _entityCount entries. That search
                    // needs the array to be sorted by id.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; ++i)
                {
                    // Update positions are positions in ts1, not in ts2, just like removals.
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The second pass walks ts1 again beside ts2's values, so values come out in ts2
                // order for exactly the added and updated entries, matching the index lists above.
                using (var iter2 = ts2.DynamicCircleCollider.ComponentValues.GetEnumerator())
                {
                    // addIndex, delIndex and updIndex are cursors into the three ascending lists.
                    // index1 is again the ts1 position, compared against the removal and update
                    // entries.
                    int addIndex = 0, delIndex = 0, updIndex = 0, index1 = 0, index2 = 0;
                    // Puts iter2 on ts2's first value. The Count check above guarantees there is
                    // one.
                    iter2.MoveNext();
                    // In the example above, key 3 is skipped as unchanged and key 5 matches
                    // removal 1, leaving iter2 on 6. Key 8 first writes added 6, then matches
                    // update 2 and writes 8, and the tail loop writes 9.
                    foreach (var kv in ts1.DynamicCircleCollider)
                    {
                        // Before the current ts1 key is handled, values are written for added keys
                        // that sort below it, since ts2 holds them ahead of this entry. An added
                        // key never equals a ts1 key, so the >= test only stops at larger keys.
                        for (; addIndex < _addIds.Count; ++addIndex)
                        {
                            if (_addIds[addIndex] >= kv.Key)
                            {
                                break;
                            }

                            PackDynamicCircleCollider(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;
                        }

                        // A removed ts1 entry has no counterpart in ts2, so iter2 stays where it
                        // is.
                        if (delIndex < _delIndices.Count && _delIndices[delIndex] == index1)
                        {
                            delIndex++;
                            index1++;
                            continue;
                        }

                        // A changed entry sits at iter2's current position because every earlier
                        // ts2 entry has already been consumed. Its new value is written and both
                        // sides advance.
                        if (updIndex < _updIndices.Count && _updIndices[updIndex] == index1)
                        {
                            PackDynamicCircleCollider(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;

                            updIndex++;
                            index1++;
                            continue;
                        }

                        // An unchanged surviving entry still takes a slot in ts2, so iter2 moves
                        // past it without writing anything.
                        iter2.MoveNext();
                        index2++;
                        index1++;
                    }

                    // The only adds left are those with keys above every ts1 key, and they come
                    // last in ts2 order. When ts1 is empty, every add is written here.
                    for (; addIndex < _addIds.Count; ++addIndex)
                    {
                        PackDynamicCircleCollider(ts2, iter2.Current, p, stringIntMap);
                        iter2.MoveNext();
                        index2++;
                    }
                }
            }

            /// <summary>
            /// Runs the same merge and header as the DynamicCircleCollider diff on the
            /// ExplosiveBarrel table and uses ExplosiveBarrel.DifferForPack to pick updates. It
            /// ends after the three index lists and writes no component values for this table, so
            /// an update here carries only the position of the changed entry.
            /// </summary>
            private void PackDiffExplosiveBarrel(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Empties the shared lists, which still hold the previous table's results.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var iter1 = ts1.ExplosiveBarrel.GetEnumerator())
                using (var iter2 = ts2.ExplosiveBarrel.GetEnumerator())
                {
                    int index1 = 0, index2 = 0;
                    // Primes both enumerators; an empty table sets its end flag at once.
                    bool end1 = !iter1.MoveNext();
                    bool end2 = !iter2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var a = iter1.Current;
                        var b = iter2.Current;
                        // Matching keys count as an update only when ExplosiveBarrel.DifferForPack
                        // returns true.
                        if (a.Key == b.Key)
                        {
                            if (Aftermath.Common.WorldState.ExplosiveBarrel.DifferForPack(a.Value, b.Value))
                            {
                                _updIndices.Add(index1);
                            }

                            index1++;
                            end1 = !iter1.MoveNext();
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else if (a.Key > b.Key)
                        {
                            // A smaller key on the new side is a barrel that ts1 never had, so its
                            // key is queued as an add.
                            _addIds.Add(b.Key);
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else
                        {
                            // A smaller key on the old side is a barrel gone from ts2, stored by
                            // its ts1 position.
                            _delIndices.Add(index1);
                            index1++;
                            end1 = !iter1.MoveNext();
                        }
                    }

                    // Old barrels left after the new table is exhausted are all removals.
                    while (!end1)
                    {
                        _delIndices.Add(index1);
                        index1++;
                        end1 = !iter1.MoveNext();
                    }

                    // New barrels left after the old table is exhausted are all additions.
                    while (!end2)
                    {
                        _addIds.Add(iter2.Current.Key);
                        index2++;
                        end2 = !iter2.MoveNext();
                    }
                }

                // A 0 bit alone means no barrel changed.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // When no barrel was added or removed, only the update count follows this 0 bit.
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

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // No barrels remain, so the removal count already covers all of ts1 and the index
                // lists are not written.
                if (ts2.ExplosiveBarrel.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < _delIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; ++i)
                {
                    // Each added barrel is identified by its entity's position in ts2's sorted
                    // entity ids, not by its key.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                // These positions are the last thing written for this table.
                for (int i = 0; i < _updIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }

            /// <summary>
            /// Diffs the ExtinguishBurning table in the same two passes as the
            /// DynamicCircleCollider method. Changes are detected by
            /// ExtinguishBurning.DifferForPack, and values for added and updated entries are
            /// written with PackExtinguishBurning.
            /// </summary>
            private void PackDiffExtinguishBurning(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists before collecting for this table.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var iter1 = ts1.ExtinguishBurning.GetEnumerator())
                using (var iter2 = ts2.ExtinguishBurning.GetEnumerator())
                {
                    int index1 = 0, index2 = 0;
                    bool end1 = !iter1.MoveNext();
                    bool end2 = !iter2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var a = iter1.Current;
                        var b = iter2.Current;
                        // A key present in both tables is queued as an update only when
                        // ExtinguishBurning.DifferForPack reports a difference.
                        if (a.Key == b.Key)
                        {
                            if (Aftermath.Common.WorldState.ExtinguishBurning.DifferForPack(a.Value, b.Value))
                            {
                                _updIndices.Add(index1);
                            }

                            index1++;
                            end1 = !iter1.MoveNext();
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else if (a.Key > b.Key)
                        {
                            // A key that only ts2 has is kept as a key, for the binary search when
                            // writing.
                            _addIds.Add(b.Key);
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else
                        {
                            // A key that only ts1 has is kept as its ts1 position.
                            _delIndices.Add(index1);
                            index1++;
                            end1 = !iter1.MoveNext();
                        }
                    }

                    while (!end1)
                    {
                        _delIndices.Add(index1);
                        index1++;
                        end1 = !iter1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(iter2.Current.Key);
                        index2++;
                        end2 = !iter2.MoveNext();
                    }
                }

                // The single 0 bit here is the whole encoding of an unchanged ExtinguishBurning
                // table.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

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

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With no ExtinguishBurning entries in ts2, the removal count describes the change
                // alone and the value pass is skipped.
                if (ts2.ExtinguishBurning.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < _delIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; ++i)
                {
                    // Maps each added key to its entity index in ts2.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The value pass writes ExtinguishBurning values in ts2 key order, interleaving
                // adds with updates.
                using (var iter2 = ts2.ExtinguishBurning.ComponentValues.GetEnumerator())
                {
                    int addIndex = 0, delIndex = 0, updIndex = 0, index1 = 0, index2 = 0;
                    iter2.MoveNext();
                    foreach (var kv in ts1.ExtinguishBurning)
                    {
                        // Flushes added entries whose keys sort before the current ts1 key.
                        for (; addIndex < _addIds.Count; ++addIndex)
                        {
                            if (_addIds[addIndex] >= kv.Key)
                            {
                                break;
                            }

                            PackExtinguishBurning(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;
                        }

                        // Removed entries write nothing and leave iter2 untouched.
                        if (delIndex < _delIndices.Count && _delIndices[delIndex] == index1)
                        {
                            delIndex++;
                            index1++;
                            continue;
                        }

                        // Changed entries write their ts2 value, then both positions advance.
                        if (updIndex < _updIndices.Count && _updIndices[updIndex] == index1)
                        {
                            PackExtinguishBurning(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;

                            updIndex++;
                            index1++;
                            continue;
                        }

                        // Unchanged entries advance iter2 past their ts2 copy.
                        iter2.MoveNext();
                        index2++;
                        index1++;
                    }

                    // Writes the adds beyond ts1's largest key.
                    for (; addIndex < _addIds.Count; ++addIndex)
                    {
                        PackExtinguishBurning(ts2, iter2.Current, p, stringIntMap);
                        iter2.MoveNext();
                        index2++;
                    }
                }
            }

            /// <summary>
            /// Diffs the FloatingMessage table with the same merge, header and value pass. Changes
            /// are detected by FloatingMessage.DifferForPack, and values are written by
            /// PackFloatingMessage with the shared stringIntMap.
            /// </summary>
            private void PackDiffFloatingMessage(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the lists left by the previous table.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var iter1 = ts1.FloatingMessage.GetEnumerator())
                using (var iter2 = ts2.FloatingMessage.GetEnumerator())
                {
                    int index1 = 0, index2 = 0;
                    bool end1 = !iter1.MoveNext();
                    bool end2 = !iter2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var a = iter1.Current;
                        var b = iter2.Current;
                        // Equal keys are queued as updates only when FloatingMessage.DifferForPack
                        // reports a change.
                        if (a.Key == b.Key)
                        {
                            if (Aftermath.Common.WorldState.FloatingMessage.DifferForPack(a.Value, b.Value))
                            {
                                _updIndices.Add(index1);
                            }

                            index1++;
                            end1 = !iter1.MoveNext();
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else if (a.Key > b.Key)
                        {
                            // A new-only key is queued as an add.
                            _addIds.Add(b.Key);
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else
                        {
                            // An old-only position is queued as a removal.
                            _delIndices.Add(index1);
                            index1++;
                            end1 = !iter1.MoveNext();
                        }
                    }

                    while (!end1)
                    {
                        _delIndices.Add(index1);
                        index1++;
                        end1 = !iter1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(iter2.Current.Key);
                        index2++;
                        end2 = !iter2.MoveNext();
                    }
                }

                // An unchanged FloatingMessage table costs one bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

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

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty new FloatingMessage table stops after the counts.
                if (ts2.FloatingMessage.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < _delIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; ++i)
                {
                    // Converts each added key to ts2's entity index.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // iter2 only ever steps forward, once per ts2 entry, so every PackFloatingMessage
                // call gets the value belonging to the entry being handled.
                using (var iter2 = ts2.FloatingMessage.ComponentValues.GetEnumerator())
                {
                    int addIndex = 0, delIndex = 0, updIndex = 0, index1 = 0, index2 = 0;
                    iter2.MoveNext();
                    foreach (var kv in ts1.FloatingMessage)
                    {
                        for (; addIndex < _addIds.Count; ++addIndex)
                        {
                            // Adds are written ahead of the current ts1 key while their keys are
                            // smaller.
                            if (_addIds[addIndex] >= kv.Key)
                            {
                                break;
                            }

                            PackFloatingMessage(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;
                        }

                        // Removed positions are matched in ascending order, and a match consumes
                        // no ts2 value.
                        if (delIndex < _delIndices.Count && _delIndices[delIndex] == index1)
                        {
                            delIndex++;
                            index1++;
                            continue;
                        }

                        // Update positions are matched in ascending order, and each match writes
                        // one value.
                        if (updIndex < _updIndices.Count && _updIndices[updIndex] == index1)
                        {
                            PackFloatingMessage(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;

                            updIndex++;
                            index1++;
                            continue;
                        }

                        // Unchanged FloatingMessage entries are skipped in ts2 without output.
                        iter2.MoveNext();
                        index2++;
                        index1++;
                    }

                    // Trailing adds are written after the last ts1 entry.
                    for (; addIndex < _addIds.Count; ++addIndex)
                    {
                        PackFloatingMessage(ts2, iter2.Current, p, stringIntMap);
                        iter2.MoveNext();
                        index2++;
                    }
                }
            }

            /// <summary>
            /// Diffs the Ghost table in the same way. Ghost.DifferForPack decides updates, and
            /// PackGhost writes the values of added and changed ghosts.
            /// </summary>
            private void PackDiffGhost(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Resets the shared lists for the Ghost table.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var iter1 = ts1.Ghost.GetEnumerator())
                using (var iter2 = ts2.Ghost.GetEnumerator())
                {
                    int index1 = 0, index2 = 0;
                    bool end1 = !iter1.MoveNext();
                    bool end2 = !iter2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var a = iter1.Current;
                        var b = iter2.Current;
                        // A ghost present in both snapshots is queued only when
                        // Ghost.DifferForPack reports a change.
                        if (a.Key == b.Key)
                        {
                            if (Aftermath.Common.WorldState.Ghost.DifferForPack(a.Value, b.Value))
                            {
                                _updIndices.Add(index1);
                            }

                            index1++;
                            end1 = !iter1.MoveNext();
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else if (a.Key > b.Key)
                        {
                            // A ghost only in ts2 is queued by key as an add.
                            _addIds.Add(b.Key);
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else
                        {
                            // A ghost only in ts1 is queued by position as a removal.
                            _delIndices.Add(index1);
                            index1++;
                            end1 = !iter1.MoveNext();
                        }
                    }

                    while (!end1)
                    {
                        _delIndices.Add(index1);
                        index1++;
                        end1 = !iter1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(iter2.Current.Key);
                        index2++;
                        end2 = !iter2.MoveNext();
                    }
                }

                // A 0 bit alone marks an unchanged Ghost table.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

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

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With no ghosts left in ts2, everything after the counts is omitted.
                if (ts2.Ghost.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < _delIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; ++i)
                {
                    // Added ghosts are sent as entity indices in ts2.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The Ghost value pass keeps ts1 and ts2 aligned exactly as in the
                // DynamicCircleCollider method.
                using (var iter2 = ts2.Ghost.ComponentValues.GetEnumerator())
                {
                    int addIndex = 0, delIndex = 0, updIndex = 0, index1 = 0, index2 = 0;
                    iter2.MoveNext();
                    foreach (var kv in ts1.Ghost)
                    {
                        for (; addIndex < _addIds.Count; ++addIndex)
                        {
                            // Writes added ghosts that come before the current ts1 ghost in key
                            // order.
                            if (_addIds[addIndex] >= kv.Key)
                            {
                                break;
                            }

                            PackGhost(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;
                        }

                        // A removed ghost is skipped without touching iter2.
                        if (delIndex < _delIndices.Count && _delIndices[delIndex] == index1)
                        {
                            delIndex++;
                            index1++;
                            continue;
                        }

                        // A changed ghost writes its new value.
                        if (updIndex < _updIndices.Count && _updIndices[updIndex] == index1)
                        {
                            PackGhost(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;

                            updIndex++;
                            index1++;
                            continue;
                        }

                        // An unchanged ghost is stepped over in ts2.
                        iter2.MoveNext();
                        index2++;
                        index1++;
                    }

                    // Writes added ghosts after the last ts1 ghost.
                    for (; addIndex < _addIds.Count; ++addIndex)
                    {
                        PackGhost(ts2, iter2.Current, p, stringIntMap);
                        iter2.MoveNext();
                        index2++;
                    }
                }
            }

            /// <summary>
            /// Diffs the GhostAbilityLock table with the same merge and value pass.
            /// GhostAbilityLock.DifferForPack picks updates, and PackGhostAbilityLock writes the
            /// values.
            /// </summary>
            private void PackDiffGhostAbilityLock(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists before the GhostAbilityLock merge.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var iter1 = ts1.GhostAbilityLock.GetEnumerator())
                using (var iter2 = ts2.GhostAbilityLock.GetEnumerator())
                {
                    int index1 = 0, index2 = 0;
                    bool end1 = !iter1.MoveNext();
                    bool end2 = !iter2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var a = iter1.Current;
                        var b = iter2.Current;
                        // On equal keys, only a change reported by GhostAbilityLock.DifferForPack
                        // produces an update entry.
                        if (a.Key == b.Key)
                        {
                            if (Aftermath.Common.WorldState.GhostAbilityLock.DifferForPack(a.Value, b.Value))
                            {
                                _updIndices.Add(index1);
                            }

                            index1++;
                            end1 = !iter1.MoveNext();
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else if (a.Key > b.Key)
                        {
                            // A key present only in the new GhostAbilityLock table is recorded as
                            // an add.
                            _addIds.Add(b.Key);
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else
                        {
                            // A key present only in the old table is recorded as a removal at its
                            // ts1 position.
                            _delIndices.Add(index1);
                            index1++;
                            end1 = !iter1.MoveNext();
                        }
                    }

                    while (!end1)
                    {
                        _delIndices.Add(index1);
                        index1++;
                        end1 = !iter1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(iter2.Current.Key);
                        index2++;
                        end2 = !iter2.MoveNext();
                    }
                }

                // An unchanged GhostAbilityLock table is encoded as a single 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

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

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty new GhostAbilityLock table ends after the counts.
                if (ts2.GhostAbilityLock.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < _delIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; ++i)
                {
                    // Each added GhostAbilityLock key is sent as its entity index in ts2.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The value pass for GhostAbilityLock writes each add and update value in ts2 key
                // order.
                using (var iter2 = ts2.GhostAbilityLock.ComponentValues.GetEnumerator())
                {
                    int addIndex = 0, delIndex = 0, updIndex = 0, index1 = 0, index2 = 0;
                    iter2.MoveNext();
                    foreach (var kv in ts1.GhostAbilityLock)
                    {
                        for (; addIndex < _addIds.Count; ++addIndex)
                        {
                            // Added locks whose keys sort below the current ts1 key are written
                            // first.
                            if (_addIds[addIndex] >= kv.Key)
                            {
                                break;
                            }

                            PackGhostAbilityLock(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;
                        }

                        // A removed lock has no ts2 value to consume.
                        if (delIndex < _delIndices.Count && _delIndices[delIndex] == index1)
                        {
                            delIndex++;
                            index1++;
                            continue;
                        }

                        // A changed lock writes the value found at iter2.
                        if (updIndex < _updIndices.Count && _updIndices[updIndex] == index1)
                        {
                            PackGhostAbilityLock(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;

                            updIndex++;
                            index1++;
                            continue;
                        }

                        // An unchanged lock consumes its ts2 slot silently.
                        iter2.MoveNext();
                        index2++;
                        index1++;
                    }

                    // Locks added after ts1's last key are written last.
                    for (; addIndex < _addIds.Count; ++addIndex)
                    {
                        PackGhostAbilityLock(ts2, iter2.Current, p, stringIntMap);
                        iter2.MoveNext();
                        index2++;
                    }
                }
            }

            /// <summary>
            /// Diffs the Grenade table with the same two passes. Grenade.DifferForPack decides
            /// updates, and PackGrenade writes the values of added and changed grenades.
            /// </summary>
            private void PackDiffGrenade(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists before the Grenade merge.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var iter1 = ts1.Grenade.GetEnumerator())
                using (var iter2 = ts2.Grenade.GetEnumerator())
                {
                    int index1 = 0, index2 = 0;
                    bool end1 = !iter1.MoveNext();
                    bool end2 = !iter2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var a = iter1.Current;
                        var b = iter2.Current;
                        // A grenade in both tables becomes an update only if Grenade.DifferForPack
                        // reports a change.
                        if (a.Key == b.Key)
                        {
                            if (Aftermath.Common.WorldState.Grenade.DifferForPack(a.Value, b.Value))
                            {
                                _updIndices.Add(index1);
                            }

                            index1++;
                            end1 = !iter1.MoveNext();
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else if (a.Key > b.Key)
                        {
                            // A grenade that only ts2 has is queued as an add by key.
                            _addIds.Add(b.Key);
                            index2++;
                            end2 = !iter2.MoveNext();
                        }
                        else
                        {
                            // A grenade that only ts1 has is queued as a removal by position.
                            _delIndices.Add(index1);
                            index1++;
                            end1 = !iter1.MoveNext();
                        }
                    }

                    while (!end1)
                    {
                        _delIndices.Add(index1);
                        index1++;
                        end1 = !iter1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(iter2.Current.Key);
                        index2++;
                        end2 = !iter2.MoveNext();
                    }
                }

                // An unchanged Grenade table writes a single 0 bit and returns.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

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

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With no grenades left in ts2, only the counts are written.
                if (ts2.Grenade.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < _delIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; ++i)
                {
                    // Added grenades are sent as their entity's index in ts2.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; ++i)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The Grenade value pass follows the same cursor rules, writing values in ts2 key
                // order.
                using (var iter2 = ts2.Grenade.ComponentValues.GetEnumerator())
                {
                    int addIndex = 0, delIndex = 0, updIndex = 0, index1 = 0, index2 = 0;
                    iter2.MoveNext();
                    foreach (var kv in ts1.Grenade)
                    {
                        for (; addIndex < _addIds.Count; ++addIndex)
                        {
                            // Grenades added with keys before the current ts1 key are written
                            // first.
                            if (_addIds[addIndex] >= kv.Key)
                            {
                                break;
                            }

                            PackGrenade(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;
                        }

                        // A removed grenade consumes no ts2 value.
                        if (delIndex < _delIndices.Count && _delIndices[delIndex] == index1)
                        {
                            delIndex++;
                            index1++;
                            continue;
                        }

                        // A changed grenade writes its new value from iter2.
                        if (updIndex < _updIndices.Count && _updIndices[updIndex] == index1)
                        {
                            PackGrenade(ts2, iter2.Current, p, stringIntMap);
                            iter2.MoveNext();
                            index2++;

                            updIndex++;
                            index1++;
                            continue;
                        }

                        // An unchanged grenade is skipped in ts2.
                        iter2.MoveNext();
                        index2++;
                        index1++;
                    }

                    // Grenades added past the last ts1 key are written at the end.
                    for (; addIndex < _addIds.Count; ++addIndex)
                    {
                        PackGrenade(ts2, iter2.Current, p, stringIntMap);
                        iter2.MoveNext();
                        index2++;
                    }
                }
            }
        }
    }
}
