/*
 * Rebuilds the weapon-state tables of a new TableSet (ts2) from the previous one (ts1) and a bit
 * stream read through BitUnpacker. Each UnpackDiff method reads a changed flag, optional delete
 * and add counts, an update count and ascending index lists, checked by UnpackCount and
 * UnpackIndex, which throw InvalidDataException on out-of-range input. It then walks ts1's rows
 * once, inserting added ids, skipping deleted rows, decoding updated rows and copying unchanged
 * ones into ts2. All methods share the Packer's _addIds, _delIndices, _updIndices and _entityBits,
 * so one call must finish before another starts.
 */
using System.Collections.Generic;
using System.IO;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState
{
  public sealed partial class TableSet
  {
    public sealed partial class Packer
    {

      /// <summary>
      /// Value type holding one int counter per table name plus Entities; a default instance has
      /// every field at zero, and copying it copies all counters.
      /// </summary>
      public struct Stats
      {
        public int Entities;
        public int ActiveCharacterModifier;
        public int ActiveWeaponModifier;
        public int Aimable;
        public int Aiming;
        public int AmmoPowerUp;
        public int AssistedAimingUser;
        public int Avatar;
        public int BarrierShield;
        public int Beacon;
        public int BeaconInvader;
        public int ChangeWeapon;
        public int CharacterRotation;
        public int CharacterStats;
        public int CurrentTarget;
        public int CurrentWeapon;
        public int DamageMarker;
        public int DamageNumber;
        public int DynamicBoxCollider;
        public int DynamicCircleCollider;
        public int ExplosiveBarrel;
        public int ExtinguishBurning;
        public int FloatingMessage;
        public int Ghost;
        public int GhostAbilityLock;
        public int Grenade;
        public int GrenadeCooldown;
        public int GrenadeExplosingTimer;
        public int GrenadeInHand;
        public int GrenadeMovement;
        public int GrenadeStats;
        public int Heal;
        public int Healer;
        public int HealingPool;
        public int Health;
        public int HostilityGroup;
        public int Invincibility;
        public int Invisible;
        public int Kill;
        public int LastDamageDirection;
        public int MatchResult;
        public int Movement;
        public int MovementExact;
        public int PhysicsDynamicBody;
        public int Pickuper;
        public int RequestAvatarSpawn;
        public int RequestSpawnBarrel;
        public int Score;
        public int SelectedWeaponSlot;
        public int Shield;
        public int ShieldRegenerationEvent;
        public int Shot;
        public int StaticBurningEffect;
        public int StaticSlowingEffect;
        public int ThrowingGrenade;
        public int TimerBurningEffect;
        public int TimerSlowingEffect;
        public int Transform;
        public int TransformExact;
        public int Weapon;
        public int WeaponAmmo;
        public int WeaponDamageChanging;
        public int WeaponDamageCharge;
        public int WeaponHolstered;
        public int WeaponHolstering;
        public int WeaponLowered;
        public int WeaponLowering;
        public int WeaponPowershot;
        public int WeaponReady;
        public int WeaponReloading;
        public int WeaponRising;
        public int WeaponShooting;
        public int WeaponStats;
        public int WeaponUnholstering;
      }

      /// <summary>
      /// Reads one count of _entityBits bits and accepts it only if it is at most max, so max
      /// itself is allowed: with max 5, values 0 to 5 pass and 6 throws.
      /// </summary>
      private int UnpackCount(BitUnpacker p, int max)
      {
        uint value = p.UnpackUInt32(_entityBits);
        // The comparison is done as uint, so a stream value too large for int is rejected here
        // rather than turning negative in the cast below.
        if (value > (uint)max)
          throw new InvalidDataException("Entity count out of range.");
        return (int)value;
      }

      /// <summary>
      /// Reads one row position that must be below count and strictly greater than the last entry
      /// already in indices, so each list built with it is strictly ascending with no duplicates.
      /// </summary>
      private int UnpackIndex(BitUnpacker p, List<int> indices, int count)
      {
        uint value = p.UnpackUInt32(_entityBits);
        // Example: with indices [2, 5] and count 8, a read of 5 or 3 throws, 7 is accepted and 8
        // throws; an empty list only applies the count bound.
        if (value >= (uint)count || (indices.Count > 0 && value <= (uint)indices[indices.Count - 1]))
          throw new InvalidDataException("Entity index out of range.");
        return (int)value;
      }

      #region Unpack Diff Methods

      /// <summary>
      /// Rows of this table only carry their key in the diff: added and updated rows get their key
      /// set and no payload bits are read for them.
      /// </summary>
      private void UnpackDiffWeaponPowershot(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
      {
        // A zero flag means the table did not change, so the whole table is copied from ts1 and
        // nothing else of it is read from the stream.
        if (p.UnpackByte(1) == 0)
        {
          ts2.CopyWeaponPowershot(ts1);
          return;
        }

        // These lists are Packer fields reused by every table, so stale entries from the previous
        // table must go before this one fills them.
        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();

        int delCount = 0;
        int addCount = 0;

        // Delete and add counts are present only when this second flag is set; otherwise both stay
        // zero and only updates follow.
        if (p.UnpackByte(1) != 0)
        {
          delCount = UnpackCount(p, ts1.WeaponPowershot.Count);
          // Capping adds at int.MaxValue minus the old count keeps entityCount below from
          // overflowing: with 10 old rows, at most int.MaxValue - 10 adds pass.
          addCount = UnpackCount(p, int.MaxValue - ts1.WeaponPowershot.Count);
        }

        // Updates can only target existing rows, so their count is bounded by the old row count.
        int updCount = UnpackCount(p, ts1.WeaponPowershot.Count);
        // Example: 3 old rows, 2 added and 1 deleted give 3 + 2 - 1 = 4 rows in ts2.
        int entityCount = ts1.WeaponPowershot.Count + addCount - delCount;

        // Returns before reading any index or id, so no further bits of this table are consumed
        // when the result is empty.
        if (entityCount == 0)
        {
          ts2.WeaponPowershot.Clear();
          return;
        }

        // Deleted rows are named by their position in ts1's enumeration order, not by entity id.
        for (int i = 0; i < delCount; i++)
        {
          int index = UnpackIndex(p, _delIndices, ts1.WeaponPowershot.Count);
          _delIndices.Add(index);
        }

        // Each added entity is sent as a position into ts2._entityIds and resolved to its id here;
        // no ordering check is applied to these ids.
        for (int i = 0; i < addCount; i++)
        {
          uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(id);
        }

        // The update list is checked separately from the delete list, so each is ascending on its
        // own.
        for (int i = 0; i < updCount; i++)
        {
          int index = UnpackIndex(p, _updIndices, ts1.WeaponPowershot.Count);
          _updIndices.Add(index);
        }

        var entities = ts2.WeaponPowershot;
        // The target table is sized to the final count first, and the merge then writes slots 0 to
        // entityCount - 1 in order through SetAtIndex.
        entities.DestructiveResize(entityCount);

        // add, del and upd step through their lists; originalEntityIndex counts ts1 rows seen and
        // destinationEntityIndex counts ts2 slots written.
        int addIndex = 0, delIndex = 0, updIndex = 0;
        int originalEntityIndex = 0, destinationEntityIndex = 0;

        // Merge walk, example: ts1 keys [10, 20, 30], delete [1], add [15, 40], update [2]. Key 10
        // is copied to slot 0; at 20, id 15 goes to slot 1 and row 1 is dropped; 30 is updated in
        // slot 2; the trailing loop puts 40 in slot 3.
        foreach (var kvp in ts1.WeaponPowershot)
        {
          // Added ids smaller than the current key are placed before it, which keeps ts2 ordered
          // only if _addIds are ascending and ts1 enumerates keys in ascending order.
          while (addIndex < addCount && _addIds[addIndex] < kvp.Key) // adding new ids
            entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);

          // The delete check runs before the update check, so a row listed in both is dropped.
          if (delIndex < delCount && _delIndices[delIndex] == originalEntityIndex) // deleting old ids
          {
            delIndex++;
            originalEntityIndex++;
            continue;
          }

          // For this table an updated row gets only its key again; nothing is decoded for it.
          if (updIndex < updCount && _updIndices[updIndex] == originalEntityIndex) // updated entities
          {
            entities.SetAtIndex(destinationEntityIndex++, kvp.Key);

            updIndex++;
            originalEntityIndex++;
            continue;
          }

          // unchanged entities
          var x = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
          // Unchanged rows take their values from the matching ts1 row, so ts2 ends up with values
          // for every row the stream did not name.
          ts2.CopyWeaponPowershot(x, kvp.Value);
          originalEntityIndex++;
        }

        // Added ids larger than every ts1 key were never placed inside the walk and are appended
        // here.
        while (addIndex < addCount) // adding new ids
        {
          entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
        }
      }

      /// <summary>
      /// Same layout as the Powershot method: added and updated rows of this table get only their
      /// key, with no payload bits read.
      /// </summary>
      private void UnpackDiffWeaponReady(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
      {
        if (p.UnpackByte(1) == 0)
        {
          // An unchanged table is copied whole from ts1.
          ts2.CopyWeaponReady(ts1);
          return;
        }

        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();

        int delCount = 0;
        int addCount = 0;

        if (p.UnpackByte(1) != 0)
        {
          delCount = UnpackCount(p, ts1.WeaponReady.Count);
          // The add bound again guarantees that old count plus adds fits in int.
          addCount = UnpackCount(p, int.MaxValue - ts1.WeaponReady.Count);
        }

        int updCount = UnpackCount(p, ts1.WeaponReady.Count);
        int entityCount = ts1.WeaponReady.Count + addCount - delCount;

        if (entityCount == 0)
        {
          ts2.WeaponReady.Clear();
          return;
        }

        for (int i = 0; i < delCount; i++)
        {
          int index = UnpackIndex(p, _delIndices, ts1.WeaponReady.Count);
          _delIndices.Add(index);
        }

        for (int i = 0; i < addCount; i++)
        {
          // Add ids are resolved through ts2's entity id array, so ts2._entityIds must already
          // hold the entities of the new state before this runs.
          uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(id);
        }

        for (int i = 0; i < updCount; i++)
        {
          int index = UnpackIndex(p, _updIndices, ts1.WeaponReady.Count);
          _updIndices.Add(index);
        }

        var entities = ts2.WeaponReady;
        entities.DestructiveResize(entityCount);

        int addIndex = 0, delIndex = 0, updIndex = 0;
        int originalEntityIndex = 0, destinationEntityIndex = 0;

        foreach (var kvp in ts1.WeaponReady)
        {
          // Rows are inserted here without reading any payload for them.
          while (addIndex < addCount && _addIds[addIndex] < kvp.Key) // adding new ids
            entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);

          if (delIndex < delCount && _delIndices[delIndex] == originalEntityIndex) // deleting old ids
          {
            delIndex++;
            originalEntityIndex++;
            continue;
          }

          if (updIndex < updCount && _updIndices[updIndex] == originalEntityIndex) // updated entities
          {
            // Only the key is rewritten for an updated row of this table.
            entities.SetAtIndex(destinationEntityIndex++, kvp.Key);

            updIndex++;
            originalEntityIndex++;
            continue;
          }

          // unchanged entities
          var x = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
          // Values for unchanged rows come straight from ts1.
          ts2.CopyWeaponReady(x, kvp.Value);
          originalEntityIndex++;
        }

        // Remaining adds go after the last ts1 key.
        while (addIndex < addCount) // adding new ids
        {
          entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
        }
      }

      /// <summary>
      /// Unlike the two tables above, added and updated rows here carry payload, decoded by
      /// UnpackWeaponReloading with stringIntMap in the order their slots are filled.
      /// </summary>
      private void UnpackDiffWeaponReloading(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
      {
        if (p.UnpackByte(1) == 0)
        {
          ts2.CopyWeaponReloading(ts1);
          return;
        }

        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();

        int delCount = 0;
        int addCount = 0;

        if (p.UnpackByte(1) != 0)
        {
          delCount = UnpackCount(p, ts1.WeaponReloading.Count);
          addCount = UnpackCount(p, int.MaxValue - ts1.WeaponReloading.Count);
        }

        int updCount = UnpackCount(p, ts1.WeaponReloading.Count);
        int entityCount = ts1.WeaponReloading.Count + addCount - delCount;

        if (entityCount == 0)
        {
          ts2.WeaponReloading.Clear();
          return;
        }

        for (int i = 0; i < delCount; i++)
        {
          int index = UnpackIndex(p, _delIndices, ts1.WeaponReloading.Count);
          _delIndices.Add(index);
        }

        for (int i = 0; i < addCount; i++)
        {
          uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(id);
        }

        for (int i = 0; i < updCount; i++)
        {
          int index = UnpackIndex(p, _updIndices, ts1.WeaponReloading.Count);
          _updIndices.Add(index);
        }

        var entities = ts2.WeaponReloading;
        entities.DestructiveResize(entityCount);

        int addIndex = 0, delIndex = 0, updIndex = 0;
        int originalEntityIndex = 0, destinationEntityIndex = 0;

        foreach (var kvp in ts1.WeaponReloading)
        {
          while (addIndex < addCount && _addIds[addIndex] < kvp.Key) // adding new ids
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
            // Payload for an added row is read at the moment the row is placed, so the stream
            // holds payloads in final ts2 slot order, with adds and updates interleaved.
            UnpackWeaponReloading(ts2, e, p, stringIntMap);
          }

          if (delIndex < delCount && _delIndices[delIndex] == originalEntityIndex) // deleting old ids
          {
            delIndex++;
            originalEntityIndex++;
            continue;
          }

          if (updIndex < updCount && _updIndices[updIndex] == originalEntityIndex) // updated entities
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
            // An updated row is decoded fresh from the stream; nothing from its ts1 row is copied
            // into it.
            UnpackWeaponReloading(ts2, e, p, stringIntMap);
            updIndex++;
            originalEntityIndex++;
            continue;
          }

          // unchanged entities
          var x = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
          // Unchanged rows read no bits, which is why the stream has payloads only for listed
          // rows.
          ts2.CopyWeaponReloading(x, kvp.Value);
          originalEntityIndex++;
        }

        while (addIndex < addCount) // adding new ids
        {
          var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
          // Payloads of trailing adds are the last bits this table reads.
          UnpackWeaponReloading(ts2, e, p, stringIntMap);
        }
      }

      /// <summary>
      /// Decodes added and updated rows with UnpackWeaponRising; the read order of counts, index
      /// lists and payloads matches the Reloading method.
      /// </summary>
      private void UnpackDiffWeaponRising(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
      {
        if (p.UnpackByte(1) == 0)
        {
          ts2.CopyWeaponRising(ts1);
          return;
        }

        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();

        int delCount = 0;
        int addCount = 0;

        if (p.UnpackByte(1) != 0)
        {
          delCount = UnpackCount(p, ts1.WeaponRising.Count);
          addCount = UnpackCount(p, int.MaxValue - ts1.WeaponRising.Count);
        }

        int updCount = UnpackCount(p, ts1.WeaponRising.Count);
        int entityCount = ts1.WeaponRising.Count + addCount - delCount;

        if (entityCount == 0)
        {
          ts2.WeaponRising.Clear();
          return;
        }

        for (int i = 0; i < delCount; i++)
        {
          int index = UnpackIndex(p, _delIndices, ts1.WeaponRising.Count);
          _delIndices.Add(index);
        }

        for (int i = 0; i < addCount; i++)
        {
          uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(id);
        }

        for (int i = 0; i < updCount; i++)
        {
          int index = UnpackIndex(p, _updIndices, ts1.WeaponRising.Count);
          _updIndices.Add(index);
        }

        var entities = ts2.WeaponRising;
        entities.DestructiveResize(entityCount);

        int addIndex = 0, delIndex = 0, updIndex = 0;
        int originalEntityIndex = 0, destinationEntityIndex = 0;

        foreach (var kvp in ts1.WeaponRising)
        {
          while (addIndex < addCount && _addIds[addIndex] < kvp.Key) // adding new ids
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
            // Payload read for an inserted id, in slot order.
            UnpackWeaponRising(ts2, e, p, stringIntMap);
          }

          if (delIndex < delCount && _delIndices[delIndex] == originalEntityIndex) // deleting old ids
          {
            delIndex++;
            originalEntityIndex++;
            continue;
          }

          if (updIndex < updCount && _updIndices[updIndex] == originalEntityIndex) // updated entities
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
            // The updated row's payload replaces the ts1 values for that key.
            UnpackWeaponRising(ts2, e, p, stringIntMap);
            updIndex++;
            originalEntityIndex++;
            continue;
          }

          // unchanged entities
          var x = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
          ts2.CopyWeaponRising(x, kvp.Value);
          originalEntityIndex++;
        }

        // Trailing adds, each followed by its payload in the stream.
        while (addIndex < addCount) // adding new ids
        {
          var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
          UnpackWeaponRising(ts2, e, p, stringIntMap);
        }
      }

      /// <summary>
      /// Same diff format, decoding rows with UnpackWeaponShooting.
      /// </summary>
      private void UnpackDiffWeaponShooting(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
      {
        if (p.UnpackByte(1) == 0)
        {
          ts2.CopyWeaponShooting(ts1);
          return;
        }

        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();

        int delCount = 0;
        int addCount = 0;

        if (p.UnpackByte(1) != 0)
        {
          delCount = UnpackCount(p, ts1.WeaponShooting.Count);
          addCount = UnpackCount(p, int.MaxValue - ts1.WeaponShooting.Count);
        }

        int updCount = UnpackCount(p, ts1.WeaponShooting.Count);
        int entityCount = ts1.WeaponShooting.Count + addCount - delCount;

        // An empty result stops here without reading delete or update indices.
        if (entityCount == 0)
        {
          ts2.WeaponShooting.Clear();
          return;
        }

        for (int i = 0; i < delCount; i++)
        {
          int index = UnpackIndex(p, _delIndices, ts1.WeaponShooting.Count);
          _delIndices.Add(index);
        }

        for (int i = 0; i < addCount; i++)
        {
          uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(id);
        }

        for (int i = 0; i < updCount; i++)
        {
          int index = UnpackIndex(p, _updIndices, ts1.WeaponShooting.Count);
          _updIndices.Add(index);
        }

        var entities = ts2.WeaponShooting;
        entities.DestructiveResize(entityCount);

        int addIndex = 0, delIndex = 0, updIndex = 0;
        int originalEntityIndex = 0, destinationEntityIndex = 0;

        foreach (var kvp in ts1.WeaponShooting)
        {
          while (addIndex < addCount && _addIds[addIndex] < kvp.Key) // adding new ids
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
            // Inserted row decoded immediately, keeping stream order equal to slot order.
            UnpackWeaponShooting(ts2, e, p, stringIntMap);
          }

          if (delIndex < delCount && _delIndices[delIndex] == originalEntityIndex) // deleting old ids
          {
            delIndex++;
            originalEntityIndex++;
            continue;
          }

          if (updIndex < updCount && _updIndices[updIndex] == originalEntityIndex) // updated entities
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
            UnpackWeaponShooting(ts2, e, p, stringIntMap);
            updIndex++;
            originalEntityIndex++;
            continue;
          }

          // unchanged entities
          var x = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
          ts2.CopyWeaponShooting(x, kvp.Value);
          originalEntityIndex++;
        }

        // Ids above every ts1 key are appended with their payloads.
        while (addIndex < addCount) // adding new ids
        {
          var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
          UnpackWeaponShooting(ts2, e, p, stringIntMap);
        }
      }

      /// <summary>
      /// Same diff format, decoding rows with UnpackWeaponStats.
      /// </summary>
      private void UnpackDiffWeaponStats(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
      {
        if (p.UnpackByte(1) == 0)
        {
          ts2.CopyWeaponStats(ts1);
          return;
        }

        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();

        int delCount = 0;
        int addCount = 0;

        if (p.UnpackByte(1) != 0)
        {
          delCount = UnpackCount(p, ts1.WeaponStats.Count);
          addCount = UnpackCount(p, int.MaxValue - ts1.WeaponStats.Count);
        }

        // updCount is read whether or not the delete and add flag was set.
        int updCount = UnpackCount(p, ts1.WeaponStats.Count);
        int entityCount = ts1.WeaponStats.Count + addCount - delCount;

        if (entityCount == 0)
        {
          ts2.WeaponStats.Clear();
          return;
        }

        for (int i = 0; i < delCount; i++)
        {
          int index = UnpackIndex(p, _delIndices, ts1.WeaponStats.Count);
          _delIndices.Add(index);
        }

        for (int i = 0; i < addCount; i++)
        {
          uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(id);
        }

        for (int i = 0; i < updCount; i++)
        {
          int index = UnpackIndex(p, _updIndices, ts1.WeaponStats.Count);
          _updIndices.Add(index);
        }

        var entities = ts2.WeaponStats;
        entities.DestructiveResize(entityCount);

        int addIndex = 0, delIndex = 0, updIndex = 0;
        int originalEntityIndex = 0, destinationEntityIndex = 0;

        foreach (var kvp in ts1.WeaponStats)
        {
          while (addIndex < addCount && _addIds[addIndex] < kvp.Key) // adding new ids
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
            // Inserted row decoded in slot order.
            UnpackWeaponStats(ts2, e, p, stringIntMap);
          }

          if (delIndex < delCount && _delIndices[delIndex] == originalEntityIndex) // deleting old ids
          {
            delIndex++;
            originalEntityIndex++;
            continue;
          }

          if (updIndex < updCount && _updIndices[updIndex] == originalEntityIndex) // updated entities
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
            UnpackWeaponStats(ts2, e, p, stringIntMap);
            updIndex++;
            originalEntityIndex++;
            continue;
          }

          // unchanged entities
          var x = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
          ts2.CopyWeaponStats(x, kvp.Value);
          originalEntityIndex++;
        }

        // Trailing adds and their payloads close this table's part of the stream.
        while (addIndex < addCount) // adding new ids
        {
          var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
          UnpackWeaponStats(ts2, e, p, stringIntMap);
        }
      }

      /// <summary>
      /// Same diff format, decoding added and updated rows with UnpackWeaponUnholstering.
      /// </summary>
      private void UnpackDiffWeaponUnholstering(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
      {
        if (p.UnpackByte(1) == 0)
        {
          // A clear changed flag copies the whole ts1 table and reads nothing more.
          ts2.CopyWeaponUnholstering(ts1);
          return;
        }

        _addIds.Clear();
        _delIndices.Clear();
        _updIndices.Clear();

        int delCount = 0;
        int addCount = 0;

        if (p.UnpackByte(1) != 0)
        {
          delCount = UnpackCount(p, ts1.WeaponUnholstering.Count);
          addCount = UnpackCount(p, int.MaxValue - ts1.WeaponUnholstering.Count);
        }

        int updCount = UnpackCount(p, ts1.WeaponUnholstering.Count);
        // Example: 4 old rows, 0 added and 4 deleted give 0, taking the clearing path below.
        int entityCount = ts1.WeaponUnholstering.Count + addCount - delCount;

        if (entityCount == 0)
        {
          ts2.WeaponUnholstering.Clear();
          return;
        }

        for (int i = 0; i < delCount; i++)
        {
          int index = UnpackIndex(p, _delIndices, ts1.WeaponUnholstering.Count);
          _delIndices.Add(index);
        }

        for (int i = 0; i < addCount; i++)
        {
          uint id = ts2._entityIds[p.UnpackUInt32(_entityBits)];
          _addIds.Add(id);
        }

        for (int i = 0; i < updCount; i++)
        {
          int index = UnpackIndex(p, _updIndices, ts1.WeaponUnholstering.Count);
          _updIndices.Add(index);
        }

        var entities = ts2.WeaponUnholstering;
        entities.DestructiveResize(entityCount);

        int addIndex = 0, delIndex = 0, updIndex = 0;
        int originalEntityIndex = 0, destinationEntityIndex = 0;

        foreach (var kvp in ts1.WeaponUnholstering)
        {
          while (addIndex < addCount && _addIds[addIndex] < kvp.Key) // adding new ids
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
            // Payload for an inserted id is read as the row is placed.
            UnpackWeaponUnholstering(ts2, e, p, stringIntMap);
          }

          if (delIndex < delCount && _delIndices[delIndex] == originalEntityIndex) // deleting old ids
          {
            delIndex++;
            originalEntityIndex++;
            continue;
          }

          if (updIndex < updCount && _updIndices[updIndex] == originalEntityIndex) // updated entities
          {
            var e = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
            // Updated rows take their values only from the stream.
            UnpackWeaponUnholstering(ts2, e, p, stringIntMap);
            updIndex++;
            originalEntityIndex++;
            continue;
          }

          // unchanged entities
          var x = entities.SetAtIndex(destinationEntityIndex++, kvp.Key);
          // Unchanged rows are copied from ts1 with no bits read.
          ts2.CopyWeaponUnholstering(x, kvp.Value);
          originalEntityIndex++;
        }

        while (addIndex < addCount) // adding new ids
        {
          var e = entities.SetAtIndex(destinationEntityIndex++, _addIds[addIndex++]);
          // Remaining adds are appended last, each followed by its payload.
          UnpackWeaponUnholstering(ts2, e, p, stringIntMap);
        }
      }

      #endregion // Unpack Diff Methods
    }
  }
}
