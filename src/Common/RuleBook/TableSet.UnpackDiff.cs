/*
 * Rebuilds every table of a new TableSet (ts2) from the matching table of the previous set (ts1)
 * plus a bit-packed change record read from one BitUnpacker. Each UnpackDiffX method reads a
 * one-bit changed flag. It then either copies ts1's table whole, or reads delete, add and update
 * counts and index lists, checks them with CheckDiffCounts and CheckDiffIndices, and merges ts1's
 * rows with the added ids into ts2. The matching UnpackX reader fills each added or updated row.
 * All methods share the Packer's _addIds, _delIndices and _updIndices scratch lists and a single
 * bit cursor, so tables and fields must be read in exactly the order they were written.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.Packer;
using Aftermath.Common.WorldState.Weapons;

namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Guards the merge against impossible counts before any list is read or ts2 is
            /// resized. Deletes and updates can never exceed the rows ts1 already has, because both
            /// name ts1 positions. Adds are limited only by what keeps prevCount + addCount inside
            /// int. Each count arrives as an unsigned value cast to int, so a raw value above
            /// int.MaxValue turns negative after the cast; the &lt; 0 tests reject exactly that
            /// case.
            /// </summary>
            private static void CheckDiffCounts(int prevCount, int delCount, int addCount, int updCount)
            {
                // Writing the add limit as int.MaxValue - prevCount avoids computing prevCount +
                // addCount, which could itself overflow. For example, with prevCount 10 any
                // addCount up to 2147483637 passes, and 2147483638 throws. The callers then
                // compute prevCount + addCount - delCount without wrapping.
                if (delCount < 0 || delCount > prevCount ||
                    addCount < 0 || addCount > int.MaxValue - prevCount ||
                    updCount < 0 || updCount > prevCount)
                {
                    // FormatException marks the stream as malformed. The caller's ts2 table has
                    // not been touched yet at this point, because every caller runs this check
                    // before DestructiveResize.
                    throw new FormatException("Table diff counts are out of range.");
                }
            }

            /// <summary>
            /// Requires the list to be strictly ascending and every entry to be a valid position in
            /// ts1's table, that is, in 0 to prevCount - 1. The merge loops in the UnpackDiff
            /// methods advance through these lists with one pointer each and compare only the next
            /// entry against the current position. An out-of-order or repeated entry would never be
            /// matched there, so this check rejects such a list up front. An empty list always
            /// passes.
            /// </summary>
            private static void CheckDiffIndices(List<int> indices, int prevCount)
            {
                // Starting at -1 lets position 0 pass the value <= last test on the first entry.
                int last = -1;
                for (int i = 0; i < indices.Count; ++i)
                {
                    int value = indices[i];
                    // Strictly increasing and bounded: with prevCount 6, the list 0, 2, 5 passes.
                    // The list 2, 2 throws on the second entry because 2 <= 2. The list 3, 1
                    // throws because 1 <= 3. The list 6 throws because 6 >= 6.
                    if (value <= last || value >= prevCount)
                    {
                        throw new FormatException("Table diff index is out of range.");
                    }
                    last = value;
                }
            }

            /// <summary>
            /// Reads one AmmoPowerUpStats row as PackAmmoPowerUpStats wrote it.
            /// </summary>
            private void UnpackAmmoPowerUpStats(TableSet ts, Aftermath.Common.RuleBook.AmmoPowerUpStats c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Fields are read in the fixed order they were written, and each read consumes
                // bits from the shared cursor. Swapping two lines here, or reading a field with a
                // different width, shifts every later field and every later table in the stream.
                // The ts and stringIntMap parameters are not read in this method.
                c.AmmoCountPercent = (float)p.UnpackFloat();
                // A two-bit field holds raw values 0 through 3 only, so this cast can yield just
                // the first four WeaponSlot values.
                c.AmmoPowerUpType = (WeaponSlot)p.UnpackUInt32(2);
                c.Center = p.UnpackVector2();
                c.ColliderRadius = (float)p.UnpackFloat();
                c.RespawnTime = (float)p.UnpackFloat();
                c.StartSpawnTime = (float)p.UnpackFloat();
            }

            /// <summary>
            /// Rebuilds ts2's AmmoPowerUpStats table from ts1's and the change PackDiffAmmoPowerUpStats wrote.
            /// </summary>
            private void UnpackDiffAmmoPowerUpStats(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The first bit is the table's changed flag. Zero means the whole table is
                // identical to ts1's, and no further bits belong to this table.
                if (p.UnpackByte(1) == 0)
                {
                    // Whole-table copy path. Only this one flag bit has been consumed, so the next
                    // table's data starts right after it.
                    ts2.CopyAmmoPowerUpStats(ts1);
                    return;
                }
                // These scratch lists are Packer fields shared by every UnpackDiff method, so each
                // call clears them first. Because of that sharing, two diffs unpacked on one
                // Packer at the same time would overwrite each other's lists.
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                int delCount = 0;
                int addCount = 0;
                // A second flag bit says whether delete and add counts follow. When it is zero,
                // both stay 0 and the table can only have rows updated in place.
                if (p.UnpackByte(1) != 0)
                {
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // The update count is always present once the changed flag is set, even when the
                // second flag was zero.
                int updCount = (int)p.UnpackUInt32(_entityBits);
                // Validation runs against ts1's row count before the index lists are read, so an
                // out-of-range count throws before any loop sized by it begins.
                CheckDiffCounts(ts1.AmmoPowerUpStats.Count, delCount, addCount, updCount);
                // Final row count of the rebuilt table. For example, ts1 with 3 rows, 1 delete and
                // 2 adds gives 3 + 2 - 1 = 4. Updates leave the count unchanged.
                int count = ts1.AmmoPowerUpStats.Count + addCount - delCount;
                // If every old row is deleted and nothing is added, ts2's table is emptied. The
                // method returns without reading any index lists or row data for this table.
                if (count == 0)
                {
                    ts2.AmmoPowerUpStats.Clear();
                    return;
                }
                // Deletes are positions in ts1's iteration order, not entity ids. The merge below
                // compares them against a running position counter.
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Each raw value is a position in ts2._entityIds, and the stored entry is the
                    // actual key. So ts2's id list must already be filled for the new set before
                    // this runs. The merge compares these keys with ts1's keys using <, which
                    // assumes they arrive in ascending key order.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                // Both position lists are validated after reading and before ts2 is resized. A bad
                // list therefore throws while ts2's table still holds its previous contents.
                CheckDiffIndices(_delIndices, ts1.AmmoPowerUpStats.Count);
                CheckDiffIndices(_updIndices, ts1.AmmoPowerUpStats.Count);
                // The table is sized to the final count first. After that, each SetAtIndex call
                // fills the next slot 0, 1, 2 and so on, and insertIndex ends exactly at count
                // once every delete has been matched.
                ts2.AmmoPowerUpStats.DestructiveResize(count);

                // addsIndex, delsIndex and updsIndex each walk one sorted list. index is the
                // position of kv within ts1, and insertIndex is the next slot to fill in ts2.
                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.AmmoPowerUpStats c;
                // Merge of ts1's rows with the new ids, in key order. Example: ts1 keys 10, 20 and
                // 30; delete position 1; update position 2; adds 15 and 40. Key 10 is copied to
                // slot 0. At key 20, id 15 is inserted at slot 1 and its row is read, then
                // position 1 is skipped as deleted. Key 30 at position 2 is re-read into slot 2.
                // The trailing loop puts 40 in slot 3. Result: 10, 15, 30, 40, which is count 4.
                foreach (var kv in ts1.AmmoPowerUpStats)
                {
                    // Every added id below the current ts1 key is inserted first. The check
                    // happens before the delete test, so adds still land in front of a row that is
                    // about to be dropped. Row data is read here, in the middle of the merge, so
                    // the stream holds added and updated rows in final key order rather than
                    // grouped by kind.
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.AmmoPowerUpStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackAmmoPowerUpStats(ts2, c, p, stringIntMap);
                    }
                    // A deleted row is skipped. It takes no slot in ts2 and reads no bits. The
                    // position counter still advances because later delete and update entries
                    // refer to ts1 positions.
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    // An updated row keeps its key and slot order. All of its fields are read
                    // fresh from the stream rather than copied, so a packed update always carries
                    // the full row.
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.AmmoPowerUpStats.SetAtIndex(insertIndex++, kv.Key);
                    UnpackAmmoPowerUpStats(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    // An unchanged row is copied field by field from ts1's row into the new slot,
                    // and consumes no bits.
                    c = ts2.AmmoPowerUpStats.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyAmmoPowerUpStats(c, kv.Value);
                    ++index;
                }
                // Added ids greater than or equal to ts1's last key, or any ids left when ts1 is
                // empty, are appended after the loop. They are read in the same ascending order.
                while (addsIndex < addCount)
                {
                    c = ts2.AmmoPowerUpStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackAmmoPowerUpStats(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one BeaconStats row as PackBeaconStats wrote it.
            /// </summary>
            private void UnpackBeaconStats(TableSet ts, Aftermath.Common.RuleBook.BeaconStats c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // CaptureTime takes a full 32-bit unsigned read and is stored as it is read, with
                // no scaling.
                c.CaptureTime = p.UnpackUInt32(32);
                c.Center = p.UnpackVector2();
                // String fields are stored as indexes into stringIntMap, each
                // stringIntMap.UsedBits wide. The map must therefore be the same one, with the
                // same entries, that was used when writing; otherwise the index resolves to a
                // different string.
                c.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                // Radius comes last in this row's field order. Any field added to BeaconStats must
                // be inserted at the same position on both the reading and the writing side.
                c.Radius = (float)p.UnpackFloat();
            }

            /// <summary>
            /// Rebuilds ts2's BeaconStats table from ts1's and the change PackDiffBeaconStats wrote.
            /// </summary>
            private void UnpackDiffBeaconStats(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Same changed-flag layout as every other table. The BeaconStats data starts right
                // after the previous table's last bit.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyBeaconStats(ts1);
                    return;
                }
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                int delCount = 0;
                int addCount = 0;
                // Example with the second flag clear: ts1 has keys 5 and 9, updCount is 1, and the
                // update list is 1. The counts stay 0 and 0, count is 2, key 5 is copied into slot
                // 0, and key 9 is re-read into slot 1.
                if (p.UnpackByte(1) != 0)
                {
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                int updCount = (int)p.UnpackUInt32(_entityBits);
                // Checked against ts1's BeaconStats count, because deletes and updates refer to
                // positions in that old table.
                CheckDiffCounts(ts1.BeaconStats.Count, delCount, addCount, updCount);
                int count = ts1.BeaconStats.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.BeaconStats.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Added BeaconStats keys come from ts2's id list, so an added beacon must
                    // already have an entity id in the new set.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.BeaconStats.Count);
                CheckDiffIndices(_updIndices, ts1.BeaconStats.Count);
                // From here on, ts2's BeaconStats table is being rewritten. If a later read fails,
                // the table can be left partly filled.
                ts2.BeaconStats.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.BeaconStats c;
                // Iteration order of ts1.BeaconStats defines the positions used in the delete and
                // update lists. The writing side must number rows in that same order.
                foreach (var kv in ts1.BeaconStats)
                {
                    // Adds smaller than the current key go in before it, which keeps ts2's rows
                    // ordered as long as ts1 and the add list are both ascending.
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.BeaconStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackBeaconStats(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.BeaconStats.SetAtIndex(insertIndex++, kv.Key);
                    UnpackBeaconStats(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.BeaconStats.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyBeaconStats(c, kv.Value);
                    ++index;
                }
                // Any adds whose keys are not below some remaining ts1 key are placed at the end
                // here. When ts1 had no rows at all, every add is placed here.
                while (addsIndex < addCount)
                {
                    c = ts2.BeaconStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackBeaconStats(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one CharacterConfig row as PackCharacterConfig wrote it.
            /// </summary>
            private void UnpackCharacterConfig(TableSet ts, Aftermath.Common.RuleBook.CharacterConfig c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The bool is read first, then five floats, then two 32-bit signed integers. The
                // signed reads keep negative values intact, unlike the unsigned reads used for
                // counts.
                c.AimAssistDelayWorksOnBarrelsOnly = p.UnpackBool();
                c.AimAssistEnableTimeSeconds = (float)p.UnpackFloat();
                c.ColliderHeight = (float)p.UnpackFloat();
                c.ColliderRadius = (float)p.UnpackFloat();
                c.CooperativeHealBonus = (float)p.UnpackFloat();
                // MovementEffectMinDelta is a full 32-bit signed read here. EffectsConfig also has
                // a field with this name, read the same way, but the two are stored separately.
                c.MovementEffectMinDelta = p.UnpackSInt32(32);
                c.SpawnInvincibilitySeconds = p.UnpackSInt32(32);
            }

            /// <summary>
            /// Rebuilds ts2's CharacterConfig table from ts1's and the change PackDiffCharacterConfig wrote.
            /// </summary>
            private void UnpackDiffCharacterConfig(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // An unchanged CharacterConfig table costs exactly one bit in the stream.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyCharacterConfig(ts1);
                    return;
                }
                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();
                int delCount = 0;
                int addCount = 0;
                // When the add/delete flag is zero, only the update count follows, so the stream
                // cannot express row insertions or removals for that table in that form.
                if (p.UnpackByte(1) != 0)
                {
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                int updCount = (int)p.UnpackUInt32(_entityBits);
                // Example of a rejected diff: ts1 has 1 CharacterConfig row and the stream claims
                // 2 deletes. Since 2 > 1, the method throws before anything is read beyond the
                // counts.
                CheckDiffCounts(ts1.CharacterConfig.Count, delCount, addCount, updCount);
                int count = ts1.CharacterConfig.Count + addCount - delCount;
                // Example: ts1 has 2 rows, deletes are 2 and adds are 0, so count = 2 + 0 - 2 = 0
                // and the table is cleared. The two delete positions are not read from the stream
                // in this case.
                if (count == 0)
                {
                    ts2.CharacterConfig.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.CharacterConfig.Count);
                CheckDiffIndices(_updIndices, ts1.CharacterConfig.Count);
                // Resizing happens only after both position lists have passed CheckDiffIndices.
                ts2.CharacterConfig.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.CharacterConfig c;
                // Each ts1 row lands in exactly one of three branches: deleted (skipped), updated
                // (read), or kept (copied). Adds are interleaved between them by key.
                foreach (var kv in ts1.CharacterConfig)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.CharacterConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackCharacterConfig(ts2, c, p, stringIntMap);
                    }
                    // Because the delete test runs before the update test, a position is handled
                    // by the first branch whose list has it next.
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.CharacterConfig.SetAtIndex(insertIndex++, kv.Key);
                    UnpackCharacterConfig(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.CharacterConfig.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyCharacterConfig(c, kv.Value);
                    ++index;
                }
                // Trailing adds for CharacterConfig, read in the same row format as updates.
                while (addsIndex < addCount)
                {
                    c = ts2.CharacterConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackCharacterConfig(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one CharacterModifier row as PackCharacterModifier wrote it.
            /// </summary>
            private void UnpackCharacterModifier(TableSet ts, Aftermath.Common.RuleBook.CharacterModifier c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Each stat is a float value followed by a two-bit Op code read as raw 0 to 3, and
                // the pairs follow the alphabetical order of the field names. Inserting a new pair
                // means reading it at its alphabetical place, with the writer matching that place.
                c.ExitFromInvisibilityTime = (float)p.UnpackFloat();
                c.ExitFromInvisibilityTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeBarrierDamageReduction = (float)p.UnpackFloat();
                c.GrenadeBarrierDamageReductionOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeBarrierLifetime = (float)p.UnpackFloat();
                c.GrenadeBarrierLifetimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeBarrierMode = (float)p.UnpackFloat();
                c.GrenadeBarrierModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeContactExplosingMode = (float)p.UnpackFloat();
                c.GrenadeContactExplosingModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeCooldownTime = (float)p.UnpackFloat();
                c.GrenadeCooldownTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeExplosingDamageMode = (float)p.UnpackFloat();
                c.GrenadeExplosingDamageModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeExplosingMaxDamage = (float)p.UnpackFloat();
                c.GrenadeExplosingMaxDamageOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeExplosingMinDamage = (float)p.UnpackFloat();
                c.GrenadeExplosingMinDamageOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeExplosingRadius = (float)p.UnpackFloat();
                c.GrenadeExplosingRadiusOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeExplosingTime = (float)p.UnpackFloat();
                c.GrenadeExplosingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeHealLifetime = (float)p.UnpackFloat();
                c.GrenadeHealLifetimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeHealMode = (float)p.UnpackFloat();
                c.GrenadeHealModeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeHealStrength = (float)p.UnpackFloat();
                c.GrenadeHealStrengthOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.GrenadeThrowingTime = (float)p.UnpackFloat();
                c.GrenadeThrowingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.HealRadius = (float)p.UnpackFloat();
                c.HealRadiusOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.HealSpeed = (float)p.UnpackFloat();
                c.HealSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.InvisibilityCooldownTime = (float)p.UnpackFloat();
                c.InvisibilityCooldownTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.Invisible = (float)p.UnpackFloat();
                c.InvisibleOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.MaxHealth = (float)p.UnpackFloat();
                c.MaxHealthOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.MaxShield = (float)p.UnpackFloat();
                c.MaxShieldOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.RegenerationDelay = (float)p.UnpackFloat();
                c.RegenerationDelayOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.RegenerationSpeed = (float)p.UnpackFloat();
                c.RegenerationSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ReviveTimeSeconds = (float)p.UnpackFloat();
                c.ReviveTimeSecondsOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.RunSpeed = (float)p.UnpackFloat();
                c.RunSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShieldGainAssist = (float)p.UnpackFloat();
                c.ShieldGainAssistOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShieldGainKill = (float)p.UnpackFloat();
                c.ShieldGainKillOp = (StatModifier.Op)p.UnpackUInt32(2);
                // Stage is the one field in this row that is not part of a value/Op pair. It is a
                // three-bit read, so the raw value is 0 to 7, and it sits between ShieldGainKillOp
                // and SwitchFromGrenadeTime by alphabetical order.
                c.Stage = (StatModifier.Stage)p.UnpackUInt32(3);
                c.SwitchFromGrenadeTime = (float)p.UnpackFloat();
                c.SwitchFromGrenadeTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.SwitchToGrenadeTime = (float)p.UnpackFloat();
                c.SwitchToGrenadeTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.TurnSpeed = (float)p.UnpackFloat();
                c.TurnSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.WalkSpeed = (float)p.UnpackFloat();
                // Every CharacterModifier row reads the same fixed number of bits no matter which
                // stats it changes. An update re-sends all pairs, including unchanged ones.
                c.WalkSpeedOp = (StatModifier.Op)p.UnpackUInt32(2);
            }

            /// <summary>
            /// Rebuilds ts2's CharacterModifier table from ts1's and the change PackDiffCharacterModifier wrote.
            /// </summary>
            private void UnpackDiffCharacterModifier(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Unchanged flag: the whole CharacterModifier table is copied from ts1.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyCharacterModifier(ts1);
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
                // Counts are checked against the old CharacterModifier table size. The sum with
                // addCount cannot overflow once this check passes.
                CheckDiffCounts(ts1.CharacterModifier.Count, delCount, addCount, updCount);
                int count = ts1.CharacterModifier.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.CharacterModifier.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.CharacterModifier.Count);
                CheckDiffIndices(_updIndices, ts1.CharacterModifier.Count);
                // ts2's CharacterModifier table is sized to the final count before the merge
                // writes it slot by slot.
                ts2.CharacterModifier.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.CharacterModifier c;
                // Example of adds before the first old key: ts1 holds key 10 and the adds are 3
                // and 7. At key 10 the inner loop inserts 3 into slot 0 and 7 into slot 1, reading
                // a row for each. Then 10 is copied into slot 2, and the trailing loop has nothing
                // left.
                foreach (var kv in ts1.CharacterModifier)
                {
                    // The inner loop can insert several adds in a row before one ts1 key. Each
                    // insertion reads one full CharacterModifier row from the stream.
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.CharacterModifier.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackCharacterModifier(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.CharacterModifier.SetAtIndex(insertIndex++, kv.Key);
                    UnpackCharacterModifier(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.CharacterModifier.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyCharacterModifier(c, kv.Value);
                    ++index;
                }
                // After the loop, addsIndex equals addCount unless some added ids are at or above
                // the last old key. Those are inserted here.
                while (addsIndex < addCount)
                {
                    c = ts2.CharacterModifier.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackCharacterModifier(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one Class row as PackClass wrote it.
            /// </summary>
            private void UnpackClass(TableSet ts, Aftermath.Common.RuleBook.Class c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Level is a full 32-bit signed read, and Name is an index into stringIntMap.
                c.Level = p.UnpackSInt32(32);
                c.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
            }

            /// <summary>
            /// Rebuilds ts2's Class table from ts1's and the change PackDiffClass wrote.
            /// </summary>
            private void UnpackDiffClass(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // One flag bit decides between copying ts1's Class table and reading a diff.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyClass(ts1);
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
                CheckDiffCounts(ts1.Class.Count, delCount, addCount, updCount);
                // For example, ts1 with 2 Class rows and 1 add gives count 3.
                int count = ts1.Class.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.Class.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Each add costs one _entityBits-wide read here and then a full Class row read
                    // during the merge.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.Class.Count);
                CheckDiffIndices(_updIndices, ts1.Class.Count);
                ts2.Class.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.Class c;
                // Example of adds after the last old key: ts1 keys 1 and 2, with add 8. Both old
                // rows are copied into slots 0 and 1, since 8 is not below either key. The
                // trailing loop then puts key 8 into slot 2 and reads its Level and Name.
                foreach (var kv in ts1.Class)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.Class.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackClass(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    // An updated Class row reads both Level and Name again, even if only one
                    // changed.
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.Class.SetAtIndex(insertIndex++, kv.Key);
                    UnpackClass(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.Class.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyClass(c, kv.Value);
                    ++index;
                }
                // Appends the remaining added Class ids in the order they were read.
                while (addsIndex < addCount)
                {
                    c = ts2.Class.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackClass(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one Client row as PackClient wrote it.
            /// </summary>
            private void UnpackClient(TableSet ts, Aftermath.Common.RuleBook.Client c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Client rows mix string indexes, 32-bit unsigned and signed integers, one bool
                // and a trailing entity reference. The order here must stay identical to the
                // writer's.
                c.AccountName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                // BotDifficulty takes an unsigned 32-bit read, while the other integer fields in
                // this row use signed reads.
                c.BotDifficulty = p.UnpackUInt32(32);
                c.CharacterId = p.UnpackSInt32(32);
                c.ClassName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                c.EloRating = p.UnpackSInt32(32);
                c.IsBot = p.UnpackBool();
                c.Level = p.UnpackSInt32(32);
                c.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                c.RankPoints = p.UnpackSInt32(32);
                // Entity references are packed as position + 1 in ts._entityIds, so 0 can stand
                // for null. Example: raw 0 gives a null Team; raw 4 looks up ts._entityIds[3] and
                // then resolves that id through ts's indexer.
                int index = (int)p.UnpackUInt32(_entityBits);
                if (index == 0)
                {
                    c.Team = null;
                }
                else
                {
                    // Here ts is the set being built (the callers pass ts2), so the reference
                    // resolves against the new set's id list, not the old one.
                    c.Team = ts[ts._entityIds[index - 1]];
                }
            }

            /// <summary>
            /// Rebuilds ts2's Client table from ts1's and the change PackDiffClient wrote.
            /// </summary>
            private void UnpackDiffClient(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Client table unchanged: the rows are copied whole from ts1, including each row's
                // Team reference as ts1's CopyClient produces it.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyClient(ts1);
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
                // A malformed Client count throws FormatException here, before _delIndices is
                // filled.
                CheckDiffCounts(ts1.Client.Count, delCount, addCount, updCount);
                int count = ts1.Client.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.Client.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Added Client keys map through ts2._entityIds, the same list the Team
                    // reference inside each row resolves against.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.Client.Count);
                CheckDiffIndices(_updIndices, ts1.Client.Count);
                ts2.Client.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.Client c;
                // The merge keeps ts2's Client rows in the order of ts1's iteration, with adds
                // slotted in by key.
                foreach (var kv in ts1.Client)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.Client.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackClient(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        // An updated Client re-reads its Team reference too, so a changed team is
                        // carried only by re-sending the whole row.
                        c = ts2.Client.SetAtIndex(insertIndex++, kv.Key);
                    UnpackClient(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    // A kept Client row is copied from ts1 with CopyClient rather than re-read.
                    // Its Team field therefore comes from that copy, not from a fresh lookup in
                    // ts2.
                    c = ts2.Client.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyClient(c, kv.Value);
                    ++index;
                }
                while (addsIndex < addCount)
                {
                    c = ts2.Client.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackClient(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one EffectsConfig row as PackEffectsConfig wrote it.
            /// </summary>
            private void UnpackEffectsConfig(TableSet ts, Aftermath.Common.RuleBook.EffectsConfig c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The row has a single field, a 32-bit signed read, so an updated EffectsConfig
                // row costs exactly 32 bits after the shared index lists.
                c.MovementEffectMinDelta = p.UnpackSInt32(32);
            }

            /// <summary>
            /// Rebuilds ts2's EffectsConfig table from ts1's and the change PackDiffEffectsConfig wrote.
            /// </summary>
            private void UnpackDiffEffectsConfig(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Zero flag bit: the EffectsConfig table is copied from ts1 without reading
                // further.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyEffectsConfig(ts1);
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
                // Example: ts1 has 1 EffectsConfig row and the stream says 2 deletes. Since 2 > 1,
                // CheckDiffCounts throws. With 0 deletes, 1 add and 1 update, it passes and count
                // becomes 2.
                CheckDiffCounts(ts1.EffectsConfig.Count, delCount, addCount, updCount);
                int count = ts1.EffectsConfig.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.EffectsConfig.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                // Positions must be in 0 to ts1's count - 1. With one old row, only position 0 is
                // valid in either list.
                CheckDiffIndices(_delIndices, ts1.EffectsConfig.Count);
                CheckDiffIndices(_updIndices, ts1.EffectsConfig.Count);
                ts2.EffectsConfig.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.EffectsConfig c;
                // The merge has the same shape as the other tables; only the row reader and the
                // copy method differ.
                foreach (var kv in ts1.EffectsConfig)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.EffectsConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackEffectsConfig(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.EffectsConfig.SetAtIndex(insertIndex++, kv.Key);
                    UnpackEffectsConfig(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.EffectsConfig.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyEffectsConfig(c, kv.Value);
                    ++index;
                }
                while (addsIndex < addCount)
                {
                    // Trailing adds each read one 32-bit field.
                    c = ts2.EffectsConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackEffectsConfig(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one ExplosiveBarrelStats row as PackExplosiveBarrelStats wrote it.
            /// </summary>
            private void UnpackExplosiveBarrelStats(TableSet ts, Aftermath.Common.RuleBook.ExplosiveBarrelStats c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Barrel rows read a vector, three floats, four 32-bit signed integers and a final
                // float. Health and the damage fields are signed reads, so negative values come
                // through unchanged.
                c.Center = p.UnpackVector2();
                c.ColliderHeight = (float)p.UnpackFloat();
                c.ColliderRadius = (float)p.UnpackFloat();
                c.DamageRadius = (float)p.UnpackFloat();
                c.Health = p.UnpackSInt32(32);
                c.MaxDamage = p.UnpackSInt32(32);
                c.MinDamage = p.UnpackSInt32(32);
                // RadiusPreview is stored as a 32-bit signed integer, not a float, despite sitting
                // among float fields.
                c.RadiusPreview = p.UnpackSInt32(32);
                c.RespawnTime = (float)p.UnpackFloat();
            }

            /// <summary>
            /// Rebuilds ts2's ExplosiveBarrelStats table from ts1's and the change PackDiffExplosiveBarrelStats wrote.
            /// </summary>
            private void UnpackDiffExplosiveBarrelStats(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // One-bit test for an unchanged ExplosiveBarrelStats table.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyExplosiveBarrelStats(ts1);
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
                CheckDiffCounts(ts1.ExplosiveBarrelStats.Count, delCount, addCount, updCount);
                // Example: ts1 has 2 barrels, 1 delete and 1 add, giving count 2. The table keeps
                // its size while one row is swapped out.
                int count = ts1.ExplosiveBarrelStats.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.ExplosiveBarrelStats.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // An added barrel's key may equal a deleted one. The merge below handles that
                    // by key comparison, not by position.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.ExplosiveBarrelStats.Count);
                CheckDiffIndices(_updIndices, ts1.ExplosiveBarrelStats.Count);
                ts2.ExplosiveBarrelStats.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.ExplosiveBarrelStats c;
                // Example of replacing a row: ts1 keys 4 and 6, delete position 0, add key 4. At
                // key 4 the add is not below 4, and position 0 is deleted. At key 6 the add 4 < 6
                // goes into slot 0 and is read, then 6 is copied into slot 1. Result: 4 and 6,
                // where row 4 now holds freshly read data.
                foreach (var kv in ts1.ExplosiveBarrelStats)
                {
                    // The strict < means an add equal to the current key waits. It is inserted
                    // before the next larger ts1 key, or in the trailing loop.
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.ExplosiveBarrelStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackExplosiveBarrelStats(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.ExplosiveBarrelStats.SetAtIndex(insertIndex++, kv.Key);
                    UnpackExplosiveBarrelStats(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.ExplosiveBarrelStats.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyExplosiveBarrelStats(c, kv.Value);
                    ++index;
                }
                // Remaining barrel adds are appended here, each with a full row read.
                while (addsIndex < addCount)
                {
                    c = ts2.ExplosiveBarrelStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackExplosiveBarrelStats(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one FloatingMessagesConfig row as PackFloatingMessagesConfig wrote it.
            /// </summary>
            private void UnpackFloatingMessagesConfig(TableSet ts, Aftermath.Common.RuleBook.FloatingMessagesConfig c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Only one float is read for this row, so an add or update of
                // FloatingMessagesConfig reads just LifeTimeInSeconds.
                c.LifeTimeInSeconds = (float)p.UnpackFloat();
            }

            /// <summary>
            /// Rebuilds ts2's FloatingMessagesConfig table from ts1's and the change PackDiffFloatingMessagesConfig wrote.
            /// </summary>
            private void UnpackDiffFloatingMessagesConfig(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Copy path when the FloatingMessagesConfig table did not change.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyFloatingMessagesConfig(ts1);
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
                // Example: ts1 has 3 rows and the update count is 4. Since 4 > 3, this throws: one
                // old table can only have each of its rows updated once.
                CheckDiffCounts(ts1.FloatingMessagesConfig.Count, delCount, addCount, updCount);
                int count = ts1.FloatingMessagesConfig.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.FloatingMessagesConfig.Clear();
                    return;
                }
                // Delete positions are read before adds, and adds before updates. The packed order
                // of the three lists is fixed.
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                // A repeated update position such as 1, 1 throws here, because the list must be
                // strictly ascending.
                CheckDiffIndices(_delIndices, ts1.FloatingMessagesConfig.Count);
                CheckDiffIndices(_updIndices, ts1.FloatingMessagesConfig.Count);
                ts2.FloatingMessagesConfig.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.FloatingMessagesConfig c;
                // ts2's rows are produced in the same key order as ts1's, with the added keys
                // merged in.
                foreach (var kv in ts1.FloatingMessagesConfig)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.FloatingMessagesConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackFloatingMessagesConfig(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.FloatingMessagesConfig.SetAtIndex(insertIndex++, kv.Key);
                    UnpackFloatingMessagesConfig(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.FloatingMessagesConfig.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyFloatingMessagesConfig(c, kv.Value);
                    ++index;
                }
                // Adds left after all old rows are placed at the end of ts2's table.
                while (addsIndex < addCount)
                {
                    c = ts2.FloatingMessagesConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackFloatingMessagesConfig(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one GrenadeConfig row as PackGrenadeConfig wrote it.
            /// </summary>
            private void UnpackGrenadeConfig(TableSet ts, Aftermath.Common.RuleBook.GrenadeConfig c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Fourteen consecutive float reads in alphabetical field order. No field here is
                // scaled or bit-limited, so each one reads whatever width UnpackFloat uses.
                c.FloorDampening = (float)p.UnpackFloat();
                c.FloorRestitution = (float)p.UnpackFloat();
                c.Gravity = (float)p.UnpackFloat();
                c.GrenadeCancelTreshold = (float)p.UnpackFloat();
                c.MaxThrowAngle = (float)p.UnpackFloat();
                c.MaxThrowDistance = (float)p.UnpackFloat();
                c.MinThrowAngle = (float)p.UnpackFloat();
                c.MinThrowDistance = (float)p.UnpackFloat();
                // The field named R is read in its alphabetical place between MinThrowDistance and
                // StartingHeight.
                c.R = (float)p.UnpackFloat();
                c.StartingHeight = (float)p.UnpackFloat();
                c.StartingLocalX = (float)p.UnpackFloat();
                c.StartingLocalY = (float)p.UnpackFloat();
                c.TallWallHeight = (float)p.UnpackFloat();
                c.WallRestitution = (float)p.UnpackFloat();
            }

            /// <summary>
            /// Rebuilds ts2's GrenadeConfig table from ts1's and the change PackDiffGrenadeConfig wrote.
            /// </summary>
            private void UnpackDiffGrenadeConfig(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // An unchanged GrenadeConfig table is copied from ts1.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyGrenadeConfig(ts1);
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
                CheckDiffCounts(ts1.GrenadeConfig.Count, delCount, addCount, updCount);
                // For example, a one-row config table with 0 deletes, 0 adds and 1 update keeps
                // count 1 and re-reads all fourteen floats for that row.
                int count = ts1.GrenadeConfig.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.GrenadeConfig.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.GrenadeConfig.Count);
                CheckDiffIndices(_updIndices, ts1.GrenadeConfig.Count);
                // Resize to the final row count before filling slots in order.
                ts2.GrenadeConfig.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.GrenadeConfig c;
                // Merge of ts1's GrenadeConfig rows with the added ids. Every read or copied row
                // goes into the next slot.
                foreach (var kv in ts1.GrenadeConfig)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.GrenadeConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackGrenadeConfig(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.GrenadeConfig.SetAtIndex(insertIndex++, kv.Key);
                    UnpackGrenadeConfig(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.GrenadeConfig.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyGrenadeConfig(c, kv.Value);
                    ++index;
                }
                // Trailing adds read a full fourteen-float row each.
                while (addsIndex < addCount)
                {
                    c = ts2.GrenadeConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackGrenadeConfig(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one InvisibilitySpotStats row as PackInvisibilitySpotStats wrote it.
            /// </summary>
            private void UnpackInvisibilitySpotStats(TableSet ts, Aftermath.Common.RuleBook.InvisibilitySpotStats c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // A vector followed by one float. The float field is named CollideRadius here, not
                // ColliderRadius as in other rows.
                c.Center = p.UnpackVector2();
                c.CollideRadius = (float)p.UnpackFloat();
            }

            /// <summary>
            /// Rebuilds ts2's InvisibilitySpotStats table from ts1's and the change PackDiffInvisibilitySpotStats wrote.
            /// </summary>
            private void UnpackDiffInvisibilitySpotStats(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Unchanged-table shortcut for InvisibilitySpotStats.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyInvisibilitySpotStats(ts1);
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
                CheckDiffCounts(ts1.InvisibilitySpotStats.Count, delCount, addCount, updCount);
                // count is old rows plus adds minus deletes. A table going from 0 rows to 2 adds
                // gives 2, and every row is then placed by the trailing loop.
                int count = ts1.InvisibilitySpotStats.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.InvisibilitySpotStats.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.InvisibilitySpotStats.Count);
                CheckDiffIndices(_updIndices, ts1.InvisibilitySpotStats.Count);
                ts2.InvisibilitySpotStats.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.InvisibilitySpotStats c;
                // With an empty ts1 table this loop body never runs, and all adds are handled
                // after it.
                foreach (var kv in ts1.InvisibilitySpotStats)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.InvisibilitySpotStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackInvisibilitySpotStats(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.InvisibilitySpotStats.SetAtIndex(insertIndex++, kv.Key);
                    UnpackInvisibilitySpotStats(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.InvisibilitySpotStats.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyInvisibilitySpotStats(c, kv.Value);
                    ++index;
                }
                // Appends and reads every added spot not placed inside the loop.
                while (addsIndex < addCount)
                {
                    c = ts2.InvisibilitySpotStats.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackInvisibilitySpotStats(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one ItemInstance row as PackItemInstance wrote it.
            /// </summary>
            private void UnpackItemInstance(TableSet ts, Aftermath.Common.RuleBook.ItemInstance c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // ItemInstance reads two entity references, ItemType and Owner, each using the
                // 0-for-null, otherwise position + 1 scheme. They are interleaved with a string
                // index, signed integers and a six-bit Perks value.
                c.Icon = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                // The same local index is reused for both references in this row. Each read
                // overwrites it before use.
                int index = (int)p.UnpackUInt32(_entityBits);
                if (index == 0)
                {
                    c.ItemType = null;
                }
                else
                {
                    // Raw index 1 resolves to ts._entityIds[0], the first id of the set being
                    // built, and the entity is fetched through ts's indexer.
                    c.ItemType = ts[ts._entityIds[index - 1]];
                }
                c.Level = p.UnpackSInt32(32);
                // The Owner reference is read after Level, which places it between two
                // non-reference fields in the bit order.
                index = (int)p.UnpackUInt32(_entityBits);
                if (index == 0)
                {
                    c.Owner = null;
                }
                else
                {
                    c.Owner = ts[ts._entityIds[index - 1]];
                }
                // Perks is a six-bit field, so the raw value is 0 to 63 before the cast to
                // ItemPerks.
                c.Perks = (ItemPerks)p.UnpackUInt32(6);
                c.Power = p.UnpackSInt32(32);
                // Rarity is a string index into stringIntMap, read last in the row.
                c.Rarity = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
            }

            /// <summary>
            /// Rebuilds ts2's ItemInstance table from ts1's and the change PackDiffItemInstance wrote.
            /// </summary>
            private void UnpackDiffItemInstance(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The ItemInstance table is copied from ts1 when its flag bit is 0.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyItemInstance(ts1);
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
                // Counts are checked against the old ItemInstance count. A raw count that wraps
                // negative through the int cast is rejected here.
                CheckDiffCounts(ts1.ItemInstance.Count, delCount, addCount, updCount);
                int count = ts1.ItemInstance.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.ItemInstance.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Each added ItemInstance id comes from a position in ts2._entityIds, the same
                    // list that the row's ItemType and Owner references index into, offset by one.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.ItemInstance.Count);
                CheckDiffIndices(_updIndices, ts1.ItemInstance.Count);
                // ts2's ItemInstance table is resized only after both position lists are known to
                // be valid.
                ts2.ItemInstance.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.ItemInstance c;
                // Merge of old ItemInstance rows with the added ids. An added or updated row
                // resolves its references while ts2 is still being built.
                foreach (var kv in ts1.ItemInstance)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.ItemInstance.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackItemInstance(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.ItemInstance.SetAtIndex(insertIndex++, kv.Key);
                    // An updated item re-reads both references, so a change of owner or item type
                    // always re-sends the whole row.
                    UnpackItemInstance(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.ItemInstance.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyItemInstance(c, kv.Value);
                    ++index;
                }
                // Trailing added items are read with the same row format.
                while (addsIndex < addCount)
                {
                    c = ts2.ItemInstance.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackItemInstance(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one ItemType row as PackItemType wrote it.
            /// </summary>
            private void UnpackItemType(TableSet ts, Aftermath.Common.RuleBook.ItemType c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Two string indexes, each stringIntMap.UsedBits wide. An ItemType row therefore
                // costs 2 × UsedBits bits.
                c.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                c.SlotName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
            }

            /// <summary>
            /// Rebuilds ts2's ItemType table from ts1's and the change PackDiffItemType wrote.
            /// </summary>
            private void UnpackDiffItemType(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // One-bit shortcut to copy the ItemType table unchanged.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyItemType(ts1);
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
                // Validation of the ItemType counts against ts1's table size.
                CheckDiffCounts(ts1.ItemType.Count, delCount, addCount, updCount);
                int count = ts1.ItemType.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.ItemType.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Added ItemType keys are entity ids looked up by position in ts2's id list.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.ItemType.Count);
                CheckDiffIndices(_updIndices, ts1.ItemType.Count);
                ts2.ItemType.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.ItemType c;
                // The merge fills ts2's ItemType table slot by slot, in key order.
                foreach (var kv in ts1.ItemType)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.ItemType.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackItemType(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.ItemType.SetAtIndex(insertIndex++, kv.Key);
                    UnpackItemType(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.ItemType.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyItemType(c, kv.Value);
                    ++index;
                }
                // Added ItemType ids not placed inside the loop are appended here.
                while (addsIndex < addCount)
                {
                    c = ts2.ItemType.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackItemType(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one ItemViewComponent row as PackItemViewComponent wrote it.
            /// </summary>
            private void UnpackItemViewComponent(TableSet ts, Aftermath.Common.RuleBook.ItemViewComponent c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The row starts with a nullable entity reference: raw 0 means null, and raw n
                // looks up ts._entityIds[n - 1].
                int index = (int)p.UnpackUInt32(_entityBits);
                if (index == 0)
                {
                    c.ItemInstance = null;
                }
                else
                {
                    c.ItemInstance = ts[ts._entityIds[index - 1]];
                }
                // Model and Name follow as string indexes, in that order.
                c.Model = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                c.Name = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
            }

            /// <summary>
            /// Rebuilds ts2's ItemViewComponent table from ts1's and the change PackDiffItemViewComponent wrote.
            /// </summary>
            private void UnpackDiffItemViewComponent(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // An unchanged ItemViewComponent table is copied, including each row's
                // ItemInstance reference as CopyItemViewComponent sets it.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyItemViewComponent(ts1);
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
                // ItemViewComponent counts are checked before any list is filled.
                CheckDiffCounts(ts1.ItemViewComponent.Count, delCount, addCount, updCount);
                int count = ts1.ItemViewComponent.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.ItemViewComponent.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                // Both lists must be strictly ascending positions within the old ItemViewComponent
                // table.
                CheckDiffIndices(_delIndices, ts1.ItemViewComponent.Count);
                CheckDiffIndices(_updIndices, ts1.ItemViewComponent.Count);
                ts2.ItemViewComponent.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.ItemViewComponent c;
                // Merge of the old view components with the added ids. Updated and added rows
                // re-resolve their ItemInstance through ts2.
                foreach (var kv in ts1.ItemViewComponent)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.ItemViewComponent.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackItemViewComponent(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.ItemViewComponent.SetAtIndex(insertIndex++, kv.Key);
                    UnpackItemViewComponent(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.ItemViewComponent.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyItemViewComponent(c, kv.Value);
                    ++index;
                }
                // Remaining added view components are appended with a full row read.
                while (addsIndex < addCount)
                {
                    c = ts2.ItemViewComponent.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackItemViewComponent(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one MapConfig row as PackMapConfig wrote it.
            /// </summary>
            private void UnpackMapConfig(TableSet ts, Aftermath.Common.RuleBook.MapConfig c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Only MapName is read from the stream here. The three assignments below consume
                // no bits.
                c.MapName = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
                c.MapNavigationClampPositionX = 0.00f;
                c.MapNavigationClampPositionY = 0.00f;
                c.NavigationGridSize = 0.00f;
            }

            /// <summary>
            /// Rebuilds ts2's MapConfig table from ts1's and the change PackDiffMapConfig wrote.
            /// </summary>
            private void UnpackDiffMapConfig(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Copy path for an unchanged MapConfig table.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyMapConfig(ts1);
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
                // MapConfig counts are validated against ts1's MapConfig row count.
                CheckDiffCounts(ts1.MapConfig.Count, delCount, addCount, updCount);
                int count = ts1.MapConfig.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.MapConfig.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.MapConfig.Count);
                CheckDiffIndices(_updIndices, ts1.MapConfig.Count);
                ts2.MapConfig.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.MapConfig c;
                // Merge of the MapConfig rows. Kept rows are copied with CopyMapConfig, and read
                // rows go through UnpackMapConfig.
                foreach (var kv in ts1.MapConfig)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.MapConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackMapConfig(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.MapConfig.SetAtIndex(insertIndex++, kv.Key);
                    UnpackMapConfig(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.MapConfig.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyMapConfig(c, kv.Value);
                    ++index;
                }
                // Added MapConfig rows left after the loop are appended here.
                while (addsIndex < addCount)
                {
                    c = ts2.MapConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackMapConfig(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one MatchConfig row as PackMatchConfig wrote it.
            /// </summary>
            private void UnpackMatchConfig(TableSet ts, Aftermath.Common.RuleBook.MatchConfig c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Two 32-bit signed integers followed by a string index into stringIntMap.
                c.CountdownSeconds = p.UnpackSInt32(32);
                c.DurationSeconds = p.UnpackSInt32(32);
                c.GameId = stringIntMap[p.UnpackUInt32(stringIntMap.UsedBits)];
            }

            /// <summary>
            /// Rebuilds ts2's MatchConfig table from ts1's and the change PackDiffMatchConfig wrote.
            /// </summary>
            private void UnpackDiffMatchConfig(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // One-bit unchanged test for MatchConfig.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyMatchConfig(ts1);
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
                // Example: a one-row MatchConfig with the add/delete flag clear and 1 update keeps
                // count 1 and re-reads CountdownSeconds, DurationSeconds and GameId.
                CheckDiffCounts(ts1.MatchConfig.Count, delCount, addCount, updCount);
                int count = ts1.MatchConfig.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.MatchConfig.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.MatchConfig.Count);
                CheckDiffIndices(_updIndices, ts1.MatchConfig.Count);
                ts2.MatchConfig.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.MatchConfig c;
                // Merge of MatchConfig rows with the added ids, in key order.
                foreach (var kv in ts1.MatchConfig)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.MatchConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackMatchConfig(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.MatchConfig.SetAtIndex(insertIndex++, kv.Key);
                    UnpackMatchConfig(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.MatchConfig.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyMatchConfig(c, kv.Value);
                    ++index;
                }
                // Trailing MatchConfig adds, each reading the three fields.
                while (addsIndex < addCount)
                {
                    c = ts2.MatchConfig.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackMatchConfig(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one MetaMatchOptions row as PackMetaMatchOptions wrote it.
            /// </summary>
            private void UnpackMetaMatchOptions(TableSet ts, Aftermath.Common.RuleBook.MetaMatchOptions c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The whole row is a single bool, so an added or updated MetaMatchOptions row adds
                // only that one read to the stream.
                c.GrenadesEnabled = p.UnpackBool();
            }

            /// <summary>
            /// Rebuilds ts2's MetaMatchOptions table from ts1's and the change PackDiffMetaMatchOptions wrote.
            /// </summary>
            private void UnpackDiffMetaMatchOptions(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Copy path for an unchanged MetaMatchOptions table.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyMetaMatchOptions(ts1);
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
                // MetaMatchOptions counts are checked against the old table size.
                CheckDiffCounts(ts1.MetaMatchOptions.Count, delCount, addCount, updCount);
                int count = ts1.MetaMatchOptions.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.MetaMatchOptions.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.MetaMatchOptions.Count);
                CheckDiffIndices(_updIndices, ts1.MetaMatchOptions.Count);
                ts2.MetaMatchOptions.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.MetaMatchOptions c;
                // Merge of the MetaMatchOptions rows. For a one-row table with one update, the
                // lone row is re-read into slot 0.
                foreach (var kv in ts1.MetaMatchOptions)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.MetaMatchOptions.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackMetaMatchOptions(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.MetaMatchOptions.SetAtIndex(insertIndex++, kv.Key);
                    UnpackMetaMatchOptions(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.MetaMatchOptions.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyMetaMatchOptions(c, kv.Value);
                    ++index;
                }
                // Remaining added option rows are appended here.
                while (addsIndex < addCount)
                {
                    c = ts2.MetaMatchOptions.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackMetaMatchOptions(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one StaticBoxCollider row as PackStaticBoxCollider wrote it.
            /// </summary>
            private void UnpackStaticBoxCollider(TableSet ts, Aftermath.Common.WorldState.BoxCollider c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Height is a fixed-point value: an unsigned read of EntityCountBits width, scaled
                // by 0.01, so raw 150 gives 1.5. RaycastRadius and Size are read unscaled.
                c.Height = 0.01f * (int)p.UnpackUInt32(EntityCountBits);
                c.RaycastRadius = (float)p.UnpackFloat();
                c.Size = p.UnpackVector2();
            }

            /// <summary>
            /// Rebuilds ts2's StaticBoxCollider table from ts1's and the change PackDiffStaticBoxCollider wrote.
            /// </summary>
            private void UnpackDiffStaticBoxCollider(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // The StaticBoxCollider table is copied whole when unchanged. Its row type is
                // BoxCollider.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyStaticBoxCollider(ts1);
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
                // Counts are checked against ts1's StaticBoxCollider row count.
                CheckDiffCounts(ts1.StaticBoxCollider.Count, delCount, addCount, updCount);
                int count = ts1.StaticBoxCollider.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.StaticBoxCollider.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.StaticBoxCollider.Count);
                CheckDiffIndices(_updIndices, ts1.StaticBoxCollider.Count);
                // Resize to the final collider count before writing slots in order.
                ts2.StaticBoxCollider.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.WorldState.BoxCollider c;
                // Merge of the old box colliders with the added ids, placing each one by key.
                foreach (var kv in ts1.StaticBoxCollider)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.StaticBoxCollider.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackStaticBoxCollider(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.StaticBoxCollider.SetAtIndex(insertIndex++, kv.Key);
                    UnpackStaticBoxCollider(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.StaticBoxCollider.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyStaticBoxCollider(c, kv.Value);
                    ++index;
                }
                // Added box colliders not placed inside the loop are appended here.
                while (addsIndex < addCount)
                {
                    c = ts2.StaticBoxCollider.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackStaticBoxCollider(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one StaticCircleCollider row as PackStaticCircleCollider wrote it.
            /// </summary>
            private void UnpackStaticCircleCollider(TableSet ts, Aftermath.Common.WorldState.CircleCollider c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Both fields are fixed-point: raw unsigned values of EntityCountBits width, times
                // 0.01. For example, raw 150 gives 1.5 and raw 0 gives 0, so neither field can be
                // negative.
                c.Height = 0.01f * (int)p.UnpackUInt32(EntityCountBits);
                c.Radius = 0.01f * (int)p.UnpackUInt32(EntityCountBits);
            }

            /// <summary>
            /// Rebuilds ts2's StaticCircleCollider table from ts1's and the change PackDiffStaticCircleCollider wrote.
            /// </summary>
            private void UnpackDiffStaticCircleCollider(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Copy path for an unchanged StaticCircleCollider table, whose rows are
                // CircleCollider values.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyStaticCircleCollider(ts1);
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
                // Circle collider counts are validated against the old table size.
                CheckDiffCounts(ts1.StaticCircleCollider.Count, delCount, addCount, updCount);
                int count = ts1.StaticCircleCollider.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.StaticCircleCollider.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.StaticCircleCollider.Count);
                CheckDiffIndices(_updIndices, ts1.StaticCircleCollider.Count);
                ts2.StaticCircleCollider.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.WorldState.CircleCollider c;
                // Merge of circle colliders with the added ids. Each added or updated row reads
                // its two scaled fields.
                foreach (var kv in ts1.StaticCircleCollider)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.StaticCircleCollider.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackStaticCircleCollider(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.StaticCircleCollider.SetAtIndex(insertIndex++, kv.Key);
                    UnpackStaticCircleCollider(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.StaticCircleCollider.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyStaticCircleCollider(c, kv.Value);
                    ++index;
                }
                // Remaining added circle colliders are appended and read here.
                while (addsIndex < addCount)
                {
                    c = ts2.StaticCircleCollider.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackStaticCircleCollider(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Rebuilds ts2's Team table from ts1's and the change PackDiffTeam wrote.
            /// </summary>
            private void UnpackDiffTeam(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Team uses the same header as the other tables: a changed flag, an optional
                // delete/add count pair, and an update count.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyTeam(ts1);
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
                // Team counts are checked against ts1's Team row count.
                CheckDiffCounts(ts1.Team.Count, delCount, addCount, updCount);
                int count = ts1.Team.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.Team.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    // Added team ids come from ts2's id list, which is the list Client rows also
                    // use to resolve their Team reference.
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.Team.Count);
                CheckDiffIndices(_updIndices, ts1.Team.Count);
                ts2.Team.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.Team c;
                // In this merge no row fields are read from the stream, so Team adds and updates
                // consume no bits beyond the headers and index lists. Only kept rows get field
                // values, through CopyTeam.
                foreach (var kv in ts1.Team)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        // An added team takes its key and slot only; nothing is read for it.
                        c = ts2.Team.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.Team.SetAtIndex(insertIndex++, kv.Key);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    // Kept teams are copied from ts1's row into the new slot.
                    c = ts2.Team.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyTeam(c, kv.Value);
                    ++index;
                }
                while (addsIndex < addCount)
                {
                    c = ts2.Team.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                }
            }

            /// <summary>
            /// Reads one Transform row as PackTransform wrote it.
            /// </summary>
            private void UnpackTransform(TableSet ts, Aftermath.Common.WorldState.Transform c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Angle is packed as an offset from minus pi in 0.01 steps, with an unsigned read
                // of EntityCountBits width. For example, raw 314 gives -3.1415927 + 3.14 =
                // -0.0015927. Raw 0 gives exactly minus pi.
                c.Angle = -3.1415927f + (0.01f * (int)p.UnpackUInt32(EntityCountBits));
                {
                    // Each coordinate uses a 14-bit unsigned read, so the raw value is 0 to 16383.
                    // Scaled by 0.01 and offset by -50, that maps to -50.00 through 113.83 in 0.01
                    // steps; raw 5000 gives 0.00. X is read before Y.
                    var x = -50.00f + (0.01f * (int)p.UnpackUInt32(14));
                    var y = -50.00f + (0.01f * (int)p.UnpackUInt32(14));
                    c.Position = new Volatile.Vector2(x, y);
                }
            }

            /// <summary>
            /// Rebuilds ts2's Transform table from ts1's and the change PackDiffTransform wrote.
            /// </summary>
            private void UnpackDiffTransform(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Copy path for an unchanged Transform table.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyTransform(ts1);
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
                // Transform counts are checked against ts1's Transform row count.
                CheckDiffCounts(ts1.Transform.Count, delCount, addCount, updCount);
                int count = ts1.Transform.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.Transform.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.Transform.Count);
                CheckDiffIndices(_updIndices, ts1.Transform.Count);
                // Resize to the final transform count before filling slots in order.
                ts2.Transform.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.WorldState.Transform c;
                // Merge of transforms with the added ids. Each added or updated transform reads
                // its angle and both 14-bit coordinates.
                foreach (var kv in ts1.Transform)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.Transform.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackTransform(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.Transform.SetAtIndex(insertIndex++, kv.Key);
                    UnpackTransform(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.Transform.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyTransform(c, kv.Value);
                    ++index;
                }
                // Remaining added transforms are appended and read here.
                while (addsIndex < addCount)
                {
                    c = ts2.Transform.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackTransform(ts2, c, p, stringIntMap);
                }
            }

            /// <summary>
            /// Reads one WeaponModifier row as PackWeaponModifier wrote it.
            /// </summary>
            private void UnpackWeaponModifier(TableSet ts, Aftermath.Common.RuleBook.WeaponModifier c, BitUnpacker p, StringIntMap stringIntMap)
            {
                // Like CharacterModifier, each stat is a float followed by a two-bit Op, and the
                // fields follow alphabetical name order. A new pair must be read at its
                // alphabetical place, with the writer using the same place.
                c.AimingAssistConeAngle = (float)p.UnpackFloat();
                c.AimingAssistConeAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.Aoe = (float)p.UnpackFloat();
                c.AoeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.BurningEffectDuration = (float)p.UnpackFloat();
                c.BurningEffectDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.BurningEffectEnabled = (float)p.UnpackFloat();
                c.BurningEffectEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.BurningEffectTick = (float)p.UnpackFloat();
                c.BurningEffectTickOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.BurningEffectValue = (float)p.UnpackFloat();
                c.BurningEffectValueOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.BurstDelay = (float)p.UnpackFloat();
                c.BurstDelayOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.BurstSize = (float)p.UnpackFloat();
                c.BurstSizeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ChargeDecreasingTime = (float)p.UnpackFloat();
                c.ChargeDecreasingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ChargeEnabled = (float)p.UnpackFloat();
                c.ChargeEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ChargeIncreasingTime = (float)p.UnpackFloat();
                c.ChargeIncreasingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ChargeMaxDmgModifier = (float)p.UnpackFloat();
                c.ChargeMaxDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ChargeMinDmgModifier = (float)p.UnpackFloat();
                c.ChargeMinDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ChargeSustainTime = (float)p.UnpackFloat();
                c.ChargeSustainTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ClipSize = (float)p.UnpackFloat();
                c.ClipSizeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.CloseCombatAssistAngle = (float)p.UnpackFloat();
                c.CloseCombatAssistAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.CloseCombatAssistDistance = (float)p.UnpackFloat();
                c.CloseCombatAssistDistanceOp = (StatModifier.Op)p.UnpackUInt32(2);
                // Alphabetical order splits the Distance pairs: Distance0 is read, then
                // Distance0DmgModifier and its Op, and only then Distance0Op. Distance1 and
                // Distance2 follow the same pattern, so their Op fields are not read right after
                // their values.
                c.Distance0 = (float)p.UnpackFloat();
                c.Distance0DmgModifier = (float)p.UnpackFloat();
                c.Distance0DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.Distance0Op = (StatModifier.Op)p.UnpackUInt32(2);
                c.Distance1 = (float)p.UnpackFloat();
                c.Distance1DmgModifier = (float)p.UnpackFloat();
                c.Distance1DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.Distance1Op = (StatModifier.Op)p.UnpackUInt32(2);
                c.Distance2 = (float)p.UnpackFloat();
                c.Distance2DmgModifier = (float)p.UnpackFloat();
                c.Distance2DmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.Distance2Op = (StatModifier.Op)p.UnpackUInt32(2);
                c.DistanceInfluenceEnabled = (float)p.UnpackFloat();
                c.DistanceInfluenceEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.HideWeaponDuration = (float)p.UnpackFloat();
                c.HideWeaponDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.InitialAmmoReserve = (float)p.UnpackFloat();
                c.InitialAmmoReserveOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.MaxAmmoReserve = (float)p.UnpackFloat();
                c.MaxAmmoReserveOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.Penetrating = (float)p.UnpackFloat();
                c.PenetratingOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.PowershotChargingTime = (float)p.UnpackFloat();
                c.PowershotChargingTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.PowershotEnabled = (float)p.UnpackFloat();
                c.PowershotEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.PowershotMaxDmgModifier = (float)p.UnpackFloat();
                c.PowershotMaxDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.PowershotMinDmgModifier = (float)p.UnpackFloat();
                c.PowershotMinDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.PrecisionBonusConeAngle = (float)p.UnpackFloat();
                c.PrecisionBonusConeAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.PrecisionBonusDmgModifier = (float)p.UnpackFloat();
                c.PrecisionBonusDmgModifierOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.PrecisionBonusEnabled = (float)p.UnpackFloat();
                c.PrecisionBonusEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ReloadTime = (float)p.UnpackFloat();
                c.ReloadTimeOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShootingConeAngle = (float)p.UnpackFloat();
                c.ShootingConeAngleOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShootOnRelease = (float)p.UnpackFloat();
                c.ShootOnReleaseOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShotDamage = (float)p.UnpackFloat();
                c.ShotDamageOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShotDelay = (float)p.UnpackFloat();
                c.ShotDelayOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShotDistance = (float)p.UnpackFloat();
                c.ShotDistanceOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.ShowWeaponDuration = (float)p.UnpackFloat();
                c.ShowWeaponDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.SlowEffectDuration = (float)p.UnpackFloat();
                c.SlowEffectDurationOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.SlowEffectEnabled = (float)p.UnpackFloat();
                c.SlowEffectEnabledOp = (StatModifier.Op)p.UnpackUInt32(2);
                c.SlowEffectValue = (float)p.UnpackFloat();
                c.SlowEffectValueOp = (StatModifier.Op)p.UnpackUInt32(2);
                // Stage is a three-bit read (raw 0 to 7) and comes last in this row, since it
                // sorts after SlowEffectValueOp.
                c.Stage = (StatModifier.Stage)p.UnpackUInt32(3);
            }

            /// <summary>
            /// Rebuilds ts2's WeaponModifier table from ts1's and the change PackDiffWeaponModifier wrote.
            /// </summary>
            private void UnpackDiffWeaponModifier(TableSet ts1, TableSet ts2, BitUnpacker p, StringIntMap stringIntMap)
            {
                // An unchanged WeaponModifier table costs one bit and is copied from ts1.
                if (p.UnpackByte(1) == 0)
                {
                    ts2.CopyWeaponModifier(ts1);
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
                // WeaponModifier counts are checked against the old table size before any list is
                // read.
                CheckDiffCounts(ts1.WeaponModifier.Count, delCount, addCount, updCount);
                int count = ts1.WeaponModifier.Count + addCount - delCount;
                if (count == 0)
                {
                    ts2.WeaponModifier.Clear();
                    return;
                }
                for (int i = 0; i < delCount; ++i)
                {
                    _delIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                for (int i = 0; i < addCount; ++i)
                {
                    _addIds.Add(ts2._entityIds[p.UnpackUInt32(_entityBits)]);
                }
                for (int i = 0; i < updCount; ++i)
                {
                    _updIndices.Add((int)p.UnpackUInt32(_entityBits));
                }
                CheckDiffIndices(_delIndices, ts1.WeaponModifier.Count);
                CheckDiffIndices(_updIndices, ts1.WeaponModifier.Count);
                // Resize to the final modifier count before the merge fills slots.
                ts2.WeaponModifier.DestructiveResize(count);

                int addsIndex = 0;
                int delsIndex = 0;
                int updsIndex = 0;
                int index = 0;
                int insertIndex = 0;
                Aftermath.Common.RuleBook.WeaponModifier c;
                // Merge of the weapon modifiers. Every added or updated row reads the full fixed
                // set of value/Op pairs plus Stage, so its bit cost does not depend on which stats
                // changed.
                foreach (var kv in ts1.WeaponModifier)
                {
                    while (addsIndex < addCount && _addIds[addsIndex] < kv.Key)
                    {
                        c = ts2.WeaponModifier.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackWeaponModifier(ts2, c, p, stringIntMap);
                    }
                    if (delsIndex < delCount && _delIndices[delsIndex] == index)
                    {
                        ++delsIndex;
                        ++index;
                        continue;
                    }
                    if (updsIndex < updCount && _updIndices[updsIndex] == index)
                    {
                        c = ts2.WeaponModifier.SetAtIndex(insertIndex++, kv.Key);
                    UnpackWeaponModifier(ts2, c, p, stringIntMap);
                        ++updsIndex;
                        ++index;
                        continue;
                    }
                    c = ts2.WeaponModifier.SetAtIndex(insertIndex++, kv.Key);
                    ts2.CopyWeaponModifier(c, kv.Value);
                    ++index;
                }
                // Remaining added weapon modifiers are appended, each reading a complete row.
                while (addsIndex < addCount)
                {
                    c = ts2.WeaponModifier.SetAtIndex(insertIndex++, _addIds[addsIndex++]);
                    UnpackWeaponModifier(ts2, c, p, stringIntMap);
                }
            }

        }
    }
}
