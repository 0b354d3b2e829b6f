/*
 * Writes a bit-packed delta that turns one table of the old TableSet (ts1) into the same table of
 * the new one (ts2), for seven rule-book tables. Every method runs in two phases. First, a sorted
 * merge of both tables' key enumerations fills the shared lists _delIndices, _addIds and
 * _updIndices. Then a header, the three index lists and the changed values are written to the
 * BitPacker. Deleted and updated rows are named by their position in ts1's enumeration order, and
 * added rows by the position BinarySearch finds for their id in ts2's entity id array. The lists
 * and _entityBits are Packer fields, so each method clears the lists first, and two of these calls
 * must not run at the same time on one Packer.
 */
using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;
using System;
namespace Aftermath.Common.RuleBook
{
    partial class TableSet
    {
        public partial class Packer
        {
            /// <summary>
            /// Diffs ts1.AmmoPowerUpStats against ts2.AmmoPowerUpStats and writes the delta to p. A
            /// key present in both tables, for which DifferForPack returns false, costs nothing
            /// beyond the header. Worked example used below: ts1 keys 3, 5, 8 and ts2 keys 3, 6, 8,
            /// 9, where only the value under key 8 differs, give _delIndices [1], _addIds [6, 9]
            /// and _updIndices [2]. The values of keys 6, 8 and 9 are then packed in that order.
            /// </summary>
            private void PackDiffAmmoPowerUpStats(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // These lists are Packer fields shared by every PackDiff method, so they are
                // emptied here; otherwise entries from the previously diffed table would be
                // written as part of this one.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                // The merge below only gives correct results if both enumerations yield keys in
                // ascending order. Out of order, a key present in both tables could be recorded as
                // a delete plus an add.
                using (var e1 = ts1.AmmoPowerUpStats.GetEnumerator())
                {
                    using (var e2 = ts2.AmmoPowerUpStats.GetEnumerator())
                    {
                        // i is the position of e1's current entry in ts1's order, and it is the
                        // value stored in _delIndices and _updIndices.
                        var i = 0;
                        var j = 0;
                        // over1 and over2 mark an exhausted enumerator. An empty table starts
                        // exhausted, so with an empty ts1 every ts2 key becomes an add, and with
                        // an empty ts2 every ts1 position becomes a delete.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Same key in both tables: the row survives. Its ts1 position is
                            // recorded only when DifferForPack reports a difference. In the
                            // example, key 3 is skipped and key 8 records position 2. Both sides
                            // then advance together.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.AmmoPowerUpStats.DifferForPack(kvp1.Value, kvp2.Value))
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
                                // ts1 has already moved past this ts2 key, so the key is absent
                                // from ts1 and is an addition; only e2 advances. In the example,
                                // key 6 is added while ts1 stands at 8.
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // ts1's key is smaller than ts2's, so it is missing from ts2 and
                                // its ts1 position is recorded as a deletion. In the example, key
                                // 5 at position 1 is deleted while ts2 stands at 6.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        // Entries left in ts1 after ts2 runs out have no partner and are deleted
                        // by position. Because the merge visits keys in order, all three lists end
                        // up in ascending order.
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        // Entries left in ts2 after ts1 runs out are added by key; in the example
                        // this is key 9.
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // With no change at all, only the flag value 0 is written and the method returns,
                // so an unchanged table costs just that flag.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                // Otherwise flag 1 is written, followed by a second flag telling whether any
                // deletes or adds follow.
                p.PackByte(1, 1);
                // When only updates exist, the delete and add counts are left out instead of being
                // written as zeros. Example: in a table whose only change is an updated value, the
                // header is flag 1, flag 0, then the update count.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    // The delete count precedes the add count, and the writes below keep the same
                    // order: deletes, adds, updates. Counts and indices all use _entityBits as
                    // their width argument.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }
                // The update count is written on both branches, including when it is zero, such as
                // a diff made only of adds and deletes.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With an empty new table, the method stops after the counts: no index lists and
                // no values are written, even though the delete count may be nonzero. In that case
                // the add and update counts are zero, because ts2 had no keys to add or match.
                if (ts2.AmmoPowerUpStats.Count == 0)
                {
                    return;
                }
                // Deleted positions, in ascending ts1 order; for the example, the single value 1.
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Added rows are not written as their key. Each id is located with
                    // BinarySearch among the first _entityCount entries of ts2._entityIds, and
                    // that result is cast to uint and written. Unlike the delete and update
                    // positions, this index is into the TableSet's entity id array, not a position
                    // within this table.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                // Updated positions, in ascending ts1 order like the deletes; for the example, the
                // single value 2.
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Second pass: walks ts2's values in step with ts1's keys so that values are
                // written only for added and updated rows, in ts2 key order. This relies on
                // ComponentValues yielding values in the same order as the key enumeration used by
                // the merge above.
                using (var e = ts2.AmmoPowerUpStats.ComponentValues.GetEnumerator())
                {
                    var i = 0;//_addIds
                    var j = 0;//_updIndices
                    var k = 0;//_delIndices
                    var m = 0;//当前Index
                    var n = 0;//Pack 的数量
                    // Positions e on ts2's first value; ts2 is known to be non-empty here because
                    // of the early return above.
                    e.MoveNext();
                    // m is kvp1's position in ts1 and is compared with the next pending entry of
                    // _delIndices (through k) and of _updIndices (through j). Both lists are
                    // ascending, so only their next entries need checking.
                    foreach (var kvp1 in ts1.AmmoPowerUpStats)
                    {
                        // Added keys smaller than the current ts1 key come before it in ts2's
                        // order, so their values are packed first and e advances past them. In the
                        // example, the value of 6 is packed here when kvp1 is 8.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackAmmoPowerUpStats(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted ts1 row has no value in ts2, so e is not advanced. In the
                        // example, key 5 leaves e on the value of 6.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // The value under e belongs to this updated row, because added keys ahead
                        // of it were consumed above. It is packed and e advances.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackAmmoPowerUpStats(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Present in both tables and unchanged: its ts2 value is stepped over
                        // without packing, which keeps e aligned with kvp1. In the example this
                        // happens for key 3.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Added keys larger than every ts1 key are packed last, in ascending order; in
                    // the example, key 9. When ts1 is empty the foreach does nothing and every ts2
                    // value is packed here.
                    while (i < _addIds.Count)
                    {
                        PackAmmoPowerUpStats(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
            /// <summary>
            /// Same two-phase delta for BeaconStats, with the same bit layout as the
            /// AmmoPowerUpStats method. Row differences come from BeaconStats.DifferForPack and
            /// values are written by PackBeaconStats. Example: ts1 keys 2, 4 and ts2 keys 1, 2,
            /// with key 2 unchanged, give _addIds [1], _delIndices [1] and no updates.
            /// </summary>
            private void PackDiffBeaconStats(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Cleared for the same reason as in the other methods: the lists are reused Packer
                // fields.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.BeaconStats.GetEnumerator())
                {
                    using (var e2 = ts2.BeaconStats.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // Matching keys advance both enumerators. In the example, key 2
                            // matches after key 1 was added, so i becomes 1 and later names key 4
                            // for deletion.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.BeaconStats.DifferForPack(kvp1.Value, kvp2.Value))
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
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // For the example, the header is flag 1, flag 1, delete count 1, add count 1, then
                // update count 0.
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

                // With no BeaconStats in ts2, only the counts written above remain for this table.
                if (ts2.BeaconStats.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // In the example, key 1 is written as the position BinarySearch gives for it
                    // in ts2's entity id array, not as the key itself.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // In the example, the value of key 1 is packed before ts1's key 2 is reached. Key
                // 2's value is then stepped over, and ts1 position 1 is skipped as deleted, so
                // exactly one value is written.
                using (var e = ts2.BeaconStats.ComponentValues.GetEnumerator())
                {
                    var i = 0;//_addIds
                    var j = 0;//_updIndices
                    var k = 0;//_delIndices
                    var m = 0;//当前Index
                    var n = 0;//Pack 的数量
                    e.MoveNext();
                    foreach (var kvp1 in ts1.BeaconStats)
                    {
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackBeaconStats(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Deleted positions do not consume a ts2 value, so e is left where it is.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackBeaconStats(ts2, e.Current, p, stringIntMap);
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
                    // Added keys beyond the last ts1 key are packed here; the example has none.
                    while (i < _addIds.Count)
                    {
                        PackBeaconStats(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
            /// <summary>
            /// Same delta for CharacterConfig, using CharacterConfig.DifferForPack and
            /// PackCharacterConfig. Example: ts1 and ts2 both hold only key 7, with a differing
            /// value. The output is flag 1, flag 0, update count 1, update index 0, then the packed
            /// value of 7.
            /// </summary>
            private void PackDiffCharacterConfig(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared lists start empty for this table.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.CharacterConfig.GetEnumerator())
                {
                    using (var e2 = ts2.CharacterConfig.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // In the example, key 7 matches and DifferForPack reports a
                            // difference, so position 0 goes into _updIndices.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.CharacterConfig.DifferForPack(kvp1.Value, kvp2.Value))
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
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                p.PackByte(1, 1);
                // With only updates, as in the example, the second flag is 0 and neither the
                // delete count nor the add count is written.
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

                // An empty ts2 CharacterConfig ends the output for this table after the counts.
                if (ts2.CharacterConfig.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Added ids are mapped through ts2's entity id array by BinarySearch, as in
                    // the other tables.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Values are written only for added and updated rows, in ts2 key order, with e
                // kept aligned to ts1's walk.
                using (var e = ts2.CharacterConfig.ComponentValues.GetEnumerator())
                {
                    var i = 0;//_addIds
                    var j = 0;//_updIndices
                    var k = 0;//_delIndices
                    var m = 0;//当前Index
                    var n = 0;//Pack 的数量
                    e.MoveNext();
                    foreach (var kvp1 in ts1.CharacterConfig)
                    {
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackCharacterConfig(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        // In the example, m is 0 and matches _updIndices[0], so the value of key 7
                        // is packed and e advances.
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackCharacterConfig(ts2, e.Current, p, stringIntMap);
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
                    while (i < _addIds.Count)
                    {
                        PackCharacterConfig(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
            /// <summary>
            /// Same delta for CharacterModifier, using CharacterModifier.DifferForPack and
            /// PackCharacterModifier. Example: an empty ts1 and ts2 keys 4, 5 give two adds and
            /// nothing else. The header is flag 1, flag 1, delete count 0, add count 2, update
            /// count 0.
            /// </summary>
            private void PackDiffCharacterModifier(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Lists are reset because the previous PackDiff call left its results in them.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.CharacterModifier.GetEnumerator())
                {
                    using (var e2 = ts2.CharacterModifier.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // With an empty ts1, over1 starts true, the merge loop is skipped and the
                        // trailing ts2 loop turns keys 4 and 5 into adds.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.CharacterModifier.DifferForPack(kvp1.Value, kvp2.Value))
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
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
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

                // This check is passed in the example because ts2 holds two rows.
                if (ts2.CharacterModifier.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Both entity positions for keys 4 and 5 are written before any value.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // In the example the foreach over the empty ts1 does nothing, so both values are
                // packed by the trailing loop below.
                using (var e = ts2.CharacterModifier.ComponentValues.GetEnumerator())
                {
                    var i = 0;//_addIds
                    var j = 0;//_updIndices
                    var k = 0;//_delIndices
                    var m = 0;//当前Index
                    var n = 0;//Pack 的数量
                    e.MoveNext();
                    foreach (var kvp1 in ts1.CharacterModifier)
                    {
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackCharacterModifier(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackCharacterModifier(ts2, e.Current, p, stringIntMap);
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
                    // Remaining added rows are packed in ascending key order, matching the order
                    // their positions were written above.
                    while (i < _addIds.Count)
                    {
                        PackCharacterModifier(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
            /// <summary>
            /// Same delta for Class, using Class.DifferForPack and PackClass. Example: ts1 keys 1,
            /// 2 and an empty ts2 give _delIndices [0, 1]. The output is flag 1, flag 1, delete
            /// count 2, add count 0, update count 0, and then the method returns at the empty-table
            /// check without writing the two positions.
            /// </summary>
            private void PackDiffClass(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The lists are cleared so that only Class rows are counted.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.Class.GetEnumerator())
                {
                    using (var e2 = ts2.Class.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        // An empty ts2 starts with over2 true, so every ts1 entry falls through to
                        // the trailing delete loop.
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.Class.DifferForPack(kvp1.Value, kvp2.Value))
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
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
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

                // Reached with nonzero delete counts when every Class row was removed; the
                // positions are not written in that case.
                if (ts2.Class.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // When reached, each added id is written as its entity array position, found
                    // by BinarySearch over ts2's first _entityCount ids.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // Same value pass as the other tables: added and updated Class rows are packed in
                // ts2 key order.
                using (var e = ts2.Class.ComponentValues.GetEnumerator())
                {
                    var i = 0;//_addIds
                    var j = 0;//_updIndices
                    var k = 0;//_delIndices
                    var m = 0;//当前Index
                    var n = 0;//Pack 的数量
                    e.MoveNext();
                    foreach (var kvp1 in ts1.Class)
                    {
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackClass(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted Class row consumes only its ts1 position m, not a ts2 value.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackClass(ts2, e.Current, p, stringIntMap);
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
                    while (i < _addIds.Count)
                    {
                        PackClass(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
            /// <summary>
            /// Same delta for Client, using Client.DifferForPack and PackClient. Example: identical
            /// Client tables produce no deletes, adds or updates, so only the flag value 0 is
            /// written.
            /// </summary>
            private void PackDiffClient(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The lists are reset before the Client merge.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.Client.GetEnumerator())
                {
                    using (var e2 = ts2.Client.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            // For identical tables, every pair matches here, DifferForPack reports
                            // no difference, and no list grows.
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.Client.DifferForPack(kvp1.Value, kvp2.Value))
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
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
                // This is the exit taken in the identical-tables example: one flag and no counts.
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

                // Stops after the counts when ts2 has no Client rows.
                if (ts2.Client.Count == 0)
                {
                    return;
                }
                for (var j = 0; j < _delIndices.Count; j++)
                {
                    p.PackUInt32((uint)_delIndices[j], _entityBits);
                }
                for (var j = 0; j < _addIds.Count; j++)
                {
                    // Each added Client id is written as its position in ts2's entity id array.
                    p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[j]), _entityBits);
                }
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // ts2's Client values are walked once, with packing limited to added and updated
                // rows.
                using (var e = ts2.Client.ComponentValues.GetEnumerator())
                {
                    var i = 0;//_addIds
                    var j = 0;//_updIndices
                    var k = 0;//_delIndices
                    var m = 0;//当前Index
                    var n = 0;//Pack 的数量
                    e.MoveNext();
                    foreach (var kvp1 in ts1.Client)
                    {
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackClient(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackClient(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged Client rows advance e without output, which keeps the next
                        // update or addition paired with its own value.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    while (i < _addIds.Count)
                    {
                        PackClient(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
            /// <summary>
            /// Same delta for EffectsConfig, using EffectsConfig.DifferForPack and
            /// PackEffectsConfig. Added and updated values come out in ts2 key order. For example,
            /// an added key 6 between an unchanged key 3 and an updated key 8 yields the values of
            /// 6 and then 8.
            /// </summary>
            private void PackDiffEffectsConfig(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The lists are reset before the EffectsConfig merge.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.EffectsConfig.GetEnumerator())
                {
                    using (var e2 = ts2.EffectsConfig.GetEnumerator())
                    {
                        var i = 0;
                        var j = 0;
                        var over1 = !e1.MoveNext();
                        var over2 = !e2.MoveNext();
                        while (!over1 && !over2)
                        {
                            var kvp1 = e1.Current;
                            var kvp2 = e2.Current;
                            if (kvp1.Key == kvp2.Key)
                            {
                                if (Aftermath.Common.RuleBook.EffectsConfig.DifferForPack(kvp1.Value, kvp2.Value))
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
                                // Recorded by key, not position, because the row has no place in
                                // ts1's order; it is converted to an entity array position when
                                // written.
                                _addIds.Add(kvp2.Key);
                                j++;
                                over2 = !e2.MoveNext();
                            }
                            else
                            {
                                // A ts1 key below the current ts2 key is recorded by its ts1
                                // position i.
                                _delIndices.Add(i);
                                i++;
                                over1 = !e1.MoveNext();
                            }
                        }
                        while (!over1)
                        {
                            _delIndices.Add(i);
                            i++;
                            over1 = !e1.MoveNext();
                        }
                        while (!over2)
                        {
                            _addIds.Add(e2.Current.Key);
                            j++;
                            over2 = !e2.MoveNext();
                        }
                    }
                }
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

                // An empty ts2 EffectsConfig ends this table's output after the counts.
                if (ts2.EffectsConfig.Count == 0)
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
                for (var j = 0; j < _updIndices.Count; j++)
                {
                    p.PackUInt32((uint)_updIndices[j], _entityBits);
                }
                // In the value pass, i, j and k index into _addIds, _updIndices and _delIndices,
                // while m is the ts1 position being visited.
                using (var e = ts2.EffectsConfig.ComponentValues.GetEnumerator())
                {
                    var i = 0;//_addIds
                    var j = 0;//_updIndices
                    var k = 0;//_delIndices
                    var m = 0;//当前Index
                    var n = 0;//Pack 的数量
                    e.MoveNext();
                    foreach (var kvp1 in ts1.EffectsConfig)
                    {
                        // Pending adds with keys below the current ts1 key are packed before that
                        // key's own row is handled.
                        while (i < _addIds.Count)
                        {
                            if (_addIds[i] < kvp1.Key)
                            {
                                PackEffectsConfig(ts2, e.Current, p, stringIntMap);
                                e.MoveNext();
                                n++;
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // A deleted position advances k and m but leaves e on the next surviving
                        // ts2 value.
                        if (k < _delIndices.Count && _delIndices[k] == m)
                        {
                            k++;
                            m++;
                            continue;
                        }
                        if (j < _updIndices.Count && _updIndices[j] == m)
                        {
                            PackEffectsConfig(ts2, e.Current, p, stringIntMap);
                            e.MoveNext();
                            n++;
                            j++;
                            m++;
                            continue;
                        }
                        // Unchanged rows step e forward without writing anything.
                        e.MoveNext();
                        n++;
                        m++;
                    }
                    // Adds whose keys lie beyond every ts1 key are written last, finishing this
                    // table's values.
                    while (i < _addIds.Count)
                    {
                        PackEffectsConfig(ts2, e.Current, p, stringIntMap);
                        e.MoveNext();
                        n++;
                        i++;
                    }
                }
            }
        }
    }
}
