/*
 * Rebuilds twelve tables of a target TableSet (ts2) from a base TableSet (ts1) and a bit stream of
 * changes, one method per table, all using the same bit layout. Each method reads a one-bit
 * changed flag, an optional pair of delete and add counts, an update count, then the delete
 * positions, added entity indices and update positions. It then merges the base rows with those
 * edits in one ordered pass, reading the payload of each added or updated row as it is placed (the
 * ExplosiveBarrel method reads no payloads). The methods share the Packer's scratch lists _addIds,
 * _delIndices and _updIndices and clear them on entry, so calls must not overlap. Added rows are
 * resolved through ts2._entityIds, which must be filled before any of these methods runs.
 */
using System.Collections.Generic;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {

            /// <summary>
            /// Makes ts2's DynamicBoxCollider table equal to ts1's table with the streamed edits
            /// applied; ts1 is only read. Worked trace: base keys 10, 20 and 30, with delete
            /// position 1, added ids 15 and 40, and update position 2, give count 3 + 2 - 1 = 4.
            /// The result is 10 (copied), 15 (read), 30 (read) and 40 (read), with 20 dropped.
            /// </summary>
            private void UnpackDiffDynamicBoxCollider(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // A zero bit means the table did not change, so the whole base table is copied and
                // no further bits of this table are read.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyDynamicBoxCollider(ts1);
                    return;
                }

                // These lists are Packer fields shared by every UnpackDiff method. Clearing them
                // here drops the previous table's entries, which the indexed lookups below would
                // otherwise read.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // Both stay zero when the next flag bit is clear, which marks a diff that only
                // updates rows and leaves the set of keys unchanged.
                int delCount = 0;
                int addCount = 0;

                if (p.UnpackByte(1) != 0)
                {
                    // Counts and indices are all read with _entityBits bits, so none can exceed
                    // 2^_entityBits - 1.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // The update count is present in every changed table, even when it is zero.
                int updCount = (int)p.UnpackUInt32(_entityBits);
                // Size of the result: 5 base rows, 2 deletions and 3 additions give 6.
                int count = ts1.DynamicBoxCollider.Count + addCount - delCount;
                // An emptied table returns here before the position lists and payloads are read,
                // so for such a table nothing after the counts is consumed.
                if (count == 0)
                {
                    ts2.DynamicBoxCollider.Clear();
                    return;
                }

                // Delete positions index rows of ts1 in enumeration order. The merge only ever
                // compares the next one against srcIndex, so they must be ascending and distinct.
                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                // Added rows arrive as indices into ts2._entityIds, not as ids. The merge below
                // expects the resulting ids in ascending order.
                for (int i = 0; i < addCount; ++i)
                {
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                // Update positions are also ts1 row positions in ascending order. A position that
                // is also in the delete list is dropped by the delete test first and never reaches
                // the update test.
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                // Each of the count slots is then filled once through SetAtIndex, since dstIndex
                // advances once per added, updated or kept row.
                ts2.DynamicBoxCollider.DestructiveResize(count);

                // srcIndex counts the ts1 rows visited and dstIndex counts the ts2 slots written;
                // delIndex, addIndex and updIndex are cursors into the three scratch lists.
                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                BoxCollider table;
                // This is a single merge pass. The output stays in ascending key order as long as
                // ts1 enumerates in ascending key order and the added ids are ascending.
                foreach (var e in ts1.DynamicBoxCollider)
                {
                    // Added ids lower than the current base key are placed first, and their
                    // payloads are read at once. The stream therefore holds payloads in result
                    // order, with added and updated rows interleaved.
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.DynamicBoxCollider.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackDynamicBoxCollider(ts2, table, p, stringIntMap);
                    }

                    // A deleted base row takes no slot; only srcIndex moves on.
                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        // An updated row keeps its key, and its new field values are read from the
                        // stream together with stringIntMap.
                        table = ts2.DynamicBoxCollider.SetAtIndex(dstIndex++, e.Key);
                        UnpackDynamicBoxCollider(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        // Unchanged rows are copied from the base row into the slot, with no bits
                        // consumed.
                        table = ts2.DynamicBoxCollider.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyDynamicBoxCollider(table, e.Value);
                        ++srcIndex;
                    }
                }
                // Added ids above the last base key, or every added id when ts1's table is empty,
                // are appended after the loop.
                while (addIndex < addCount)
                {
                    table = ts2.DynamicBoxCollider.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    UnpackDynamicBoxCollider(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies a streamed diff of DynamicCircleCollider from ts1 to ts2, using the same bit
            /// layout and merge order as the box collider method above. Only the row type and the
            /// payload reader differ.
            /// </summary>
            private void UnpackDiffDynamicCircleCollider(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Unchanged flag: the whole table is copied and no further bits are read.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyDynamicCircleCollider(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                int delCount = 0;
                int addCount = 0;

                // When this bit is set, the delete count precedes the add count; the order of
                // these two reads is part of the format.
                if (p.UnpackByte(1) != 0)
                {
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                int updCount = (int)p.UnpackUInt32(_entityBits);
                // With 4 base rows, 4 deletions and no additions this is 0, which takes the early
                // clear below.
                int count = ts1.DynamicCircleCollider.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.DynamicCircleCollider.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // ts2._entityIds must already hold an entry at every index read here, or the
                    // lookup fails.
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                // The table is resized before the merge, which then writes slots 0 to count - 1 in
                // order.
                ts2.DynamicCircleCollider.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                CircleCollider table;
                foreach (var e in ts1.DynamicCircleCollider)
                {
                    // Example: base keys 5 and 9 with added id 7 put 5 at slot 0, then 7 at slot
                    // 1, before 9 lands at slot 2.
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.DynamicCircleCollider.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackDynamicCircleCollider(ts2, table, p, stringIntMap);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.DynamicCircleCollider.SetAtIndex(dstIndex++, e.Key);
                        UnpackDynamicCircleCollider(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.DynamicCircleCollider.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyDynamicCircleCollider(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    table = ts2.DynamicCircleCollider.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    // Each appended row reads its payload, consuming the last bits of this table's
                    // diff.
                    UnpackDynamicCircleCollider(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Uses the same diff layout and merge as the other tables, but reads no per-row
            /// payload. Added and updated rows only get their key in ts2, kept rows are copied from
            /// ts1, and an update costs only its position bits.
            /// </summary>
            private void UnpackDiffExplosiveBarrel(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyExplosiveBarrel(ts1);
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
                // Example: 2 base barrels, 1 addition and 0 deletions give 3 slots.
                int count = ts1.ExplosiveBarrel.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.ExplosiveBarrel.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                ts2.ExplosiveBarrel.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                ExplosiveBarrel table;
                foreach (var e in ts1.ExplosiveBarrel)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        // An added barrel gets a slot with its id, and nothing is read for it from
                        // the stream.
                        table = ts2.ExplosiveBarrel.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        // For an updated barrel only the key is set; no field data is read or
                        // copied.
                        table = ts2.ExplosiveBarrel.SetAtIndex(dstIndex++, e.Key);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.ExplosiveBarrel.SetAtIndex(dstIndex++, e.Key);
                        // Only kept rows take their values from the base barrel.
                        ts2.CopyExplosiveBarrel(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    // Trailing added barrels are placed by key alone.
                    table = ts2.ExplosiveBarrel.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                }
            }
            /// <summary>
            /// Rebuilds ts2.ExtinguishBurning from ts1 and the stream. UnpackExtinguishBurning
            /// reads the row data for each added and updated row.
            /// </summary>
            private void UnpackDiffExtinguishBurning(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyExtinguishBurning(ts1);
                    return;
                }

                // The previous UnpackDiff call left its entries in these lists, so they are reset
                // first.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                int delCount = 0;
                int addCount = 0;

                // This bit gates the two membership counts; without it only updates follow.
                if (p.UnpackByte(1) != 0)
                {
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                int updCount = (int)p.UnpackUInt32(_entityBits);
                int count = ts1.ExtinguishBurning.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.ExtinguishBurning.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // The raw value is an entity index, and the stored value is the id found at
                    // that index in ts2.
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                // The slot count was fixed above; the merge fills it exactly.
                ts2.ExtinguishBurning.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                ExtinguishBurning table;
                foreach (var e in ts1.ExtinguishBurning)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.ExtinguishBurning.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackExtinguishBurning(ts2, table, p, stringIntMap);
                    }

                    // Example: delete positions 0 and 2 over base keys 3, 6 and 8 keep only 6,
                    // which goes to slot 0 when nothing is added.
                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.ExtinguishBurning.SetAtIndex(dstIndex++, e.Key);
                        // The payload is read in place of the base values, so the ts1 row for this
                        // key is not consulted.
                        UnpackExtinguishBurning(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.ExtinguishBurning.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyExtinguishBurning(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    // Ids left over after the last base row are larger than every base key.
                    table = ts2.ExtinguishBurning.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    UnpackExtinguishBurning(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the streamed FloatingMessage diff to ts2, merging ts1's rows with the
            /// deletions, additions and updates read from p.
            /// </summary>
            private void UnpackDiffFloatingMessage(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyFloatingMessage(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                int delCount = 0;
                int addCount = 0;

                // A cleared bit here means no rows join or leave, so count equals ts1's count and
                // only update positions are read.
                if (p.UnpackByte(1) != 0)
                {
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                int updCount = (int)p.UnpackUInt32(_entityBits);
                int count = ts1.FloatingMessage.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.FloatingMessage.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Added entities are read after all delete positions and before any update
                    // position.
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                ts2.FloatingMessage.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                FloatingMessage table;
                foreach (var e in ts1.FloatingMessage)
                {
                    // Inserting added rows before the base row keeps the key order, as long as
                    // both inputs are ascending.
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.FloatingMessage.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackFloatingMessage(ts2, table, p, stringIntMap);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.FloatingMessage.SetAtIndex(dstIndex++, e.Key);
                        // UnpackFloatingMessage consumes this row's bits before the next base row
                        // is visited.
                        UnpackFloatingMessage(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.FloatingMessage.SetAtIndex(dstIndex++, e.Key);
                        // Kept rows cost no bits; their values come from ts1.
                        ts2.CopyFloatingMessage(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    table = ts2.FloatingMessage.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    UnpackFloatingMessage(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the Ghost table diff from ts1 to ts2, reading rows through UnpackGhost.
            /// </summary>
            private void UnpackDiffGhost(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyGhost(ts1);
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
                // Example: 1 base ghost, 1 deletion and 1 addition give 1 slot, so the ghost is
                // replaced by the new one.
                int count = ts1.Ghost.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.Ghost.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // An index past the end of ts2._entityIds throws here.
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                ts2.Ghost.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                Ghost table;
                foreach (var e in ts1.Ghost)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.Ghost.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackGhost(ts2, table, p, stringIntMap);
                    }

                    // Since deletions are tested against srcIndex before updates, a deleted ghost
                    // never reads a payload.
                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.Ghost.SetAtIndex(dstIndex++, e.Key);
                        UnpackGhost(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.Ghost.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyGhost(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    table = ts2.Ghost.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    // Appended ghosts fill the slots after the last base row.
                    UnpackGhost(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the GhostAbilityLock diff from ts1 to ts2, reading rows through
            /// UnpackGhostAbilityLock.
            /// </summary>
            private void UnpackDiffGhostAbilityLock(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyGhostAbilityLock(ts1);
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
                int count = ts1.GhostAbilityLock.Count + addCount - delCount;
                if (count == 0)
                {
                    // When nothing remains, the table is cleared rather than resized.
                    ts2.GhostAbilityLock.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                // From here every slot index below count is written by the merge.
                ts2.GhostAbilityLock.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                GhostAbilityLock table;
                foreach (var e in ts1.GhostAbilityLock)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.GhostAbilityLock.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackGhostAbilityLock(ts2, table, p, stringIntMap);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        // The same key stays at the new dstIndex, which can be lower than srcIndex
                        // after deletions.
                        table = ts2.GhostAbilityLock.SetAtIndex(dstIndex++, e.Key);
                        UnpackGhostAbilityLock(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.GhostAbilityLock.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyGhostAbilityLock(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    table = ts2.GhostAbilityLock.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    // Each trailing row reads its own payload in ascending id order.
                    UnpackGhostAbilityLock(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the Grenade diff from ts1 to ts2, reading rows through UnpackGrenade.
            /// </summary>
            private void UnpackDiffGrenade(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyGrenade(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                int delCount = 0;
                int addCount = 0;

                if (p.UnpackByte(1) != 0)
                {
                    // Both counts use the same _entityBits width as the indices that follow.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                int updCount = (int)p.UnpackUInt32(_entityBits);
                int count = ts1.Grenade.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.Grenade.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // The added ids are stored rather than the raw indices, so the merge compares
                    // them directly with base keys.
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                ts2.Grenade.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                Grenade table;
                foreach (var e in ts1.Grenade)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.Grenade.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        // An added grenade's payload is read as soon as its slot is set.
                        UnpackGrenade(ts2, table, p, stringIntMap);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.Grenade.SetAtIndex(dstIndex++, e.Key);
                        UnpackGrenade(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.Grenade.SetAtIndex(dstIndex++, e.Key);
                        // A grenade with no edit keeps ts1's values.
                        ts2.CopyGrenade(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    table = ts2.Grenade.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    UnpackGrenade(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the GrenadeCooldown diff from ts1 to ts2, reading rows through
            /// UnpackGrenadeCooldown.
            /// </summary>
            private void UnpackDiffGrenadeCooldown(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyGrenadeCooldown(ts1);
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
                // This count is read even when the membership bit was clear.
                int updCount = (int)p.UnpackUInt32(_entityBits);
                int count = ts1.GrenadeCooldown.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.GrenadeCooldown.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                // The result's size is known before any row is placed.
                ts2.GrenadeCooldown.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                GrenadeCooldown table;
                foreach (var e in ts1.GrenadeCooldown)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.GrenadeCooldown.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackGrenadeCooldown(ts2, table, p, stringIntMap);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        // An updated cooldown row is read fresh from the stream under its existing
                        // key.
                        table = ts2.GrenadeCooldown.SetAtIndex(dstIndex++, e.Key);
                        UnpackGrenadeCooldown(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.GrenadeCooldown.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyGrenadeCooldown(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    table = ts2.GrenadeCooldown.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    // The last added rows are appended here.
                    UnpackGrenadeCooldown(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the GrenadeExplosingTimer diff from ts1 to ts2, reading rows through
            /// UnpackGrenadeExplosingTimer.
            /// </summary>
            private void UnpackDiffGrenadeExplosingTimer(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyGrenadeExplosingTimer(ts1);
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
                // Example: 3 base timers, 0 deletions and 0 additions give 3, the case where only
                // updates or copies happen.
                int count = ts1.GrenadeExplosingTimer.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.GrenadeExplosingTimer.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    // Each delete position is a row position in ts1, not an entity id.
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                ts2.GrenadeExplosingTimer.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                GrenadeExplosingTimer table;
                foreach (var e in ts1.GrenadeExplosingTimer)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.GrenadeExplosingTimer.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackGrenadeExplosingTimer(ts2, table, p, stringIntMap);
                    }

                    // Advancing srcIndex without dstIndex is what removes the row from the result.
                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.GrenadeExplosingTimer.SetAtIndex(dstIndex++, e.Key);
                        UnpackGrenadeExplosingTimer(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.GrenadeExplosingTimer.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyGrenadeExplosingTimer(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    // Appended timers keep ascending id order after the base rows.
                    table = ts2.GrenadeExplosingTimer.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    UnpackGrenadeExplosingTimer(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the GrenadeInHand diff from ts1 to ts2, reading rows through
            /// UnpackGrenadeInHand.
            /// </summary>
            private void UnpackDiffGrenadeInHand(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyGrenadeInHand(ts1);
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
                int count = ts1.GrenadeInHand.Count + addCount - delCount;
                if (count == 0)
                {
                    // The early return leaves the scratch lists cleared but unfilled.
                    ts2.GrenadeInHand.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                // Slots are then written in order by the merge.
                ts2.GrenadeInHand.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                GrenadeInHand table;
                foreach (var e in ts1.GrenadeInHand)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.GrenadeInHand.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        UnpackGrenadeInHand(ts2, table, p, stringIntMap);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.GrenadeInHand.SetAtIndex(dstIndex++, e.Key);
                        // The payload for this updated row follows the payloads of any added rows
                        // placed before it.
                        UnpackGrenadeInHand(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.GrenadeInHand.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyGrenadeInHand(table, e.Value);
                        ++srcIndex;
                    }
                }
                // Any added ids not placed inside the loop are placed here.
                while (addIndex < addCount)
                {
                    table = ts2.GrenadeInHand.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    UnpackGrenadeInHand(ts2, table, p, stringIntMap);
                }
            }
            /// <summary>
            /// Applies the GrenadeMovement diff from ts1 to ts2, reading rows through
            /// UnpackGrenadeMovement.
            /// </summary>
            private void UnpackDiffGrenadeMovement(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                if (p.UnpackByte(1) == 0)
                {
                    // With the change bit clear, ts2's table becomes a copy of ts1's.
                    ts2.CopyGrenadeMovement(ts1);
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
                // Example: 2 base rows, 2 deletions and 1 addition give 1 slot, holding only the
                // added row.
                int count = ts1.GrenadeMovement.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.GrenadeMovement.Clear();
                    return;
                }

                for (int i = 0; i < delCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(index);
                }
                for (int i = 0; i < addCount; ++i)
                {
                    uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
                    _addIds.Add(id);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    int index = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(index);
                }
                ts2.GrenadeMovement.DestructiveResize(count);

                int delIndex = 0, addIndex = 0, updIndex = 0, srcIndex = 0, dstIndex = 0;
                GrenadeMovement table;
                foreach (var e in ts1.GrenadeMovement)
                {
                    while (addIndex < addCount && _addIds[addIndex] < e.Key)
                    {
                        table = ts2.GrenadeMovement.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                        // The added row's movement data is read before the base row is handled.
                        UnpackGrenadeMovement(ts2, table, p, stringIntMap);
                    }

                    if (delIndex < delCount && _delIndices[delIndex] == srcIndex)
                    {
                        ++delIndex;
                        ++srcIndex;
                    }
                    else if (updIndex < updCount && _updIndices[updIndex] == srcIndex)
                    {
                        table = ts2.GrenadeMovement.SetAtIndex(dstIndex++, e.Key);
                        UnpackGrenadeMovement(ts2, table, p, stringIntMap);
                        ++updIndex;
                        ++srcIndex;
                    }
                    else
                    {
                        table = ts2.GrenadeMovement.SetAtIndex(dstIndex++, e.Key);
                        ts2.CopyGrenadeMovement(table, e.Value);
                        ++srcIndex;
                    }
                }
                while (addIndex < addCount)
                {
                    table = ts2.GrenadeMovement.SetAtIndex(dstIndex++, _addIds[addIndex++]);
                    // This last read ends the bits of this table's diff.
                    UnpackGrenadeMovement(ts2, table, p, stringIntMap);
                }
            }
        }
    }
}
