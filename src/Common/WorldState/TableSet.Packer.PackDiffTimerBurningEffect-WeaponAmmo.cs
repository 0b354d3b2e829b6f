/*
 * Builds bit-packed patches that turn six tables of one TableSet (ts1) into the same tables of
 * another (ts2): TimerBurningEffect, TimerSlowingEffect, Transform, TransformExact, Weapon and
 * WeaponAmmo, with one method per table and the same steps in each. Each method first merge-walks
 * both tables in key order. It fills the shared _delIndices, _addIds and _updIndices lists with
 * the ts1 positions of removed rows, the entity ids of new rows and the ts1 positions of rows that
 * DifferForPack reports as changed. It then writes a change flag, an add/delete flag with counts,
 * the update count, the three lists and finally the ts2 values of new and changed rows, in ts2 key
 * order, through that table's PackX writer. Every count and index is _entityBits wide. Because
 * each method clears and refills the same three lists, one call must finish before the next starts
 * on the same Packer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Aftermath.Common.Extensions;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        /// <summary>
        /// Класс, инкапсулирующий методы упаковки/распаковки сущностей данного тейбл-сета.
        /// </summary>
        public sealed partial class Packer
        {

            //–––––––––––– Fields –––––––––––––

            //–––––––––– Pack methods –––––––––
            /// <summary>
            /// Упаковывает дифф таблиц TimerBurningEffectTable.
            /// </summary>
            /// <param name="ts1">Таблицаы состояния ts1.</param>
            /// <param name="ts2">Таблицаы состояния ts2.</param>
            /// <param name="p">Упаковщик бит в которые пакуются патчи.</param>
            /// <param name="stringIntMap">Маппер строк для оптимизации. Строки не пакуются, а заменяются числами
            /// индексами. Маппер - дикшинари циферка - строка.</param>
            private void PackDiffTimerBurningEffect(
                TableSet ts1,
                TableSet ts2,
                BitPacker p,
                StringIntMap stringIntMap)

            {
                // The three lists are shared by every PackDiff method of this Packer, so they are
                // emptied first. Without this, entries left from the previously packed table would
                // leak into this table's patch.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // Both tables are walked as a sorted merge. The == and > comparisons below rely on
                // each enumerator returning pairs in ascending key order, so every key is met once
                // in one linear pass.
                using (var en1 = ts1.TimerBurningEffect.GetEnumerator())
                using (var en2 = ts2.TimerBurningEffect.GetEnumerator())
                {
                    // index1 is the position of the current pair within ts1's table. Deletions and
                    // updates are recorded by this position, not by key, which keeps them small
                    // enough for _entityBits.
                    int index1 = 0;
                    int index2 = 0;

                    // Either table may be empty. Its end flag then starts true, and only the
                    // matching tail loop below does any work.
                    bool isEnd1 = !en1.MoveNext();
                    bool isEnd2 = !en2.MoveNext();

                    // Example: ts1 keys 3, 5, 8 and ts2 keys 2, 5, 9 with row 5 changed. The merge
                    // adds id 2 (2 < 3), deletes position 0 (3 < 5), updates position 1 (key 5),
                    // deletes position 2 (8 < 9), and the ts2 tail adds id 9.
                    while (!isEnd1 && !isEnd2)
                    {
                        var kv1 = en1.Current;
                        var kv2 = en2.Current;

                        // Same key in both states means the row survives. It is listed for an
                        // update only when DifferForPack reports a difference, and both sides then
                        // advance together.
                        if (kv1.Key == kv2.Key)
                        {
                            // The full namespace qualification names the component type rather
                            // than the TableSet member of the same name. The ts1 position, not the
                            // ts2 one, is stored.
                            if (Aftermath.Common.WorldState.TimerBurningEffect.DifferForPack(kv1.Value, kv2.Value)) _updIndices.Add(index1);
                            
                            index1++;
                            isEnd1 = !en1.MoveNext();
                            
                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // The ts1 key is larger, so kv2's key has no ts1 row and is new. Only
                            // ts2 advances, so kv1 is compared again against the next ts2 key.
                            _addIds.Add(kv2.Key);

                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else
                        {
                            // The ts1 key is smaller, so it is missing from ts2 and the row was
                            // removed. Only ts1 advances.
                            _delIndices.Add(index1);

                            index1++;
                            isEnd1 = !en1.MoveNext();
                        }
                    }

                    // Whatever remains in ts1 after ts2 ran out has no counterpart, so every
                    // remaining ts1 position is a deletion.
                    while (!isEnd1)
                    {
                        _delIndices.Add(index1);
                        
                        index1++;
                        isEnd1 = !en1.MoveNext();
                    }

                    // Keys left in ts2 are all larger than every ts1 key. Appending them here
                    // keeps _addIds ascending, which the value loop below depends on.
                    while (!isEnd2)
                    {
                        _addIds.Add(en2.Current.Key);
                        
                        index2++;
                        isEnd2 = !en2.MoveNext();
                    }
                }

                // With no difference at all, the table costs a single 0 bit of width 1 and nothing
                // else is written.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                
                // A 1 bit marks that this table has changes. The next bit tells whether any rows
                // were added or removed.
                p.PackByte(1, 1);

                // When only updates exist, the add and delete counts are left out, saving two
                // fields of _entityBits each.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);

                    // The delete count comes before the add count, and the lists below follow in
                    // the same order: deletions, additions, then updates.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                // The update count is written in every non-empty patch, even when it is zero, such
                // as when rows were only added or removed.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty ts2 table means every ts1 row went to _delIndices and none to the other
                // lists. The delete count already covers positions 0 to count − 1, so no indices
                // or values follow.
                if (ts2.TimerBurningEffect.Count == 0) return;

                // Delete positions go out in ascending order, as the merge produced them.
                for (int i = 0; i < _delIndices.Count; i++) p.PackUInt32((uint)_delIndices[i], _entityBits);
                // New rows are not written by raw id. Each id is replaced by the index
                // BinarySearch yields for it among the first ts2._entityCount entries of
                // ts2._entityIds.
                for (int i = 0; i < _addIds.Count; i++) p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                // Update positions refer to ts1 rows, as they were recorded during the merge.
                for (int i = 0; i < _updIndices.Count; i++) p.PackUInt32((uint)_updIndices[i], _entityBits);

                // en steps through ts2's values, one per ts2 row. The loop below assumes
                // ComponentValues yields them in the same key order as the table's pair
                // enumeration, so en.Current belongs to the ts2 row the walk has reached.
                using (var en = ts2.TimerBurningEffect.ComponentValues.GetEnumerator())
                {
                    // intIndex1, intIndex2 and intIndex3 are cursors into _addIds, _delIndices and
                    // _updIndices. entIndex1 is the ts1 position being matched against them.
                    var intIndex1 = 0;
                    var intIndex2 = 0;
                    var intIndex3 = 0;
                    var entIndex1 = 0;

                    var packedCount = 0;

                    // Moves en onto the first ts2 value. ts2's table has at least one row here
                    // because of the early return above.
                    en.MoveNext();

                    // Replays the merge in ts1 order so that values can be emitted in ts2 key
                    // order without a lookup per row. In the example, values come out for rows 2,
                    // 5 and 9, while deleted keys 3 and 8 emit nothing.
                    foreach (var kv1 in ts1.TimerBurningEffect)
                    {
                        // New ids smaller than the current ts1 key lie before this row in ts2.
                        // Their values are packed first, and en moves past them; in the example,
                        // id 2 is packed before key 3 is handled.
                        while (intIndex1 < _addIds.Count && _addIds[intIndex1] < kv1.Key)
                        {
                            PackTimerBurningEffect(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;
                            intIndex1++;
                        }

                        // A deleted ts1 row has no ts2 value, so only the ts1 position advances
                        // and en stays where it is.
                        if (intIndex2 < _delIndices.Count && _delIndices[intIndex2] == entIndex1)
                        {
                            intIndex2++;
                            entIndex1++;
                        }
                        else if (intIndex3 < _updIndices.Count && _updIndices[intIndex3] == entIndex1)
                        {
                            // For a changed row, the value under en is its ts2 state. It is packed
                            // with PackTimerBurningEffect, and then both cursors move on.
                            PackTimerBurningEffect(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;

                            intIndex3++;
                            entIndex1++;
                        }
                        else
                        {
                            // An unchanged row still exists in ts2, so en must step over its value
                            // without packing it. Otherwise every later value would be paired with
                            // the wrong row.
                            en.MoveNext();
                            packedCount++;
                            entIndex1++;
                        }
                    }

                    // New ids greater than the last ts1 key, like 9 in the example, are the last
                    // values in ts2 and are packed here in order.
                    for (; intIndex1 < _addIds.Count; intIndex1++)
                    {
                        PackTimerBurningEffect(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        packedCount++;
                    }
                }
            }
            
            /// <summary>
            /// Упаковывает дифф таблиц TimerSlowingEffectTable.
            /// </summary>
            /// <param name="ts1">Таблицаы состояния ts1.</param>
            /// <param name="ts2">Таблицаы состояния ts2.</param>
            /// <param name="p">Упаковщик бит в которые пакуются патчи.</param>
            /// <param name="stringIntMap">Маппер строк для оптимизации. Строки не пакуются, а заменяются числами
            /// индексами. Маппер - дикшинари циферка - строка.</param>
            private void PackDiffTimerSlowingEffect(
                TableSet ts1,
                TableSet ts2,
                BitPacker p,
                StringIntMap stringIntMap)

            {
                // Same steps as the TimerBurningEffect diff, applied to the TimerSlowingEffect
                // tables. The shared lists still hold the previous table's results, so they are
                // reset first.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.TimerSlowingEffect.GetEnumerator())
                using (var en2 = ts2.TimerSlowingEffect.GetEnumerator())
                {
                    int index1 = 0;
                    int index2 = 0;

                    // An empty table on either side ends its enumerator at once, leaving only the
                    // other side's tail loop to run.
                    bool isEnd1 = !en1.MoveNext();
                    bool isEnd2 = !en2.MoveNext();

                    while (!isEnd1 && !isEnd2)
                    {
                        var kv1 = en1.Current;
                        var kv2 = en2.Current;

                        // Matching keys become updates only when TimerSlowingEffect.DifferForPack
                        // reports a difference. The stored position is the ts1 one.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.TimerSlowingEffect.DifferForPack(kv1.Value, kv2.Value)) _updIndices.Add(index1);
                            
                            index1++;
                            isEnd1 = !en1.MoveNext();
                            
                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // The smaller ts2 key has no ts1 row, so it is recorded as a new row
                            // by id.
                            _addIds.Add(kv2.Key);

                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else
                        {
                            // The smaller ts1 key has no ts2 row, so its ts1 position is recorded
                            // as a deletion.
                            _delIndices.Add(index1);

                            index1++;
                            isEnd1 = !en1.MoveNext();
                        }
                    }

                    // Tail of ts1: every remaining row is a deletion.
                    while (!isEnd1)
                    {
                        _delIndices.Add(index1);
                        
                        index1++;
                        isEnd1 = !en1.MoveNext();
                    }

                    // Tail of ts2: every remaining key is an addition, still in ascending order.
                    while (!isEnd2)
                    {
                        _addIds.Add(en2.Current.Key);
                        
                        index2++;
                        isEnd2 = !en2.MoveNext();
                    }
                }

                // An unchanged TimerSlowingEffect table is a single 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                
                p.PackByte(1, 1);

                // A second bit of 0 means only updates occurred, so no add or delete counts
                // follow.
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

                // The update count follows in every non-empty patch.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // With no TimerSlowingEffect rows in ts2, the only change is the deletion of all
                // ts1 rows, and the delete count fully states that.
                if (ts2.TimerSlowingEffect.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; i++) p.PackUInt32((uint)_delIndices[i], _entityBits);
                // Added ids are written as their BinarySearch index in ts2._entityIds, searched
                // over ts2._entityCount entries.
                for (int i = 0; i < _addIds.Count; i++) p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; i++) p.PackUInt32((uint)_updIndices[i], _entityBits);

                // Values are written only for new and changed rows, in ts2 order, by walking ts1
                // again alongside ts2's values.
                using (var en = ts2.TimerSlowingEffect.ComponentValues.GetEnumerator())
                {
                    var intIndex1 = 0;
                    var intIndex2 = 0;
                    var intIndex3 = 0;
                    var entIndex1 = 0;

                    var packedCount = 0;

                    // Positions en on the first value; ts2's table has at least one row at this
                    // point.
                    en.MoveNext();

                    foreach (var kv1 in ts1.TimerSlowingEffect)
                    {
                        // Added ids below the current ts1 key come earlier in ts2, so their values
                        // are packed before this row is handled.
                        while (intIndex1 < _addIds.Count && _addIds[intIndex1] < kv1.Key)
                        {
                            PackTimerSlowingEffect(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;
                            intIndex1++;
                        }

                        // A deleted row consumes a ts1 position but no ts2 value.
                        if (intIndex2 < _delIndices.Count && _delIndices[intIndex2] == entIndex1)
                        {
                            intIndex2++;
                            entIndex1++;
                        }
                        else if (intIndex3 < _updIndices.Count && _updIndices[intIndex3] == entIndex1)
                        {
                            // A changed row is packed with PackTimerSlowingEffect from the value
                            // under en.
                            PackTimerSlowingEffect(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;

                            intIndex3++;
                            entIndex1++;
                        }
                        else
                        {
                            // An unchanged row is left out of the output, but en still advances to
                            // stay aligned with ts2's rows.
                            en.MoveNext();
                            packedCount++;
                            entIndex1++;
                        }
                    }

                    // The remaining additions lie past the last ts1 key and close the value list.
                    for (; intIndex1 < _addIds.Count; intIndex1++)
                    {
                        PackTimerSlowingEffect(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        packedCount++;
                    }
                }
            }
            
            /// <summary>
            /// Упаковывает дифф таблиц TransformTable.
            /// </summary>
            /// <param name="ts1">Таблицаы состояния ts1.</param>
            /// <param name="ts2">Таблицаы состояния ts2.</param>
            /// <param name="p">Упаковщик бит в которые пакуются патчи.</param>
            /// <param name="stringIntMap">Маппер строк для оптимизации. Строки не пакуются, а заменяются числами
            /// индексами. Маппер - дикшинари циферка - строка.</param>
            private void PackDiffTransform(
                TableSet ts1,
                TableSet ts2,
                BitPacker p,
                StringIntMap stringIntMap)

            {
                // Transform diff with the same layout as the timer tables: rows are compared with
                // Transform.DifferForPack and written with PackTransform.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.Transform.GetEnumerator())
                using (var en2 = ts2.Transform.GetEnumerator())
                {
                    int index1 = 0;
                    int index2 = 0;

                    // An empty Transform table on either side starts with its end flag set.
                    bool isEnd1 = !en1.MoveNext();
                    bool isEnd2 = !en2.MoveNext();

                    while (!isEnd1 && !isEnd2)
                    {
                        var kv1 = en1.Current;
                        var kv2 = en2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // Whether a shared Transform row counts as changed is decided only by
                            // Transform.DifferForPack. Rows it reports as equal produce no bits.
                            if (Aftermath.Common.WorldState.Transform.DifferForPack(kv1.Value, kv2.Value)) _updIndices.Add(index1);
                            
                            index1++;
                            isEnd1 = !en1.MoveNext();
                            
                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // kv2 comes first in key order and is absent from ts1, so it is added.
                            _addIds.Add(kv2.Key);

                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else
                        {
                            // kv1 comes first and is absent from ts2, so it is deleted at its ts1
                            // position.
                            _delIndices.Add(index1);

                            index1++;
                            isEnd1 = !en1.MoveNext();
                        }
                    }

                    // Leftover ts1 rows are deletions.
                    while (!isEnd1)
                    {
                        _delIndices.Add(index1);
                        
                        index1++;
                        isEnd1 = !en1.MoveNext();
                    }

                    // Leftover ts2 rows are additions with keys above every ts1 key.
                    while (!isEnd2)
                    {
                        _addIds.Add(en2.Current.Key);
                        
                        index2++;
                        isEnd2 = !en2.MoveNext();
                    }
                }

                // With no adds, deletes or updates, the whole Transform patch is one 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                
                p.PackByte(1, 1);

                // A 0 here tells the reader that the delete and add counts are absent.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);

                    // Delete count, then add count, both _entityBits wide.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty ts2 Transform table leaves only the deletion of every ts1 row, already
                // given by the delete count.
                if (ts2.Transform.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; i++) p.PackUInt32((uint)_delIndices[i], _entityBits);
                // Each new id is packed as its BinarySearch index within ts2's first _entityCount
                // entity ids.
                for (int i = 0; i < _addIds.Count; i++) p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; i++) p.PackUInt32((uint)_updIndices[i], _entityBits);

                using (var en = ts2.Transform.ComponentValues.GetEnumerator())
                {
                    var intIndex1 = 0;
                    var intIndex2 = 0;
                    var intIndex3 = 0;
                    var entIndex1 = 0;

                    var packedCount = 0;

                    // Moves onto the first Transform value of ts2, which exists because of the
                    // check above.
                    en.MoveNext();

                    foreach (var kv1 in ts1.Transform)
                    {
                        // Transforms of rows added before the current ts1 key are packed first,
                        // keeping ts2 order.
                        while (intIndex1 < _addIds.Count && _addIds[intIndex1] < kv1.Key)
                        {
                            PackTransform(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;
                            intIndex1++;
                        }

                        // A deleted row advances only the ts1 position.
                        if (intIndex2 < _delIndices.Count && _delIndices[intIndex2] == entIndex1)
                        {
                            intIndex2++;
                            entIndex1++;
                        }
                        else if (intIndex3 < _updIndices.Count && _updIndices[intIndex3] == entIndex1)
                        {
                            // A changed Transform is packed from en.Current, and then en moves to
                            // the next ts2 row.
                            PackTransform(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;

                            intIndex3++;
                            entIndex1++;
                        }
                        else
                        {
                            // An unchanged row is stepped over in ts2 without output.
                            en.MoveNext();
                            packedCount++;
                            entIndex1++;
                        }
                    }

                    // Additions beyond the last ts1 key end the value list.
                    for (; intIndex1 < _addIds.Count; intIndex1++)
                    {
                        PackTransform(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        packedCount++;
                    }
                }
            }
            
            /// <summary>
            /// Упаковывает дифф таблиц TransformExactTable.
            /// </summary>
            /// <param name="ts1">Таблицаы состояния ts1.</param>
            /// <param name="ts2">Таблицаы состояния ts2.</param>
            /// <param name="p">Упаковщик бит в которые пакуются патчи.</param>
            /// <param name="stringIntMap">Маппер строк для оптимизации. Строки не пакуются, а заменяются числами
            /// индексами. Маппер - дикшинари циферка - строка.</param>
            private void PackDiffTransformExact(
                TableSet ts1,
                TableSet ts2,
                BitPacker p,
                StringIntMap stringIntMap)

            {
                // TransformExact diff with the same steps, using TransformExact.DifferForPack and
                // PackTransformExact.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.TransformExact.GetEnumerator())
                using (var en2 = ts2.TransformExact.GetEnumerator())
                {
                    int index1 = 0;
                    int index2 = 0;

                    // Empty tables simply start with their end flag set.
                    bool isEnd1 = !en1.MoveNext();
                    bool isEnd2 = !en2.MoveNext();

                    while (!isEnd1 && !isEnd2)
                    {
                        var kv1 = en1.Current;
                        var kv2 = en2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // A shared row is an update only if TransformExact.DifferForPack
                            // reports a difference, and it is stored at its ts1 position.
                            if (Aftermath.Common.WorldState.TransformExact.DifferForPack(kv1.Value, kv2.Value)) _updIndices.Add(index1);
                            
                            index1++;
                            isEnd1 = !en1.MoveNext();
                            
                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // A key present only in ts2 is recorded as an added id.
                            _addIds.Add(kv2.Key);

                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else
                        {
                            // A key present only in ts1 is recorded as a deleted position.
                            _delIndices.Add(index1);

                            index1++;
                            isEnd1 = !en1.MoveNext();
                        }
                    }

                    // Remaining ts1 rows after the merge are deletions.
                    while (!isEnd1)
                    {
                        _delIndices.Add(index1);
                        
                        index1++;
                        isEnd1 = !en1.MoveNext();
                    }

                    // Remaining ts2 rows after the merge are additions.
                    while (!isEnd2)
                    {
                        _addIds.Add(en2.Current.Key);
                        
                        index2++;
                        isEnd2 = !en2.MoveNext();
                    }
                }

                // No change at all costs one 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                
                p.PackByte(1, 1);

                // If only updates exist, one 0 bit replaces both counts.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);

                    // Deletes are counted first, then adds.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty ts2 table leaves nothing but deletions of all ts1 rows, which the
                // counts already describe.
                if (ts2.TransformExact.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; i++) p.PackUInt32((uint)_delIndices[i], _entityBits);
                // An added id is written as its BinarySearch index in ts2._entityIds over
                // ts2._entityCount entries.
                for (int i = 0; i < _addIds.Count; i++) p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; i++) p.PackUInt32((uint)_updIndices[i], _entityBits);

                using (var en = ts2.TransformExact.ComponentValues.GetEnumerator())
                {
                    var intIndex1 = 0;
                    var intIndex2 = 0;
                    var intIndex3 = 0;
                    var entIndex1 = 0;

                    var packedCount = 0;

                    // Places en on the first TransformExact value of ts2, which exists here.
                    en.MoveNext();

                    foreach (var kv1 in ts1.TransformExact)
                    {
                        // Values of added rows whose ids precede the current ts1 key are packed
                        // first.
                        while (intIndex1 < _addIds.Count && _addIds[intIndex1] < kv1.Key)
                        {
                            PackTransformExact(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;
                            intIndex1++;
                        }

                        // A deleted row emits nothing and leaves en in place.
                        if (intIndex2 < _delIndices.Count && _delIndices[intIndex2] == entIndex1)
                        {
                            intIndex2++;
                            entIndex1++;
                        }
                        else if (intIndex3 < _updIndices.Count && _updIndices[intIndex3] == entIndex1)
                        {
                            // A changed row is written with PackTransformExact from en.Current.
                            PackTransformExact(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;

                            intIndex3++;
                            entIndex1++;
                        }
                        else
                        {
                            // An unchanged row is skipped in the output, but en moves past its
                            // value.
                            en.MoveNext();
                            packedCount++;
                            entIndex1++;
                        }
                    }

                    // The last additions, above every ts1 key, are packed at the end.
                    for (; intIndex1 < _addIds.Count; intIndex1++)
                    {
                        PackTransformExact(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        packedCount++;
                    }
                }
            }
            
            /// <summary>
            /// Упаковывает дифф таблиц WeaponTable.
            /// </summary>
            /// <param name="ts1">Таблицаы состояния ts1.</param>
            /// <param name="ts2">Таблицаы состояния ts2.</param>
            /// <param name="p">Упаковщик бит в которые пакуются патчи.</param>
            /// <param name="stringIntMap">Маппер строк для оптимизации. Строки не пакуются, а заменяются числами
            /// индексами. Маппер - дикшинари циферка - строка.</param>
            private void PackDiffWeapon(
                TableSet ts1,
                TableSet ts2,
                BitPacker p,
                StringIntMap stringIntMap)

            {
                // Weapon diff with the same steps, using Weapon.DifferForPack and PackWeapon.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.Weapon.GetEnumerator())
                using (var en2 = ts2.Weapon.GetEnumerator())
                {
                    int index1 = 0;
                    int index2 = 0;

                    // An empty Weapon table on either side ends its side of the merge at once.
                    bool isEnd1 = !en1.MoveNext();
                    bool isEnd2 = !en2.MoveNext();

                    while (!isEnd1 && !isEnd2)
                    {
                        var kv1 = en1.Current;
                        var kv2 = en2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // Shared Weapon rows become updates only when Weapon.DifferForPack
                            // reports a difference.
                            if (Aftermath.Common.WorldState.Weapon.DifferForPack(kv1.Value, kv2.Value)) _updIndices.Add(index1);
                            
                            index1++;
                            isEnd1 = !en1.MoveNext();
                            
                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // A Weapon key only in ts2 is a new row.
                            _addIds.Add(kv2.Key);

                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else
                        {
                            // A Weapon key only in ts1 is a removed row at position index1.
                            _delIndices.Add(index1);

                            index1++;
                            isEnd1 = !en1.MoveNext();
                        }
                    }

                    // Leftover ts1 Weapon rows are deletions.
                    while (!isEnd1)
                    {
                        _delIndices.Add(index1);
                        
                        index1++;
                        isEnd1 = !en1.MoveNext();
                    }

                    // Leftover ts2 Weapon rows are additions in ascending key order.
                    while (!isEnd2)
                    {
                        _addIds.Add(en2.Current.Key);
                        
                        index2++;
                        isEnd2 = !en2.MoveNext();
                    }
                }

                // An unchanged Weapon table packs a single 0 bit.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                
                p.PackByte(1, 1);

                // A 0 bit here means no add or delete counts follow.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);

                    // Delete count, then add count.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // Without any ts2 Weapon rows, the patch is just the deletion of all ts1 rows,
                // already given by the counts.
                if (ts2.Weapon.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; i++) p.PackUInt32((uint)_delIndices[i], _entityBits);
                // New Weapon ids are packed as BinarySearch indices into ts2's first _entityCount
                // entity ids.
                for (int i = 0; i < _addIds.Count; i++) p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; i++) p.PackUInt32((uint)_updIndices[i], _entityBits);

                using (var en = ts2.Weapon.ComponentValues.GetEnumerator())
                {
                    var intIndex1 = 0;
                    var intIndex2 = 0;
                    var intIndex3 = 0;
                    var entIndex1 = 0;

                    var packedCount = 0;

                    // en now points at the first ts2 Weapon value.
                    en.MoveNext();

                    foreach (var kv1 in ts1.Weapon)
                    {
                        // Added Weapons whose ids come before the current ts1 key are packed
                        // first.
                        while (intIndex1 < _addIds.Count && _addIds[intIndex1] < kv1.Key)
                        {
                            PackWeapon(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;
                            intIndex1++;
                        }

                        // A deleted Weapon row has no value to emit.
                        if (intIndex2 < _delIndices.Count && _delIndices[intIndex2] == entIndex1)
                        {
                            intIndex2++;
                            entIndex1++;
                        }
                        else if (intIndex3 < _updIndices.Count && _updIndices[intIndex3] == entIndex1)
                        {
                            // A changed Weapon row is packed from the value under en.
                            PackWeapon(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;

                            intIndex3++;
                            entIndex1++;
                        }
                        else
                        {
                            // An unchanged Weapon row is skipped but still advances en.
                            en.MoveNext();
                            packedCount++;
                            entIndex1++;
                        }
                    }

                    // Additions after the last ts1 key finish the Weapon values.
                    for (; intIndex1 < _addIds.Count; intIndex1++)
                    {
                        PackWeapon(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        packedCount++;
                    }
                }
            }
            
            /// <summary>
            /// Упаковывает дифф таблиц WeaponAmmoTable.
            /// </summary>
            /// <param name="ts1">Таблицаы состояния ts1.</param>
            /// <param name="ts2">Таблицаы состояния ts2.</param>
            /// <param name="p">Упаковщик бит в которые пакуются патчи.</param>
            /// <param name="stringIntMap">Маппер строк для оптимизации. Строки не пакуются, а заменяются числами
            /// индексами. Маппер - дикшинари циферка - строка.</param>
            private void PackDiffWeaponAmmo(
                TableSet ts1,
                TableSet ts2,
                BitPacker p,
                StringIntMap stringIntMap)

            {
                // WeaponAmmo diff with the same steps, using WeaponAmmo.DifferForPack and
                // PackWeaponAmmo.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var en1 = ts1.WeaponAmmo.GetEnumerator())
                using (var en2 = ts2.WeaponAmmo.GetEnumerator())
                {
                    int index1 = 0;
                    int index2 = 0;

                    // Either WeaponAmmo table may be empty; its end flag then starts true.
                    bool isEnd1 = !en1.MoveNext();
                    bool isEnd2 = !en2.MoveNext();

                    while (!isEnd1 && !isEnd2)
                    {
                        var kv1 = en1.Current;
                        var kv2 = en2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // Shared rows become updates only when WeaponAmmo.DifferForPack
                            // reports a difference.
                            if (Aftermath.Common.WorldState.WeaponAmmo.DifferForPack(kv1.Value, kv2.Value)) _updIndices.Add(index1);
                            
                            index1++;
                            isEnd1 = !en1.MoveNext();
                            
                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // A key found only in ts2 is an added row.
                            _addIds.Add(kv2.Key);

                            index2++;
                            isEnd2 = !en2.MoveNext();
                        }
                        else
                        {
                            // A key found only in ts1 is a deleted row.
                            _delIndices.Add(index1);

                            index1++;
                            isEnd1 = !en1.MoveNext();
                        }
                    }

                    // Leftover ts1 rows are deletions.
                    while (!isEnd1)
                    {
                        _delIndices.Add(index1);
                        
                        index1++;
                        isEnd1 = !en1.MoveNext();
                    }

                    // Leftover ts2 rows are additions.
                    while (!isEnd2)
                    {
                        _addIds.Add(en2.Current.Key);
                        
                        index2++;
                        isEnd2 = !en2.MoveNext();
                    }
                }

                // With nothing to patch, one 0 bit is written.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }
                
                p.PackByte(1, 1);

                // Only updates: one 0 bit and no add or delete counts.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);

                    // Delete count, then add count, each _entityBits wide.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                p.PackUInt32((uint)_updIndices.Count, _entityBits);

                // An empty ts2 WeaponAmmo table means all ts1 rows were deleted, so no lists or
                // values follow.
                if (ts2.WeaponAmmo.Count == 0) return;

                for (int i = 0; i < _delIndices.Count; i++) p.PackUInt32((uint)_delIndices[i], _entityBits);
                // Added ids are written as their BinarySearch index in ts2._entityIds over
                // ts2._entityCount entries.
                for (int i = 0; i < _addIds.Count; i++) p.PackUInt32((uint)ts2._entityIds.BinarySearch(ts2._entityCount, _addIds[i]), _entityBits);
                for (int i = 0; i < _updIndices.Count; i++) p.PackUInt32((uint)_updIndices[i], _entityBits);

                using (var en = ts2.WeaponAmmo.ComponentValues.GetEnumerator())
                {
                    var intIndex1 = 0;
                    var intIndex2 = 0;
                    var intIndex3 = 0;
                    var entIndex1 = 0;

                    var packedCount = 0;

                    // en starts on the first ts2 WeaponAmmo value.
                    en.MoveNext();

                    foreach (var kv1 in ts1.WeaponAmmo)
                    {
                        // Values of added rows whose ids precede the current ts1 key come first.
                        while (intIndex1 < _addIds.Count && _addIds[intIndex1] < kv1.Key)
                        {
                            PackWeaponAmmo(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;
                            intIndex1++;
                        }

                        // A deleted row advances only entIndex1.
                        if (intIndex2 < _delIndices.Count && _delIndices[intIndex2] == entIndex1)
                        {
                            intIndex2++;
                            entIndex1++;
                        }
                        else if (intIndex3 < _updIndices.Count && _updIndices[intIndex3] == entIndex1)
                        {
                            // A changed row is packed with PackWeaponAmmo from en.Current.
                            PackWeaponAmmo(ts2, en.Current, p, stringIntMap);
                            en.MoveNext();
                            packedCount++;

                            intIndex3++;
                            entIndex1++;
                        }
                        else
                        {
                            // An unchanged row moves en forward without packing.
                            en.MoveNext();
                            packedCount++;
                            entIndex1++;
                        }
                    }

                    // Additions past the last ts1 key close the WeaponAmmo patch.
                    for (; intIndex1 < _addIds.Count; intIndex1++)
                    {
                        PackWeaponAmmo(ts2, en.Current, p, stringIntMap);
                        en.MoveNext();
                        packedCount++;
                    }
                }
            }}}}
