/*
 * Decodes replication packets from the gameplay connection into game states and hands them to the
 * game state buffer. A packet holds either a full snapshot or a diff against an earlier tick.
 * Decoded worlds are kept in a 64-slot ring indexed by time modulo 64, so later diffs can find
 * their base. After decoding, the result is copied into the buffer's state for that time, exact
 * transforms and velocities are folded into the regular tables, and the character and weapon stat
 * systems run. The buffer is then told it has a new latest state; the constructor subscribes to
 * the connection and Dispose unsubscribes.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common;
using Aftermath.Common.Net;
using Aftermath.Common.Packer;
using Aftermath.Common.WorldState;
using static Aftermath.Common.WorldState.TableSet;
using System;
using Zenject;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class GameStateDataReciver : IDisposable
    {
        private readonly BitUnpacker _unpacker;
        private readonly IGameplayConnection _connection;
        private readonly IGameStateDataBuffer _gameStateDataBuffer;
        private readonly CharacterStatsSystem _characterStatsSystem;
        private readonly WeaponStatsSystem _weaponStatsSystem;
        private readonly IRuleBookService _ruleBookService;
        private readonly Packer _packer = new Packer();
        /// <summary>
        /// Ring of decoded states, where slot i holds the state for a time t with t % 64 == i. For
        /// example, time 130 uses slot 2.
        /// </summary>
        private readonly GameState[] _buffer = new GameState[64];
        /// <summary>
        /// Time of the last successfully decoded packet. It is reset to 0 when a diff with an odd
        /// time finds no base.
        /// </summary>
        public uint ConfirmedState = 0;

        public GameStateDataReciver(IGameplayConnection connection,
            IGameStateDataBuffer gameStateDataBuffer,
            CharacterStatsSystem characterStatsSystem,
            WeaponStatsSystem weaponStatsSystem,
            IRuleBookService ruleBookService,
            IFactory<GameState> gamestateFactory)
        {
            _unpacker = new BitUnpacker();
            _connection = connection;
            _gameStateDataBuffer = gameStateDataBuffer;
            _characterStatsSystem = characterStatsSystem;
            _weaponStatsSystem = weaponStatsSystem;
            _ruleBookService = ruleBookService;

            _connection.OnEvent += OnEvent;

            for (int i = 0; i < _buffer.Length; i++)
            {
                _buffer[i] = gamestateFactory.Create();
            }
        }

        private void OnEvent(byte[] data)
        {
            UnpackWorld(data);
        }

        private void UnpackWorld(byte[] data)
        {
            _unpacker.Reset(data, 0, data.Length);
            // The header is read in order: 8-bit content flags, 32-bit last input, 32-bit time,
            // then an 8-bit diff distance. Packets without the Replication flag are ignored.
            var packetContent = (ServerPacketContent)_unpacker.UnpackByte(8);

            if ((packetContent & ServerPacketContent.Replication) == 0)
                return;

            int lastInput = (int)_unpacker.UnpackUInt32(32);
            uint time = _unpacker.UnpackUInt32(32);
            int diffSize = _unpacker.UnpackByte(8);


            // A null result means the buffer has no state to write for this time, and the packet
            // is dropped.
            var serverState = _gameStateDataBuffer.GetStateToWrite(time);
            if (serverState == null)
                return;
            serverState.LastReceivedInput = lastInput;

            var targetState = _buffer[time % _buffer.Length];

            // A diff distance of 0 marks a full snapshot, which needs no base state.
            if (diffSize == 0)
            {
                _packer.Unpack(targetState.WorldState, _unpacker);
                ConfirmedState = time;
            }
            else
            {
                // diffSize is how many ticks back the base lies. For example, time 130 with
                // diffSize 3 needs base time 127, which lives in slot 127 % 64 = 63.
                var baseState = _buffer[(time - diffSize) % _buffer.Length];

                // The slot may still hold a different time that shares the same index, so its Time
                // must match exactly before the diff is applied.
                if (baseState.Time == time - diffSize)
                {
                    _packer.UnpackDiff(baseState.WorldState, targetState.WorldState, _unpacker);
                    ConfirmedState = time;
                }
                else
                {
                    // Only odd times log a warning and clear ConfirmedState. A missing base on an
                    // even time drops the packet silently.
                    if (time % 2u != 0)
                    {
                        UnityEngine.Debug.LogWarning("no base state for " + (time - diffSize));
                        ConfirmedState = 0;
                    }

                    return;
                }
            }

            // Time is stamped only after a successful decode, so this slot can act as a valid base
            // for later diffs.
            targetState.Time = (int)time;
            // The decoded state is copied into the buffer's state and marked as received from the
            // server rather than interpolated.
            serverState.GameState.Copy(targetState);
            serverState.IsInterpolated = false;

            RestoreData(serverState);
            _gameStateDataBuffer.UpdateLast(serverState);
        }

        private void RestoreData(ServerGameStateData stateData)
        {
            // Attaches the rule book currently held by the service to each received state.
            stateData.GameState.RuleBook = _ruleBookService.Get();

            // Each exact transform overwrites Angle and Position on the entry with the same key in
            // Transform. The exact table is then cleared, so only the regular table carries these
            // values onward.
            foreach (var transform in stateData.GameState.WorldState.TransformExact)
            {
                var targetTransform = stateData.GameState.WorldState.Transform[transform.Key];
                targetTransform.Angle = transform.Value.Angle;
                targetTransform.Position = transform.Value.Position;
            }

            stateData.GameState.WorldState.TransformExact.Clear();


            // Velocities are treated the same way: exact values are copied into Movement, and
            // MovementExact is cleared.
            foreach (var movement in stateData.GameState.WorldState.MovementExact)
            {
                var targetMovement = stateData.GameState.WorldState.Movement[movement.Key];
                targetMovement.Velocity = movement.Value.Velocity;
            }

            stateData.GameState.WorldState.MovementExact.Clear();

            // The stat systems run last, after positions and velocities have been restored.
            _characterStatsSystem.Execute(stateData.GameState);
            _weaponStatsSystem.Execute(stateData.GameState);
        }

        public void Dispose()
        {
            _connection.OnEvent -= OnEvent;
        }
    }
}
