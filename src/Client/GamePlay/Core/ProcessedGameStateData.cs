/*
 * Holds one tick's processed game state plus timing and prediction figures, and can copy itself
 * from another instance or write itself to and read itself from a bit stream. Pack and Unpack must
 * keep the same order: eight scalar fields, a 0/1 marker, and, only when the marker is 1, the
 * state's time, world state tables and input tables. No rule book is written per entry. Unpack
 * takes the rule book as a parameter and then runs the character and weapon stats systems on the
 * rebuilt state.
 */
using Aftermath.Common;
using static Aftermath.Common.GameState;
using Aftermath.Common.Logging;
using Aftermath.Common.Packer;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class ProcessedGameStateData
    {
        public int LastReceivedInput;

        public GameState ProcessedState;

        public int LeadTimeInTicks;

        public bool IsWrongPrediction;

        public float GameLoopTickDuration;

        public bool IsEmptyServerStateForTick;

        public int TickDifferenceServerPredictedState;

        public int RenderedWorldTime;

        public int SkippedTickCount;

        /// <summary>
        /// A target without a GameState gets a new one from the source's pools before the state is
        /// copied into it.
        /// </summary>
        public void Copy(ProcessedGameStateData data)
        {
            LastReceivedInput = data.LastReceivedInput;
            // A null source state also clears the target's state, so Copy can remove a state as
            // well as fill one.
            if (data.ProcessedState == null)
            {
                ProcessedState = null;
            }
            else
            {
                if (ProcessedState == null)
                    ProcessedState = new GameState(NullLog.Instance, data.ProcessedState.Pools);
                ProcessedState.Copy(data.ProcessedState);
            }
            LeadTimeInTicks = data.LeadTimeInTicks;
            IsWrongPrediction = data.IsWrongPrediction;
            GameLoopTickDuration = data.GameLoopTickDuration;
            IsEmptyServerStateForTick = data.IsEmptyServerStateForTick;
            TickDifferenceServerPredictedState = data.TickDifferenceServerPredictedState;
            RenderedWorldTime = data.RenderedWorldTime;
            SkippedTickCount = data.SkippedTickCount;
        }

        public void Pack(BitPacker packer)
        {
            packer.PackSInt32(LastReceivedInput);
            packer.PackSInt32(LeadTimeInTicks);
            packer.PackBool(IsWrongPrediction);
            packer.PackFloat(GameLoopTickDuration);
            packer.PackBool(IsEmptyServerStateForTick);
            packer.PackSInt32(TickDifferenceServerPredictedState);
            packer.PackSInt32(RenderedWorldTime);
            packer.PackSInt32(SkippedTickCount);
            if (ProcessedState == null)
            {
                // Marker 0 means no state follows; Unpack reads the same marker to decide.
                packer.PackUInt32(0);
            }
            else
            {
                var processedStatePacker = new Common.WorldState.TableSet.Packer();
                var inputPacker = new Common.Input.TableSet.Packer();
                packer.PackUInt32(1);
                packer.PackSInt32(ProcessedState.Time);
                // Both table sets are packed with a null string map, unlike the rule book in
                // ProcessedStateHistory.Pack.
                processedStatePacker.NaiveFullPack(ProcessedState.WorldState, p: packer, stringIntMap: null);
                inputPacker.NaiveFullPack(ProcessedState.Input, p: packer, stringIntMap: null);
            }
        }

        public void Unpack(BitUnpacker bitUnpacker, GameStatePools pools, Common.RuleBook.TableSet rules, CharacterStatsSystem ch, WeaponStatsSystem ws)
        {
            LastReceivedInput = bitUnpacker.UnpackSInt32();
            LeadTimeInTicks = bitUnpacker.UnpackSInt32();
            IsWrongPrediction = bitUnpacker.UnpackBool();
            GameLoopTickDuration = bitUnpacker.UnpackFloat();
            IsEmptyServerStateForTick = bitUnpacker.UnpackBool();
            TickDifferenceServerPredictedState = bitUnpacker.UnpackSInt32();
            RenderedWorldTime = bitUnpacker.UnpackSInt32();
            SkippedTickCount = bitUnpacker.UnpackSInt32();
            // Any marker value other than 1 is read as no state.
            var state = bitUnpacker.UnpackUInt32();
            if (state == 1)
            {
                ProcessedState = new GameState(NullLog.Instance, pools);
                // The rule book is attached before the tables are unpacked and before the stats
                // systems receive the state.
                ProcessedState.RuleBook = rules;
                var processedStatePacker = new Common.WorldState.TableSet.Packer();
                var inputPacker = new Common.Input.TableSet.Packer();

                ProcessedState.Time = bitUnpacker.UnpackSInt32();
                processedStatePacker.NaiveFullUnpack(ProcessedState.WorldState, bitUnpacker, null);
                inputPacker.NaiveFullUnpack(ProcessedState.Input, bitUnpacker, null);
                // Runs only after both the world state and the input tables are restored, since
                // each system is given the complete state.
                ch.Execute(ProcessedState);
                ws.Execute(ProcessedState);
            }
            else
            {
                ProcessedState = null;
            }
        }
    }
}
