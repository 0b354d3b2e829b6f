/*
 * Drives the server in fixed 1/30 s ticks from a stopwatch. Update adds elapsed wall time to a
 * backlog, handles network traffic, simulates ticks until the backlog is no longer positive, then
 * sends outgoing traffic. Once a match result exists, the state stops advancing, the result is
 * reported once, and the deadline checked by Finished is pulled forward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Aftermath.Common.Analytics;
using Aftermath.Common.ConfigParams;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.Match
{
    public sealed class MatchLoop
    {
        public readonly ServerStats ServerStats = new ServerStats();

        private readonly GameLogic _gameLogic;
        private readonly Net _net;
        private readonly ClientsManager _clientsManager;
        private readonly IAnalytics _analytics;
        private readonly IGameResultPublisher _gameResultPublisher;
        private float _lateSec;
        private readonly Stopwatch _timer = new Stopwatch();
        /// <summary>
        /// Upper bound on run time, which finish handling can only lower because of Math.Min.
        /// </summary>
        private long _finishTimeMs = 1800000000L;
        private int _runTimeAfterFinishSeconds = 10;
        private long _lastLoopTimeμs;
        private long _prevTickTimeμs;
        private bool _finishHandled;

        public MatchLoop(GameLogic gameLogic, Net net, ClientsManager clientsManager, IAnalytics analytics, IGameResultPublisher gameResultPublisher = null)
        {
            _gameLogic = gameLogic;
            _net = net;
            _clientsManager = clientsManager;
            _analytics = analytics;
            _gameResultPublisher = gameResultPublisher;
            _lateSec = 0;
        }

        public void Init(IEnumerable<IDataUnpacker> configAppliers)
        {
            _gameLogic.Init(configAppliers);
            _net.CompressStaticData();

            _timer.Start();
            _lastLoopTimeμs = _timer.GetElapsedμs();
            _prevTickTimeμs = _lastLoopTimeμs;
        }

        public bool Finished()
        {
            return _timer.ElapsedMilliseconds > _finishTimeMs;
        }

        public void Update(out int sleepMs, out int ticksProcessed)
        {
            long loopTime = _timer.GetElapsedμs();
            // Backlog in seconds; a positive value means the simulation is behind wall time.
            _lateSec += (loopTime - _lastLoopTimeμs)/1000000f;
            _lastLoopTimeμs = loopTime;

            ticksProcessed = 0;
            if (_lateSec > 0)
            {
                _net.DropLostConnections();
                _net.AcceptNewConnections();
                _net.HandleIncomingTraffic();

                // Each iteration handles one tick and removes 1/30 s, so a backlog of 0.05 s runs
                // two ticks and leaves about -0.0167 s.
                while (_lateSec > 0)
                {
                    int nextGameTick = _gameLogic.GameState.Time + 1;
                    // Holds elapsed microseconds, so the recorded interval is in microseconds and
                    // the memory figure shifted right by 10 is in KiB.
                    long msSinceLastTick = _timer.GetElapsedμs();
                    ServerStats.AddTickInterval(
                        nextGameTick,
                        (int)(msSinceLastTick - _prevTickTimeμs),
                        (int)(GC.GetTotalMemory(false) >> 10)
                    );
                    _prevTickTimeμs = msSinceLastTick;

                    _clientsManager.UpdateStates(nextGameTick);

                    if (_gameLogic.GameState.WorldState.MatchResult[1] != null)
                    {
                        // Guarded so that analytics and result publishing happen only on the first
                        // pass that sees a result.
                        if (!_finishHandled)
                        {
                            _finishHandled = true;
                            _finishTimeMs =
                                Math.Min(_timer.ElapsedMilliseconds + _runTimeAfterFinishSeconds*1000, _finishTimeMs);
                            _analytics.TrackMatchFinish(_gameLogic.GameState, _clientsManager.Clients);
                            
                            if (_gameResultPublisher != null)
                            {
                                _gameResultPublisher.PublishGameResult(_gameLogic.GameState, _clientsManager.Clients);
                            }
                        }

                        // Clearing the backlog ends the loop without advancing the state, but this
                        // pass still counts as processed, so outgoing traffic is sent.
                        _lateSec = 0; 
                    }
                    else
                    {
                        // The pre-tick state is stored under its own Time before input and systems
                        // change it.
                        _gameLogic.SaveToHistory();

                        _gameLogic.ApplyInputToGameState(_clientsManager);
                        _gameLogic.AdvanceOneTick();

                        _lateSec -= 0.033333335f; 
                    }

                    ticksProcessed++;
                }

                if (ticksProcessed > 0)
                    _net.SendOutgoingTraffic();
            }

            // Always zero or negative: a positive backlog is ticked down until it is not positive,
            // so -0.0167 s gives -16.
            sleepMs = (int)(_lateSec*1000);
        }
    }
}
