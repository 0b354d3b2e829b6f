/*
 * Writes the change of each component table, from an older TableSet ts1 to a newer ts2, into a
 * BitPacker. Every method runs the same steps. First a merge over both tables' ascending keys
 * sorts rows into deleted ts1 positions, added keys and changed ts1 positions. Then a presence
 * bit, a bit for structural change, the counts and the positions are written, each count and
 * position _entityBits wide. Last, a second walk writes the ts2 values of added and changed rows
 * in ts2's row order. The lists _delIndices, _addIds and _updIndices are Packer fields shared by
 * every method, so each method clears them first, and two of these methods must not run at the
 * same time on one Packer.
 */
using System.Collections.Generic;
using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;

namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Writes the change of the ExplosiveBarrelStats table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffExplosiveBarrelStats(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The three lists still hold the previous table's results, so they are emptied
                // before this table's merge appends to them.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                // The merge below is correct only when both enumerations yield keys in ascending
                // order; the greater-than test depends on it.
                using (var e1 = ts1.ExplosiveBarrelStats.GetEnumerator())
                {
                    using (var e2 = ts2.ExplosiveBarrelStats.GetEnumerator())
                    {
                        // i counts the ts1 rows consumed, so every value stored in _delIndices or
                        // _updIndices is a position in ts1's enumeration order, not a key.
                        var i = 0;
                        var j = 0;
                        // Calling MoveNext here means an empty table starts out finished. If ts1
                        // is empty, every ts2 row falls to the trailing add loop; if ts2 is empty,
                        // every ts1 row falls to the trailing delete loop.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Equal keys mean the row exists in both sets. It is recorded as an
                            // update only when DifferForPack reports a difference, so unchanged
                            // rows cost no bits later.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.ExplosiveBarrelStats.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // Here the ts1 key is smaller, so ts2 has already passed it and
                                // the row was removed. Example: ts1 keys 3, 5, 8 against ts2 keys
                                // 3, 6, 8, with key 8 changed, gives deletion index 1, addition
                                // key 6 and update index 2.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Once ts2 is exhausted, every remaining ts1 row is deleted, and its
                        // position continues from i.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Once ts1 is exhausted, every remaining ts2 row is an addition.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // A table with no change costs exactly one 0 bit, and nothing else is written for
                // it.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // A 1 bit marks a changed table. The next bit says whether rows were added or
                // removed, so a change made only of updates skips both counts.
                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    // The deletion count precedes the addition count, and a reader must take them
                    // in this order.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                // The update count is written in both branches. In the 3, 5, 8 example the header
                // is bits 1 and 1, then the counts 1, 1 and 1.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With no rows in ts2, the method ends after the counts, so neither positions nor
                // values follow.
                if (ts2.ExplosiveBarrelStats.Count == 0)
                {
                    return;
                }
                // Deletion positions come out ascending, because the merge appended them in walk
                // order.
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // An addition is sent as the position of its key among the first _entityCount
                    // entries of ts2._entityIds, found by binary search. This relies on those ids
                    // being sorted and containing the key.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    // Update positions, like deletion positions, index into ts1's order.
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // This walk writes values in ts2's row order, interleaving additions and updates
                // by key. e advances once for every ts2 row the merge saw, so it always points at
                // the row matching the current decision.
                using (var e = ts2.ExplosiveBarrelStats.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    // Places e on ts2's first value. At least one exists, because of the early
                    // return above.
                    e.MoveNext();
                    foreach (var kvp1 in ts1.ExplosiveBarrelStats)
                    {
                        // Additions with a key below the current ts1 key come before it in ts2, so
                        // their values are written first. In the example, key 6 is written while
                        // the walk stands on ts1 key 8.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackExplosiveBarrelStats(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted ts1 row has no ts2 counterpart, so e stays put while k and m
                        // move to the next deletion and the next ts1 row.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // A changed row shares its key with the ts2 value under e, so that value
                        // is written and e moves past it.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackExplosiveBarrelStats(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // An unchanged ts1 row matches the current ts2 value, which is passed over
                        // without writing any bits.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Additions keyed above every ts1 key are the last ts2 rows and are written in
                    // order. In the example nothing is left here, so the values go out as key 6,
                    // then key 8.
                    while (i < _addIds.Count)
                    {
                        PackExplosiveBarrelStats(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the FloatingMessagesConfig table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffFloatingMessagesConfig(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists so that the merge over FloatingMessagesConfig starts
                // from nothing.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                // ts1 and ts2 are both walked in ascending key order; positions recorded below
                // refer to ts1's sequence.
                using (var e1 = ts1.FloatingMessagesConfig.GetEnumerator())
                {
                    using (var e2 = ts2.FloatingMessagesConfig.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // An enumerator that is empty from the start sets its flag at once,
                        // sending the other side straight to its trailing loop.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Rows present under the same key in both sets are updates only if
                            // FloatingMessagesConfig.DifferForPack says their packed form differs.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.FloatingMessagesConfig.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // ts1's key is absent from ts2, so its ts1 position is recorded as
                                // a deletion.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Any ts1 rows left after ts2 ends are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Any ts2 rows left after ts1 ends are additions; in the 2, 4 example, key
                        // 9 arrives here, giving additions 1 and 9.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // No deletions, additions or updates means the table writes only a single 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Changed-table marker. In the 2, 4 example it is followed by a 1 bit, a deletion
                // count of 0 and an addition count of 2.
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
                // The update count is always present once the table is marked changed; it is 0 in
                // the 2, 4 example.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty FloatingMessagesConfig in ts2 ends the method here, leaving only counts
                // in the stream.
                if (ts2.FloatingMessagesConfig.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                // Each added key is written as its index in ts2's sorted entity id list, searched
                // within the first _entityCount ids.
                for (var j = 0; j < _addIds.Count; j++)
                {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Values are written in ts2's key order. For the 2, 4 example the walk writes key
                // 1 while on ts1 key 2, skips keys 2 and 4 as unchanged, and writes key 9 in the
                // tail loop.
                using (var e = ts2.FloatingMessagesConfig.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.FloatingMessagesConfig)
                    {
                        // Flushes additions that sort before the current ts1 key, keeping the
                        // output in ts2's order.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackFloatingMessagesConfig(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Deleted ts1 rows consume no ts2 value, so e is not moved.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // When m reaches the next update position, the ts2 value under e is the
                        // new version of that row and is written.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackFloatingMessagesConfig(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Rows equal in both sets move e along without output.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Writes additions keyed above every remaining ts1 key, since no ts1 row is
                    // left to interleave with them.
                    while (i < _addIds.Count)
                    {
                        PackFloatingMessagesConfig(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the GrenadeConfig table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffGrenadeConfig(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared lists are reset so that GrenadeConfig's results do not mix with the
                // last table packed.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.GrenadeConfig.GetEnumerator())
                {
                    using (var e2 = ts2.GrenadeConfig.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // A ts1 or ts2 with no rows makes its flag true before the main loop runs.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Matching keys produce an update index only when
                            // GrenadeConfig.DifferForPack reports a change.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.GrenadeConfig.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // The ts1 key is lower, so ts2 dropped it and its ts1 position is
                                // kept as a deletion.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Example: ts1 keys 7, 11 against an empty ts2 skip the main loop
                        // entirely, and both rows are deleted here as positions 0 and 1.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Rows ts2 gained past ts1's last key become additions here.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // A single 0 bit means GrenadeConfig did not change.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // In the 7, 11 example this writes 1, then 1 for the structural change, then a
                // deletion count of 2 and an addition count of 0.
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
                // Update count, 0 in the 7, 11 example.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // In the 7, 11 example ts2 is empty, so the method stops here, and the deletion
                // positions 0 and 1 are not written.
                if (ts2.GrenadeConfig.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                // Additions are located by binary search in ts2's first _entityCount entity ids
                // and written as that index, not as the key.
                for (var j = 0; j < _addIds.Count; j++)
                {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes the ts2 values of added and changed rows in ts2's key order, stepping e
                // once for every ts2 row.
                using (var e = ts2.GrenadeConfig.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.GrenadeConfig)
                    {
                        // Additions whose key precedes the current ts1 key are written before
                        // anything about that ts1 row is decided.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackGrenadeConfig(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deletion match leaves e unmoved, because the removed row has no ts2
                        // value.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // An update match writes the ts2 value that e currently holds, which
                        // carries the same key as ts1's row.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackGrenadeConfig(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows only advance e past their ts2 value.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Writes the additions that sort after ts1's last key.
                    while (i < _addIds.Count)
                    {
                        PackGrenadeConfig(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the InvisibilitySpotStats table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffInvisibilitySpotStats(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Empties the shared lists before InvisibilitySpotStats is compared.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.InvisibilitySpotStats.GetEnumerator())
                {
                    using (var e2 = ts2.InvisibilitySpotStats.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // If either table is empty, its flag is set immediately, and the merge
                        // loop is skipped.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Keys present on both sides become updates when
                            // InvisibilitySpotStats.DifferForPack finds a difference. Example:
                            // keys 1, 3, 5 in both sets, with only key 3 changed, yield update
                            // index 1 and nothing else.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.InvisibilitySpotStats.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A ts1 key below ts2's current key was removed.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Leftover ts1 rows are deleted once ts2 is used up.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Leftover ts2 rows are added once ts1 is used up.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // Nothing changed, so one 0 bit stands for the whole table.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                p.PackByte(1, 1);
                // With no deletions or additions a 0 bit follows, and both structural counts are
                // omitted. The 1, 3, 5 example takes this path.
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
                // Update count, 1 in the 1, 3, 5 example.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // Stops after the counts if ts2 has no InvisibilitySpotStats rows.
                if (ts2.InvisibilitySpotStats.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                // The 1, 3, 5 example writes the single position 1 here.
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Walks ts1 while moving e through ts2's values. In the 1, 3, 5 example, e passes
                // over key 1, writes key 3's new value and passes over key 5.
                using (var e = ts2.InvisibilitySpotStats.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.InvisibilitySpotStats)
                    {
                        // Added rows keyed below the current ts1 key are written ahead of it, in
                        // the order they appear in ts2.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackInvisibilitySpotStats(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Deleted rows advance only the ts1 side, m and k.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // The row at ts1 position m changed, so its new ts2 value, under e, is
                        // written.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackInvisibilitySpotStats(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // An unchanged row is passed on both sides without output.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Additions beyond the last ts1 key are written last.
                    while (i < _addIds.Count)
                    {
                        PackInvisibilitySpotStats(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the ItemInstance table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffItemInstance(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Resets the lists shared with every other PackDiff method.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.ItemInstance.GetEnumerator())
                {
                    using (var e2 = ts2.ItemInstance.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // Starts both enumerators; a set with no ItemInstance rows is finished
                        // from the start.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Matching keys are checked with ItemInstance.DifferForPack, and only
                            // a difference adds ts1 position i to the updates.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.ItemInstance.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // ts1's key is smaller, so ts2 lacks it, and position i is a
                                // deletion.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // ts1 rows that remain after ts2 ends are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // ts2 rows that remain after ts1 ends are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // Example: identical tables, or two empty ones, leave all three lists empty, and
                // the whole diff is this single 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Marks the table changed; the next bit says whether the row set itself changed.
                p.PackByte(1, 1);
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    // Deletion and addition counts, each _entityBits wide, present only when the
                    // row set changed.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                // Written whenever the table changed, including when it is zero.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // No ItemInstance rows in ts2 means nothing follows the counts.
                if (ts2.ItemInstance.Count == 0)
                {
                    return;
                }
                // Deletions are written as ascending positions in ts1's order.
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Additions are written as indices into ts2's sorted entity ids, found among
                    // the first _entityCount entries.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Emits ItemInstance values for additions and updates in ts2's key order by moving
                // e in step with both sides.
                using (var e = ts2.ItemInstance.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.ItemInstance)
                    {
                        // Writes every addition that sorts before the current ts1 key.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackItemInstance(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A removed ts1 row leaves e where it is.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // A changed row's new value is the one under e, so it is written, and e
                        // advances.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackItemInstance(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows are passed silently on both sides.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Remaining additions all sort after ts1's last key.
                    while (i < _addIds.Count)
                    {
                        PackItemInstance(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the ItemType table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffItemType(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists before ItemType is compared.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.ItemType.GetEnumerator())
                {
                    using (var e2 = ts2.ItemType.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // Example: an empty ts1 with ts2 keys 4 and 6 sets over1 at once, so the
                        // main loop never runs and both keys become additions in the trailing
                        // loop.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Keys on both sides are updates only when ItemType.DifferForPack
                            // reports a difference.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.ItemType.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A ts1 key that ts2 has passed is a deletion at ts1 position i.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Trailing ts1 rows are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Trailing ts2 rows are additions; the 4, 6 example records both here.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // An unchanged ItemType table writes only a 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // The 4, 6 example writes 1, then 1, then counts 0 and 2, then an update count of
                // 0.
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

                // Ends after the counts when ts2 has no ItemType rows.
                if (ts2.ItemType.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                // Each added key goes out as its binary-search index in ts2's first _entityCount
                // entity ids.
                for (var j = 0; j < _addIds.Count; j++)
                {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes new ItemType values in ts2's order; e advances once for every ts2 row.
                using (var e = ts2.ItemType.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    // With an empty ts1, as in the 4, 6 example, this loop does nothing, and the
                    // tail loop writes both values.
                    foreach (var kvp1 in ts1.ItemType)
                    {
                        // Flushes additions keyed below the current ts1 key.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackItemType(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Deleted rows have no ts2 value, so e does not move.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // An update at position m writes the ts2 value now under e.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackItemType(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows move e on without writing.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Writes the additions left after the ts1 walk, in ts2 order.
                    while (i < _addIds.Count)
                    {
                        PackItemType(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the ItemViewComponent table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffItemViewComponent(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Resets the shared lists for ItemViewComponent.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.ItemViewComponent.GetEnumerator())
                {
                    using (var e2 = ts2.ItemViewComponent.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // A table without rows flags itself finished before the merge begins.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Shared keys count as updates only if ItemViewComponent.DifferForPack
                            // reports a difference.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.ItemViewComponent.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // Example: ts1 keys 1, 2, 3 against ts2 keys 2, 3 record deletion
                                // position 0 here for key 1.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // ts1 rows after ts2's last key are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // ts2 rows after ts1's last key are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // No change at all is sent as a single 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // The 1, 2, 3 example writes 1, then 1, then a deletion count of 1 and an addition
                // count of 0.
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
                // The update count is written even when zero.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // Without ItemViewComponent rows in ts2, only the counts are sent.
                if (ts2.ItemViewComponent.Count == 0)
                {
                    return;
                }
                // The 1, 2, 3 example sends deletion position 0 here.
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes ItemViewComponent values in ts2's order. e begins at ts2's first row and
                // moves only when a ts2 row is consumed.
                using (var e = ts2.ItemViewComponent.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.ItemViewComponent)
                    {
                        // Additions sorting before the current ts1 key are written first.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackItemViewComponent(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // In the 1, 2, 3 example, ts1 key 1 matches deletion position 0, so e
                        // stays on ts2 key 2 for the next ts1 row.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // The changed row at ts1 position m is written from e.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackItemViewComponent(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows move e along quietly; in the 1, 2, 3 example keys 2 and 3
                        // pass this way.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Writes additions above the last ts1 key.
                    while (i < _addIds.Count)
                    {
                        PackItemViewComponent(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the MapConfig table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffMapConfig(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared lists are cleared so that MapConfig's diff is computed from scratch.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.MapConfig.GetEnumerator())
                {
                    using (var e2 = ts2.MapConfig.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // An empty MapConfig on either side skips the merge loop.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Matching keys go through MapConfig.DifferForPack, and a difference
                            // records ts1 position i.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.MapConfig.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // Key 10 in that example lands here first, as deletion position 0.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Remaining ts1 rows after ts2 ends are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Remaining ts2 rows after ts1 ends are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // An unchanged MapConfig costs one 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // For the 10, 20 example, with key 20 also changed, this writes 1, 1, counts 1 and
                // 1, then an update count of 1.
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

                // An empty ts2 MapConfig stops the output after the counts.
                if (ts2.MapConfig.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                // Key 15 in the example is sent as its index among ts2's first _entityCount entity
                // ids.
                for (var j = 0; j < _addIds.Count; j++)
                {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                // Key 20's ts1 position, 1, is sent as the update in the example.
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes MapConfig values in ts2's order. In the 10, 20 example: ts1 key 10 is
                // skipped as deleted, then key 15 is written before key 20, then key 20 is written
                // as updated.
                using (var e = ts2.MapConfig.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.MapConfig)
                    {
                        // Additions below the current ts1 key are written before that row is
                        // handled.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackMapConfig(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted row uses no ts2 value, so e is not moved.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // The updated ts1 row at m takes its new value from e.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackMapConfig(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows advance e without output.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Writes any additions greater than every ts1 key.
                    while (i < _addIds.Count)
                    {
                        PackMapConfig(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the MatchConfig table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffMatchConfig(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists before comparing MatchConfig.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.MatchConfig.GetEnumerator())
                {
                    using (var e2 = ts2.MatchConfig.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // Empty MatchConfig tables are finished before the merge loop starts.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Example: ts1 keys 2, 8 and ts2 keys 2, 8, 12, with key 2 changed,
                            // record update position 0 here.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.MatchConfig.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A lower ts1 key is absent from ts2 and is therefore deleted.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // ts1 leftovers become deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // ts2 leftovers become additions; key 12 of the example is recorded here.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // No MatchConfig change is sent as one 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // The 2, 8, 12 example writes 1, 1, a deletion count of 0, an addition count of 1
                // and an update count of 1.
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

                // ts2 without MatchConfig rows ends the output after the counts.
                if (ts2.MatchConfig.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                // Additions are sent as indices into ts2's sorted entity ids, within the first
                // _entityCount.
                for (var j = 0; j < _addIds.Count; j++)
                {
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // MatchConfig values follow in ts2's order; for the 2, 8, 12 example these are key
                // 2's new value, then key 12's.
                using (var e = ts2.MatchConfig.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.MatchConfig)
                    {
                        // Writes additions keyed below the current ts1 key first.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackMatchConfig(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Deletions leave e unmoved.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // ts1 key 2 in the example matches update position 0, so the value under e
                        // is written.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackMatchConfig(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Key 8 in the example is unchanged and only moves e on to key 12.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Key 12 is written here, after the walk over ts1 ends.
                    while (i < _addIds.Count)
                    {
                        PackMatchConfig(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the MetaMatchOptions table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffMetaMatchOptions(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Empties the shared lists before MetaMatchOptions is compared.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.MetaMatchOptions.GetEnumerator())
                {
                    using (var e2 = ts2.MetaMatchOptions.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // A table without MetaMatchOptions rows ends its side of the merge
                        // immediately.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Example: a key present on both sides whose values
                            // MetaMatchOptions.DifferForPack treats as equal is consumed here
                            // without recording anything.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.MetaMatchOptions.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // ts1 has a key ts2 lacks, so its position is deleted.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // ts1 rows after the end of ts2 are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // ts2 rows after the end of ts1 are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // If the merge recorded nothing, a single 0 bit represents MetaMatchOptions.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Changed marker, followed by the bit for structural change.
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
                // The update count is written unconditionally once the table is marked changed.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With no MetaMatchOptions rows in ts2, the output stops at the counts.
                if (ts2.MetaMatchOptions.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Added keys become binary-search indices into the first _entityCount of ts2's
                    // entity ids.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes MetaMatchOptions values in ts2's row order, keeping e aligned with the
                // ts2 row for each decision.
                using (var e = ts2.MetaMatchOptions.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.MetaMatchOptions)
                    {
                        // Additions below the current ts1 key are written before it.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackMetaMatchOptions(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deletion match advances the ts1 side only.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // An update match writes e's value and advances every cursor.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackMetaMatchOptions(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows advance e without output.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Writes additions beyond the last ts1 key.
                    while (i < _addIds.Count)
                    {
                        PackMetaMatchOptions(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the StaticBoxCollider table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffStaticBoxCollider(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists for StaticBoxCollider.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.StaticBoxCollider.GetEnumerator())
                {
                    using (var e2 = ts2.StaticBoxCollider.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // An empty StaticBoxCollider table sets its flag before the merge.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            if (kvp1.Key == kvp2.Key)
                            {
                                // Rows under the same key are BoxCollider values, compared with
                                // BoxCollider.DifferForPack; only a difference records an update.
                                if (Aftermath.Common.WorldState.BoxCollider.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A lower ts1 key was removed in ts2.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Remaining ts1 colliders are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Remaining ts2 colliders are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // An unchanged StaticBoxCollider table is one 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Changed marker; the next bit chooses whether the deletion and addition counts
                // follow.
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
                // Update count, present for every changed table.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // No StaticBoxCollider rows in ts2 means the counts are the last output for this
                // table.
                if (ts2.StaticBoxCollider.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Added colliders are identified by their index among ts2's first _entityCount
                    // entity ids.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes collider values for additions and updates in ts2's key order.
                using (var e = ts2.StaticBoxCollider.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.StaticBoxCollider)
                    {
                        // Additions sorting before the current ts1 key are written first.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackStaticBoxCollider(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted collider takes no ts2 value.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // An updated collider's new value is under e.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackStaticBoxCollider(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged colliders move e on without output.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Additions above the last ts1 key are written at the end.
                    while (i < _addIds.Count)
                    {
                        PackStaticBoxCollider(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the StaticCircleCollider table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffStaticCircleCollider(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Resets the shared lists for StaticCircleCollider.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.StaticCircleCollider.GetEnumerator())
                {
                    using (var e2 = ts2.StaticCircleCollider.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // Either side being empty marks it finished immediately.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            if (kvp1.Key == kvp2.Key)
                            {
                                // Matching keys compare CircleCollider values through
                                // CircleCollider.DifferForPack.
                                if (Aftermath.Common.WorldState.CircleCollider.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A ts1 key below the ts2 key is a deletion.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Remaining ts1 rows are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Remaining ts2 rows are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // No change writes only a 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Changed marker, then the structural-change bit.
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
                // The update count is written whether or not structural counts were.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty StaticCircleCollider in ts2 ends the method after the counts.
                if (ts2.StaticCircleCollider.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Additions are sent as ts2 entity-id indices from a binary search over the
                    // first _entityCount ids.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes circle collider values in ts2's key order, with e tracking the ts2 row.
                using (var e = ts2.StaticCircleCollider.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.StaticCircleCollider)
                    {
                        // Earlier-keyed additions are written before the current ts1 row.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackStaticCircleCollider(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Deleted rows leave e in place.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // The updated row's value is written from e.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackStaticCircleCollider(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows advance e without output.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Trailing additions are written in order.
                    while (i < _addIds.Count)
                    {
                        PackStaticCircleCollider(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the Team table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffTeam(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists for the Team table.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.Team.GetEnumerator())
                {
                    using (var e2 = ts2.Team.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // A Team table with no rows finishes its side at once.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Matching keys are updates when Team.DifferForPack reports a
                            // difference.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.Team.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A lower ts1 key means a Team row was removed.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Remaining ts1 rows are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Remaining ts2 rows are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // An unchanged Team table writes one 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Changed marker, followed by the bit for structural change.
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
                // The update count is always written for a changed Team table.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // No Team rows in ts2 ends the method after the counts.
                if (ts2.Team.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Added Team rows are sent as indices into ts2's first _entityCount entity
                    // ids.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Moves e through ts2's Team values in the same pattern as the other tables:
                // additions below the current ts1 key, then deletion, update or unchanged.
                using (var e = ts2.Team.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.Team)
                    {
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted Team row has no ts2 value, so e stays where it is.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Steps past the additions keyed above the last ts1 key.
                    while (i < _addIds.Count)
                    {
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the Transform table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffTransform(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists for Transform.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.Transform.GetEnumerator())
                {
                    using (var e2 = ts2.Transform.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // An empty Transform table sets its flag before the merge loop.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            if (kvp1.Key == kvp2.Key)
                            {
                                // Matching keys compare Transform values with
                                // Transform.DifferForPack.
                                if (Aftermath.Common.WorldState.Transform.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // ts1's lower key is a removed Transform row.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Remaining ts1 rows are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Remaining ts2 rows are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // An unchanged Transform table is a single 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Changed marker; the next bit says whether rows were added or removed.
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
                // The update count follows in every changed case.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // Stops after the counts if ts2 has no Transform rows.
                if (ts2.Transform.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Added rows are sent as binary-search indices within ts2's first _entityCount
                    // entity ids.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes Transform values for additions and updates in ts2's key order.
                using (var e = ts2.Transform.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.Transform)
                    {
                        // Additions keyed below the current ts1 key are written first.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackTransform(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted row leaves e untouched.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // An updated row's ts2 value is under e and is written.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackTransform(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows advance e silently.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Writes additions above the final ts1 key.
                    while (i < _addIds.Count)
                    {
                        PackTransform(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }

            /// <summary>
            /// Writes the change of the WeaponModifier table from ts1 to ts2, in the layout of
            /// PackDiffAmmoPowerUpStats.
            /// </summary>
            private void PackDiffWeaponModifier(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clears the shared lists before WeaponModifier, the last table in this group, is
                // compared.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.WeaponModifier.GetEnumerator())
                {
                    using (var e2 = ts2.WeaponModifier.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // An empty WeaponModifier table finishes its side before the loop.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Shared keys become updates when WeaponModifier.DifferForPack finds a
                            // difference.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.WeaponModifier.DifferForPack(kvp1.Value, kvp2.Value))
                                {
                                    _updIndices.Add(i);
                                }
                                i++;
                                over1 = !e1.MoveNext();
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else if (kvp1.Key > kvp2.Key)
                            {
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A ts1 key ts2 has skipped is a deletion at position i.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // ts1 rows left once ts2 ends are deletions.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // ts2 rows left once ts1 ends are additions.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // An unchanged WeaponModifier table writes one 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Changed marker, then the structural-change bit.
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
                // The update count is written for every changed table.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // No WeaponModifier rows in ts2 ends the output after the counts.
                if (ts2.WeaponModifier.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Added rows are sent as their index in ts2's sorted entity ids, searched
                    // within the first _entityCount.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Writes WeaponModifier values in ts2's key order, moving e once for every ts2
                // row.
                using (var e = ts2.WeaponModifier.ComponentValues.GetEnumerator())
                {
                    var i = 0;
                    var j = 0;
                    var k = 0;
                    var m = 0;
                    var n = 0;
                    e.MoveNext();
                    foreach (var kvp1 in ts1.WeaponModifier)
                    {
                        // Additions keyed below the current ts1 key are written ahead of it.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackWeaponModifier(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted row consumes no ts2 value.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // An updated row's new value is written from e.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackWeaponModifier(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows pass without output.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Additions keyed above every ts1 key close the table's output.
                    while (i < _addIds.Count)
                    {
                        PackWeaponModifier(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
        }
    }
}
