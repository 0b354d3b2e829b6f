/*
 * Writes the changes between an old TableSet and a new one into a BitPacker, one component kind
 * per method. Each method first walks both tables together in ascending key order. That walk fills
 * three list fields, shared by all these methods, with the old positions of removed entries, the
 * keys of added entries and the old positions of entries whose values changed. It then writes a
 * change bit, an optional pair of delete and add counts, an update count and the three index
 * lists, each count and index using _entityBits bits. When the new table is not empty, every
 * method except the ThrowingGrenade one then walks the old table again beside the new table's
 * values, writing added and changed values in new-table key order. The lists are cleared on entry,
 * so they hold only the current kind's results until the next diff method runs.
 */
using Aftermath.Common.Extensions;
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
            /// Writes the SelectedWeaponSlot changes from ts1 (old) to ts2 (new) into p. Both
            /// tables must enumerate in ascending key order, because the merge walk below decides
            /// add or remove by comparing keys.
            /// </summary>
            private void PackDiffSelectedWeaponSlot(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The three lists are fields reused by every PackDiff method in this class.
                // Entries left from the previous kind must go before the walk, or they would be
                // counted and written again as this kind's changes.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // The using blocks dispose both enumerators even if packing throws partway. The
                // value section later starts fresh enumerations of ts1 and of ts2's values, so
                // this pair is needed only for the walk.
                using (var en1 = ts1.SelectedWeaponSlot.GetEnumerator())
                using (var en2 = ts2.SelectedWeaponSlot.GetEnumerator())
                {

                    // index counts old-table positions from zero. It rises by one each time en1
                    // moves, so while en1 has entries it equals the position of en1.Current, and
                    // that is the number the delete and update lists store.
                    var index = 0;
                    var index2 = 0;
                    // i and j become true once their side is exhausted. Priming both here means an
                    // empty table starts out finished, so the main loop is skipped and one of the
                    // trailing loops classifies the whole other side.
                    var i = !en1.MoveNext();
                    var j = !en2.MoveNext();

                    // Merge walk over two sorted sequences. Equal keys mean the entry is kept, and
                    // a smaller key on either side marks an entry only that side has.
                    while (!i && !j)
                    {
                        // The pass below moves en1, en2 or both, depending on how the two keys
                        // compare, so each pass consumes at least one entry and the loop ends.
                        var current1 = en1.Current;
                        var current2 = en2.Current;

                        // Example: old keys 4, 9 and new keys 4, 7. Key 4 matches. Then 9 > 7
                        // marks 7 as added and moves only en2, which ends. The trailing loop then
                        // marks old position 1, key 9, as deleted.
                        if (current1.Key == current2.Key)
                        {
                            // DifferForPack decides what counts as a change, so values it treats
                            // as equal are never resent.
                            if (Aftermath.Common.WorldState.SelectedWeaponSlot.DifferForPack(current1.Value, current2.Value))
                            {
                                // The update list stores the old-table position, not the key. The
                                // value section can find the entry again by counting old entries
                                // one by one in the same order.
                                _updIndices.Add(index);
                            }

                            index++;

                            // Both sides move on a match, so each key present in both tables is
                            // compared and checked for a change exactly once.
                            i = !en1.MoveNext();

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            // The new table has a key the old one lacks at this point, so the
                            // entity gained the component.
                            _addIds.Add(current2.Key);

                            // Only en2 moves here. en1 keeps its key so it can be compared with
                            // the next new key, which may match it.
                            index2++;

                            j = !en2.MoveNext();
                        }
                        else
                        {
                            // The old key is below the new one, so the new table lacks it. The old
                            // position is recorded, not the key.
                            _delIndices.Add(index);

                            index++;

                            // Only en1 moves. The current new key stays to be compared with the
                            // next old key.
                            i = !en1.MoveNext();
                        }
                    }

                    // Old entries left after the new table ends were all removed.
                    while (!i)
                    {
                        // Every remaining old position from index onward is appended in rising
                        // order. This keeps the delete list ascending, which the value section
                        // needs when it compares _delIndices[j3] with its running position.
                        _delIndices.Add(index);

                        index++;

                        i = !en1.MoveNext();
                    }

                    // New entries left after the old table ends were all added.
                    while (!j)
                    {
                        // Keys from the tail of the new table are larger than any added earlier,
                        // so _addIds stays ascending. The j1 loops in the value section rely on
                        // that order.
                        _addIds.Add(en2.Current.Key);

                        index2++;

                        j = !en2.MoveNext();
                    }


                    // A single 0 bit marks an unchanged table, and nothing more follows for it.
                    if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                    {
                        p.PackByte(0, 1);
                        return;
                    }

                    // From here on at least one list is non-empty. Example with _entityBits of 10
                    // and two updates only: the two flag bits and the update count cost 12 bits,
                    // and the two update positions cost 20 more, before the two values.
                    p.PackByte(1, 1);

                    // The second bit says whether delete and add counts follow. A table with
                    // updates only spends one bit instead of two counts.
                    if (_delIndices.Count + _addIds.Count == 0)
                    {
                        p.PackByte(0, 1);
                    }
                    else
                    {
                        // Example with _entityBits of 10, one delete, one add and no updates: the
                        // header is 1 + 1 + 10 + 10 + 10 = 32 bits. The delete position and the
                        // added entity's slot then take 10 bits each.
                        p.PackByte(1, 1);

                        // Delete count comes before add count, and the index lists below follow
                        // the same order.
                        p.PackUInt32((uint)_delIndices.Count, _entityBits);
                        p.PackUInt32((uint)_addIds.Count, _entityBits);
                    }

                    // The update count is written whenever any change exists, even when it is
                    // zero.
                    p.PackUInt32((uint)_updIndices.Count, _entityBits);

                    // An empty new table means every old entry was removed. Its delete count says
                    // so completely, and the index lists and values are left out.
                    if (ts2.SelectedWeaponSlot.Count == 0) { return; }

                    // Delete, add and update lists are written in this order, each entry using
                    // _entityBits.
                    for (int a = 0; a < _delIndices.Count; a++)
                    {
                        // Delete positions go out in the ascending order the walk produced, each
                        // counted from zero in the old table.
                        p.PackUInt32((uint)_delIndices[a], _entityBits);
                    }

                    // Added entries are written in ascending id order, which is also the order in
                    // which the value section emits their values.
                    for (int a = 0; a < _addIds.Count; a++)
                    {
                        // An added component is sent as its entity's slot in ts2._entityIds, not
                        // as the raw id. Each added id must be among the first _entityCount ids
                        // there.
                        p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[a]), _entityBits);
                    }

                    for (int a = 0; a < _updIndices.Count; a++)
                    {
                        // Update positions also refer to the old table, like delete positions. A
                        // decoder needs the old table's order to map them back to entities.
                        p.PackUInt32((uint)_updIndices[a], _entityBits);
                    }


                    // Value section. The old table is walked again while en3 walks the new table's
                    // values in key order. Values of added and updated entries come out in
                    // ascending key order, and nothing is written for unchanged or removed ones.
                    using (var en3 = ts2.SelectedWeaponSlot.ComponentValues.GetEnumerator())
                    {
                        // j1 indexes _addIds, j2 indexes _updIndices, j3 indexes _delIndices and
                        // j4 is the current old position. Together they replay the walk's
                        // decisions without calling DifferForPack again.
                        var j1 = 0;
                        var j2 = 0;
                        var j3 = 0;
                        var j4 = 0;
                        var j5 = 0;

                        // This puts en3 on the first new value. The early return on an empty ts2
                        // guarantees a first value exists.
                        en3.MoveNext();

                        // Example: old keys 3, 5, 8 and new keys 3, 6, 8, with 5 removed, 6 added
                        // and 8 changed, give delete [1], add [6] and update [2]. At key 3 en3
                        // only steps forward. At key 5 en3 stays. At key 8 the value for 6 is
                        // written first, then the value for 8.
                        foreach (var pair in ts1.SelectedWeaponSlot)
                        {
                            // Added keys below the current old key sit before it in the new table,
                            // so their values are written here and en3 moves past each one.
                            for (; j1 < _addIds.Count && _addIds[j1] < pair.Key; j1++)
                            {
                                // By this point en3 has passed exactly the new entries whose keys
                                // are below this added key, so its current value belongs to this
                                // added key.
                                PackSelectedWeaponSlot(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                            }

                            // A removed entry has no counterpart in the new table, so en3 must not
                            // move. j4 is the old-table position, numbered like index in the merge
                            // walk.
                            if (j3 < _delIndices.Count && _delIndices[j3] == j4)
                            {
                                // Deletes are consumed in ascending order, so j3 only moves
                                // forward and each delete position is matched once.
                                j3++;
                                j4++;
                                continue;
                            }

                            // The delete and update lists never share a position, so checking
                            // deletes first never hides an update.
                            if (j2 < _updIndices.Count && _updIndices[j2] == j4)
                            {
                                // The written value is the new one from en3, not the old value
                                // held in pair.
                                PackSelectedWeaponSlot(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                                j2++;
                                j4++;
                                continue;
                            }

                            // An unchanged entry exists in both tables. en3 steps past its value
                            // without writing it, so it stays aligned with the next old key.
                            en3.MoveNext();
                            j5++;
                            j4++;
                        }

                        // Added keys above the last old key come at the end of the new table.
                        for (; j1 < _addIds.Count; j1++)
                        {
                            // Each remaining added key is larger than every old key, and en3 has
                            // already passed all smaller keys. In the example above, a new key 9
                            // would have its value written here.
                            PackSelectedWeaponSlot(ts2, en3.Current, p, stringIntMap);
                            en3.MoveNext();
                            j5++;
                        }
                    }
                }
            }

            /// <summary>
            /// Shield uses the same bit layout as SelectedWeaponSlot. Keep the two formats in step
            /// when changing either.
            /// </summary>
            private void PackDiffShield(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Clearing first keeps the Shield lists separate from whatever diff method ran
                // before on this Packer.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.Shield.GetEnumerator())
                using (var en2 = ts2.Shield.GetEnumerator())
                {

                    // index is en1's position in the old Shield table, starting at zero, and is
                    // the number both the delete and update lists store.
                    var index = 0;
                    var index2 = 0;
                    // Example: an empty old table with three new entries starts with i true. The
                    // main loop is skipped and the trailing loop yields three adds.
                    var i = !en1.MoveNext();
                    var j = !en2.MoveNext();

                    while (!i && !j)
                    {
                        var current1 = en1.Current;
                        var current2 = en2.Current;

                        // Keys must ascend in both Shield tables for this comparison to classify
                        // entries.
                        if (current1.Key == current2.Key)
                        {
                            // Shield.DifferForPack decides whether a kept entry counts as updated.
                            // A matched key whose values it treats as equal adds nothing and costs
                            // no bits.
                            if (Aftermath.Common.WorldState.Shield.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(index);
                            }

                            index++;

                            i = !en1.MoveNext();

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            // An added entry has no old position, so its key is recorded. The key
                            // becomes an entity slot only when the add list is written.
                            _addIds.Add(current2.Key);

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else
                        {
                            // An old key below the current new key cannot match any later new key
                            // either, because those are larger still.
                            _delIndices.Add(index);

                            index++;

                            i = !en1.MoveNext();
                        }
                    }

                    while (!i)
                    {
                        // Example: old keys 2, 5, 7 against new key 2 give a match at position 0,
                        // then deletes at positions 1 and 2 here.
                        _delIndices.Add(index);

                        index++;

                        i = !en1.MoveNext();
                    }

                    while (!j)
                    {
                        // These are new keys above the last old key. They are appended after any
                        // earlier adds, so _addIds stays in ascending order.
                        _addIds.Add(en2.Current.Key);

                        index2++;

                        j = !en2.MoveNext();
                    }


                    // Two identical Shield tables, or two empty ones, cost exactly this one bit.
                    if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                    {
                        p.PackByte(0, 1);
                        return;
                    }

                    p.PackByte(1, 1);

                    // Updates exist but the key sets are the same, so both counts would be zero.
                    // One 0 bit replaces them.
                    if (_delIndices.Count + _addIds.Count == 0)
                    {
                        p.PackByte(0, 1);
                    }
                    else
                    {
                        p.PackByte(1, 1);

                        // The delete count comes first, then the add count. The update count
                        // follows after this block either way.
                        p.PackUInt32((uint)_delIndices.Count, _entityBits);
                        p.PackUInt32((uint)_addIds.Count, _entityBits);
                    }

                    // This is the last field before the early return below. A removal-only diff
                    // therefore still ends with an update count of zero.
                    p.PackUInt32((uint)_updIndices.Count, _entityBits);

                    // An empty new Shield table means only removals, so only the counts are
                    // written.
                    if (ts2.Shield.Count == 0) { return; }

                    for (int a = 0; a < _delIndices.Count; a++)
                    {
                        // Each value is an old-table position from the walk, in ascending order.
                        p.PackUInt32((uint)_delIndices[a], _entityBits);
                    }

                    for (int a = 0; a < _addIds.Count; a++)
                    {
                        // Added Shield entries are referenced by entity slot in ts2, so each id
                        // must be present there.
                        p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[a]), _entityBits);
                    }

                    // Written after the adds. The layout is flags, counts, deletes, adds, updates
                    // and then values.
                    for (int a = 0; a < _updIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_updIndices[a], _entityBits);
                    }


                    // en3 yields ts2's Shield values without keys. The key of each value is
                    // implied by the order the loop below rebuilds.
                    using (var en3 = ts2.Shield.ComponentValues.GetEnumerator())
                    {
                        var j1 = 0;
                        var j2 = 0;
                        var j3 = 0;
                        var j4 = 0;
                        var j5 = 0;

                        // The return value is not checked because ts2.Shield is non-empty at this
                        // point, so a first value exists.
                        en3.MoveNext();

                        // Values are written in ascending new-table key order, and en3 advances
                        // once for every new-table entry.
                        foreach (var pair in ts1.Shield)
                        {
                            // _addIds is ascending and j1 is never reset. Each added value is
                            // therefore written once, before the first old key it falls below.
                            for (; j1 < _addIds.Count && _addIds[j1] < pair.Key; j1++)
                            {
                                PackShield(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                            }

                            // Example: old keys 1, 4 and new key 4, with 4 changed, give delete
                            // [0] and update [1]. At key 1 this branch skips without moving en3,
                            // so at key 4 en3 still sits on 4's value and writes it.
                            if (j3 < _delIndices.Count && _delIndices[j3] == j4)
                            {
                                j3++;
                                j4++;
                                continue;
                            }

                            // The running position j4 is compared with the next update position.
                            // This works because _updIndices is ascending.
                            if (j2 < _updIndices.Count && _updIndices[j2] == j4)
                            {
                                PackShield(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                                j2++;
                                j4++;
                                continue;
                            }

                            // Without this step en3 would fall one entry behind, and every later
                            // written value would belong to the previous new key.
                            en3.MoveNext();
                            j5++;
                            j4++;
                        }

                        // Adds above the largest old key are written here. With an empty old table
                        // the foreach does nothing, and every value comes from this loop.
                        for (; j1 < _addIds.Count; j1++)
                        {
                            PackShield(ts2, en3.Current, p, stringIntMap);
                            en3.MoveNext();
                            j5++;
                        }
                    }
                }
            }

            /// <summary>
            /// ShieldRegenerationEvent uses the same layout: change bits, counts, index lists, then
            /// values.
            /// </summary>
            private void PackDiffShieldRegenerationEvent(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Results left from the previous diff method would otherwise be written as
                // ShieldRegenerationEvent changes.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.ShieldRegenerationEvent.GetEnumerator())
                using (var en2 = ts2.ShieldRegenerationEvent.GetEnumerator())
                {

                    var index = 0;
                    var index2 = 0;
                    // The walk is the same as for the other kinds. Only the table and the
                    // DifferForPack used for updates change.
                    var i = !en1.MoveNext();
                    var j = !en2.MoveNext();

                    while (!i && !j)
                    {
                        var current1 = en1.Current;
                        var current2 = en2.Current;

                        if (current1.Key == current2.Key)
                        {
                            // ShieldRegenerationEvent.DifferForPack alone decides whether a kept
                            // entry is resent.
                            if (Aftermath.Common.WorldState.ShieldRegenerationEvent.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(index);
                            }

                            index++;

                            i = !en1.MoveNext();

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            // Example: old key 5 and new keys 2, 5. The first pass finds 5 > 2, so
                            // 2 is added and only en2 moves. The next pass matches 5.
                            _addIds.Add(current2.Key);

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else
                        {
                            // The old entry's position is recorded, and en1 moves on while en2
                            // waits.
                            _delIndices.Add(index);

                            index++;

                            i = !en1.MoveNext();
                        }
                    }

                    while (!i)
                    {
                        // After the new table ends, every old entry still unread is a removal,
                        // numbered in rising order.
                        _delIndices.Add(index);

                        index++;

                        i = !en1.MoveNext();
                    }

                    while (!j)
                    {
                        _addIds.Add(en2.Current.Key);

                        index2++;

                        j = !en2.MoveNext();
                    }


                    // A table that is empty in both snapshots also ends here, because all three
                    // lists stay empty.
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

                        // Both counts are written even when one of them is zero, such as deletes
                        // without adds.
                        p.PackUInt32((uint)_delIndices.Count, _entityBits);
                        p.PackUInt32((uint)_addIds.Count, _entityBits);
                    }

                    p.PackUInt32((uint)_updIndices.Count, _entityBits);

                    // Only removals are possible here, so the lists and values are skipped.
                    if (ts2.ShieldRegenerationEvent.Count == 0) { return; }

                    for (int a = 0; a < _delIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_delIndices[a], _entityBits);
                    }

                    for (int a = 0; a < _addIds.Count; a++)
                    {
                        // The slot found for each added id is cast to uint and written with
                        // _entityBits bits, like the other indices.
                        p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[a]), _entityBits);
                    }

                    for (int a = 0; a < _updIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_updIndices[a], _entityBits);
                    }


                    // en3 must stay on the new-table entry matching the current old key, so every
                    // branch below moves it exactly when that entry exists in the new table.
                    using (var en3 = ts2.ShieldRegenerationEvent.ComponentValues.GetEnumerator())
                    {
                        var j1 = 0;
                        var j2 = 0;
                        var j3 = 0;
                        var j4 = 0;
                        var j5 = 0;

                        // en3 starts on the first new value. The early return above ensures there
                        // is one.
                        en3.MoveNext();

                        foreach (var pair in ts1.ShieldRegenerationEvent)
                        {
                            for (; j1 < _addIds.Count && _addIds[j1] < pair.Key; j1++)
                            {
                                // Added values come out in the order their keys take in ts2,
                                // interleaved with old keys.
                                PackShieldRegenerationEvent(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                            }

                            // A deleted old entry does not move en3 and writes nothing.
                            if (j3 < _delIndices.Count && _delIndices[j3] == j4)
                            {
                                j3++;
                                j4++;
                                continue;
                            }

                            if (j2 < _updIndices.Count && _updIndices[j2] == j4)
                            {
                                PackShieldRegenerationEvent(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                                j2++;
                                j4++;
                                continue;
                            }

                            en3.MoveNext();
                            j5++;
                            j4++;
                        }

                        // Trailing adds follow every old key, so their values are the last ones
                        // written for this kind.
                        for (; j1 < _addIds.Count; j1++)
                        {
                            PackShieldRegenerationEvent(ts2, en3.Current, p, stringIntMap);
                            en3.MoveNext();
                            j5++;
                        }
                    }
                }
            }

            /// <summary>
            /// Shot uses the same layout as the other kinds.
            /// </summary>
            private void PackDiffShot(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The shared lists are emptied so that only Shot changes are collected.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.Shot.GetEnumerator())
                using (var en2 = ts2.Shot.GetEnumerator())
                {

                    var index = 0;
                    var index2 = 0;
                    // Priming both enumerators tells the loop at once whether either Shot table is
                    // empty.
                    var i = !en1.MoveNext();
                    var j = !en2.MoveNext();

                    while (!i && !j)
                    {
                        var current1 = en1.Current;
                        var current2 = en2.Current;

                        if (current1.Key == current2.Key)
                        {
                            // A matched Shot entry is resent only when Shot.DifferForPack reports
                            // a difference.
                            if (Aftermath.Common.WorldState.Shot.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(index);
                            }

                            index++;

                            i = !en1.MoveNext();

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            // The new key is below the current old key, so it is new to the table.
                            // en1 keeps its place.
                            _addIds.Add(current2.Key);

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else
                        {
                            // The old Shot entry has no match at this point, so its old position
                            // is recorded as a delete.
                            _delIndices.Add(index);

                            index++;

                            i = !en1.MoveNext();
                        }
                    }

                    while (!i)
                    {
                        _delIndices.Add(index);

                        index++;

                        i = !en1.MoveNext();
                    }

                    while (!j)
                    {
                        // Remaining new Shot keys are recorded as adds in ascending order.
                        _addIds.Add(en2.Current.Key);

                        index2++;

                        j = !en2.MoveNext();
                    }


                    // No Shot changes at all means this kind takes one bit.
                    if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                    {
                        p.PackByte(0, 1);
                        return;
                    }

                    p.PackByte(1, 1);

                    // The second bit separates update-only diffs from diffs that change the key
                    // set.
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

                    // The update count is read before the lists, so a decoder knows how many
                    // update positions follow the adds.
                    p.PackUInt32((uint)_updIndices.Count, _entityBits);

                    // Only removals are possible here, so the lists and values are skipped.
                    if (ts2.Shot.Count == 0) { return; }

                    for (int a = 0; a < _delIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_delIndices[a], _entityBits);
                    }

                    for (int a = 0; a < _addIds.Count; a++)
                    {
                        // Each added Shot id is turned into its slot in the first ts2._entityCount
                        // entries of ts2._entityIds.
                        p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[a]), _entityBits);
                    }

                    for (int a = 0; a < _updIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_updIndices[a], _entityBits);
                    }


                    // The values are read from ts2 only. Old Shot values are used in the walk and
                    // never written.
                    using (var en3 = ts2.Shot.ComponentValues.GetEnumerator())
                    {
                        var j1 = 0;
                        var j2 = 0;
                        var j3 = 0;
                        var j4 = 0;
                        var j5 = 0;

                        en3.MoveNext();

                        // Skipped deletes leave en3 still, while kept entries move it, whether or
                        // not their values are written.
                        foreach (var pair in ts1.Shot)
                        {
                            // Adds with keys below the current old key are emitted first, so the
                            // order of values follows ts2's key order.
                            for (; j1 < _addIds.Count && _addIds[j1] < pair.Key; j1++)
                            {
                                PackShot(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                            }

                            // A deleted position matches j4 here and the old entry is skipped.
                            if (j3 < _delIndices.Count && _delIndices[j3] == j4)
                            {
                                j3++;
                                j4++;
                                continue;
                            }

                            // An updated Shot entry writes en3's current value, then both the
                            // update cursor and the old position move on.
                            if (j2 < _updIndices.Count && _updIndices[j2] == j4)
                            {
                                PackShot(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                                j2++;
                                j4++;
                                continue;
                            }

                            en3.MoveNext();
                            j5++;
                            j4++;
                        }

                        // Any adds left are written in ascending key order after the last old Shot
                        // entry.
                        for (; j1 < _addIds.Count; j1++)
                        {
                            PackShot(ts2, en3.Current, p, stringIntMap);
                            en3.MoveNext();
                            j5++;
                        }
                    }
                }
            }

            /// <summary>
            /// StaticBurningEffect uses the same layout as the other kinds.
            /// </summary>
            private void PackDiffStaticBurningEffect(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The lists are emptied before the StaticBurningEffect walk so that earlier kinds
                // do not leak into it.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.StaticBurningEffect.GetEnumerator())
                using (var en2 = ts2.StaticBurningEffect.GetEnumerator())
                {

                    var index = 0;
                    var index2 = 0;
                    var i = !en1.MoveNext();
                    var j = !en2.MoveNext();

                    while (!i && !j)
                    {
                        var current1 = en1.Current;
                        var current2 = en2.Current;

                        if (current1.Key == current2.Key)
                        {
                            // StaticBurningEffect.DifferForPack decides which kept entries go into
                            // the update list.
                            if (Aftermath.Common.WorldState.StaticBurningEffect.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(index);
                            }

                            index++;

                            i = !en1.MoveNext();

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            // The added key is kept as a key for now. It becomes a ts2 slot when
                            // the add list is written.
                            _addIds.Add(current2.Key);

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(index);

                            index++;

                            i = !en1.MoveNext();
                        }
                    }

                    while (!i)
                    {
                        _delIndices.Add(index);

                        index++;

                        i = !en1.MoveNext();
                    }

                    while (!j)
                    {
                        // Keys left only in the new table are appended to the add list.
                        _addIds.Add(en2.Current.Key);

                        index2++;

                        j = !en2.MoveNext();
                    }


                    // Unchanged StaticBurningEffect tables write one 0 bit and nothing more.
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

                    // Only removals are possible here, so the lists and values are skipped.
                    if (ts2.StaticBurningEffect.Count == 0) { return; }

                    for (int a = 0; a < _delIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_delIndices[a], _entityBits);
                    }

                    for (int a = 0; a < _addIds.Count; a++)
                    {
                        // The add list is written as ts2 slots found from the recorded entity ids.
                        p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[a]), _entityBits);
                    }

                    for (int a = 0; a < _updIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_updIndices[a], _entityBits);
                    }


                    using (var en3 = ts2.StaticBurningEffect.ComponentValues.GetEnumerator())
                    {
                        var j1 = 0;
                        var j2 = 0;
                        var j3 = 0;
                        var j4 = 0;
                        var j5 = 0;

                        en3.MoveNext();

                        // Added values are written between old keys so the output order matches
                        // the new table's key order.
                        foreach (var pair in ts1.StaticBurningEffect)
                        {
                            for (; j1 < _addIds.Count && _addIds[j1] < pair.Key; j1++)
                            {
                                // Example: old key 6 and new keys 3, 6 give add [3]. This loop
                                // writes 3's value before key 6 is handled, and en3 then moves
                                // onto 6's value.
                                PackStaticBurningEffect(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                            }

                            if (j3 < _delIndices.Count && _delIndices[j3] == j4)
                            {
                                j3++;
                                j4++;
                                continue;
                            }

                            if (j2 < _updIndices.Count && _updIndices[j2] == j4)
                            {
                                PackStaticBurningEffect(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                                j2++;
                                j4++;
                                continue;
                            }

                            // Unchanged entries still move en3, so it lines up with the next old
                            // key.
                            en3.MoveNext();
                            j5++;
                            j4++;
                        }

                        for (; j1 < _addIds.Count; j1++)
                        {
                            PackStaticBurningEffect(ts2, en3.Current, p, stringIntMap);
                            en3.MoveNext();
                            j5++;
                        }
                    }
                }
            }

            /// <summary>
            /// StaticSlowingEffect uses the same layout as the other kinds.
            /// </summary>
            private void PackDiffStaticSlowingEffect(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // Earlier results are cleared so that the StaticSlowingEffect lists start empty.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.StaticSlowingEffect.GetEnumerator())
                using (var en2 = ts2.StaticSlowingEffect.GetEnumerator())
                {

                    var index = 0;
                    var index2 = 0;
                    var i = !en1.MoveNext();
                    var j = !en2.MoveNext();

                    while (!i && !j)
                    {
                        var current1 = en1.Current;
                        var current2 = en2.Current;

                        if (current1.Key == current2.Key)
                        {
                            // StaticSlowingEffect.DifferForPack decides which matched entries are
                            // resent.
                            if (Aftermath.Common.WorldState.StaticSlowingEffect.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(index);
                            }

                            index++;

                            i = !en1.MoveNext();

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            _addIds.Add(current2.Key);

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(index);

                            index++;

                            i = !en1.MoveNext();
                        }
                    }

                    while (!i)
                    {
                        // The trailing deletes continue the old position from where the main loop
                        // stopped.
                        _delIndices.Add(index);

                        index++;

                        i = !en1.MoveNext();
                    }

                    while (!j)
                    {
                        _addIds.Add(en2.Current.Key);

                        index2++;

                        j = !en2.MoveNext();
                    }


                    // Matching StaticSlowingEffect tables cost one bit.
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

                    // Only removals are possible here, so the lists and values are skipped.
                    if (ts2.StaticSlowingEffect.Count == 0) { return; }

                    for (int a = 0; a < _delIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_delIndices[a], _entityBits);
                    }

                    for (int a = 0; a < _addIds.Count; a++)
                    {
                        // The same slot lookup as the other kinds, done on ts2's entity ids.
                        p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[a]), _entityBits);
                    }

                    for (int a = 0; a < _updIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_updIndices[a], _entityBits);
                    }


                    using (var en3 = ts2.StaticSlowingEffect.ComponentValues.GetEnumerator())
                    {
                        var j1 = 0;
                        var j2 = 0;
                        var j3 = 0;
                        var j4 = 0;
                        var j5 = 0;

                        en3.MoveNext();

                        // Added, updated and unchanged entries each move en3 once, and deletes
                        // never do.
                        foreach (var pair in ts1.StaticSlowingEffect)
                        {
                            for (; j1 < _addIds.Count && _addIds[j1] < pair.Key; j1++)
                            {
                                // Each added value is written in new-table key order before the
                                // old key it precedes.
                                PackStaticSlowingEffect(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                            }

                            if (j3 < _delIndices.Count && _delIndices[j3] == j4)
                            {
                                j3++;
                                j4++;
                                continue;
                            }

                            if (j2 < _updIndices.Count && _updIndices[j2] == j4)
                            {
                                // The updated value comes from the new table through en3.
                                PackStaticSlowingEffect(ts2, en3.Current, p, stringIntMap);
                                en3.MoveNext();
                                j5++;
                                j2++;
                                j4++;
                                continue;
                            }

                            en3.MoveNext();
                            j5++;
                            j4++;
                        }

                        for (; j1 < _addIds.Count; j1++)
                        {
                            // Adds beyond the last old key end the value output for this kind.
                            PackStaticSlowingEffect(ts2, en3.Current, p, stringIntMap);
                            en3.MoveNext();
                            j5++;
                        }
                    }
                }
            }

            /// <summary>
            /// ThrowingGrenade uses the same change bits, counts and index lists as the other
            /// kinds. No value section follows the index lists.
            /// </summary>
            private void PackDiffThrowingGrenade(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // The lists are cleared before the ThrowingGrenade walk, as in the other kinds.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.ThrowingGrenade.GetEnumerator())
                using (var en2 = ts2.ThrowingGrenade.GetEnumerator())
                {

                    var index = 0;
                    var index2 = 0;
                    var i = !en1.MoveNext();
                    var j = !en2.MoveNext();

                    while (!i && !j)
                    {
                        var current1 = en1.Current;
                        var current2 = en2.Current;

                        if (current1.Key == current2.Key)
                        {
                            // ThrowingGrenade.DifferForPack decides which matched entries go into
                            // the update list.
                            if (Aftermath.Common.WorldState.ThrowingGrenade.DifferForPack(current1.Value, current2.Value))
                            {
                                _updIndices.Add(index);
                            }

                            index++;

                            i = !en1.MoveNext();

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else if (current1.Key > current2.Key)
                        {
                            _addIds.Add(current2.Key);

                            index2++;

                            j = !en2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(index);

                            index++;

                            i = !en1.MoveNext();
                        }
                    }

                    while (!i)
                    {
                        _delIndices.Add(index);

                        index++;

                        i = !en1.MoveNext();
                    }

                    while (!j)
                    {
                        _addIds.Add(en2.Current.Key);

                        index2++;

                        j = !en2.MoveNext();
                    }


                    // Equal ThrowingGrenade tables write one 0 bit and return.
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

                    // As in the other kinds, the update count is written even when it is zero.
                    p.PackUInt32((uint)_updIndices.Count, _entityBits);

                    // Only removals are possible here, so the index lists are skipped.
                    if (ts2.ThrowingGrenade.Count == 0) { return; }

                    // The delete positions are written first of the three lists, as in every kind
                    // here.
                    for (int a = 0; a < _delIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_delIndices[a], _entityBits);
                    }

                    for (int a = 0; a < _addIds.Count; a++)
                    {
                        // Added grenades are referenced by entity slot in ts2, so each id must be
                        // present in ts2._entityIds.
                        p.PackUInt32((uint)ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[a]), _entityBits);
                    }

                    // The update positions are the last data this method writes for
                    // ThrowingGrenade. The updated values themselves are not part of its output.
                    for (int a = 0; a < _updIndices.Count; a++)
                    {
                        p.PackUInt32((uint)_updIndices[a], _entityBits);
                    }
                }
            }
        }
    }
}
