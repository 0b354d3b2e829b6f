/*
 * Rebuilds entity tables of a TableSet from a bit-packed diff against an earlier snapshot. ts1 is
 * the previous state, ts2 is the set being filled, and p is the bit reader positioned at that
 * table's section. Each UnpackDiff method reads one layout: a changed flag, an optional delete/add
 * count pair, an update count, then delete indices, add references and update indices. After those
 * come the row payloads in final row order, except for Pickuper, which reads none. Counts go
 * through CheckDiffCounts and index lists through CheckDiffIndices before ts2's table is resized.
 * The methods share the scratch lists _addIds, _delIndices and _updIndices and clear them on
 * entry, so calls on one Packer must not overlap.
 */
#pragma warning disable 414, 429
using System.Collections.Generic;

namespace Aftermath.Common.WorldState {
  public sealed partial class TableSet {
    public sealed partial class Packer {
      // Fields

      // Methods
      // 差分のカウントが前のスナップショットと整合しているか確認
      private static void CheckDiffCounts(int prevCount, int delCount, int addCount, int updCount) {
        // Counts arrive as uint values cast to int, so one above int.MaxValue shows up negative
        // and the < 0 tests catch it. Deletes and updates address existing rows, so neither may
        // exceed prevCount. addCount is capped at int.MaxValue - prevCount so that prevCount +
        // addCount - delCount in the callers cannot overflow. Example: with prevCount 5, delCount
        // and updCount may each be 0 to 5.
        if (delCount < 0 || delCount > prevCount ||
            addCount < 0 || addCount > int.MaxValue - prevCount ||
            updCount < 0 || updCount > prevCount) {
          // The callers run this before reading any index list or touching ts2's table, so a bad
          // header throws with ts2 still unchanged.
          throw new System.FormatException("Table diff counts are out of range.");
        }
      }
      // インデックスが昇順かつ範囲内か確認
      private static void CheckDiffIndices(List<int> indices, int prevCount) {
        // Starting at -1 makes the first comparison also reject negative values, which is how a
        // cast uint above int.MaxValue appears.
        int last = -1;
        for (int i = 0; i < indices.Count; ++i) {
          int value = indices[i];
          // One test enforces strictly ascending order, which also rules out duplicates, and an
          // upper bound of prevCount. With prevCount 6, [0, 2, 5] passes, [2, 2] fails on the
          // duplicate, [3, 1] fails on order and [6] fails on range. An empty list passes.
          if (value <= last || value >= prevCount) {
            throw new System.FormatException("Table diff index is out of range.");
          }
          last = value;
        }
      }
      // TableSetメソッド=====================================================
      // PhysicsDynamicBody(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffPhysicsDynamicBody(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // A one-bit flag of 0 means this table is unchanged since ts1, so the whole table is
        // copied and nothing more is read for it.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyPhysicsDynamicBody(ts1);
          return;
        }
        // These lists live on the Packer and are reused by every UnpackDiff method; clearing them
        // drops entries left by the previous table.
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // The second one-bit flag says whether delete and add counts follow; when it is 0 both
        // stay 0, the diff holds only updates and the row count stays the same as ts1's.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        // Counts and indices are all read with _entityBits bits, so none can exceed 2^_entityBits
        // - 1.
        int updCount = (int)p.UnpackUInt32(_entityBits);
        CheckDiffCounts(ts1.PhysicsDynamicBody.Count, delCount, addCount, updCount);
        // Example: 4 rows in ts1 with 1 delete and 2 adds give 5 rows in ts2.
        int count = ts1.PhysicsDynamicBody.Count + addCount - delCount; // 倉庫Count
        // If every row is deleted and nothing is added, ts2's table is emptied and the method
        // returns before reading the index lists.
        if (count == 0) {
          ts2.PhysicsDynamicBody.Clear();
          return;
        }
        // Delete indices are positions in ts1's enumeration order, not entity ids.
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        // Each add is sent as an index into ts2._entityIds and stored as the id found there; the
        // merge below compares these ids against ts1 keys in list order.
        for (int i = 0; i < addCount; ++i) {
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        // Update indices are positions in ts1's rows, like the delete indices.
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        // The merge walks each list with one cursor that only moves forward, so both lists must be
        // ascending and below ts1's row count.
        CheckDiffIndices(_delIndices, ts1.PhysicsDynamicBody.Count);
        CheckDiffIndices(_updIndices, ts1.PhysicsDynamicBody.Count);
        // The table is sized to the derived count before filling. Every write in the merge uses
        // insertIndex and advances it, so with consistent input insertIndex ends exactly at count.
        ts2.PhysicsDynamicBody.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        // The three cursors walk _addIds, _delIndices and _updIndices; index counts ts1 rows
        // visited and insertIndex counts ts2 slots written.
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        PhysicsDynamicBody physicsDynamicBody;
        // Example: ts1 keys 10, 20, 30, 40 with delete [1], update [3] and adds [25, 50]. 10 is
        // copied to slot 0 and 20 is skipped. At 30, 25 is added in slot 1 and read from p, then
        // 30 is copied to slot 2. 40 is updated in slot 3, and 50 is appended in slot 4. Payloads
        // come from p in this output order, so the writer must emit them the same way.
        foreach (var kv in ts1.PhysicsDynamicBody) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            physicsDynamicBody = ts2.PhysicsDynamicBody.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            UnpackPhysicsDynamicBody(ts2, physicsDynamicBody, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            physicsDynamicBody = ts2.PhysicsDynamicBody.SetAtIndex(insertIndex++, kv.Key);
            UnpackPhysicsDynamicBody(ts2, physicsDynamicBody, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          physicsDynamicBody = ts2.PhysicsDynamicBody.SetAtIndex(insertIndex++, kv.Key);
          ts2.CopyPhysicsDynamicBody(physicsDynamicBody, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          physicsDynamicBody = ts2.PhysicsDynamicBody.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackPhysicsDynamicBody(ts2, physicsDynamicBody, p, stringIntMap);
        }
      }
      // Pickuper(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffPickuper(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Same flag and header layout as the PhysicsDynamicBody diff, with the whole table copied
        // when this bit is 0.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyPickuper(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // Without this flag bit, only update indices follow and the Pickuper row count stays as in
        // ts1.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // Checked before count is derived, so count cannot go negative or overflow.
        CheckDiffCounts(ts1.Pickuper.Count, delCount, addCount, updCount);
        int count = ts1.Pickuper.Count + addCount - delCount; // 倉庫Count
        // With every row deleted and nothing added, the table is cleared and no index lists are
        // read.
        if (count == 0) {
          ts2.Pickuper.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // The add reference is an entity index that is turned into an id through ts2._entityIds.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        // Both lists must be strictly ascending and inside ts1's Pickuper rows, or FormatException
        // is thrown before the resize.
        CheckDiffIndices(_delIndices, ts1.Pickuper.Count);
        CheckDiffIndices(_updIndices, ts1.Pickuper.Count);
        // Resized before the merge fills slots 0 to count - 1 by index.
        ts2.Pickuper.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        Pickuper pickuper;
        // Example: ts1 keys 5, 7, 9 with delete [0] and add [8] give count 3. 5 is skipped, 7 is
        // copied to slot 0, 8 is added in slot 1 and 9 is copied to slot 2.
        foreach (var kv in ts1.Pickuper) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            // Unlike the other tables, an added Pickuper row only gets its id from SetAtIndex; no
            // field data is read from p.
            pickuper = ts2.Pickuper.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            // An updated Pickuper row also reads nothing from p; only its key is set in the new
            // slot.
            pickuper = ts2.Pickuper.SetAtIndex(insertIndex++, kv.Key);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          pickuper = ts2.Pickuper.SetAtIndex(insertIndex++, kv.Key);
          // Rows in neither list take their values from ts1.
          ts2.CopyPickuper(pickuper, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Trailing adds likewise get only their ids and consume no bits.
          pickuper = ts2.Pickuper.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
        }
      }
      // RequestAvatarSpawn(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffRequestAvatarSpawn(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies every ts1 RequestAvatarSpawn row into ts2 and ends this table's section.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyRequestAvatarSpawn(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // Example: with this bit 0 and an update count of 2 over 3 rows, count stays 3 and only
        // the two updated rows read field data.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // Negative or oversized counts throw before any list is filled.
        CheckDiffCounts(ts1.RequestAvatarSpawn.Count, delCount, addCount, updCount);
        int count = ts1.RequestAvatarSpawn.Count + addCount - delCount; // 倉庫Count
        // A table that ends up empty is cleared here, and no index lists are read.
        if (count == 0) {
          ts2.RequestAvatarSpawn.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // The mapped entity ids, not the raw indices, are what the merge compares against ts1
          // keys.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        // Both index lists are checked against ts1's row count, since they address ts1 rows.
        CheckDiffIndices(_delIndices, ts1.RequestAvatarSpawn.Count);
        CheckDiffIndices(_updIndices, ts1.RequestAvatarSpawn.Count);
        // The table is sized once, and the merge then writes each slot in order.
        ts2.RequestAvatarSpawn.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        RequestAvatarSpawn requestAvatarSpawn;
        // ts1 rows are visited in order while index tracks their position for the delete and
        // update lists.
        foreach (var kv in ts1.RequestAvatarSpawn) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            requestAvatarSpawn = ts2.RequestAvatarSpawn.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            UnpackRequestAvatarSpawn(ts2, requestAvatarSpawn, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            requestAvatarSpawn = ts2.RequestAvatarSpawn.SetAtIndex(insertIndex++, kv.Key);
            // The updated row's fields come from p in merge order, between the data of any adds
            // placed before it.
            UnpackRequestAvatarSpawn(ts2, requestAvatarSpawn, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          requestAvatarSpawn = ts2.RequestAvatarSpawn.SetAtIndex(insertIndex++, kv.Key);
          // Unchanged rows are copied from ts1 without reading p.
          ts2.CopyRequestAvatarSpawn(requestAvatarSpawn, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Any adds left after the last ts1 key go at the end, each followed by its field data.
          requestAvatarSpawn = ts2.RequestAvatarSpawn.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackRequestAvatarSpawn(ts2, requestAvatarSpawn, p, stringIntMap);
        }
      }
      // RequestSpawnBarrel(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffRequestSpawnBarrel(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 means no RequestSpawnBarrel changes; ts2's table becomes a copy of ts1's.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyRequestSpawnBarrel(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // Only when this bit is set do delete and add counts appear; otherwise both stay 0.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // The update count may not exceed ts1's row count, since every update refers to an
        // existing row.
        CheckDiffCounts(ts1.RequestSpawnBarrel.Count, delCount, addCount, updCount);
        // Example: ts1 with 0 rows and 2 adds gives count 2; the foreach below does nothing and
        // both rows come from the trailing loop.
        int count = ts1.RequestSpawnBarrel.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.RequestSpawnBarrel.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        // An index equal to ts1's count or out of order throws here.
        CheckDiffIndices(_delIndices, ts1.RequestSpawnBarrel.Count);
        CheckDiffIndices(_updIndices, ts1.RequestSpawnBarrel.Count);
        ts2.RequestSpawnBarrel.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        RequestSpawnBarrel requestSpawnBarrel;
        // Adds, deletes and updates are merged in one pass over ts1.
        foreach (var kv in ts1.RequestSpawnBarrel) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            requestSpawnBarrel = ts2.RequestSpawnBarrel.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // Added rows are read from p as soon as their id sorts before the current ts1 key.
            UnpackRequestSpawnBarrel(ts2, requestSpawnBarrel, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            requestSpawnBarrel = ts2.RequestSpawnBarrel.SetAtIndex(insertIndex++, kv.Key);
            // The updated row's data is read from p into the slot that keeps the ts1 key.
            UnpackRequestSpawnBarrel(ts2, requestSpawnBarrel, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          requestSpawnBarrel = ts2.RequestSpawnBarrel.SetAtIndex(insertIndex++, kv.Key);
          // Rows in neither list are copied from ts1's values.
          ts2.CopyRequestSpawnBarrel(requestSpawnBarrel, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // The remaining adds are appended with their payloads until the add list is used up.
          requestSpawnBarrel = ts2.RequestSpawnBarrel.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackRequestSpawnBarrel(ts2, requestSpawnBarrel, p, stringIntMap);
        }
      }
      // Score(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffScore(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies the whole Score table from ts1.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyScore(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // When this bit is clear the diff can only update rows, never add or remove them.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        CheckDiffCounts(ts1.Score.Count, delCount, addCount, updCount);
        // Example: ts1 with 2 rows, 2 deletes and no adds gives count 0, so the table is cleared
        // below.
        int count = ts1.Score.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.Score.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // Each added id comes from ts2._entityIds at the index read from p.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        // The delete and update lists must each be ascending with no repeats.
        CheckDiffIndices(_delIndices, ts1.Score.Count);
        CheckDiffIndices(_updIndices, ts1.Score.Count);
        ts2.Score.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        Score score;
        // Walks ts1's Score rows, interleaving adds by id and applying deletes and updates by
        // position.
        foreach (var kv in ts1.Score) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            score = ts2.Score.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // An added row's data is read right after its slot is claimed.
            UnpackScore(ts2, score, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            score = ts2.Score.SetAtIndex(insertIndex++, kv.Key);
            UnpackScore(ts2, score, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          score = ts2.Score.SetAtIndex(insertIndex++, kv.Key);
          // A Score row in neither list is copied unchanged from ts1.
          ts2.CopyScore(score, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Adds with ids beyond the last ts1 key are appended here with their data.
          score = ts2.Score.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackScore(ts2, score, p, stringIntMap);
        }
      }
      // SelectedWeaponSlot(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffSelectedWeaponSlot(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies the SelectedWeaponSlot table from ts1 and reads no more for it.
        if (p.UnpackByte(1) == 0) {
          ts2.CopySelectedWeaponSlot(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // The add/delete flag: when 0, delCount and addCount remain 0 and only updCount is read.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // Counts are checked against ts1's SelectedWeaponSlot row count.
        CheckDiffCounts(ts1.SelectedWeaponSlot.Count, delCount, addCount, updCount);
        int count = ts1.SelectedWeaponSlot.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.SelectedWeaponSlot.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // The add reference is mapped through ts2._entityIds into an entity id.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        CheckDiffIndices(_delIndices, ts1.SelectedWeaponSlot.Count);
        CheckDiffIndices(_updIndices, ts1.SelectedWeaponSlot.Count);
        // The resize happens only after both index lists pass their checks.
        ts2.SelectedWeaponSlot.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        SelectedWeaponSlot selectedWeaponSlot;
        // index is the position in ts1 that delete and update indices refer to; insertIndex is the
        // next slot in ts2.
        foreach (var kv in ts1.SelectedWeaponSlot) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            selectedWeaponSlot = ts2.SelectedWeaponSlot.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            UnpackSelectedWeaponSlot(ts2, selectedWeaponSlot, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            // Skipping moves index forward so the next ts1 row is tested against the next list
            // entry.
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            selectedWeaponSlot = ts2.SelectedWeaponSlot.SetAtIndex(insertIndex++, kv.Key);
            // An updated row's data comes from p, not from ts1.
            UnpackSelectedWeaponSlot(ts2, selectedWeaponSlot, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          selectedWeaponSlot = ts2.SelectedWeaponSlot.SetAtIndex(insertIndex++, kv.Key);
          // Unchanged rows are copied straight from ts1.
          ts2.CopySelectedWeaponSlot(selectedWeaponSlot, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Trailing adds fill the slots left after the merge.
          selectedWeaponSlot = ts2.SelectedWeaponSlot.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackSelectedWeaponSlot(ts2, selectedWeaponSlot, p, stringIntMap);
        }
      }
      // Shield(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffShield(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 makes ts2's Shield table a copy of ts1's.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyShield(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // Checked first so that count below stays between 0 and int.MaxValue.
        CheckDiffCounts(ts1.Shield.Count, delCount, addCount, updCount);
        int count = ts1.Shield.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.Shield.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // Each add is resolved through ts2._entityIds before the merge compares it with ts1
          // keys.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        CheckDiffIndices(_delIndices, ts1.Shield.Count);
        CheckDiffIndices(_updIndices, ts1.Shield.Count);
        // Sized to the final count; the merge then fills slots in order.
        ts2.Shield.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        Shield shield;
        // Merge over ts1's Shield rows, with adds placed before the first ts1 key larger than
        // their id.
        foreach (var kv in ts1.Shield) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            shield = ts2.Shield.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // The new Shield row's fields are read from p right after its slot is set.
            UnpackShield(ts2, shield, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            shield = ts2.Shield.SetAtIndex(insertIndex++, kv.Key);
            // An updated Shield row keeps its key and reads its fields from p.
            UnpackShield(ts2, shield, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          shield = ts2.Shield.SetAtIndex(insertIndex++, kv.Key);
          // A Shield row in neither list is copied from ts1.
          ts2.CopyShield(shield, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Adds above every ts1 key are appended here.
          shield = ts2.Shield.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackShield(ts2, shield, p, stringIntMap);
        }
      }
      // ShieldRegenerationEvent(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffShieldRegenerationEvent(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies all ShieldRegenerationEvent rows from ts1.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyShieldRegenerationEvent(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // Delete and add counts are present only when this bit is set.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // Rejects counts that are negative after the cast or larger than ts1's rows allow.
        CheckDiffCounts(ts1.ShieldRegenerationEvent.Count, delCount, addCount, updCount);
        int count = ts1.ShieldRegenerationEvent.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.ShieldRegenerationEvent.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // Added ids are looked up through ts2._entityIds.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        CheckDiffIndices(_delIndices, ts1.ShieldRegenerationEvent.Count);
        CheckDiffIndices(_updIndices, ts1.ShieldRegenerationEvent.Count);
        // The table is sized after validation, before the merge writes slots by index.
        ts2.ShieldRegenerationEvent.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        ShieldRegenerationEvent shieldRegenerationEvent;
        // Visits ts1 rows in order; each ts1 row yields one slot unless it is deleted.
        foreach (var kv in ts1.ShieldRegenerationEvent) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            shieldRegenerationEvent = ts2.ShieldRegenerationEvent.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // The added event's data is read from p as its slot is placed.
            UnpackShieldRegenerationEvent(ts2, shieldRegenerationEvent, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            shieldRegenerationEvent = ts2.ShieldRegenerationEvent.SetAtIndex(insertIndex++, kv.Key);
            // An updated event's data is read from p into the slot holding the ts1 key.
            UnpackShieldRegenerationEvent(ts2, shieldRegenerationEvent, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          shieldRegenerationEvent = ts2.ShieldRegenerationEvent.SetAtIndex(insertIndex++, kv.Key);
          // Copies the row's values from ts1 when it is neither deleted nor updated.
          ts2.CopyShieldRegenerationEvent(shieldRegenerationEvent, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Any adds left over after the last ts1 row are appended with their data.
          shieldRegenerationEvent = ts2.ShieldRegenerationEvent.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackShieldRegenerationEvent(ts2, shieldRegenerationEvent, p, stringIntMap);
        }
      }
      // Shot(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffShot(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies the Shot table from ts1 unchanged.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyShot(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // Reads delete and add counts only when this bit is 1.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // All counts must fit within ts1's Shot row count, and the add count within int.MaxValue.
        CheckDiffCounts(ts1.Shot.Count, delCount, addCount, updCount);
        int count = ts1.Shot.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.Shot.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // The add reference indexes ts2._entityIds to get the new row's id.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        CheckDiffIndices(_delIndices, ts1.Shot.Count);
        CheckDiffIndices(_updIndices, ts1.Shot.Count);
        // Resized once; the merge below writes count slots.
        ts2.Shot.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        Shot shot;
        // Example: ts1 keys 3, 6 with update [0] and add [4]: 3 is updated in slot 0, 4 is added
        // in slot 1 and 6 is copied to slot 2.
        foreach (var kv in ts1.Shot) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            shot = ts2.Shot.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // A Shot row added before a ts1 key reads its data from p here.
            UnpackShot(ts2, shot, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            shot = ts2.Shot.SetAtIndex(insertIndex++, kv.Key);
            // The updated Shot row reads its fields from p.
            UnpackShot(ts2, shot, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          shot = ts2.Shot.SetAtIndex(insertIndex++, kv.Key);
          // Unchanged Shot rows copy their values from ts1.
          ts2.CopyShot(shot, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Adds after the last ts1 key are appended with their data.
          shot = ts2.Shot.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackShot(ts2, shot, p, stringIntMap);
        }
      }
      // StaticBurningEffect(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffStaticBurningEffect(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies every StaticBurningEffect row from ts1.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyStaticBurningEffect(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // With this bit 0 the row set stays as in ts1 and only updates apply.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        CheckDiffCounts(ts1.StaticBurningEffect.Count, delCount, addCount, updCount);
        // Example: 3 rows, 1 delete and 0 adds give 2 rows in ts2.
        int count = ts1.StaticBurningEffect.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.StaticBurningEffect.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // Each added id comes from ts2._entityIds.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        CheckDiffIndices(_delIndices, ts1.StaticBurningEffect.Count);
        CheckDiffIndices(_updIndices, ts1.StaticBurningEffect.Count);
        // Sized after both lists pass their checks.
        ts2.StaticBurningEffect.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        StaticBurningEffect staticBurningEffect;
        // Merges ts1's rows with the pending adds and applies deletes and updates by position.
        foreach (var kv in ts1.StaticBurningEffect) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            staticBurningEffect = ts2.StaticBurningEffect.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // The added row's field data is read from p immediately.
            UnpackStaticBurningEffect(ts2, staticBurningEffect, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            staticBurningEffect = ts2.StaticBurningEffect.SetAtIndex(insertIndex++, kv.Key);
            UnpackStaticBurningEffect(ts2, staticBurningEffect, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          staticBurningEffect = ts2.StaticBurningEffect.SetAtIndex(insertIndex++, kv.Key);
          // Rows in neither list are copied from ts1.
          ts2.CopyStaticBurningEffect(staticBurningEffect, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Remaining adds are appended at the end with their data.
          staticBurningEffect = ts2.StaticBurningEffect.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackStaticBurningEffect(ts2, staticBurningEffect, p, stringIntMap);
        }
      }
      // StaticSlowingEffect(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffStaticSlowingEffect(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies the StaticSlowingEffect table from ts1.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyStaticSlowingEffect(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // Counts are validated against ts1's StaticSlowingEffect row count.
        CheckDiffCounts(ts1.StaticSlowingEffect.Count, delCount, addCount, updCount);
        int count = ts1.StaticSlowingEffect.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.StaticSlowingEffect.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // The index read from p is mapped to an entity id through ts2._entityIds.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        CheckDiffIndices(_delIndices, ts1.StaticSlowingEffect.Count);
        CheckDiffIndices(_updIndices, ts1.StaticSlowingEffect.Count);
        // The table is sized to the derived count before slots are written.
        ts2.StaticSlowingEffect.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        StaticSlowingEffect staticSlowingEffect;
        // One pass over ts1 rows writes each surviving or added row into the next slot.
        foreach (var kv in ts1.StaticSlowingEffect) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            staticSlowingEffect = ts2.StaticSlowingEffect.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // The added row's data is read right after its slot is set.
            UnpackStaticSlowingEffect(ts2, staticSlowingEffect, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            staticSlowingEffect = ts2.StaticSlowingEffect.SetAtIndex(insertIndex++, kv.Key);
            UnpackStaticSlowingEffect(ts2, staticSlowingEffect, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          staticSlowingEffect = ts2.StaticSlowingEffect.SetAtIndex(insertIndex++, kv.Key);
          // A row that is neither deleted nor updated keeps its ts1 values.
          ts2.CopyStaticSlowingEffect(staticSlowingEffect, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Leftover adds are appended with their data.
          staticSlowingEffect = ts2.StaticSlowingEffect.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackStaticSlowingEffect(ts2, staticSlowingEffect, p, stringIntMap);
        }
      }
      // ThrowingGrenade(倉庫-メソッド)--------------------------
      // 差分で展開
      private void UnpackDiffThrowingGrenade(TableSet ts1, TableSet ts2, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap) {
        // Flag 0 copies the ThrowingGrenade table from ts1 and reads nothing more for it.
        if (p.UnpackByte(1) == 0) {
          ts2.CopyThrowingGrenade(ts1);
          return;
        }
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();
        int delCount = 0;
        int addCount = 0;
        // When set, delete and add counts follow; otherwise both are 0.
        if (p.UnpackByte(1) != 0) {
          delCount = (int)p.UnpackUInt32(_entityBits);
          addCount = (int)p.UnpackUInt32(_entityBits);
        }
        int updCount = (int)p.UnpackUInt32(_entityBits);
        // Counts must fit ts1's ThrowingGrenade row count before count is derived.
        CheckDiffCounts(ts1.ThrowingGrenade.Count, delCount, addCount, updCount);
        int count = ts1.ThrowingGrenade.Count + addCount - delCount; // 倉庫Count
        if (count == 0) {
          ts2.ThrowingGrenade.Clear();
          return;
        }
        for (int i = 0; i < delCount; ++i) {
          int delIndex = (int)p.UnpackUInt32(_entityBits);
          _delIndices.Add(delIndex);
        }
        for (int i = 0; i < addCount; ++i) {
          // Each add is resolved through ts2._entityIds.
          uint addId = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(addId);
        }
        for (int i = 0; i < updCount; ++i) {
          int updIndex = (int)p.UnpackUInt32(_entityBits);
          _updIndices.Add(updIndex);
        }
        CheckDiffIndices(_delIndices, ts1.ThrowingGrenade.Count);
        CheckDiffIndices(_updIndices, ts1.ThrowingGrenade.Count);
        // Resized after validation; the merge fills every slot up to count.
        ts2.ThrowingGrenade.DestructiveResize(count);

        // データの展開
        int addsIndex = 0;
        int delsIndex = 0;
        int updsIndex = 0;
        int index = 0;      // 現在見ているインデックス
        int insertIndex = 0;
        ThrowingGrenade throwingGrenade;
        // Merge pass: adds slot in by id, deletes are skipped by position, updates are read from
        // p, and other rows are copied.
        foreach (var kv in ts1.ThrowingGrenade) {
          // 追加分
          while (addsIndex < addCount && _addIds[addsIndex] < kv.Key) {
            throwingGrenade = ts2.ThrowingGrenade.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
            // An added grenade row reads its data from p here.
            UnpackThrowingGrenade(ts2, throwingGrenade, p, stringIntMap);
          }
          // 削除分はスキップ
          if (delsIndex < delCount && _delIndices[delsIndex] == index) {
            ++delsIndex;
            ++index;
            continue;
          }
          // 更新分
          if (updsIndex < updCount && _updIndices[updsIndex] == index) {
            throwingGrenade = ts2.ThrowingGrenade.SetAtIndex(insertIndex++, kv.Key);
            UnpackThrowingGrenade(ts2, throwingGrenade, p, stringIntMap);
            ++updsIndex;
            ++index;
            continue;
          }
          // それ以外はコピー
          throwingGrenade = ts2.ThrowingGrenade.SetAtIndex(insertIndex++, kv.Key);
          // An unchanged grenade row is copied from ts1.
          ts2.CopyThrowingGrenade(throwingGrenade, kv.Value);
          ++index;
        }

        // 残りを追加する
        while (addsIndex < addCount) {
          // Adds past the last ts1 key are appended with their data.
          throwingGrenade = ts2.ThrowingGrenade.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
          UnpackThrowingGrenade(ts2, throwingGrenade, p, stringIntMap);
        }
      }
      // テーブルメソッドここまで================================================
    }
  }
}
