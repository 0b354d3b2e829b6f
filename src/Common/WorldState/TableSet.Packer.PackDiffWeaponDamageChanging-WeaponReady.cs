/*
 * Encodes how each of eight tables changed from ts1 to ts2 into a BitPacker stream. Each PackDiff
 * method walks both tables in ascending key order as a merge. The merge records deleted and
 * updated ts1 positions and added ts2 keys in the Packer's shared _delIndices, _updIndices and
 * _addIds lists, and the method then writes flags, counts and index lists. For DamageChanging,
 * Holstering and Lowering, a second walk also writes the values of added and updated entries in
 * ts2's key order; the other five write structure only. Every method clears and refills the shared
 * lists, so calls on one Packer must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Aftermath.Common.Packer;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {




            #region WeaponDamageChanging

            /// <summary>
            /// Writes the WeaponDamageChanging diff in this order: a changed flag; a structure
            /// flag; the delete and add counts if that flag is 1; the update count. Unless ts2's
            /// table is empty, it then writes delete positions, add entity positions and update
            /// positions, and last the packed values of added and updated entries in ts2 key order.
            /// </summary>
            private void PackDiffWeaponDamageChanging(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                // These lists are Packer fields used by every PackDiff method. Clearing them here
                // drops the previous table's results before the merge refills them.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // The merge compares keys with == and >, so both enumerations must yield entries
                // in ascending key order. idx1 counts positions in ts1's enumeration, and those
                // positions, not keys, are what the stream sends for deletions and updates.
                using (var enum1 = ts1.WeaponDamageChanging.GetEnumerator())
                using (var enum2 = ts2.WeaponDamageChanging.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    // A side's stop flag turns true once it is exhausted, and an empty table
                    // starts exhausted. If ts1 is empty, every ts2 key goes straight to the
                    // trailing add loop.
                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    // Example: ts1 keys [3,5,8], ts2 keys [3,6,8], with only 8's value differing.
                    // 3 matches unchanged. 5 < 6, so ts1 position 1 is deleted. 8 > 6, so 6 is
                    // added. 8 then matches and differs, so ts1 position 2 is updated. Result:
                    // _delIndices [1], _addIds [6], _updIndices [2].
                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        // The key is on both sides, so an update is recorded only if DifferForPack
                        // reports a difference, and it is stored as the ts1 position. Both sides
                        // then advance together.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.WeaponDamageChanging.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // ts2's key is smaller, so it has no partner in ts1 and is an
                            // addition. The key itself is kept and turned into an entity position
                            // later. Only ts2 advances, so ts1's current key is compared again.
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            // ts1's key is smaller, so it is absent from ts2: its ts1 position is
                            // marked deleted and only ts1 advances.
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    // ts2 ran out first, so every remaining ts1 entry is deleted. With an empty
                    // ts2 this gives _delIndices = 0, 1, …, n-1 for n ts1 entries.
                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    // ts1 ran out first, so every remaining ts2 key is an addition. With ts1 empty
                    // and ts2 keys [4,9], _addIds becomes [4,9].
                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
                    }
                }

                // If nothing changed, including when both tables are empty, this table costs a
                // single 0 flag.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                // Something changed: a 1 flag is written, then a second flag saying whether the
                // key set itself changed.
                p.PackByte(1, 1);

                // Only updates: this 0 flag lets the delete and add counts be left out, since both
                // are zero.
                if (_delIndices.Count + _addIds.Count == 0)
                {
                    p.PackByte(0, 1);
                }
                else
                {
                    p.PackByte(1, 1);

                    // Counts are written at _entityBits width, so each must fit in that many bits.
                    // The delete count precedes the add count, and the index lists below keep that
                    // order.
                    p.PackUInt32((uint)_delIndices.Count, _entityBits);
                    p.PackUInt32((uint)_addIds.Count, _entityBits);
                }

                // Both branches reach this write, so the update count always follows the flags and
                // any structure counts.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);


                // If ts2's table is empty, the add and update lists are empty and the deletions
                // are exactly ts1 positions 0..n-1. The delete count together with ts1's size then
                // fixes every list, so nothing further is written.
                if (ts2.WeaponDamageChanging.Count == 0)
                    return;


                // Deleted entries go out as ts1 positions in the ascending order the merge
                // produced them.
                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    // An added entry goes out as its index in ts2's entity id array, found by
                    // binary search over the first _entityCount ids, not as the raw key. The
                    // search needs that array sorted. In the example, key 6 is sent as 6's index
                    // in ts2._entityIds.
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                // Updated entries go out as ascending ts1 positions, like deletions.
                for (int i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The second walk replays the merge from the recorded lists to write values in ts2
                // key order. enum2 is advanced once for each ts2 entry passed, so ComponentValues
                // must yield values in the same order as ts2's keyed enumeration.
                using (var enum2 = ts2.WeaponDamageChanging.ComponentValues.GetEnumerator())
                {
                    var addIdx = 0;
                    var delIdx = 0;
                    var updIdx = 0;

                    var idx1 = 0;
                    var idx2 = 0;

                    // This puts enum2 on ts2's first value. The earlier return means ts2's table
                    // is non-empty here.
                    enum2.MoveNext();

                    // idx1 counts ts1 positions so they can be matched against the ascending
                    // delete and update lists. delIdx and updIdx only ever move forward.
                    foreach (var kv1 in ts1.WeaponDamageChanging)
                    {
                        // Added keys smaller than the current ts1 key come before it in ts2's
                        // order, so their values are written first. In the example, at ts1 key 8,
                        // added key 6 is packed before 8's update.
                        while (addIdx < _addIds.Count && _addIds[addIdx] < kv1.Key)
                        {
                            PackWeaponDamageChanging(ts2, enum2.Current, p, stringIntMap);

                            enum2.MoveNext();

                            idx2++;
                            addIdx++;
                        }

                        // A deleted ts1 entry has no ts2 value, so enum2 stays where it is.
                        if (delIdx < _delIndices.Count && _delIndices[delIdx] == idx1)
                        {
                            delIdx++;
                            idx1++;
                        }
                        else if (updIdx < _updIndices.Count && _updIndices[updIdx] == idx1)
                        {
                            // For an updated entry, enum2's current value belongs to the same key.
                            // It is packed, and enum2 moves on.
                            PackWeaponDamageChanging(ts2, enum2.Current, p, stringIntMap);

                            enum2.MoveNext();

                            idx2++;
                            updIdx++;
                            idx1++;
                        }
                        else
                        {
                            // For an unchanged shared key, its ts2 value is passed over without
                            // packing, which keeps enum2 in step with ts1.
                            enum2.MoveNext();

                            idx2++;
                            idx1++;
                        }
                    }

                    // Added keys above every ts1 key remain, and their values are the last in ts2.
                    // The whole example writes values for 6 then 8, matching ts2 order.
                    while (addIdx < _addIds.Count)
                    {
                        PackWeaponDamageChanging(ts2, enum2.Current, p, stringIntMap);

                        enum2.MoveNext();

                        idx2++;
                        addIdx++;
                    }
                }
            }

            #endregion WeaponDamageChanging

            #region WeaponDamageCharge

            /// <summary>
            /// Uses the same merge, flags, counts and index lists as the DamageChanging method, for
            /// WeaponDamageCharge. It stops after the update positions and writes no values, so the
            /// stream carries only which entries were removed, added or changed per DifferForPack.
            /// </summary>
            private void PackDiffWeaponDamageCharge(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // Both enumerations must run in ascending key order for the key comparisons in the
                // merge to pair entries correctly.
                using (var enum1 = ts1.WeaponDamageCharge.GetEnumerator())
                using (var enum2 = ts2.WeaponDamageCharge.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // A changed WeaponDamageCharge value only marks the ts1 position as
                            // updated. This method writes none of the changed data.
                            if (Aftermath.Common.WorldState.WeaponDamageCharge.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    // Remaining ts1 entries after ts2 is exhausted are deletions. With ts1 keys
                    // [2,7] and ts2 keys [2], position 1 is deleted.
                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
                    }
                }

                // Both tables empty, or identical per DifferForPack, gives a single 0 flag.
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


                // If ts2's table is empty, every ts1 position is already implied by the delete
                // count, so the lists are omitted.
                if (ts2.WeaponDamageCharge.Count == 0)
                    return;


                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    // Added entries are sent as positions in ts2's sorted entity ids, not as keys.
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; i++)
                {
                    // The update positions are the last thing this method writes. No value walk
                    // follows, unlike the DamageChanging method.
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }

            #endregion WeaponDamageCharge

            #region WeaponHolstered

            /// <summary>
            /// Performs the same structural diff for WeaponHolstered: the same header and index
            /// lists, and no component values.
            /// </summary>
            private void PackDiffWeaponHolstered(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // The enumeration order must be ascending by key, as the merge branches assume.
                using (var enum1 = ts1.WeaponHolstered.GetEnumerator())
                using (var enum2 = ts2.WeaponHolstered.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // Only entries present in both tables can be updates, and the stream
                            // records their ts1 position.
                            if (Aftermath.Common.WorldState.WeaponHolstered.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // A ts2 key smaller than ts1's current key is new. ts1 keys [5]
                            // against ts2 keys [1,5] add key 1 here before 5 matches.
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
                    }
                }

                // An unchanged table costs one 0 flag.
                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // With adds or deletes present, the structure flag is 1 and both counts follow,
                // even if one of them is zero.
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


                // If ts2's table is empty, the list of ts1 positions to delete is complete from
                // the count alone.
                if (ts2.WeaponHolstered.Count == 0)
                    return;


                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    // The entity position, not the table key, is what identifies an added entry.
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }

            #endregion WeaponHolstered

            #region WeaponHolstering

            /// <summary>
            /// Diffs WeaponHolstering like the DamageChanging method, including the second walk
            /// that packs the values of added and updated entries with PackWeaponHolstering in ts2
            /// key order.
            /// </summary>
            private void PackDiffWeaponHolstering(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // The merge records positions and keys only. The value walk further down relies on
                // those lists being ascending, which this ordered merge guarantees.
                using (var enum1 = ts1.WeaponHolstering.GetEnumerator())
                using (var enum2 = ts2.WeaponHolstering.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // DifferForPack decides whether a shared key's value goes into the
                            // stream. Equal values are skipped entirely.
                            if (Aftermath.Common.WorldState.WeaponHolstering.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
                    }
                }

                // If nothing changed, only a 0 flag is written, and the value walk never runs.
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


                // This return also skips the value walk, which is safe because an empty ts2 has no
                // values to send.
                if (ts2.WeaponHolstering.Count == 0)
                    return;


                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // This walk pairs each ts2 value with the same key in ts1 or with an added key, so
                // enum2 must follow ts2's key order.
                using (var enum2 = ts2.WeaponHolstering.ComponentValues.GetEnumerator())
                {
                    var addIdx = 0;
                    var delIdx = 0;
                    var updIdx = 0;

                    var idx1 = 0;
                    var idx2 = 0;

                    enum2.MoveNext();

                    foreach (var kv1 in ts1.WeaponHolstering)
                    {
                        // Adds with keys below the current ts1 key are emitted before it. ts1 keys
                        // [4] against ts2 keys [1,4] pack 1's value here first.
                        while (addIdx < _addIds.Count && _addIds[addIdx] < kv1.Key)
                        {
                            PackWeaponHolstering(ts2, enum2.Current, p, stringIntMap);

                            enum2.MoveNext();

                            idx2++;
                            addIdx++;
                        }

                        // For a deletion, enum2 does not move, because the deleted key has no ts2
                        // value.
                        if (delIdx < _delIndices.Count && _delIndices[delIdx] == idx1)
                        {
                            delIdx++;
                            idx1++;
                        }
                        else if (updIdx < _updIndices.Count && _updIndices[updIdx] == idx1)
                        {
                            // The value written here is the new ts2 value for the ts1 entry at
                            // position idx1.
                            PackWeaponHolstering(ts2, enum2.Current, p, stringIntMap);

                            enum2.MoveNext();

                            idx2++;
                            updIdx++;
                            idx1++;
                        }
                        else
                        {
                            // An unchanged entry still consumes its ts2 value, keeping later
                            // updates and adds aligned.
                            enum2.MoveNext();

                            idx2++;
                            idx1++;
                        }
                    }

                    // Adds past the last ts1 key are written in order until _addIds is used up.
                    while (addIdx < _addIds.Count)
                    {
                        PackWeaponHolstering(ts2, enum2.Current, p, stringIntMap);

                        enum2.MoveNext();

                        idx2++;
                        addIdx++;
                    }
                }
            }

            #endregion WeaponHolstering

            #region WeaponLowered

            /// <summary>
            /// Diffs WeaponLowered structurally, the same as WeaponDamageCharge and
            /// WeaponHolstered. The stream ends at the update positions and carries no values.
            /// </summary>
            private void PackDiffWeaponLowered(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var enum1 = ts1.WeaponLowered.GetEnumerator())
                using (var enum2 = ts2.WeaponLowered.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // A differing value records only the ts1 position of the update.
                            if (Aftermath.Common.WorldState.WeaponLowered.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    // Every remaining ts1 entry becomes a deletion once ts2 is exhausted.
                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    // Every remaining ts2 key becomes an addition once ts1 is exhausted.
                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
                    }
                }

                if (_delIndices.Count + _addIds.Count + _updIndices.Count == 0)
                {
                    p.PackByte(0, 1);
                    return;
                }

                p.PackByte(1, 1);

                // If only updates occurred, this 0 flag means no delete or add counts follow.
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


                // An empty ts2 table means all ts1 positions are deleted, so the lists add
                // nothing.
                if (ts2.WeaponLowered.Count == 0)
                    return;


                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    // The binary search needs ts2._entityIds sorted across its first _entityCount
                    // slots.
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }

            #endregion WeaponLowered

            #region WeaponLowering

            /// <summary>
            /// Diffs WeaponLowering and also packs the values of added and updated entries with
            /// PackWeaponLowering, interleaved in ts2 key order, exactly as the Holstering method
            /// does.
            /// </summary>
            private void PackDiffWeaponLowering(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var enum1 = ts1.WeaponLowering.GetEnumerator())
                using (var enum2 = ts2.WeaponLowering.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        // Matched keys advance both sides. An update is recorded only when
                        // DifferForPack reports a difference.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.WeaponLowering.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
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

                // The update count also tells how many values of existing entries the value walk
                // writes; adding the add count gives the total number of values written.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);


                if (ts2.WeaponLowering.Count == 0)
                    return;


                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }

                // The value walk re-walks ts1, using the delete, update and add lists to know
                // which ts2 values to pack and which to pass over.
                using (var enum2 = ts2.WeaponLowering.ComponentValues.GetEnumerator())
                {
                    var addIdx = 0;
                    var delIdx = 0;
                    var updIdx = 0;

                    var idx1 = 0;
                    var idx2 = 0;

                    enum2.MoveNext();

                    foreach (var kv1 in ts1.WeaponLowering)
                    {
                        // Added keys below the current ts1 key precede it in ts2, so their values
                        // come first.
                        while (addIdx < _addIds.Count && _addIds[addIdx] < kv1.Key)
                        {
                            PackWeaponLowering(ts2, enum2.Current, p, stringIntMap);

                            enum2.MoveNext();

                            idx2++;
                            addIdx++;
                        }

                        // A deleted ts1 position has no ts2 counterpart, so only idx1 advances.
                        if (delIdx < _delIndices.Count && _delIndices[delIdx] == idx1)
                        {
                            delIdx++;
                            idx1++;
                        }
                        else if (updIdx < _updIndices.Count && _updIndices[updIdx] == idx1)
                        {
                            // ts2's current value is the updated value for this ts1 position.
                            PackWeaponLowering(ts2, enum2.Current, p, stringIntMap);

                            enum2.MoveNext();

                            idx2++;
                            updIdx++;
                            idx1++;
                        }
                        else
                        {
                            // Unchanged entries move enum2 past their value without writing it.
                            enum2.MoveNext();

                            idx2++;
                            idx1++;
                        }
                    }

                    // Added keys beyond every ts1 key are packed last, in ts2 order.
                    while (addIdx < _addIds.Count)
                    {
                        PackWeaponLowering(ts2, enum2.Current, p, stringIntMap);

                        enum2.MoveNext();

                        idx2++;
                        addIdx++;
                    }
                }
            }

            #endregion WeaponLowering

            #region WeaponPowershot

            /// <summary>
            /// Diffs WeaponPowershot structurally, with the same header and index lists as the
            /// other structure-only methods and no values.
            /// </summary>
            private void PackDiffWeaponPowershot(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                using (var enum1 = ts1.WeaponPowershot.GetEnumerator())
                using (var enum2 = ts2.WeaponPowershot.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        // Equal keys pair the same entity in both sets, and DifferForPack alone
                        // decides whether it is an update.
                        if (kv1.Key == kv2.Key)
                        {
                            if (Aftermath.Common.WorldState.WeaponPowershot.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
                    }
                }

                // A single 0 flag marks an unchanged table.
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

                // The update count follows whether or not structure counts were written.
                p.PackUInt32((uint)_updIndices.Count, _entityBits);


                // If ts2's table is empty, every ts1 position is deleted, which the delete count
                // already says.
                if (ts2.WeaponPowershot.Count == 0)
                    return;


                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    // Added keys become positions in ts2's sorted entity id array.
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; i++)
                {
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }

            #endregion WeaponPowershot

            #region WeaponReady

            /// <summary>
            /// Diffs WeaponReady structurally: flags, counts and delete, add and update index
            /// lists, with no values written.
            /// </summary>
            private void PackDiffWeaponReady(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
            {
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                // Both tables must enumerate in ascending key order, since the merge decides
                // additions and deletions by comparing keys.
                using (var enum1 = ts1.WeaponReady.GetEnumerator())
                using (var enum2 = ts2.WeaponReady.GetEnumerator())
                {
                    var idx1 = 0;
                    var idx2 = 0;

                    var stop1 = !enum1.MoveNext();
                    var stop2 = !enum2.MoveNext();

                    while (!stop1 && !stop2)
                    {
                        var kv1 = enum1.Current;
                        var kv2 = enum2.Current;

                        if (kv1.Key == kv2.Key)
                        {
                            // Updates are recorded by ts1 position, in ascending order.
                            if (Aftermath.Common.WorldState.WeaponReady.DifferForPack(kv1.Value, kv2.Value))
                                _updIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else if (kv1.Key > kv2.Key)
                        {
                            // A smaller ts2 key has no ts1 partner and is recorded as added.
                            _addIds.Add(kv2.Key);

                            idx2++;
                            stop2 = !enum2.MoveNext();
                        }
                        else
                        {
                            // A smaller ts1 key has no ts2 partner and is recorded as deleted.
                            _delIndices.Add(idx1);

                            idx1++;
                            stop1 = !enum1.MoveNext();
                        }
                    }

                    while (!stop1)
                    {
                        _delIndices.Add(idx1);

                        idx1++;
                        stop1 = !enum1.MoveNext();
                    }

                    while (!stop2)
                    {
                        _addIds.Add(enum2.Current.Key);

                        idx2++;
                        stop2 = !enum2.MoveNext();
                    }
                }

                // No deletions, additions or updates give a single 0 flag.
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


                // An empty ts2 table leaves only deletions of every ts1 position, so the index
                // lists are skipped.
                if (ts2.WeaponReady.Count == 0)
                    return;


                for (int i = 0; i < _delIndices.Count; i++)
                {
                    p.PackUInt32((uint)_delIndices[i], _entityBits);
                }

                for (int i = 0; i < _addIds.Count; i++)
                {
                    // Each added key is sent as its position in ts2's sorted entity ids.
                    var idx = ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);

                    p.PackUInt32((uint)idx, _entityBits);
                }

                for (int i = 0; i < _updIndices.Count; i++)
                {
                    // Update positions are the last data written for WeaponReady.
                    p.PackUInt32((uint)_updIndices[i], _entityBits);
                }
            }

            #endregion WeaponReady
        }
    }
}
