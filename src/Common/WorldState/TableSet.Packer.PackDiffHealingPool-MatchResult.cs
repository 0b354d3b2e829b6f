/*
 * Writes into a BitPacker how eight component tables of one TableSet (ts2) differ from those of
 * another (ts1). Each method merge-walks the two tables' enumerators in ascending key order and
 * sorts keys into three groups: deletions, stored as positions in ts1's table; additions, stored
 * as ids found only in ts2; and updates, stored as ts1 positions whose values DifferForPack
 * reports as changed. It then writes presence bits, counts and index lists, each _entityBits wide.
 * For five of the tables it also writes the new values of added and updated entries, in ts2 key
 * order, through the matching PackX method. The _addIds, _delIndices and _updIndices lists are
 * Packer fields that every method clears and refills, so two of these calls cannot overlap on one
 * Packer.
 */
using System.Collections.Generic;
using Aftermath.Common.Packer;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {

            /// <summary>
            /// Encodes ts2's HealingPool table as a change from ts1's. Both enumerators must yield
            /// keys in ascending order, because the merge and the value pass below depend on it.
            /// Worked example: old keys [3,5,8] and new keys [3,6,8], where only key 8's value
            /// differs, produce deletion index 1, added id 6 and update index 2.
            /// </summary>
            void PackDiffHealingPool(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // These scratch lists are shared by every PackDiff method on this Packer, so the
                // previous table's entries must be cleared before this merge fills them.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                // The using blocks dispose both enumerators even if MoveNext or DifferForPack
                // throws part way through the merge.
                using (var itr1 = ts1.HealingPool.GetEnumerator())
                using (var itr2 = ts2.HealingPool.GetEnumerator())
                {
                    // i1 is the position in ts1's table, and it is the value recorded for
                    // deletions and updates. i2 advances in step with ts2.
                    int i1 = 0, i2 = 0;
                    // An empty table starts with its end flag already true. The main loop is then
                    // skipped, and only one of the drain loops below does any work.
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // A key present in both tables survives. Its old position is recorded as
                        // an update only when DifferForPack reports a difference, and both cursors
                        // advance.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.HealingPool.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // The new key is smaller, so it has no match in the old table. It is
                        // recorded by id as an addition, and only the new cursor moves.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // The old key is smaller and missing from the new table, so its old
                        // position becomes a deletion. Because i1 only increases, _delIndices and
                        // _updIndices come out ascending.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    // Old entries left over after the new table ran out have no match, so each is
                    // deleted.
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    // New entries left over are additions. In the worked example nothing remains
                    // here, because both tables end on key 8.
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // A table with no changes costs exactly one zero bit, and nothing else is written
                // for it.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                // A one bit tells the reader that counts follow.
                p.PackByte(1, 1);

                // A second bit separates update-only diffs, which skip the deletion and addition
                // counts. In the example the header is 1, 1, then counts 1 and 1, then the update
                // count 1.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                // The update count is written in both branches, even when it is zero.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // When ts2's table is empty, the method stops after the counts, so no index lists
                // or values are written for this table.
                if (ts2.HealingPool.Count == 0)
                    return;

                // Deletions are written as ascending positions in ts1's table, not as entity ids.
                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Each addition is written as the result of BinarySearch for its id over
                // ts2._entityIds within ts2._entityCount, cast to uint, rather than as the raw id.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                // Updates are written as ts1 positions, which are the same positions the value
                // pass below compares against index.
                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // The value pass walks ts1's keys while a cursor moves over ts2's ComponentValues,
                // which must be in the same order as ts2's keys. The cursor advances once for
                // every entry that exists in ts2, written or not, so itr.Current stays on the ts2
                // value matching the merge position.
                using (var itr = ts2.HealingPool.ComponentValues.GetEnumerator())
                {
                    int addIt = 0, delIt = 0, updIt = 0, index = 0, cv = 0;

                    // Moves the cursor onto ts2's first value. The early return above means ts2
                    // has at least one entry at this point.
                    itr.MoveNext();
                    foreach (var kv in ts1.HealingPool)
                    {
                        // Added ids below the current old key come before it in ts2's order, so
                        // their values are written first. In the example, reaching old key 8 first
                        // writes the value for added key 6.
                        for (; addIt < _addIds.Count && _addIds[addIt] < kv.Key; addIt++)
                        {
                            PackHealingPool(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                        }
                        // A deleted old entry has no value in ts2. index advances, but the value
                        // cursor stays where it is.
                        if (delIt < _delIndices.Count && _delIndices[delIt] == index)
                        {
                            delIt++; index++;
                            continue;
                        }
                        // An updated entry's new value is written and the cursor moves past it. In
                        // the example this writes key 8's value at index 2.
                        if (updIt < _updIndices.Count && _updIndices[updIt] == index)
                        {
                            PackHealingPool(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                            updIt++; index++;
                            continue;
                        }
                        // An unchanged entry still occupies a slot in ts2's values, so the cursor
                        // skips it without writing.
                        itr.MoveNext(); cv++;
                        index++;
                    }
                    // Additions above the last old key are written after the loop. This keeps
                    // every written value in ts2's key order, matching the order of the added ids
                    // and update indices.
                    for (; addIt < _addIds.Count; addIt++)
                    {
                        PackHealingPool(ts2, itr.Current, p, stringIntMap);
                        itr.MoveNext(); cv++;
                    }
                }
            }

            /// <summary>
            /// Same encoding as PackDiffHealingPool, applied to the Health table. Values are
            /// compared with Health.DifferForPack, and added or updated values are written by
            /// PackHealth.
            /// </summary>
            void PackDiffHealth(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears what the previous PackDiff call left in the shared lists.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                using (var itr1 = ts1.Health.GetEnumerator())
                using (var itr2 = ts2.Health.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // A matching key is an update only if Health.DifferForPack reports the two
                        // values as different. Otherwise it contributes nothing.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.Health.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key seen only in ts2 is queued by id. Its value is written later by
                        // the value pass.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key seen only in ts1 is queued by its ts1 position, which is what the
                        // value pass compares index against.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // Writes zero bits for Health beyond this single flag when nothing was added,
                // removed or changed.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // With only updates, a zero bit replaces both structural counts. For example, two
                // changed entries and no additions or deletions give 1, 0, then 2.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With ts2's Health table empty, the method returns after the counts and writes no
                // positions.
                if (ts2.Health.Count == 0)
                    return;

                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Added entities are located in ts2's sorted id array by BinarySearch, and that
                // result is what gets packed.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // ts2's Health values must be in the same order as the keys the merge saw, so that
                // advancing the cursor once per surviving or added entry keeps it aligned.
                using (var itr = ts2.Health.ComponentValues.GetEnumerator())
                {
                    int addIt = 0, delIt = 0, updIt = 0, index = 0, cv = 0;

                    itr.MoveNext();
                    foreach (var kv in ts1.Health)
                    {
                        for (; addIt < _addIds.Count && _addIds[addIt] < kv.Key; addIt++)
                        {
                            PackHealth(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                        }
                        // Deleted entries exist only in ts1, so the ts2 value cursor does not move
                        // for them.
                        if (delIt < _delIndices.Count && _delIndices[delIt] == index)
                        {
                            delIt++; index++;
                            continue;
                        }
                        if (updIt < _updIndices.Count && _updIndices[updIt] == index)
                        {
                            PackHealth(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                            updIt++; index++;
                            continue;
                        }
                        itr.MoveNext(); cv++;
                        index++;
                    }
                    // Trailing additions, whose ids are larger than every ts1 key, are written
                    // last, in ascending id order.
                    for (; addIt < _addIds.Count; addIt++)
                    {
                        PackHealth(ts2, itr.Current, p, stringIntMap);
                        itr.MoveNext(); cv++;
                    }
                }
            }

            /// <summary>
            /// Same encoding as PackDiffHealingPool, applied to the HostilityGroup table. It uses
            /// HostilityGroup.DifferForPack for comparison and PackHostilityGroup for the values.
            /// </summary>
            void PackDiffHostilityGroup(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Empties the shared lists so that the counts below reflect only HostilityGroup
                // changes.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                using (var itr1 = ts1.HostilityGroup.GetEnumerator())
                using (var itr2 = ts2.HostilityGroup.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // Equal keys advance both enumerators together. The old position is stored
                        // only when the values differ for packing.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.HostilityGroup.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // ts2 has a key that ts1 lacks, so it is an addition.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // ts1 has a key that ts2 lacks, so its ts1 position is a deletion.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // The single zero bit is the full encoding when HostilityGroup is unchanged.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // The add and delete counts are written only when at least one of them is nonzero.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty HostilityGroup table in ts2 ends the encoding right after the counts.
                if (ts2.HostilityGroup.Count == 0)
                    return;

                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Each added id is turned into its BinarySearch result in ts2._entityIds before
                // being packed.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // Walks ts1's HostilityGroup keys to decide which ts2 values to write and which to
                // skip.
                using (var itr = ts2.HostilityGroup.ComponentValues.GetEnumerator())
                {
                    int addIt = 0, delIt = 0, updIt = 0, index = 0, cv = 0;

                    itr.MoveNext();
                    foreach (var kv in ts1.HostilityGroup)
                    {
                        // Writes any added values whose ids sort before the current ts1 key.
                        for (; addIt < _addIds.Count && _addIds[addIt] < kv.Key; addIt++)
                        {
                            PackHostilityGroup(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                        }
                        // Deleted positions consume index only, because ts2 holds no value for
                        // them.
                        if (delIt < _delIndices.Count && _delIndices[delIt] == index)
                        {
                            delIt++; index++;
                            continue;
                        }
                        // Updated positions write the ts2 value and move the cursor past it.
                        if (updIt < _updIndices.Count && _updIndices[updIt] == index)
                        {
                            PackHostilityGroup(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                            updIt++; index++;
                            continue;
                        }
                        // Unchanged positions move the cursor past their ts2 value without writing
                        // it.
                        itr.MoveNext(); cv++;
                        index++;
                    }
                    // Writes the added values that remain after the last ts1 key.
                    for (; addIt < _addIds.Count; addIt++)
                    {
                        PackHostilityGroup(ts2, itr.Current, p, stringIntMap);
                        itr.MoveNext(); cv++;
                    }
                }
            }

            /// <summary>
            /// Encodes the Invincibility table with the same header, counts and index lists as the
            /// other methods, but with no value pass. The encoding therefore ends after the update
            /// indices.
            /// </summary>
            void PackDiffInvincibility(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared lists are reset before this table's merge refills them.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                using (var itr1 = ts1.Invincibility.GetEnumerator())
                using (var itr2 = ts2.Invincibility.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // An Invincibility entry present in both tables is listed as an update
                        // only when Invincibility.DifferForPack reports it changed.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.Invincibility.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A smaller key in ts2 has no counterpart in ts1 and is recorded as an
                        // addition.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A smaller key in ts1 has been removed in ts2 and is recorded as a
                        // deletion at position i1.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // A single zero bit stands for an unchanged Invincibility table.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // The deletion and addition counts appear only if there are structural changes.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // When ts2's Invincibility table is empty, only the counts are written.
                if (ts2.Invincibility.Count == 0)
                    return;

                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Added ids are written as their BinarySearch result in ts2._entityIds.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                // These update positions are the last thing this method writes. No component
                // values follow them.
                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
            }

            /// <summary>
            /// Same header, counts and index lists as PackDiffInvincibility, applied to the
            /// Invisible table. No component values are written.
            /// </summary>
            void PackDiffInvisible(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Reset of the shared scratch lists for the Invisible merge.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                using (var itr1 = ts1.Invisible.GetEnumerator())
                using (var itr2 = ts2.Invisible.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // A key present in both tables becomes an update only when
                        // Invisible.DifferForPack reports the values as differing.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.Invisible.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key only in ts2 is an addition.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key only in ts1 is a deletion at its ts1 position.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // A single zero bit means no Invisible changes.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // An update-only diff writes a zero bit instead of the two structural counts.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With an empty Invisible table in ts2, the method returns after the counts.
                if (ts2.Invisible.Count == 0)
                    return;

                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Each addition is written as ts2's BinarySearch position for the id.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                // The method ends after the update positions.
                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
            }

            /// <summary>
            /// Same encoding as PackDiffHealingPool, applied to the Kill table. It uses
            /// Kill.DifferForPack for comparison and PackKill for the values.
            /// </summary>
            void PackDiffKill(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists so that no entries from an earlier table leak into
                // Kill's counts.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                using (var itr1 = ts1.Kill.GetEnumerator())
                using (var itr2 = ts2.Kill.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // Both tables hold this Kill key. Its ts1 position is kept only if the
                        // values differ.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.Kill.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A Kill key that appears only in ts2 is an addition.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A Kill key that appears only in ts1 is a deletion.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // An unchanged Kill table is encoded as one zero bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // A zero bit here tells the reader that only the update count follows.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty Kill table in ts2 stops the encoding after the counts.
                if (ts2.Kill.Count == 0)
                    return;

                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Additions are written as ts2 BinarySearch positions, not as ids.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // The Kill value pass keeps the ts2 cursor aligned by advancing it for every ts2
                // entry it meets, whether or not it writes a value.
                using (var itr = ts2.Kill.ComponentValues.GetEnumerator())
                {
                    int addIt = 0, delIt = 0, updIt = 0, index = 0, cv = 0;

                    itr.MoveNext();
                    foreach (var kv in ts1.Kill)
                    {
                        // Added Kill entries that sort before the current ts1 key are written
                        // first.
                        for (; addIt < _addIds.Count && _addIds[addIt] < kv.Key; addIt++)
                        {
                            PackKill(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                        }
                        // A deleted Kill entry leaves the ts2 cursor untouched.
                        if (delIt < _delIndices.Count && _delIndices[delIt] == index)
                        {
                            delIt++; index++;
                            continue;
                        }
                        // An updated Kill entry writes the new value.
                        if (updIt < _updIndices.Count && _updIndices[updIt] == index)
                        {
                            PackKill(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                            updIt++; index++;
                            continue;
                        }
                        // An unchanged Kill entry is passed over in ts2's values.
                        itr.MoveNext(); cv++;
                        index++;
                    }
                    // The remaining added Kill entries, which sort after every ts1 key, are
                    // written here.
                    for (; addIt < _addIds.Count; addIt++)
                    {
                        PackKill(ts2, itr.Current, p, stringIntMap);
                        itr.MoveNext(); cv++;
                    }
                }
            }

            /// <summary>
            /// Same encoding as PackDiffHealingPool, applied to the LastDamageDirection table. It
            /// uses LastDamageDirection.DifferForPack for comparison and PackLastDamageDirection
            /// for the values.
            /// </summary>
            void PackDiffLastDamageDirection(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Resets the shared lists before this table is merged.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                using (var itr1 = ts1.LastDamageDirection.GetEnumerator())
                using (var itr2 = ts2.LastDamageDirection.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // A LastDamageDirection key in both tables is an update only if its values
                        // differ for packing.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.LastDamageDirection.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key present only in ts2 is queued as an addition.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key present only in ts1 is queued as a deletion by position.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // One zero bit means LastDamageDirection has no changes.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // The structural counts are written only when there are additions or deletions.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // When ts2's LastDamageDirection table is empty, nothing follows the counts.
                if (ts2.LastDamageDirection.Count == 0)
                    return;

                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Added ids are translated through BinarySearch on ts2._entityIds before packing.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);

                // Writes the new LastDamageDirection values for additions and updates, in ts2 key
                // order.
                using (var itr = ts2.LastDamageDirection.ComponentValues.GetEnumerator())
                {
                    int addIt = 0, delIt = 0, updIt = 0, index = 0, cv = 0;

                    itr.MoveNext();
                    foreach (var kv in ts1.LastDamageDirection)
                    {
                        // Values for added entries that come before the current ts1 key are
                        // written here.
                        for (; addIt < _addIds.Count && _addIds[addIt] < kv.Key; addIt++)
                        {
                            PackLastDamageDirection(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                        }
                        // A deleted position has no ts2 value to skip, so only index moves.
                        if (delIt < _delIndices.Count && _delIndices[delIt] == index)
                        {
                            delIt++; index++;
                            continue;
                        }
                        // An updated position writes its ts2 value and advances the cursor.
                        if (updIt < _updIndices.Count && _updIndices[updIt] == index)
                        {
                            PackLastDamageDirection(ts2, itr.Current, p, stringIntMap);
                            itr.MoveNext(); cv++;
                            updIt++; index++;
                            continue;
                        }
                        // An unchanged position advances the cursor past its ts2 value.
                        itr.MoveNext(); cv++;
                        index++;
                    }
                    // Added entries beyond the last ts1 key are written at the end.
                    for (; addIt < _addIds.Count; addIt++)
                    {
                        PackLastDamageDirection(ts2, itr.Current, p, stringIntMap);
                        itr.MoveNext(); cv++;
                    }
                }
            }

            /// <summary>
            /// Same header, counts and index lists as PackDiffInvincibility, applied to the
            /// MatchResult table. No component values are written.
            /// </summary>
            void PackDiffMatchResult(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared scratch lists are cleared for the MatchResult merge.
                _addIds.Clear(); _delIndices.Clear(); _updIndices.Clear();
                    
                using (var itr1 = ts1.MatchResult.GetEnumerator())
                using (var itr2 = ts2.MatchResult.GetEnumerator())
                {
                    int i1 = 0, i2 = 0;
                    var end1 = !itr1.MoveNext();
                    var end2 = !itr2.MoveNext();
                    while (!end1 && !end2)
                    {
                        var kv1 = itr1.Current;
                        var kv2 = itr2.Current;

                        // A key present in both tables is an update only when
                        // MatchResult.DifferForPack reports a difference.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.MatchResult.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(i1);
                            i1++; end1 = !itr1.MoveNext();
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key only in ts2 is an addition.
                        if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);
                            i2++; end2 = !itr2.MoveNext();
                            continue;
                        }

                        // A key only in ts1 is a deletion at its ts1 position.
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end1)
                    {
                        _delIndices.Add(i1);
                        i1++; end1 = !itr1.MoveNext();
                    }
                    while (!end2)
                    {
                        _addIds.Add(itr2.Current.Key);
                        i2++; end2 = !itr2.MoveNext();
                    }
                }

                // An unchanged MatchResult table is encoded as one zero bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // A zero bit here means only the update count follows.
                if (_delIndices.Count + _addIds.Count == 0)
                    p.PackByte(0, 1);
                else
                {
                    p.PackByte(1, 1);
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // When ts2's MatchResult table is empty, only the counts are written.
                if (ts2.MatchResult.Count == 0)
                    return;

                for (int i = 0; i < _delIndices.Count; i++)
                    p.PackUInt32((uint)_delIndices[i], _entityBits);

                // Additions are written as ts2 BinarySearch positions.
                for (int i = 0; i < _addIds.Count; i++)
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);

                // The update positions are the final output for MatchResult. No values follow
                // them.
                for (int i = 0; i < _updIndices.Count; i++)
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
            }
        }
    }
}
