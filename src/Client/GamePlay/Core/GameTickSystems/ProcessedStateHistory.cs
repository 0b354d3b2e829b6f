/*
 * Keeps one ProcessedGameStateData per tick number and can write the whole history to a byte
 * buffer and read it back. PutToHistory never stores the caller's object. It copies into an entry
 * it owns, either the existing one for that tick or a new one whose GameState draws on this
 * instance's pools. Pack writes the entry count, the string map, a single rule book and then every
 * tick key with its data. Upack reads them back in the same order and attaches the one rebuilt
 * rule book to every restored state.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common;
using static Aftermath.Common.GameState;
using Aftermath.Common.Logging;
using Aftermath.Common.Packer;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public class ProcessedStateHistory
    {
        private readonly GameStatePools _gameStatePools;

        private Dictionary<int, ProcessedGameStateData> _tickHistory;

        public ProcessedStateHistory()
        {
            // The capacity of 9000 only presizes the dictionary; more ticks can still be added.
            _tickHistory = new Dictionary<int, ProcessedGameStateData>(9000);
            _gameStatePools = new GameStatePools();
        }

        private ProcessedGameStateData CreateData()
        {
            var data = new ProcessedGameStateData
            {
                ProcessedState = new GameState(NullLog.Instance, _gameStatePools)
            };
            return data;
        }

        /// <summary>
        /// Scans every key, since a Dictionary keeps no order. An empty history gives 0, and
        /// because max starts at 0, so does a history whose keys are all negative.
        /// </summary>
        public int GetLastTick()
        {
            if (_tickHistory.Count > 0)
            {
                int max = 0;
                foreach (var i in _tickHistory.Keys)
                    if (i > max)
                        max = i;
                return max;
            }
            return 0;
        }

        /// <summary>
        /// Scans every key for the smallest tick; an empty history returns 0, the same value as a
        /// stored tick 0.
        /// </summary>
        public int GetFirstTick()
        {
            if (_tickHistory.Count > 0)
            {
                int mint = int.MaxValue;
                foreach (var i in _tickHistory.Keys)
                    if (i < mint)
                        mint = i;
                return mint;
            }
            return 0;
        }

        /// <summary>
        /// Copies the data into an owned entry, so later changes to the caller's object do not
        /// reach the history. Putting the same tick again overwrites that entry's fields in place
        /// instead of allocating a new one.
        /// </summary>
        public void PutToHistory(ProcessedGameStateData data, int tick)
        {
            if (_tickHistory.TryGetValue(tick, out ProcessedGameStateData previousData))
            {
                previousData.Copy(data);
                _tickHistory[tick] = previousData;
                return;
            }
            var insertionData = CreateData();
            insertionData.Copy(data);
            _tickHistory[tick] = insertionData;
        }

        public ProcessedGameStateData GetData(int tick)
        {
            if (_tickHistory.TryGetValue(tick, out var data))
            {
                return data;
            }

            return null;
        }

        public void Pack(StringIntMap stringIntMap, ref byte[] buf, out int start, out int lengh)
        {
            var packer = new BitPacker();
            packer.Reset(buf, 0, buf.Length);
            // The count covers every entry, and the second loop writes every entry, so Upack reads
            // exactly this many key/data records.
            packer.PackSInt32(_tickHistory.Count);
            stringIntMap.Pack(packer);
            foreach (var data in _tickHistory)
            {
                if (data.Value.ProcessedState == null)
                {
                    continue;
                }
                if (data.Value.ProcessedState.RuleBook == null)
                {
                    continue;
                }
                // The rule book is written once, taken from the first entry that has a state with
                // a rule book, and the loop then stops; per-entry packing writes no rule book.
                var rulePacker = new Common.RuleBook.TableSet.Packer();
                rulePacker.NaiveFullPack(data.Value.ProcessedState.RuleBook, packer, stringIntMap);
                break;
            }


            foreach (var data in _tickHistory)
            {
                packer.PackSInt32(data.Key);
                data.Value.Pack(packer);

            }
            start = 0;
            lengh = packer.ByteCount;
        }

        /// <summary>
        /// Replaces the whole history with the buffer's contents and must read fields in exactly
        /// the order Pack wrote them.
        /// </summary>
        public void Upack(byte[] buf)
        {
            var unpackBuffer = new BitUnpacker();
            var intStringMap = new StringIntMap();
            unpackBuffer.Reset(buf, 0, buf.Length);
            int dictCount = unpackBuffer.UnpackSInt32();
            _tickHistory = new Dictionary<int, ProcessedGameStateData>(dictCount);

            intStringMap.Unpack(unpackBuffer);

            // This one rule book, built on this instance's pools, is shared by every state
            // unpacked below.
            var ruleBook = new Common.RuleBook.TableSet(_gameStatePools.RuleBook);
            var rulePacker = new Common.RuleBook.TableSet.Packer();
            rulePacker.NaiveFullUnpack(ruleBook, unpackBuffer, intStringMap);

            // One stats system of each kind is reused for every entry;
            // ProcessedGameStateData.Unpack runs both on each restored state.
            var chSystem = new CharacterStatsSystem();
            var wSystem = new WeaponStatsSystem();

            for (int i = 0; i < dictCount; i++)
            {
                var key = unpackBuffer.UnpackSInt32();
                // Entries are built directly rather than through CreateData; their states get
                // _gameStatePools through the Unpack call.
                var data = new ProcessedGameStateData();
                data.Unpack(unpackBuffer,_gameStatePools , ruleBook, chSystem, wSystem);
                _tickHistory[key] = data;
            }
        }
    }
}
