/*
 * Writes the change from an older table set (ts1) to a newer one (ts2) into a BitPacker, for seven
 * component tables. Each method first merges the two tables by ascending key into three shared
 * scratch lists: ids added in ts2, ts1 positions of removed entries, and ts1 positions of kept
 * entries whose values DifferForPack calls changed. It then writes a one-bit any-change flag, a
 * one-bit add-or-remove flag with counts, the update count and the three lists, each number in
 * _entityBits bits. All but PackDiffPickuper then walk ts1 again beside ts2's values and pack, in
 * ts2 key order, the value of each added or changed entry. The merges depend on both tables
 * enumerating their keys in ascending order.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.Packer;


namespace Aftermath.Common.WorldState
{
  public sealed partial class TableSet
  {
    public sealed partial class Packer
    {

      /// <summary>
      /// Diffs the Movement table. Worked example: ts1 keys 3, 5, 8 and ts2 keys 3, 6, 8 with 8's
      /// value changed give deletes [1], adds [6], updates [2]. The stream then holds bit 1, bit 1,
      /// counts 1, 1, 1, delete index 1, the position of id 6 in ts2's entity ids, update index 2,
      /// and finally the Movement values for keys 6 and 8 in that order.
      /// </summary>
      void PackDiffMovement(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
      {
        // The three lists are fields shared by every PackDiff method, so they are emptied first;
        // otherwise the previous table's leftovers would be written as this table's changes.
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
      
        // First pass: a sorted merge over both tables' key/value pairs that sorts each key into
        // added, deleted, updated or unchanged. i1 tracks the position within ts1, which is how
        // deleted and updated entries are recorded.
        using (var tsi1 = ts1.Movement.GetEnumerator())
        using (var tsi2 = ts2.Movement.GetEnumerator())
        {
          var i1 = 0;
          var i2 = 0;

          // An atEnd flag is true once its enumerator has run out; Current is read only while the
          // flag is false.
          var atEnd1 = !tsi1.MoveNext();
          var atEnd2 = !tsi2.MoveNext();

          while (!atEnd1 && !atEnd2)
          {
            var pair1 = tsi1.Current;
            var pair2 = tsi2.Current;

            // Same key on both sides means the entity kept the component. It goes into
            // _updIndices, by its ts1 position, only when DifferForPack reports a difference, and
            // both sides then advance.
            if (pair1.Key == pair2.Key)
            {
              if (Common.WorldState.Movement.DifferForPack(pair1.Value, pair2.Value))
              {
                _updIndices.Add(i1);
              }

              i1++;
              atEnd1 = !tsi1.MoveNext();
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else if (pair1.Key > pair2.Key)
            {
              // ts2's key is the smaller one, so ts1 has no entry for it: it was added. It is
              // recorded by id, not by index, and only ts2 advances.
              _addIds.Add(pair2.Key);
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else
            {
              // ts1's key is the smaller one, so ts2 has no entry for it: it was removed. It is
              // recorded by its ts1 position, and only ts1 advances.
              _delIndices.Add(i1);
              i1++;
              atEnd1 = !tsi1.MoveNext();
            }
          }

          // After ts2 runs out, every remaining ts1 entry was removed; after ts1 runs out, every
          // remaining ts2 entry was added. At most one of these two loops runs its body.
          while (!atEnd1)
          {
            _delIndices.Add(i1);
            i1++;
            atEnd1 = !tsi1.MoveNext();
          }
          while (!atEnd2)
          {
            _addIds.Add(tsi2.Current.Key);
            i2++;
            atEnd2 = !tsi2.MoveNext();
          }
        }

              
        // A single 0 bit marks an unchanged table, and nothing else is written for it.
        if ((_delIndices.Count + _addIds.Count + _updIndices.Count) == 0)
        {
          p.PackByte(0, 1);
          return;
        }
        else p.PackByte(1, 1);

        // The second bit tells whether delete and add counts follow, so an update-only diff costs
        // one bit instead of two counts. The update count is written whatever this bit says, even
        // when it is zero.
        if ((_delIndices.Count + _addIds.Count) == 0)
        {
          p.PackByte(0, 1);
        }
        else
        {
          p.PackByte(1, 1);
          // Counts and indices are cast to UInt32 and each is written in _entityBits bits.
          p.PackUInt32((UInt32)_delIndices.Count, _entityBits);
          p.PackUInt32((UInt32)_addIds.Count, _entityBits);
        }
        p.PackUInt32((UInt32)_updIndices.Count, _entityBits);

        // When ts2's table is empty, the merge put every ts1 entry in the delete list as positions
        // 0 through count minus one, with no adds or updates. The counts already carry all of
        // that, so the lists are not written.
        if (ts2.Movement.Count == 0) return;

        // Deleted entries are written by their ts1 position, in ascending order.
        for (int i = 0; i < _delIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_delIndices[i], _entityBits);
        }

        // Added entries are written as a position, not an id: the index the binary search finds
        // for the id among the first ts2._entityCount entries of ts2._entityIds.
        for (int i = 0; i < _addIds.Count; i++)
        {
          var index = Extensions.ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);
          p.PackUInt32((UInt32)index, _entityBits);
        }

        // Updated entries are also written by ts1 position, in ascending order, so they refer to
        // the old table.
        for (int i = 0; i < _updIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_updIndices[i], _entityBits);
        }
      
        // Second pass: replays the merge, with ts1's pairs set against ts2's values, so tsi2
        // always sits on the ts2 entry for the current step. Values are packed only for added and
        // updated entries, which come out in ts2 order. iInAdd, iInUpd and iInDel are cursors into
        // the three lists.
        using (var tsi2 = ts2.Movement.ComponentValues.GetEnumerator())
        {
          int iInAdd = 0;
          int iInUpd = 0;
          int iInDel = 0;

          int i1 = 0;

          int i2 = 0;

          // The result is not checked: the return above means ts2 has at least one entry here.
          tsi2.MoveNext();

          foreach (var pair1 in ts1.Movement)
          {
            // Added ids below the current ts1 key come before it in ts2, so their values are
            // written first, each moving tsi2 forward one entry.
            for (; iInAdd < _addIds.Count && _addIds[iInAdd] < pair1.Key; iInAdd ++)
            {
              PackMovement(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;
            }

            // A deleted ts1 entry has no counterpart in ts2, so tsi2 stays where it is and only i1
            // moves on.
            if (iInDel < _delIndices.Count && _delIndices[iInDel] == i1)
            {
              iInDel++;
              i1 ++;
              continue;
            }

            // A changed entry writes ts2's current value, which belongs to the same key as pair1.
            if (iInUpd < _updIndices.Count && _updIndices[iInUpd] == i1)
            {
              PackMovement(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;

              iInUpd ++;
              i1 ++;

              continue;
            }

            // Kept but unchanged: nothing is packed, but tsi2 still has to step past the matching
            // ts2 entry to stay aligned.
            tsi2.MoveNext();
            i2 ++;

            i1 ++;
          }

          // Ids added above the last ts1 key are the rest of ts2's entries, packed in order.
          for (; iInAdd < _addIds.Count; iInAdd ++)
          {
            PackMovement(ts2, tsi2.Current, p, stringIntMap);
            tsi2.MoveNext();
            i2 ++;
          }
        }
      }

      /// <summary>
      /// Same merge and encoding as PackDiffMovement, applied to the MovementExact table.
      /// MovementExact.DifferForPack decides updates and PackMovementExact writes values.
      /// </summary>
      void PackDiffMovementExact(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
      {
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
      
        using (var tsi1 = ts1.MovementExact.GetEnumerator())
        using (var tsi2 = ts2.MovementExact.GetEnumerator())
        {
          var i1 = 0;
          var i2 = 0;

          var atEnd1 = !tsi1.MoveNext();
          var atEnd2 = !tsi2.MoveNext();

          // Runs while both sides have entries. An equal key goes to the change check, and
          // otherwise the smaller key decides between add and delete.
          while (!atEnd1 && !atEnd2)
          {
            var pair1 = tsi1.Current;
            var pair2 = tsi2.Current;

            if (pair1.Key == pair2.Key)
            {
              if (Common.WorldState.MovementExact.DifferForPack(pair1.Value, pair2.Value))
              {
                _updIndices.Add(i1);
              }

              i1++;
              atEnd1 = !tsi1.MoveNext();
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else if (pair1.Key > pair2.Key)
            {
              _addIds.Add(pair2.Key);
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else
            {
              _delIndices.Add(i1);
              i1++;
              atEnd1 = !tsi1.MoveNext();
            }
          }

          while (!atEnd1)
          {
            _delIndices.Add(i1);
            i1++;
            atEnd1 = !tsi1.MoveNext();
          }
          // Whatever is left in ts2 after ts1 is used up was added.
          while (!atEnd2)
          {
            _addIds.Add(tsi2.Current.Key);
            i2++;
            atEnd2 = !tsi2.MoveNext();
          }
        }

              
        // An unchanged MovementExact table costs one 0 bit.
        if ((_delIndices.Count + _addIds.Count + _updIndices.Count) == 0)
        {
          p.PackByte(0, 1);
          return;
        }
        else p.PackByte(1, 1);

        if ((_delIndices.Count + _addIds.Count) == 0)
        {
          p.PackByte(0, 1);
        }
        else
        {
          p.PackByte(1, 1);
          p.PackUInt32((UInt32)_delIndices.Count, _entityBits);
          p.PackUInt32((UInt32)_addIds.Count, _entityBits);
        }
        p.PackUInt32((UInt32)_updIndices.Count, _entityBits);

        // If ts2 has no MovementExact entries, the output ends after the counts.
        if (ts2.MovementExact.Count == 0) return;

        for (int i = 0; i < _delIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_delIndices[i], _entityBits);
        }

        for (int i = 0; i < _addIds.Count; i++)
        {
          // Added entries are sent as positions in ts2's entity id array, found by binary search.
          var index = Extensions.ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);
          p.PackUInt32((UInt32)index, _entityBits);
        }

        for (int i = 0; i < _updIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_updIndices[i], _entityBits);
        }
      
        using (var tsi2 = ts2.MovementExact.ComponentValues.GetEnumerator())
        {
          int iInAdd = 0;
          int iInUpd = 0;
          int iInDel = 0;

          int i1 = 0;

          int i2 = 0;

          tsi2.MoveNext();

          // Walks ts1 in key order while tsi2 moves one step per add or kept entry, never for a
          // deleted one.
          foreach (var pair1 in ts1.MovementExact)
          {
            for (; iInAdd < _addIds.Count && _addIds[iInAdd] < pair1.Key; iInAdd ++)
            {
              PackMovementExact(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;
            }

            if (iInDel < _delIndices.Count && _delIndices[iInDel] == i1)
            {
              iInDel++;
              i1 ++;
              continue;
            }

            if (iInUpd < _updIndices.Count && _updIndices[iInUpd] == i1)
            {
              PackMovementExact(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;

              iInUpd ++;
              i1 ++;

              continue;
            }

            tsi2.MoveNext();
            i2 ++;

            i1 ++;
          }

          // Trailing additions, whose keys lie above every ts1 key.
          for (; iInAdd < _addIds.Count; iInAdd ++)
          {
            PackMovementExact(ts2, tsi2.Current, p, stringIntMap);
            tsi2.MoveNext();
            i2 ++;
          }
        }
      }

      /// <summary>
      /// Same diff for the PhysicsDynamicBody table; values are written by PackPhysicsDynamicBody.
      /// </summary>
      void PackDiffPhysicsDynamicBody(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
      {
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
      
        using (var tsi1 = ts1.PhysicsDynamicBody.GetEnumerator())
        using (var tsi2 = ts2.PhysicsDynamicBody.GetEnumerator())
        {
          var i1 = 0;
          var i2 = 0;

          var atEnd1 = !tsi1.MoveNext();
          var atEnd2 = !tsi2.MoveNext();

          while (!atEnd1 && !atEnd2)
          {
            var pair1 = tsi1.Current;
            var pair2 = tsi2.Current;

            if (pair1.Key == pair2.Key)
            {
              // Only DifferForPack decides whether a kept body counts as updated.
              if (Common.WorldState.PhysicsDynamicBody.DifferForPack(pair1.Value, pair2.Value))
              {
                _updIndices.Add(i1);
              }

              i1++;
              atEnd1 = !tsi1.MoveNext();
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else if (pair1.Key > pair2.Key)
            {
              _addIds.Add(pair2.Key);
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else
            {
              _delIndices.Add(i1);
              i1++;
              atEnd1 = !tsi1.MoveNext();
            }
          }

          while (!atEnd1)
          {
            _delIndices.Add(i1);
            i1++;
            atEnd1 = !tsi1.MoveNext();
          }
          while (!atEnd2)
          {
            _addIds.Add(tsi2.Current.Key);
            i2++;
            atEnd2 = !tsi2.MoveNext();
          }
        }

              
        if ((_delIndices.Count + _addIds.Count + _updIndices.Count) == 0)
        {
          p.PackByte(0, 1);
          return;
        }
        else p.PackByte(1, 1);

        if ((_delIndices.Count + _addIds.Count) == 0)
        {
          p.PackByte(0, 1);
        }
        else
        {
          p.PackByte(1, 1);
          p.PackUInt32((UInt32)_delIndices.Count, _entityBits);
          p.PackUInt32((UInt32)_addIds.Count, _entityBits);
        }
        p.PackUInt32((UInt32)_updIndices.Count, _entityBits);

        // An empty new table stops the output after the counts.
        if (ts2.PhysicsDynamicBody.Count == 0) return;

        for (int i = 0; i < _delIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_delIndices[i], _entityBits);
        }

        for (int i = 0; i < _addIds.Count; i++)
        {
          // The position found by binary search is written, not the id itself.
          var index = Extensions.ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);
          p.PackUInt32((UInt32)index, _entityBits);
        }

        for (int i = 0; i < _updIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_updIndices[i], _entityBits);
        }
      
        using (var tsi2 = ts2.PhysicsDynamicBody.ComponentValues.GetEnumerator())
        {
          int iInAdd = 0;
          int iInUpd = 0;
          int iInDel = 0;

          int i1 = 0;

          int i2 = 0;

          tsi2.MoveNext();

          // Value pass: tsi2 is aligned to each ts1 key in turn, and values are packed only for
          // adds and updates.
          foreach (var pair1 in ts1.PhysicsDynamicBody)
          {
            for (; iInAdd < _addIds.Count && _addIds[iInAdd] < pair1.Key; iInAdd ++)
            {
              PackPhysicsDynamicBody(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;
            }

            if (iInDel < _delIndices.Count && _delIndices[iInDel] == i1)
            {
              iInDel++;
              i1 ++;
              continue;
            }

            // Update indices are ascending ts1 positions, so comparing against i1 finds them in
            // step.
            if (iInUpd < _updIndices.Count && _updIndices[iInUpd] == i1)
            {
              PackPhysicsDynamicBody(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;

              iInUpd ++;
              i1 ++;

              continue;
            }

            tsi2.MoveNext();
            i2 ++;

            i1 ++;
          }

          // Packs bodies added after the last ts1 key.
          for (; iInAdd < _addIds.Count; iInAdd ++)
          {
            PackPhysicsDynamicBody(ts2, tsi2.Current, p, stringIntMap);
            tsi2.MoveNext();
            i2 ++;
          }
        }
      }

      /// <summary>
      /// Same merge and header as the other methods for the Pickuper table, but it stops after the
      /// update indices. No value pass follows, so this table's output holds only flags, counts and
      /// indices.
      /// </summary>
      void PackDiffPickuper(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
      {
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
      
        using (var tsi1 = ts1.Pickuper.GetEnumerator())
        using (var tsi2 = ts2.Pickuper.GetEnumerator())
        {
          var i1 = 0;
          var i2 = 0;

          var atEnd1 = !tsi1.MoveNext();
          var atEnd2 = !tsi2.MoveNext();

          while (!atEnd1 && !atEnd2)
          {
            var pair1 = tsi1.Current;
            var pair2 = tsi2.Current;

            if (pair1.Key == pair2.Key)
            {
              // Pickuper.DifferForPack decides whether a kept entry is listed as updated.
              if (Common.WorldState.Pickuper.DifferForPack(pair1.Value, pair2.Value))
              {
                _updIndices.Add(i1);
              }

              i1++;
              atEnd1 = !tsi1.MoveNext();
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else if (pair1.Key > pair2.Key)
            {
              _addIds.Add(pair2.Key);
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else
            {
              _delIndices.Add(i1);
              i1++;
              atEnd1 = !tsi1.MoveNext();
            }
          }

          while (!atEnd1)
          {
            _delIndices.Add(i1);
            i1++;
            atEnd1 = !tsi1.MoveNext();
          }
          while (!atEnd2)
          {
            _addIds.Add(tsi2.Current.Key);
            i2++;
            atEnd2 = !tsi2.MoveNext();
          }
        }

              
        if ((_delIndices.Count + _addIds.Count + _updIndices.Count) == 0)
        {
          p.PackByte(0, 1);
          return;
        }
        else p.PackByte(1, 1);

        if ((_delIndices.Count + _addIds.Count) == 0)
        {
          p.PackByte(0, 1);
        }
        else
        {
          p.PackByte(1, 1);
          p.PackUInt32((UInt32)_delIndices.Count, _entityBits);
          p.PackUInt32((UInt32)_addIds.Count, _entityBits);
        }
        p.PackUInt32((UInt32)_updIndices.Count, _entityBits);

        // An empty new table ends the output after the counts.
        if (ts2.Pickuper.Count == 0) return;

        for (int i = 0; i < _delIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_delIndices[i], _entityBits);
        }

        for (int i = 0; i < _addIds.Count; i++)
        {
          var index = Extensions.ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);
          p.PackUInt32((UInt32)index, _entityBits);
        }

        // The method ends after this loop, and no Pickuper values are packed.
        for (int i = 0; i < _updIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_updIndices[i], _entityBits);
        }
      
      }

      /// <summary>
      /// Same diff for the RequestAvatarSpawn table; values are written by PackRequestAvatarSpawn.
      /// </summary>
      void PackDiffRequestAvatarSpawn(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
      {
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
      
        using (var tsi1 = ts1.RequestAvatarSpawn.GetEnumerator())
        using (var tsi2 = ts2.RequestAvatarSpawn.GetEnumerator())
        {
          var i1 = 0;
          var i2 = 0;

          var atEnd1 = !tsi1.MoveNext();
          var atEnd2 = !tsi2.MoveNext();

          while (!atEnd1 && !atEnd2)
          {
            var pair1 = tsi1.Current;
            var pair2 = tsi2.Current;

            if (pair1.Key == pair2.Key)
            {
              if (Common.WorldState.RequestAvatarSpawn.DifferForPack(pair1.Value, pair2.Value))
              {
                _updIndices.Add(i1);
              }

              i1++;
              atEnd1 = !tsi1.MoveNext();
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else if (pair1.Key > pair2.Key)
            {
              // A key found only in ts2 is an added request.
              _addIds.Add(pair2.Key);
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else
            {
              _delIndices.Add(i1);
              i1++;
              atEnd1 = !tsi1.MoveNext();
            }
          }

          while (!atEnd1)
          {
            _delIndices.Add(i1);
            i1++;
            atEnd1 = !tsi1.MoveNext();
          }
          while (!atEnd2)
          {
            _addIds.Add(tsi2.Current.Key);
            i2++;
            atEnd2 = !tsi2.MoveNext();
          }
        }

              
        if ((_delIndices.Count + _addIds.Count + _updIndices.Count) == 0)
        {
          p.PackByte(0, 1);
          return;
        }
        else p.PackByte(1, 1);

        if ((_delIndices.Count + _addIds.Count) == 0)
        {
          p.PackByte(0, 1);
        }
        else
        {
          p.PackByte(1, 1);
          p.PackUInt32((UInt32)_delIndices.Count, _entityBits);
          p.PackUInt32((UInt32)_addIds.Count, _entityBits);
        }
        p.PackUInt32((UInt32)_updIndices.Count, _entityBits);

        // With no requests left in ts2, only the counts are written.
        if (ts2.RequestAvatarSpawn.Count == 0) return;

        for (int i = 0; i < _delIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_delIndices[i], _entityBits);
        }

        for (int i = 0; i < _addIds.Count; i++)
        {
          // The added id's position in ts2's entity ids, found by binary search, is what gets
          // written.
          var index = Extensions.ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);
          p.PackUInt32((UInt32)index, _entityBits);
        }

        for (int i = 0; i < _updIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_updIndices[i], _entityBits);
        }
      
        using (var tsi2 = ts2.RequestAvatarSpawn.ComponentValues.GetEnumerator())
        {
          int iInAdd = 0;
          int iInUpd = 0;
          int iInDel = 0;

          int i1 = 0;

          int i2 = 0;

          tsi2.MoveNext();

          foreach (var pair1 in ts1.RequestAvatarSpawn)
          {
            for (; iInAdd < _addIds.Count && _addIds[iInAdd] < pair1.Key; iInAdd ++)
            {
              PackRequestAvatarSpawn(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;
            }

            if (iInDel < _delIndices.Count && _delIndices[iInDel] == i1)
            {
              iInDel++;
              i1 ++;
              continue;
            }

            // A changed request writes the ts2 value at the cursor and advances both cursors.
            if (iInUpd < _updIndices.Count && _updIndices[iInUpd] == i1)
            {
              PackRequestAvatarSpawn(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;

              iInUpd ++;
              i1 ++;

              continue;
            }

            tsi2.MoveNext();
            i2 ++;

            i1 ++;
          }

          // Requests added after the last ts1 key.
          for (; iInAdd < _addIds.Count; iInAdd ++)
          {
            PackRequestAvatarSpawn(ts2, tsi2.Current, p, stringIntMap);
            tsi2.MoveNext();
            i2 ++;
          }
        }
      }

      /// <summary>
      /// Same diff for the RequestSpawnBarrel table; values are written by PackRequestSpawnBarrel.
      /// </summary>
      void PackDiffRequestSpawnBarrel(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
      {
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
      
        using (var tsi1 = ts1.RequestSpawnBarrel.GetEnumerator())
        using (var tsi2 = ts2.RequestSpawnBarrel.GetEnumerator())
        {
          var i1 = 0;
          var i2 = 0;

          var atEnd1 = !tsi1.MoveNext();
          var atEnd2 = !tsi2.MoveNext();

          while (!atEnd1 && !atEnd2)
          {
            var pair1 = tsi1.Current;
            var pair2 = tsi2.Current;

            if (pair1.Key == pair2.Key)
            {
              if (Common.WorldState.RequestSpawnBarrel.DifferForPack(pair1.Value, pair2.Value))
              {
                _updIndices.Add(i1);
              }

              i1++;
              atEnd1 = !tsi1.MoveNext();
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else if (pair1.Key > pair2.Key)
            {
              _addIds.Add(pair2.Key);
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else
            {
              // A key found only in ts1 is a removed request, recorded by its ts1 position.
              _delIndices.Add(i1);
              i1++;
              atEnd1 = !tsi1.MoveNext();
            }
          }

          while (!atEnd1)
          {
            _delIndices.Add(i1);
            i1++;
            atEnd1 = !tsi1.MoveNext();
          }
          while (!atEnd2)
          {
            _addIds.Add(tsi2.Current.Key);
            i2++;
            atEnd2 = !tsi2.MoveNext();
          }
        }

              
        if ((_delIndices.Count + _addIds.Count + _updIndices.Count) == 0)
        {
          p.PackByte(0, 1);
          return;
        }
        else p.PackByte(1, 1);

        if ((_delIndices.Count + _addIds.Count) == 0)
        {
          p.PackByte(0, 1);
        }
        else
        {
          p.PackByte(1, 1);
          p.PackUInt32((UInt32)_delIndices.Count, _entityBits);
          p.PackUInt32((UInt32)_addIds.Count, _entityBits);
        }
        p.PackUInt32((UInt32)_updIndices.Count, _entityBits);

        // With no barrel requests left in ts2, only the counts are written.
        if (ts2.RequestSpawnBarrel.Count == 0) return;

        for (int i = 0; i < _delIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_delIndices[i], _entityBits);
        }

        for (int i = 0; i < _addIds.Count; i++)
        {
          var index = Extensions.ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);
          p.PackUInt32((UInt32)index, _entityBits);
        }

        for (int i = 0; i < _updIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_updIndices[i], _entityBits);
        }
      
        using (var tsi2 = ts2.RequestSpawnBarrel.ComponentValues.GetEnumerator())
        {
          int iInAdd = 0;
          int iInUpd = 0;
          int iInDel = 0;

          int i1 = 0;

          int i2 = 0;

          tsi2.MoveNext();

          // Value pass over ts1 order, with ts2's values consumed in step.
          foreach (var pair1 in ts1.RequestSpawnBarrel)
          {
            for (; iInAdd < _addIds.Count && _addIds[iInAdd] < pair1.Key; iInAdd ++)
            {
              PackRequestSpawnBarrel(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;
            }

            if (iInDel < _delIndices.Count && _delIndices[iInDel] == i1)
            {
              iInDel++;
              i1 ++;
              continue;
            }

            // A kept request whose value changed writes ts2's value.
            if (iInUpd < _updIndices.Count && _updIndices[iInUpd] == i1)
            {
              PackRequestSpawnBarrel(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;

              iInUpd ++;
              i1 ++;

              continue;
            }

            tsi2.MoveNext();
            i2 ++;

            i1 ++;
          }

          // Barrel requests added after the last ts1 key.
          for (; iInAdd < _addIds.Count; iInAdd ++)
          {
            PackRequestSpawnBarrel(ts2, tsi2.Current, p, stringIntMap);
            tsi2.MoveNext();
            i2 ++;
          }
        }
      }

      /// <summary>
      /// Same diff for the Score table; Score.DifferForPack decides updates and PackScore writes
      /// values.
      /// </summary>
      void PackDiffScore(TableSet ts1, TableSet ts2, BitPacker p, StringIntMap stringIntMap)
      {
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
      
        using (var tsi1 = ts1.Score.GetEnumerator())
        using (var tsi2 = ts2.Score.GetEnumerator())
        {
          var i1 = 0;
          var i2 = 0;

          var atEnd1 = !tsi1.MoveNext();
          var atEnd2 = !tsi2.MoveNext();

          while (!atEnd1 && !atEnd2)
          {
            var pair1 = tsi1.Current;
            var pair2 = tsi2.Current;

            if (pair1.Key == pair2.Key)
            {
              // Only a difference DifferForPack reports puts a kept score into the update list.
              if (Common.WorldState.Score.DifferForPack(pair1.Value, pair2.Value))
              {
                _updIndices.Add(i1);
              }

              i1++;
              atEnd1 = !tsi1.MoveNext();
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else if (pair1.Key > pair2.Key)
            {
              _addIds.Add(pair2.Key);
              i2++;
              atEnd2 = !tsi2.MoveNext();
            }
            else
            {
              _delIndices.Add(i1);
              i1++;
              atEnd1 = !tsi1.MoveNext();
            }
          }

          while (!atEnd1)
          {
            _delIndices.Add(i1);
            i1++;
            atEnd1 = !tsi1.MoveNext();
          }
          while (!atEnd2)
          {
            _addIds.Add(tsi2.Current.Key);
            i2++;
            atEnd2 = !tsi2.MoveNext();
          }
        }

              
        // An unchanged score table costs one 0 bit.
        if ((_delIndices.Count + _addIds.Count + _updIndices.Count) == 0)
        {
          p.PackByte(0, 1);
          return;
        }
        else p.PackByte(1, 1);

        if ((_delIndices.Count + _addIds.Count) == 0)
        {
          p.PackByte(0, 1);
        }
        else
        {
          p.PackByte(1, 1);
          p.PackUInt32((UInt32)_delIndices.Count, _entityBits);
          p.PackUInt32((UInt32)_addIds.Count, _entityBits);
        }
        p.PackUInt32((UInt32)_updIndices.Count, _entityBits);

        if (ts2.Score.Count == 0) return;

        for (int i = 0; i < _delIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_delIndices[i], _entityBits);
        }

        for (int i = 0; i < _addIds.Count; i++)
        {
          // Added scores are sent as positions in ts2's entity id array.
          var index = Extensions.ArrayExt.BinarySearch(ts2._entityIds, ts2._entityCount, _addIds[i]);
          p.PackUInt32((UInt32)index, _entityBits);
        }

        for (int i = 0; i < _updIndices.Count; i++)
        {
          p.PackUInt32((UInt32)_updIndices[i], _entityBits);
        }
      
        using (var tsi2 = ts2.Score.ComponentValues.GetEnumerator())
        {
          int iInAdd = 0;
          int iInUpd = 0;
          int iInDel = 0;

          int i1 = 0;

          int i2 = 0;

          tsi2.MoveNext();

          // Replays the key merge so that tsi2 points at the score for each add or update when it
          // is packed.
          foreach (var pair1 in ts1.Score)
          {
            for (; iInAdd < _addIds.Count && _addIds[iInAdd] < pair1.Key; iInAdd ++)
            {
              PackScore(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;
            }

            if (iInDel < _delIndices.Count && _delIndices[iInDel] == i1)
            {
              iInDel++;
              i1 ++;
              continue;
            }

            if (iInUpd < _updIndices.Count && _updIndices[iInUpd] == i1)
            {
              PackScore(ts2, tsi2.Current, p, stringIntMap);
              tsi2.MoveNext();
              i2 ++;

              iInUpd ++;
              i1 ++;

              continue;
            }

            // An unchanged score still moves tsi2 past its ts2 entry.
            tsi2.MoveNext();
            i2 ++;

            i1 ++;
          }

          // Scores added after the last ts1 key, packed in ts2 order.
          for (; iInAdd < _addIds.Count; iInAdd ++)
          {
            PackScore(ts2, tsi2.Current, p, stringIntMap);
            tsi2.MoveNext();
            i2 ++;
          }
        }
      }
    }
  }
}
