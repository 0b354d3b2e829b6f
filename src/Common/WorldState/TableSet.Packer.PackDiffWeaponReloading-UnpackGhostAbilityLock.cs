/*
 * Encodes how each listed component table changed between an old and a new world-state snapshot,
 * and decodes single components from a bit stream. Each diff routine walks the old and new tables
 * together in key order and fills three scratch lists held by the Packer: additions by entity id,
 * and deletions and updates by old-table position. It then writes change flags, counts, positions
 * and, for most tables, the new values of added and changed entries in new-table order. The
 * scratch lists are cleared at the start of every diff, so each diff's results last only until the
 * next diff starts. The unpack routines read fields at fixed bit widths and reset some fields to
 * zero or false without reading them. They turn 1-based entity references into entities through
 * the table set, where zero means null and CheckEntityRef rejects values outside the used range.
 */
using System.Collections.Generic;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        // Pack
        public sealed partial class Packer
        {

            //Pack Diff WeaponReloading
            private void PackDiffWeaponReloading(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Diffs the WeaponReloading table of the old set ts1 against the new set ts2. The
                // merge below works only if both tables enumerate in ascending key order. The
                // three lists are Packer fields reused by every diff method, so they are cleared
                // first to drop the previous table's results.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                // Sorted merge: on equal keys both enumerators advance, and otherwise only the
                // side with the smaller key advances. Each entry of either table is therefore
                // visited exactly once.
                using (var e1 = ts1.WeaponReloading.GetEnumerator())
                using (var e2 = ts2.WeaponReloading.GetEnumerator())
                {
                    // i1 counts positions in the old table and i2 in the new one. Deletions and
                    // updates are stored as old-table positions, additions as entity ids.
                    var i1 = 0;
                    var i2 = 0;
                    // e1IsMoved and e2IsMoved become true once their enumerator is exhausted. An
                    // empty table therefore skips the merge loop and leaves all the work to the
                    // tail loops.
                    var e1IsMoved = !e1.MoveNext();
                    var e2IsMoved = !e2.MoveNext();
                    while (!e1IsMoved && !e2IsMoved)
                    {
                        var current1 = e1.Current;
                        var current2 = e2.Current;
                        if (current1.Key == current2.Key)
                        {
                            // The entity exists in both tables. It becomes an update only when
                            // DifferForPack reports a difference, and its old-table position is
                            // recorded.
                            if (Aftermath.Common.WorldState.WeaponReloading.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(i1);
                            }

                            i1++;
                            e1IsMoved = !e1.MoveNext();
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            // The old key is already past this new key, so the new key has no old
                            // entry and the entity was added.
                            _addIds.Add(current2.Key);
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else
                        {
                            // The old key is smaller than the current new key, so the entity has
                            // no entry in the new table and counts as deleted. Example: old keys
                            // 3,5,8 and new keys 3,6,8 give deletion position 1 (key 5) and
                            // addition id 6. They also give update position 0 if key 3's value
                            // changed.
                            _delIndices.Add(i1);
                            i1++;
                            e1IsMoved = !e1.MoveNext();
                        }
                    }

                    // Old entries left after the new table runs out are all deletions, and new
                    // entries left after the old one runs out are all additions.
                    while (!e1IsMoved)
                    {
                        _delIndices.Add(i1);
                        i1++;
                        e1IsMoved = !e1.MoveNext();
                    }

                    while (!e2IsMoved)
                    {
                        _addIds.Add(e2.Current.Key);
                        i2++;
                        e2IsMoved = !e2.MoveNext();
                    }
                }

                // The first header bit says whether the table changed at all, so an unchanged
                // table costs a single zero bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                // The second bit says whether any entries were added or removed. When only values
                // changed, the deletion and addition counts are left out of the stream.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);
                    // The deletion count comes before the addition count, and the update count
                    // follows in either branch, so a reader must take them in that order.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);
                // With an empty new table, every change is a deletion. The method stops after the
                // counts and writes no positions, which also keeps the value pass from starting on
                // an empty enumerator.
                if (ts2.WeaponReloading.Count == 0)
                {
                    return;
                }

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    // Deletion positions are 0-based positions in the old table, written in
                    // ascending order as the merge produced them.
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; i++)
                {
                    // Each addition is written as the entity's position in the new set's sorted
                    // entity id array, found by binary search over the first _entityCount ids,
                    // rather than as the id itself.
                    p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; i++)
                {
                    // Update positions are also old-table positions, so a reader can locate an
                    // existing entry without its id.
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The value pass walks the old table again beside the new table's values. It
                // writes the new value of every added or updated entry, interleaved in new-table
                // key order.
                using (var e2 = ts2.WeaponReloading.ComponentValues.GetEnumerator())
                {
                    // Here i1 steps through _addIds and i2 is the old-table position. di and ui
                    // step through _delIndices and _updIndices, and i follows the new-table
                    // position.
                    int i1 = 0, i2 = 0, di = 0, ui = 0, i = 0;
                    // Puts e2 on the first new value; the early return above guarantees that there
                    // is one.
                    e2.MoveNext();
                    foreach (var current1 in ts1.WeaponReloading)
                    {
                        // Added ids smaller than the current old key come earlier in the new
                        // table. Each one is written and e2 is advanced past it before the old
                        // entry is handled.
                        for (; i1 < _addIds.Count && _addIds[i1] < current1.Key; i1++)
                        {
                            PackWeaponReloading(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                        }

                        // A deleted old entry has no counterpart among the new values, so e2 stays
                        // put and only the old position moves on.
                        if (di < _delIndices.Count && _delIndices[di] == i2)
                        {
                            di++;
                            i2++;
                            continue;
                        }

                        // Updated entry: the new value is written and both sides advance.
                        if (ui < _updIndices.Count && _updIndices[ui] == i2)
                        {
                            PackWeaponReloading(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                            ui++;
                            i2++;
                            continue;
                        }

                        // Unchanged entry: nothing is written, but e2 still advances to stay
                        // aligned with the old table. Tracing old 3,5,8 and new 3,6,8 with key 3
                        // changed: key 3 is written, key 5 is skipped, addition 6 is written
                        // before key 8, and key 8 only advances e2.
                        e2.MoveNext();
                        i++;
                        i2++;
                    }

                    // Additions whose ids exceed every old key sit at the end of the new table, so
                    // they are written last.
                    for (; i1 < _addIds.Count; i1++)
                    {
                        PackWeaponReloading(ts2, e2.Current, p, stringIntMap);
                        e2.MoveNext();
                        i++;
                    }
                }
            }
            //Pack Diff WeaponRising
            private void PackDiffWeaponRising(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Diffs the WeaponRising table with the same merge, header, index and value layout
                // as the WeaponReloading diff, writing values through PackWeaponRising.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.WeaponRising.GetEnumerator())
                using (var e2 = ts2.WeaponRising.GetEnumerator())
                {
                    var i1 = 0;
                    var i2 = 0;
                    var e1IsMoved = !e1.MoveNext();
                    var e2IsMoved = !e2.MoveNext();
                    while (!e1IsMoved && !e2IsMoved)
                    {
                        var current1 = e1.Current;
                        var current2 = e2.Current;
                        if (current1.Key == current2.Key)
                        {
                            // Entities whose WeaponRising values DifferForPack considers equal are
                            // left out entirely and cost no bits.
                            if (Aftermath.Common.WorldState.WeaponRising.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(i1);
                            }

                            i1++;
                            e1IsMoved = !e1.MoveNext();
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            _addIds.Add(current2.Key);
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            i1++;
                            e1IsMoved = !e1.MoveNext();
                        }
                    }

                    while (!e1IsMoved)
                    {
                        _delIndices.Add(i1);
                        i1++;
                        e1IsMoved = !e1.MoveNext();
                    }

                    while (!e2IsMoved)
                    {
                        _addIds.Add(e2.Current.Key);
                        i2++;
                        e2IsMoved = !e2.MoveNext();
                    }
                }

                // Example: one deletion and no updates writes bits 1 and 1, then deletion count 1,
                // addition count 0 and update count 0. After that comes the single deletion
                // position, and no values.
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
                if (ts2.WeaponRising.Count == 0)
                {
                    return;
                }

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; i++)
                {
                    // The added id comes from ts2's own table, and its position is looked up among
                    // the first _entityCount ids of ts2.
                    p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                using (var e2 = ts2.WeaponRising.ComponentValues.GetEnumerator())
                {
                    int i1 = 0, i2 = 0, di = 0, ui = 0, i = 0;
                    e2.MoveNext();
                    foreach (var current1 in ts1.WeaponRising)
                    {
                        for (; i1 < _addIds.Count && _addIds[i1] < current1.Key; i1++)
                        {
                            PackWeaponRising(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                        }

                        // The deletion check comes before the update check. The merge records each
                        // old position in at most one of the two lists, so the order only decides
                        // which list is consulted first.
                        if (di < _delIndices.Count && _delIndices[di] == i2)
                        {
                            di++;
                            i2++;
                            continue;
                        }

                        if (ui < _updIndices.Count && _updIndices[ui] == i2)
                        {
                            PackWeaponRising(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                            ui++;
                            i2++;
                            continue;
                        }

                        e2.MoveNext();
                        i++;
                        i2++;
                    }

                    for (; i1 < _addIds.Count; i1++)
                    {
                        PackWeaponRising(ts2, e2.Current, p, stringIntMap);
                        e2.MoveNext();
                        i++;
                    }
                }
            }
            //Pack Diff WeaponShooting
            private void PackDiffWeaponShooting(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Diffs the WeaponShooting table with the same layout as the diffs above, writing
                // values through PackWeaponShooting.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.WeaponShooting.GetEnumerator())
                using (var e2 = ts2.WeaponShooting.GetEnumerator())
                {
                    var i1 = 0;
                    var i2 = 0;
                    var e1IsMoved = !e1.MoveNext();
                    var e2IsMoved = !e2.MoveNext();
                    // Example with an empty old table: this loop never runs, every new key falls
                    // to the additions tail loop, and the diff consists only of additions.
                    while (!e1IsMoved && !e2IsMoved)
                    {
                        var current1 = e1.Current;
                        var current2 = e2.Current;
                        if (current1.Key == current2.Key)
                        {
                            if (Aftermath.Common.WorldState.WeaponShooting.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(i1);
                            }

                            i1++;
                            e1IsMoved = !e1.MoveNext();
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            _addIds.Add(current2.Key);
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            i1++;
                            e1IsMoved = !e1.MoveNext();
                        }
                    }

                    while (!e1IsMoved)
                    {
                        _delIndices.Add(i1);
                        i1++;
                        e1IsMoved = !e1.MoveNext();
                    }

                    while (!e2IsMoved)
                    {
                        _addIds.Add(e2.Current.Key);
                        i2++;
                        e2IsMoved = !e2.MoveNext();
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
                // An empty new table after a non-empty old one yields only the header and a
                // deletion count equal to the old table's size.
                if (ts2.WeaponShooting.Count == 0)
                {
                    return;
                }

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; i++)
                {
                    p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                using (var e2 = ts2.WeaponShooting.ComponentValues.GetEnumerator())
                {
                    int i1 = 0, i2 = 0, di = 0, ui = 0, i = 0;
                    e2.MoveNext();
                    // With an empty old table this loop body never runs, and every new value is
                    // written by the trailing additions loop.
                    foreach (var current1 in ts1.WeaponShooting)
                    {
                        for (; i1 < _addIds.Count && _addIds[i1] < current1.Key; i1++)
                        {
                            PackWeaponShooting(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                        }

                        if (di < _delIndices.Count && _delIndices[di] == i2)
                        {
                            di++;
                            i2++;
                            continue;
                        }

                        if (ui < _updIndices.Count && _updIndices[ui] == i2)
                        {
                            PackWeaponShooting(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                            ui++;
                            i2++;
                            continue;
                        }

                        e2.MoveNext();
                        i++;
                        i2++;
                    }

                    for (; i1 < _addIds.Count; i1++)
                    {
                        PackWeaponShooting(ts2, e2.Current, p, stringIntMap);
                        e2.MoveNext();
                        i++;
                    }
                }
            }
            //Pack Diff WeaponStats
            private void PackDiffWeaponStats(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Diffs the WeaponStats table with the same merge and header as the other diffs.
                // The method ends after the three position lists, so no component values are
                // written for added or updated entries.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.WeaponStats.GetEnumerator())
                using (var e2 = ts2.WeaponStats.GetEnumerator())
                {
                    var i1 = 0;
                    var i2 = 0;
                    var e1IsMoved = !e1.MoveNext();
                    var e2IsMoved = !e2.MoveNext();
                    while (!e1IsMoved && !e2IsMoved)
                    {
                        var current1 = e1.Current;
                        var current2 = e2.Current;
                        if (current1.Key == current2.Key)
                        {
                            if (Aftermath.Common.WorldState.WeaponStats.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(i1);
                            }

                            i1++;
                            e1IsMoved = !e1.MoveNext();
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            _addIds.Add(current2.Key);
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            i1++;
                            e1IsMoved = !e1.MoveNext();
                        }
                    }

                    while (!e1IsMoved)
                    {
                        _delIndices.Add(i1);
                        i1++;
                        e1IsMoved = !e1.MoveNext();
                    }

                    while (!e2IsMoved)
                    {
                        _addIds.Add(e2.Current.Key);
                        i2++;
                        e2IsMoved = !e2.MoveNext();
                    }
                }

                // Equal old and new tables leave all three lists empty and produce one zero bit.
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
                // As in the other diffs, an empty new table ends the output after the counts.
                if (ts2.WeaponStats.Count == 0)
                {
                    return;
                }

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; i++)
                {
                    p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }
            //Pack Diff WeaponUnholstering
            private void PackDiffWeaponUnholstering(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitPacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Diffs the WeaponUnholstering table with the same layout as the WeaponReloading
                // diff, writing values through PackWeaponUnholstering.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                using (var e1 = ts1.WeaponUnholstering.GetEnumerator())
                using (var e2 = ts2.WeaponUnholstering.GetEnumerator())
                {
                    var i1 = 0;
                    var i2 = 0;
                    var e1IsMoved = !e1.MoveNext();
                    var e2IsMoved = !e2.MoveNext();
                    while (!e1IsMoved && !e2IsMoved)
                    {
                        var current1 = e1.Current;
                        var current2 = e2.Current;
                        if (current1.Key == current2.Key)
                        {
                            if (Aftermath.Common.WorldState.WeaponUnholstering.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(i1);
                            }

                            i1++;
                            e1IsMoved = !e1.MoveNext();
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            _addIds.Add(current2.Key);
                            i2++;
                            e2IsMoved = !e2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(i1);
                            i1++;
                            e1IsMoved = !e1.MoveNext();
                        }
                    }

                    while (!e1IsMoved)
                    {
                        _delIndices.Add(i1);
                        i1++;
                        e1IsMoved = !e1.MoveNext();
                    }

                    while (!e2IsMoved)
                    {
                        _addIds.Add(e2.Current.Key);
                        i2++;
                        e2IsMoved = !e2.MoveNext();
                    }
                }

                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);
                // Example with only value changes: bits 1 and 0, then the update count and the
                // update positions, with no deletion or addition counts.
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
                if (ts2.WeaponUnholstering.Count == 0)
                {
                    return;
                }

                for (var i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (var i = 0; i < _addIds.Count; i++)
                {
                    p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]), _entityBits);
                }

                for (var i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                using (var e2 = ts2.WeaponUnholstering.ComponentValues.GetEnumerator())
                {
                    int i1 = 0, i2 = 0, di = 0, ui = 0, i = 0;
                    e2.MoveNext();
                    foreach (var current1 in ts1.WeaponUnholstering)
                    {
                        for (; i1 < _addIds.Count && _addIds[i1] < current1.Key; i1++)
                        {
                            PackWeaponUnholstering(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                        }

                        if (di < _delIndices.Count && _delIndices[di] == i2)
                        {
                            di++;
                            i2++;
                            continue;
                        }

                        if (ui < _updIndices.Count && _updIndices[ui] == i2)
                        {
                            // Values are written in new-table order, which matches ascending
                            // update positions because both tables share key order for matched
                            // entries.
                            PackWeaponUnholstering(ts2, e2.Current, p, stringIntMap);
                            e2.MoveNext();
                            i++;
                            ui++;
                            i2++;
                            continue;
                        }

                        e2.MoveNext();
                        i++;
                        i2++;
                    }

                    for (; i1 < _addIds.Count; i1++)
                    {
                        PackWeaponUnholstering(ts2, e2.Current, p, stringIntMap);
                        e2.MoveNext();
                        i++;
                    }
                }
            }

            //Unpack
            private void UnpackActiveCharacterModifier(TableSet ts, ActiveCharacterModifier c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Fields carry no tags, so they must be read in the same order and widths they
                // were written. The 14-bit modifier id ranges from 0 to 16383.
                c.ModifierId = p.UnpackUInt32(14);
                // Entity references are 1-based indices into the set's entity id array, and 0
                // means no entity. For example, 3 is checked against _entityCount and resolves to
                // the entity whose id is _entityIds[2].
                var subjectId = (int)p.UnpackUInt32(_entityBits);
                if (subjectId == 0)
                    c.Subject = null;
                else
                {
                    CheckEntityRef(ts, subjectId);
                    c.Subject = ts[ts._entityIds[subjectId - 1]];
                }
            }

            /// <summary>
            /// Same layout as the character modifier: a 14-bit modifier id followed by a subject
            /// reference.
            /// </summary>
            private void UnpackActiveWeaponModifier(TableSet ts, ActiveWeaponModifier c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                c.ModifierId = p.UnpackUInt32(14);
                var subjectId = (int)p.UnpackUInt32(_entityBits);
                if (subjectId == 0)
                    c.Subject = null;
                else
                {
                    CheckEntityRef(ts, subjectId);
                    c.Subject = ts[ts._entityIds[subjectId - 1]];
                }
            }

            /// <summary>
            /// Reads no bits: all three fields are reset, so the stream position is left unchanged
            /// for the next component.
            /// </summary>
            private void UnpackAiming(TableSet ts, Aiming c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                c.ClientTime = 0;
                c.Direction = new Volatile.Vector2();
                c.WorldTime = 0;
            }

            /// <summary>
            /// A one-bit flag followed by a 14-bit stats id.
            /// </summary>
            private void UnpackAmmoPowerUp(TableSet ts, AmmoPowerUp c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                c.PickedUpAmmo = p.UnpackBool();
                c.StatsId = p.UnpackUInt32(14);
            }

            /// <summary>
            /// Consumes no bits; both timing fields are reset to zero on decode.
            /// </summary>
            private void UnpackAvatar(TableSet ts, Avatar c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
                c.DeltaTimeWithClient =0;
                c.LastInputTime =0;
            }

            private void UnpackBarrierShield(TableSet ts, BarrierShield c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // Quantized in steps of 0.001 over EntityCountBits bits, so a raw value of 250
                // decodes to 0.25.
                c.BarrierDamageReductionPercent = 0.001f * p.UnpackUInt32(EntityCountBits);
                // A 16-bit unsigned read, so finish times stay between 0 and 65535 and remain
                // non-negative after the cast.
                c.BarrierFinishTime = (int) p.UnpackUInt32(16);
                c.BarrierLifetime = p.UnpackFloat();
                // Offset quantization: 14 bits give raw values 0 to 16383, so the radius spans -50
                // to 113.83 in 0.01 steps. A raw value of 5000 decodes to 0.
                c.BarrierRadius = -50f + 0.01f * p.UnpackUInt32(14);
                // Not carried in the stream; reset to zero.
                c.BlockedDamageByBarrier = 0;
                var ownerId = (int)p.UnpackUInt32(_entityBits);
                if (ownerId == 0)
                    c.Owner = null;
                else
                {
                    // CheckEntityRef runs before _entityIds is indexed, so an out-of-range
                    // reference throws instead of reading past the used ids.
                    CheckEntityRef(ts, ownerId);
                    c.Owner = ts[ts._entityIds[ownerId - 1]];
                }
            }

            private void UnpackBeacon(TableSet ts, Beacon c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // Four fixed-width fields read in sequence; the 16-bit elapsed time tops out at
                // 65535.
                c.CaptureTeamId = p.UnpackUInt32(14);
                c.ElapsedTime = p.UnpackUInt32(16);
                c.StatsId = p.UnpackUInt32(14);
                c.TeamId = p.UnpackUInt32(14);
            }

            private void UnpackBeaconInvader(TableSet ts, BeaconInvader c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                c.TeamId = p.UnpackUInt32(14);
            }

            /// <summary>
            /// From is read before To, so reordering these reads would swap the two weapon
            /// references.
            /// </summary>
            private void UnpackChangeWeapon(TableSet ts, ChangeWeapon c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                var fromId = (int)p.UnpackUInt32(_entityBits);
                if (fromId == 0)
                    c.From = null;
                else
                {
                    CheckEntityRef(ts, fromId);
                    c.From = ts[ts._entityIds[fromId - 1]];
                }
                var toId = (int)p.UnpackUInt32(_entityBits);
                if (toId == 0)
                    c.To = null;
                else
                {
                    CheckEntityRef(ts, toId);
                    c.To = ts[ts._entityIds[toId - 1]];
                }
            }

            private void UnpackCharacterRotation(TableSet ts, CharacterRotation c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // The angle is read as a full float rather than quantized.
                c.ToAngle = p.UnpackFloat();
            }

            /// <summary>
            /// Consumes no bits: every stats field is reset to zero or false, so none of them is
            /// carried in the stream.
            /// </summary>
            private void UnpackCharacterStats(TableSet ts, CharacterStats c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                c.ExitFromInvisibilityTime =0;
                c.GrenadeBarrierDamageReduction =0;
                c.GrenadeBarrierLifetime =0;
                c.GrenadeBarrierMode =false;
                c.GrenadeContactExplosingMode =false;
                c.GrenadeCooldownTime =0;
                c.GrenadeExplosingDamageMode =false;
                c.GrenadeExplosingMaxDamage =0;
                c.GrenadeExplosingMinDamage =0;
                c.GrenadeExplosingRadius =0;
                c.GrenadeExplosingTime =0;
                c.GrenadeHealLifetime =0;
                c.GrenadeHealMode =false;
                c.GrenadeHealStrength =0;
                c.GrenadeThrowingTime =0;
                c.HealRadius =0;
                c.HealSpeed =0;
                c.InvisibilityCooldownTime =0;
                c.Invisible =false;
                c.MaxHealth =0;
                c.MaxShield =0;
                c.RegenerationDelay =0;
                c.RegenerationSpeed =0;
                c.ReviveTimeSeconds =0;
                c.RunSpeed =0;
                c.ShieldGainAssist =0;
                c.ShieldGainKill =0;
                c.SwitchFromGrenadeTime =0;
                c.SwitchToGrenadeTime =0;
                c.TurnSpeed =0;
                c.WalkSpeed =0;
            }

            /// <summary>
            /// Only the target reference is read; CloseCombat and FinishTime are reset.
            /// </summary>
            private void UnpackCurrentTarget(TableSet ts, CurrentTarget c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                c.CloseCombat =false;
                c.FinishTime =0;
                var targetId = (int)p.UnpackUInt32(_entityBits);
                if (targetId == 0)
                    c.Target = null;
                else
                {
                    CheckEntityRef(ts, targetId);
                    c.Target = ts[ts._entityIds[targetId - 1]];
                }
            }

            private void UnpackCurrentWeapon(TableSet ts, CurrentWeapon c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // A 3-bit field, so only trigger values 0 to 7 can arrive.
                c.Trigger = (TriggerState)p.UnpackUInt32(3);

                var weaponId = (int)p.UnpackUInt32(_entityBits);
                if (weaponId == 0)
                    c.Weapon = null;
                else
                {
                    CheckEntityRef(ts, weaponId);
                    c.Weapon = ts[ts._entityIds[weaponId - 1]];
                }
            }

            private void UnpackDamageMarker(TableSet ts, DamageMarker c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // Source is read before target, and Time is reset only after both references are
                // decoded.
                var sourceId = (int)p.UnpackUInt32(_entityBits);
                if (sourceId == 0)
                    c.Source = null;
                else
                {
                    CheckEntityRef(ts, sourceId);
                    c.Source = ts[ts._entityIds[sourceId - 1]];
                }

                var targetId = (int)p.UnpackUInt32(_entityBits);
                if (targetId == 0)
                    c.Target = null;
                else
                {
                    CheckEntityRef(ts, targetId);
                    c.Target = ts[ts._entityIds[targetId - 1]];
                }
                c.Time = 0;
            }

            private void UnpackDamageNumber(TableSet ts, DamageNumber c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // Widths differ per field: a 16-bit creation time, a full 32-bit damage value,
                // 7-bit progress (0 to 127) and a 3-bit damage type.
                c.CreatedTime = p.UnpackUInt32(16);
                c.Damage = p.UnpackUInt32(32);
                c.DamageProgress = p.UnpackUInt32(7);
                c.DamageType = (DamageSystems.DamageType)p.UnpackUInt32(3);

                var sourceId = (int)p.UnpackUInt32(_entityBits);
                if (sourceId == 0)
                    c.Source = null;
                else
                {
                    CheckEntityRef(ts, sourceId);
                    c.Source = ts[ts._entityIds[sourceId - 1]];
                }

                var targetId = (int)p.UnpackUInt32(_entityBits);
                if (targetId == 0)
                    c.Target = null;
                else
                {
                    CheckEntityRef(ts, targetId);
                    c.Target = ts[ts._entityIds[targetId - 1]];
                }
            }

            private void UnpackDynamicBoxCollider(TableSet ts, BoxCollider c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // Height uses 0.01 steps, so raw 150 gives 1.5. The raycast radius and size are
                // read at full float precision.
                c.Height = 0.01f * p.UnpackUInt32(EntityCountBits);
                c.RaycastRadius = p.UnpackFloat();
                c.Size = p.UnpackVector2();
            }

            private void UnpackDynamicCircleCollider(TableSet ts, CircleCollider c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                c.Height = 0.01f * p.UnpackUInt32(EntityCountBits);
                // Both height and radius use 0.01 steps over EntityCountBits bits.
                c.Radius = 0.01f * p.UnpackUInt32(EntityCountBits);
            }

            private void UnpackExtinguishBurning(TableSet ts, ExtinguishBurning c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                c.DeleteOnThisTick = false;
                // TargetId is a raw 32-bit value rather than a 1-based entity reference, so it is
                // not passed through CheckEntityRef.
                c.TargetId = p.UnpackUInt32(32);
            }

            private void UnpackFloatingMessage(TableSet ts, FloatingMessage c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // The owner reference precedes the 4-bit message type, which allows 16 event
                // values. Time is reset rather than read.
                var ownerId = (int)p.UnpackUInt32(_entityBits);
                if (ownerId == 0)
                    c.Owner = null;
                else
                {
                    CheckEntityRef(ts, ownerId);
                    c.Owner = ts[ts._entityIds[ownerId - 1]];
                }

                c.Time = 0;
                c.Type = (FloatingMessages.GameplayEventType)p.UnpackUInt32(4);
            }

            private void UnpackGhost(TableSet ts, Ghost c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // A 16-bit end time followed by a single flag bit.
                c.InvisibilityEndTime = (int) p.UnpackUInt32(16);
                c.IsInHidingZone = p.UnpackBool();
            }

            private void UnpackGhostAbilityLock(TableSet ts, GhostAbilityLock c, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) { 
                // Read as 16 bits, so decoded end times never exceed 65535.
                c.EndTime = (int)p.UnpackUInt32(16);
            }

            /// <summary>
            /// Accepts 1 through _entityCount inclusive. Callers turn 0 into null before calling,
            /// so any value reaching this check below 1 is rejected. The InvalidDataException stops
            /// decoding before _entityIds is indexed out of range.
            /// </summary>
            private static void CheckEntityRef(TableSet ts, int id)
            {
                if (id < 1 || id > ts._entityCount)
                    throw new System.IO.InvalidDataException("Entity reference out of range: " + id);
            }
        }
    }
}
