/*
 * Writes, for seven component tables of a TableSet, a bit-packed diff that turns the older set ts1
 * into the newer set ts2. Each method merges the two tables' entries in key order into three
 * scratch lists: deleted positions in ts1, added keys, and positions in ts1 whose values
 * DifferForPack reports as changed. It then writes a change flag, the counts and the index lists,
 * each value using _entityBits bits. Every method except the grenade-in-hand one then writes the
 * new values of added and updated entries, in ts2's key order, through the matching single-entry
 * packer. The scratch lists are Packer fields cleared at the start of each method, so one diff
 * must finish before the next begins.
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
            /// Diffs the GrenadeCooldown tables of ts1 and ts2 and writes the result to p; here
            /// stringIntMap is only handed on to PackGrenadeCooldown. The reader has to consume the
            /// fields in the same order: change bit, membership bit with the delete and add counts,
            /// update count, delete positions, add positions, update positions and finally the new
            /// values.
            /// </summary>
            private void PackDiffGrenadeCooldown(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The three lists are fields shared by every PackDiff method, so they are emptied
                // first; otherwise leftovers from the previously packed table would be written
                // here.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // Both enumerations must yield keys in ascending order, because the merge below
                // decides additions and deletions only by comparing the two current keys; unsorted
                // tables would produce wrong lists.
                using (var itr1 = ts1.GrenadeCooldown.GetEnumerator())
                using (var itr2 = ts2.GrenadeCooldown.GetEnumerator())
                {
                    // ind1 is the position of the current entry within ts1's table; deletions and
                    // updates are recorded as these positions rather than as keys.
                    var ind1 = 0;
                    var ind2 = 0;

                    // end1 and end2 turn true once an enumerator is exhausted, so an empty table
                    // skips the merge loop and goes straight to the tail loops.
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();

                    while (!end1 && !end2)
                    {
                        var c1 = itr1.Current;
                        var c2 = itr2.Current;

                        // Same key on both sides means the entity kept this component. It counts
                        // as an update only when DifferForPack says the two values differ for
                        // packing, and both sides then advance together.
                        if (c1.Key == c2.Key)
                        {
                            if (Aftermath.Common.WorldState.GrenadeCooldown.DifferForPack(c1.Value, c2.Value))
                            {
                                _updIndices.Add(ind1);
                            }
                                
                            ind1++;
                            end1 = !itr1.MoveNext();
                                
                            ind2++;
                            end2 = !itr2.MoveNext(); 
                            continue;
                        }
                        // The new key is smaller, so ts1 has no entry for it and it was added.
                        // Only ts2 advances, and c1 stays to be compared with the next new key.
                        if (c1.Key > c2.Key)
                        {
                            _addIds.Add(c2.Key);
                                
                            ind2++;
                            end2 = !itr2.MoveNext();
                            continue;
                        }
                        // Otherwise the old key is smaller and missing from ts2, so its ts1
                        // position is recorded as deleted and only ts1 advances.
                        _delIndices.Add(ind1);
                            
                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    // Entries still left in ts1 after ts2 ran out have no counterpart, so all of
                    // them are deletions.
                    while (!end1)
                    {
                        _delIndices.Add(ind1);

                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    // Entries still left in ts2 after ts1 ran out are all additions. Example: old
                    // keys 3, 5, 8 and new keys 3, 4, 8, 9 with 8's value changed give deletions
                    // [1], additions [4, 9] and updates [2].
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);

                        ind2++;
                        end2 = !itr2.MoveNext();
                    }
                }
                
                // A single 0 bit means the table did not change, and nothing else follows for it.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                p.PackByte(1, 1);
                
                // The second bit separates value-only changes from membership changes. With no
                // additions or deletions, neither count is written, which saves two fields of
                // _entityBits bits.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint) _delIndices.Count, _entityBits);
                    p.PackUInt32((uint) _addIds.Count,     _entityBits);
                }

                // The update count is written in both cases. For the example above, the header
                // bits and fields are 1, 1, then counts 1, 2, 1.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                
                // An empty new table can only come from deleting every old entry, since the merge
                // then finds no additions or updates. The delete count, equal to ts1's size, is
                // enough to tell the reader to drop everything, so no positions or values follow.
                if (ts2.GrenadeCooldown.Count == 0) return;

                // Delete and update positions are indices into ts1's table, and they come out in
                // ascending order because the merge walks ts1 in order.
                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }
                // An added entity is written not as its raw key but as the index that BinarySearch
                // returns for it in ts2's entity id list, bounded by _entityCount.
                for (var i = 0; i < _addIds.Count; i++)
                {
                    var ind = ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]);
                    p.PackUInt32((uint)ind, _entityBits);
                }
                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
                
                // The second pass writes values. It walks ts1's entries again while vItr2 walks
                // ts2's values, and keeps the two aligned on the same entity so that values come
                // out in ts2's key order.
                using (var vItr2 = ts2.GrenadeCooldown.ComponentValues.GetEnumerator())
                {
                    var ind = 0;
                    var iAdd = 0;
                    var iDel = 0;
                    var eInd = 0;
                    var allCount = 0;
                    
                    // This positions vItr2 on ts2's first value; an empty ts2 already returned
                    // above, so a first value exists.
                    vItr2.MoveNext();
                    foreach (var c1 in ts1.GrenadeCooldown)
                    {
                        // Additions with keys below the current old key lie before it in ts2.
                        // Their values are written and vItr2 is moved past them first.
                        while (iAdd < _addIds.Count && _addIds[iAdd] < c1.Key)
                        {
                            PackGrenadeCooldown(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            iAdd++;
                            allCount++;
                        }
                        // A deleted ts1 entry has no value in ts2, so vItr2 is not advanced; only
                        // the ts1 position moves on.
                        if (iDel < _delIndices.Count && _delIndices[iDel] == ind)
                        {
                            iDel++;
                            ind++;
                            continue;
                        }
                        // An updated entry lines up with the current ts2 value, which is written
                        // as its new value.
                        if (eInd < _updIndices.Count && _updIndices[eInd] == ind)
                        {
                            PackGrenadeCooldown(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            allCount++;
                            
                            eInd++;
                            ind++;
                            continue;
                        }
                        
                        // An unchanged entry also has a ts2 value. It is stepped over without
                        // being written, since the reader already holds the same value.
                        vItr2.MoveNext();
                        allCount++;
                        
                        ind++;
                    }
                    // Additions with keys above the last old key remain and are the last values in
                    // ts2. In the example, 3 is skipped, 4 is written before 5, 5 is deleted, 8 is
                    // written as an update and 9 as a trailing addition, giving values for 4, 8
                    // and 9.
                    while (iAdd < _addIds.Count)
                    {
                        PackGrenadeCooldown(ts2, vItr2.Current, p, stringIntMap);
                            
                        vItr2.MoveNext();
                        iAdd++;
                        allCount++;
                    }
                }
            }
            /// <summary>
            /// Runs the same diff as the cooldown method on the GrenadeExplosingTimer tables.
            /// GrenadeExplosingTimer.DifferForPack decides which entries are updates, and
            /// PackGrenadeExplosingTimer writes each new value.
            /// </summary>
            private void PackDiffGrenadeExplosingTimer(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Empties the shared scratch lists, which still hold the previous table's diff.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var itr1 = ts1.GrenadeExplosingTimer.GetEnumerator())
                using (var itr2 = ts2.GrenadeExplosingTimer.GetEnumerator())
                {
                    var ind1 = 0;
                    var ind2 = 0;

                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();

                    // Ascending-key merge: equal keys are kept entries, a smaller new key is an
                    // addition and a smaller old key is a deletion.
                    while (!end1 && !end2)
                    {
                        var c1 = itr1.Current;
                        var c2 = itr2.Current;

                        if (c1.Key == c2.Key)
                        {
                            if (Aftermath.Common.WorldState.GrenadeExplosingTimer.DifferForPack(c1.Value, c2.Value))
                            {
                                _updIndices.Add(ind1);
                            }
                                
                            ind1++;
                            end1 = !itr1.MoveNext();
                                
                            ind2++;
                            end2 = !itr2.MoveNext(); 
                            continue;
                        }
                        if (c1.Key > c2.Key)
                        {
                            _addIds.Add(c2.Key);
                                
                            ind2++;
                            end2 = !itr2.MoveNext();
                            continue;
                        }
                        _delIndices.Add(ind1);
                            
                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    // The two tail loops classify whatever one side still holds once the other
                    // side is exhausted.
                    while (!end1)
                    {
                        _delIndices.Add(ind1);

                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);

                        ind2++;
                        end2 = !itr2.MoveNext();
                    }
                }
                
                // Header: one change bit, then a membership bit with optional delete and add
                // counts, then the update count.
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
                    p.PackUInt32((uint) _delIndices.Count, _entityBits);
                    p.PackUInt32((uint) _addIds.Count,     _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                
                // With no new entries, every old one was deleted, so positions and values are left
                // out and the delete count stands alone.
                if (ts2.GrenadeExplosingTimer.Count == 0) return;

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }
                for (var i = 0; i < _addIds.Count; i++)
                {
                    // An added entity is identified by its index in ts2's entity id list, not by
                    // its key.
                    var ind = ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]);
                    p.PackUInt32((uint)ind, _entityBits);
                }
                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
                
                // Values for additions and updates are written interleaved in ts2's key order.
                // Deleted old entries do not advance vItr2; every other old entry does.
                using (var vItr2 = ts2.GrenadeExplosingTimer.ComponentValues.GetEnumerator())
                {
                    var ind = 0;
                    var iAdd = 0;
                    var iDel = 0;
                    var eInd = 0;
                    var allCount = 0;
                    
                    vItr2.MoveNext();
                    foreach (var c1 in ts1.GrenadeExplosingTimer)
                    {
                        // Writes the additions whose keys come before the current old key.
                        while (iAdd < _addIds.Count && _addIds[iAdd] < c1.Key)
                        {
                            PackGrenadeExplosingTimer(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            iAdd++;
                            allCount++;
                        }
                        if (iDel < _delIndices.Count && _delIndices[iDel] == ind)
                        {
                            iDel++;
                            ind++;
                            continue;
                        }
                        if (eInd < _updIndices.Count && _updIndices[eInd] == ind)
                        {
                            PackGrenadeExplosingTimer(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            allCount++;
                            
                            eInd++;
                            ind++;
                            continue;
                        }
                        
                        // For an unchanged entry, vItr2 advances past its ts2 value without
                        // writing it.
                        vItr2.MoveNext();
                        allCount++;
                        
                        ind++;
                    }
                    // The remaining additions come after every old key.
                    while (iAdd < _addIds.Count)
                    {
                        PackGrenadeExplosingTimer(ts2, vItr2.Current, p, stringIntMap);
                            
                        vItr2.MoveNext();
                        iAdd++;
                        allCount++;
                    }
                }
            }
            /// <summary>
            /// Diffs the GrenadeInHand tables with the same merge and header as the methods above,
            /// but stops after the update positions. No component values are written for this
            /// table, so the reader takes only counts and positions from the stream here.
            /// </summary>
            private void PackDiffGrenadeInHand(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Resets the shared lists before the merge fills them again.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var itr1 = ts1.GrenadeInHand.GetEnumerator())
                using (var itr2 = ts2.GrenadeInHand.GetEnumerator())
                {
                    var ind1 = 0;
                    var ind2 = 0;

                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();

                    while (!end1 && !end2)
                    {
                        var c1 = itr1.Current;
                        var c2 = itr2.Current;

                        // GrenadeInHand.DifferForPack alone decides whether a kept entry is listed
                        // as updated.
                        if (c1.Key == c2.Key)
                        {
                            if (Aftermath.Common.WorldState.GrenadeInHand.DifferForPack(c1.Value, c2.Value))
                            {
                                _updIndices.Add(ind1);
                            }
                                
                            ind1++;
                            end1 = !itr1.MoveNext();
                                
                            ind2++;
                            end2 = !itr2.MoveNext(); 
                            continue;
                        }
                        if (c1.Key > c2.Key)
                        {
                            _addIds.Add(c2.Key);
                                
                            ind2++;
                            end2 = !itr2.MoveNext();
                            continue;
                        }
                        _delIndices.Add(ind1);
                            
                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    // Old entries left over are deletions, and new entries left over in the next
                    // loop are additions.
                    while (!end1)
                    {
                        _delIndices.Add(ind1);

                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);

                        ind2++;
                        end2 = !itr2.MoveNext();
                    }
                }
                
                // An unchanged table costs one 0 bit.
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
                    p.PackUInt32((uint) _delIndices.Count, _entityBits);
                    p.PackUInt32((uint) _addIds.Count,     _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                
                // An empty new table means every old entry was deleted; the delete count is
                // enough.
                if (ts2.GrenadeInHand.Count == 0) return;

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }
                // Added entities are written as their BinarySearch index in ts2's entity ids.
                for (var i = 0; i < _addIds.Count; i++)
                {
                    var ind = ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]);
                    p.PackUInt32((uint)ind, _entityBits);
                }
                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
                
            }
            /// <summary>
            /// Diffs the GrenadeMovement tables the same way the cooldown method does, and writes
            /// new values through PackGrenadeMovement.
            /// </summary>
            private void PackDiffGrenadeMovement(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The scratch lists are shared with the other PackDiff methods, so they are
                // cleared first.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var itr1 = ts1.GrenadeMovement.GetEnumerator())
                using (var itr2 = ts2.GrenadeMovement.GetEnumerator())
                {
                    var ind1 = 0;
                    var ind2 = 0;

                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();

                    // The merge relies on both tables enumerating in ascending key order.
                    while (!end1 && !end2)
                    {
                        var c1 = itr1.Current;
                        var c2 = itr2.Current;

                        if (c1.Key == c2.Key)
                        {
                            if (Aftermath.Common.WorldState.GrenadeMovement.DifferForPack(c1.Value, c2.Value))
                            {
                                _updIndices.Add(ind1);
                            }
                                
                            ind1++;
                            end1 = !itr1.MoveNext();
                                
                            ind2++;
                            end2 = !itr2.MoveNext(); 
                            continue;
                        }
                        if (c1.Key > c2.Key)
                        {
                            _addIds.Add(c2.Key);
                                
                            ind2++;
                            end2 = !itr2.MoveNext();
                            continue;
                        }
                        _delIndices.Add(ind1);
                            
                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end1)
                    {
                        _delIndices.Add(ind1);

                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);

                        ind2++;
                        end2 = !itr2.MoveNext();
                    }
                }
                
                // A 0 bit ends this table's section when nothing differs.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                p.PackByte(1, 1);
                
                // The delete and add counts are written only when membership changed.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint) _delIndices.Count, _entityBits);
                    p.PackUInt32((uint) _addIds.Count,     _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                
                // All old entries were deleted, so the reader needs only the delete count.
                if (ts2.GrenadeMovement.Count == 0) return;

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }
                // Added entries are written as positions in ts2's entity id list.
                for (var i = 0; i < _addIds.Count; i++)
                {
                    var ind = ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]);
                    p.PackUInt32((uint)ind, _entityBits);
                }
                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
                
                // Walks old entries and new values together so that each written value lands in
                // ts2's key order.
                using (var vItr2 = ts2.GrenadeMovement.ComponentValues.GetEnumerator())
                {
                    var ind = 0;
                    var iAdd = 0;
                    var iDel = 0;
                    var eInd = 0;
                    var allCount = 0;
                    
                    vItr2.MoveNext();
                    foreach (var c1 in ts1.GrenadeMovement)
                    {
                        // Additions that sort before the current old key are written first.
                        while (iAdd < _addIds.Count && _addIds[iAdd] < c1.Key)
                        {
                            PackGrenadeMovement(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            iAdd++;
                            allCount++;
                        }
                        // A deleted entry consumes no new value.
                        if (iDel < _delIndices.Count && _delIndices[iDel] == ind)
                        {
                            iDel++;
                            ind++;
                            continue;
                        }
                        if (eInd < _updIndices.Count && _updIndices[eInd] == ind)
                        {
                            PackGrenadeMovement(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            allCount++;
                            
                            eInd++;
                            ind++;
                            continue;
                        }
                        
                        // An unchanged entry consumes a new value without writing it.
                        vItr2.MoveNext();
                        allCount++;
                        
                        ind++;
                    }
                    // Additions that sort after every old key close the value list.
                    while (iAdd < _addIds.Count)
                    {
                        PackGrenadeMovement(ts2, vItr2.Current, p, stringIntMap);
                            
                        vItr2.MoveNext();
                        iAdd++;
                        allCount++;
                    }
                }
            }
            /// <summary>
            /// Diffs the GrenadeStats tables with the shared merge and wire layout;
            /// GrenadeStats.DifferForPack marks updates, and PackGrenadeStats writes the values.
            /// </summary>
            private void PackDiffGrenadeStats(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the lists that the previous table's diff left filled.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var itr1 = ts1.GrenadeStats.GetEnumerator())
                using (var itr2 = ts2.GrenadeStats.GetEnumerator())
                {
                    var ind1 = 0;
                    var ind2 = 0;

                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();

                    while (!end1 && !end2)
                    {
                        var c1 = itr1.Current;
                        var c2 = itr2.Current;

                        // A key present in both tables is an update only when DifferForPack
                        // reports a difference; otherwise nothing is recorded for it.
                        if (c1.Key == c2.Key)
                        {
                            if (Aftermath.Common.WorldState.GrenadeStats.DifferForPack(c1.Value, c2.Value))
                            {
                                _updIndices.Add(ind1);
                            }
                                
                            ind1++;
                            end1 = !itr1.MoveNext();
                                
                            ind2++;
                            end2 = !itr2.MoveNext(); 
                            continue;
                        }
                        // A new key below the old one was added, and only the new side advances.
                        if (c1.Key > c2.Key)
                        {
                            _addIds.Add(c2.Key);
                                
                            ind2++;
                            end2 = !itr2.MoveNext();
                            continue;
                        }
                        // An old key below the new one was removed, recorded by its ts1 position.
                        _delIndices.Add(ind1);
                            
                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end1)
                    {
                        _delIndices.Add(ind1);

                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);

                        ind2++;
                        end2 = !itr2.MoveNext();
                    }
                }
                
                // The first bit says whether anything changed at all.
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
                    p.PackUInt32((uint) _delIndices.Count, _entityBits);
                    p.PackUInt32((uint) _addIds.Count,     _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                
                // An empty new table means all old entries were deleted, so nothing beyond the
                // counts is written.
                if (ts2.GrenadeStats.Count == 0) return;

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }
                // Added entries use their index in ts2's entity id list.
                for (var i = 0; i < _addIds.Count; i++)
                {
                    var ind = ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]);
                    p.PackUInt32((uint)ind, _entityBits);
                }
                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
                
                // Emits the new values in ts2 order by stepping vItr2 in step with ts1's entries.
                using (var vItr2 = ts2.GrenadeStats.ComponentValues.GetEnumerator())
                {
                    var ind = 0;
                    var iAdd = 0;
                    var iDel = 0;
                    var eInd = 0;
                    var allCount = 0;
                    
                    vItr2.MoveNext();
                    foreach (var c1 in ts1.GrenadeStats)
                    {
                        // Values of additions that precede the current old key go out first.
                        while (iAdd < _addIds.Count && _addIds[iAdd] < c1.Key)
                        {
                            PackGrenadeStats(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            iAdd++;
                            allCount++;
                        }
                        if (iDel < _delIndices.Count && _delIndices[iDel] == ind)
                        {
                            iDel++;
                            ind++;
                            continue;
                        }
                        // An updated entry writes the ts2 value it is aligned with.
                        if (eInd < _updIndices.Count && _updIndices[eInd] == ind)
                        {
                            PackGrenadeStats(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            allCount++;
                            
                            eInd++;
                            ind++;
                            continue;
                        }
                        
                        vItr2.MoveNext();
                        allCount++;
                        
                        ind++;
                    }
                    // Trailing additions follow the last old key.
                    while (iAdd < _addIds.Count)
                    {
                        PackGrenadeStats(ts2, vItr2.Current, p, stringIntMap);
                            
                        vItr2.MoveNext();
                        iAdd++;
                        allCount++;
                    }
                }
            }
            /// <summary>
            /// Diffs the Heal tables with the same merge, header and value pass, using
            /// Heal.DifferForPack and PackHeal.
            /// </summary>
            private void PackDiffHeal(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared scratch lists must start empty for each table.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var itr1 = ts1.Heal.GetEnumerator())
                using (var itr2 = ts2.Heal.GetEnumerator())
                {
                    var ind1 = 0;
                    var ind2 = 0;

                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();

                    while (!end1 && !end2)
                    {
                        var c1 = itr1.Current;
                        var c2 = itr2.Current;

                        // Kept entries become updates only when DifferForPack reports a change.
                        if (c1.Key == c2.Key)
                        {
                            if (Aftermath.Common.WorldState.Heal.DifferForPack(c1.Value, c2.Value))
                            {
                                _updIndices.Add(ind1);
                            }
                                
                            ind1++;
                            end1 = !itr1.MoveNext();
                                
                            ind2++;
                            end2 = !itr2.MoveNext(); 
                            continue;
                        }
                        if (c1.Key > c2.Key)
                        {
                            _addIds.Add(c2.Key);
                                
                            ind2++;
                            end2 = !itr2.MoveNext();
                            continue;
                        }
                        _delIndices.Add(ind1);
                            
                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    // Old entries still unmatched when the new table ends are deletions.
                    while (!end1)
                    {
                        _delIndices.Add(ind1);

                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);

                        ind2++;
                        end2 = !itr2.MoveNext();
                    }
                }
                
                // If there are no deletions, additions or updates, only a 0 bit is written.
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
                    p.PackUInt32((uint) _delIndices.Count, _entityBits);
                    p.PackUInt32((uint) _addIds.Count,     _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                
                // An empty new table can only mean every old entry was deleted.
                if (ts2.Heal.Count == 0) return;

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }
                for (var i = 0; i < _addIds.Count; i++)
                {
                    // An added entity is written as its index in ts2's entity id list.
                    var ind = ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]);
                    p.PackUInt32((uint)ind, _entityBits);
                }
                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
                
                // Value pass in ts2 key order, interleaving additions with updates.
                using (var vItr2 = ts2.Heal.ComponentValues.GetEnumerator())
                {
                    var ind = 0;
                    var iAdd = 0;
                    var iDel = 0;
                    var eInd = 0;
                    var allCount = 0;
                    
                    vItr2.MoveNext();
                    foreach (var c1 in ts1.Heal)
                    {
                        while (iAdd < _addIds.Count && _addIds[iAdd] < c1.Key)
                        {
                            PackHeal(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            iAdd++;
                            allCount++;
                        }
                        // A deleted position is skipped without touching vItr2.
                        if (iDel < _delIndices.Count && _delIndices[iDel] == ind)
                        {
                            iDel++;
                            ind++;
                            continue;
                        }
                        if (eInd < _updIndices.Count && _updIndices[eInd] == ind)
                        {
                            PackHeal(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            allCount++;
                            
                            eInd++;
                            ind++;
                            continue;
                        }
                        
                        // An unchanged entry advances vItr2 without writing.
                        vItr2.MoveNext();
                        allCount++;
                        
                        ind++;
                    }
                    // Additions beyond the last old key are written at the end.
                    while (iAdd < _addIds.Count)
                    {
                        PackHeal(ts2, vItr2.Current, p, stringIntMap);
                            
                        vItr2.MoveNext();
                        iAdd++;
                        allCount++;
                    }
                }
            }
            /// <summary>
            /// Diffs the Healer tables with the same merge, header and value pass, using
            /// Healer.DifferForPack and PackHealer.
            /// </summary>
            private void PackDiffHealer(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the scratch lists shared with the other table diffs.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var itr1 = ts1.Healer.GetEnumerator())
                using (var itr2 = ts2.Healer.GetEnumerator())
                {
                    var ind1 = 0;
                    var ind2 = 0;

                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();

                    while (!end1 && !end2)
                    {
                        var c1 = itr1.Current;
                        var c2 = itr2.Current;

                        // Equal keys advance both sides and add an update position only if
                        // DifferForPack reports a change.
                        if (c1.Key == c2.Key)
                        {
                            if (Aftermath.Common.WorldState.Healer.DifferForPack(c1.Value, c2.Value))
                            {
                                _updIndices.Add(ind1);
                            }
                                
                            ind1++;
                            end1 = !itr1.MoveNext();
                                
                            ind2++;
                            end2 = !itr2.MoveNext(); 
                            continue;
                        }
                        if (c1.Key > c2.Key)
                        {
                            _addIds.Add(c2.Key);
                                
                            ind2++;
                            end2 = !itr2.MoveNext();
                            continue;
                        }
                        _delIndices.Add(ind1);
                            
                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    // The tail loops turn leftover old keys into deletions and leftover new keys
                    // into additions.
                    while (!end1)
                    {
                        _delIndices.Add(ind1);

                        ind1++;
                        end1 = !itr1.MoveNext();
                    }

                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);

                        ind2++;
                        end2 = !itr2.MoveNext();
                    }
                }
                
                // A 0 bit marks an unchanged Healer table.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                p.PackByte(1, 1);
                
                // The membership bit is 0 when only values changed, and then no delete or add
                // counts follow.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint) _delIndices.Count, _entityBits);
                    p.PackUInt32((uint) _addIds.Count,     _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                
                // An empty new table means every old entry was deleted; the delete count is all
                // the reader needs.
                if (ts2.Healer.Count == 0) return;

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }
                for (var i = 0; i < _addIds.Count; i++)
                {
                    // Added entities are located by BinarySearch in ts2's entity id list.
                    var ind = ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]);
                    p.PackUInt32((uint)ind, _entityBits);
                }
                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
                
                // Writes new values in ts2's key order by aligning ts2's values with ts1's
                // entries.
                using (var vItr2 = ts2.Healer.ComponentValues.GetEnumerator())
                {
                    var ind = 0;
                    var iAdd = 0;
                    var iDel = 0;
                    var eInd = 0;
                    var allCount = 0;
                    
                    // Moves vItr2 onto the first new value, which exists because ts2 is not empty
                    // here.
                    vItr2.MoveNext();
                    foreach (var c1 in ts1.Healer)
                    {
                        // Writes the additions whose keys come before the current old key.
                        while (iAdd < _addIds.Count && _addIds[iAdd] < c1.Key)
                        {
                            PackHealer(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            iAdd++;
                            allCount++;
                        }
                        if (iDel < _delIndices.Count && _delIndices[iDel] == ind)
                        {
                            iDel++;
                            ind++;
                            continue;
                        }
                        // An updated entry writes its aligned ts2 value.
                        if (eInd < _updIndices.Count && _updIndices[eInd] == ind)
                        {
                            PackHealer(ts2, vItr2.Current, p, stringIntMap);
                            
                            vItr2.MoveNext();
                            allCount++;
                            
                            eInd++;
                            ind++;
                            continue;
                        }
                        
                        // An unchanged entry moves vItr2 on without writing.
                        vItr2.MoveNext();
                        allCount++;
                        
                        ind++;
                    }
                    // Writes the additions left after the last old key.
                    while (iAdd < _addIds.Count)
                    {
                        PackHealer(ts2, vItr2.Current, p, stringIntMap);
                            
                        vItr2.MoveNext();
                        iAdd++;
                        allCount++;
                    }
                }
            }   
        }
    }
}
