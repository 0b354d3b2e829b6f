/*
 * Drives the client simulation at 30 ticks per second from Zenject's per-frame Tick. Wall-clock
 * time since the previous frame accumulates in _tickSeconds. Each whole tick beyond one is spent
 * on the SimpleGameTickSystem, and the remaining tick runs the ordered tick systems on the shared
 * GameTickData. Before each pass that data is refreshed from the state buffer and the tick
 * service. The systems steer the pass through its SkipProcessingTick, MakeAdditionalTick and
 * ResetTickTime flags. ResetLoop sets the reference time and aligns the predicted server tick;
 * without it _lastTime keeps its default and the first measured delta is huge.
 */
using Aftermath.Client.GamePlay.Core.GameTickSystems;
using Zenject;
using System.Collections.Generic;
using UnityEngine;
using Aftermath.Client.GamePlay.Inputs;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class GameLoop : ITickable
    {
        /// <summary>
        /// Largest gap, in ticks, allowed between the newest received state and the predicted
        /// server tick when the loop is reset.
        /// </summary>
        private readonly int _startBufferSize;

        private readonly List<IGameTickSystem> _gameTickSystems;
        private readonly GameTickData _gameTickData;
        private readonly IGameStateDataBuffer _serverStatesBuffer;
        private readonly IGameTickService _gameTickService;

        private readonly float _tickDuration;

        private readonly SimpleGameTickSystem _simpleGameTickSystem;

        /// <summary>
        /// Unspent wall-clock seconds; after a call that runs the full pass it lies between minus
        /// one tick duration and zero.
        /// </summary>
        private double _tickSeconds = 0;
        private System.DateTime _lastTime;

        private readonly InputSender _inputSender;

        private readonly List<string> _tickNames;

        public GameLoop( 
            List<IGameTickSystem> gameTickSystems,
            GameTickData gameTickData,
            IGameStateDataBuffer serverStatesBuffer, 
            IGameTickService gameTickService, 
            int startBufferSize,
            SimpleGameTickSystem simpleGameTickSystem,
            InputSender inputSender)
        {
            _tickDuration = 1f / 30;

            _gameTickData = gameTickData;
            _serverStatesBuffer = serverStatesBuffer;
            _gameTickService = gameTickService;
            _gameTickSystems = gameTickSystems;

            _startBufferSize = startBufferSize;

            _simpleGameTickSystem = simpleGameTickSystem;
            _inputSender = inputSender;

            _tickNames = new List<string>();
            foreach(IGameTickSystem gameTickSystem in gameTickSystems)
            {
                _tickNames.Add("gameloop tick system: " + gameTickSystem.GetType());
            }
        }

        public void ResetLoop()
        {
            _tickSeconds = 0;
            // Restarting the reference time keeps the first Tick after a reset from counting time
            // that passed while the loop was idle.
            _lastTime = System.DateTime.Now;
            _gameTickData.Reset();

            ServerGameStateData recivedState = _serverStatesBuffer.GetLast();
            _gameTickData.ServerBufferTickDifference = recivedState.GameState.Time - _gameTickService.PredictedCurrentServerTick;

            // Example: newest state at tick 200, predicted tick 150 and a start buffer of 10 give
            // a gap of 50, so the predicted tick moves to 190 and the gap becomes 10; smaller gaps
            // are left alone.
            if (_gameTickData.ServerBufferTickDifference > _startBufferSize)
            {
                _gameTickService.InitServerTime(recivedState.GameState.Time - _startBufferSize);
                _gameTickData.ServerBufferTickDifference = recivedState.GameState.Time - _gameTickService.PredictedCurrentServerTick;
            }
        }

        public void Tick()
        {
            System.DateTime currentTime = System.DateTime.Now;
            System.TimeSpan tickTimeSpan = currentTime - _lastTime;
            double deltaTime = tickTimeSpan.TotalSeconds;

            _lastTime = currentTime;
            _tickSeconds += deltaTime;

            float startTime = Time.realtimeSinceStartup;

            // Each turn spends one tick duration on the simple system while more than one tick is
            // pending. Example with ticks of about 0.0333 s and 0.04 s pending: one simple tick
            // leaves 0.0067 s, the full pass below then runs and the balance ends near -0.0267 s.
            double dt = _tickSeconds - _tickDuration;
            if (dt > 0)
            {
                while (dt > 0)
                {
                    dt -= _tickDuration;
                    _tickSeconds -= _tickDuration;
                    _simpleGameTickSystem.Tick(_gameTickData);
                }
            }

            if (_tickSeconds > 0)
            {
                ServerGameStateData recivedState = _serverStatesBuffer.GetLast();

                // The pass repeats while a system asks for another tick or a time reset; the
                // received state captured above is reused for every pass.
                bool needAdditionalTick = true;
                while (needAdditionalTick)
                {
                    needAdditionalTick = false;

                    UpdateGameTickData(recivedState);

                    for (int i = 0; i < _gameTickSystems.Count; i++)
                    {
                        _gameTickSystems[i].Tick(_gameTickData);

                        // Skipping stops the remaining systems for this pass only, and clearing
                        // the flag lets the next pass start fresh.
                        if (_gameTickData.SkipProcessingTick)
                        {
                            _gameTickData.SkipProcessingTick = false;
                            break;
                        }

                        if (_gameTickData.MakeAdditionalTick)
                        {
                            needAdditionalTick = true;
                            _gameTickData.MakeAdditionalTick = false;
                        }

                        // A time reset abandons the rest of the pass and starts a new one at once
                        // with refreshed data.
                        if (_gameTickData.ResetTickTime)
                        {
                            needAdditionalTick = true;
                            _gameTickData.ResetTickTime = false;
                            break;
                        }
                    }
                }

                // Only one tick duration is subtracted, however many passes ran.
                _tickSeconds -= _tickDuration;
                _inputSender.SendInputs();
            }

            _gameTickData.GameLoopTickDuration = Time.realtimeSinceStartup - startTime;
        }

        private void UpdateGameTickData(ServerGameStateData lastRecivedState)
        {
            _gameTickData.LastRecivedStateData = lastRecivedState;
            // ServerDataForPredictedTick may be null or an interpolated buffer entry; when it is
            // null VisibleServerTick keeps its previous value.
            _gameTickData.ServerBufferTickDifference = lastRecivedState.GameState.Time - _gameTickService.PredictedCurrentServerTick;

            _gameTickData.ServerDataForPredictedTick = _serverStatesBuffer.Get(_gameTickService.PredictedCurrentServerTick);
            if (_gameTickData.ServerDataForPredictedTick != null)
            {
                _gameTickData.VisibleServerTick = _gameTickData.ServerDataForPredictedTick.GameState.Time;
            }
        }
    }
}
