/*
 * Dispatches the match-finished action when the newest received state has a match result under key
 * 1. Otherwise it does so when the predicted server tick reaches the end tick computed from match
 * config entry 1.
 */
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Signals;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class CheckFinishMatchTickSystem : IGameTickSystem
    {
        private readonly IMatchFinishedAction _matchFinishedAction;
        private readonly IRuleBookService _ruleBookService;
        private readonly IGameTickService _gameTickService;

        public CheckFinishMatchTickSystem(
            IMatchFinishedAction matchFinishedAction,
            IRuleBookService ruleBookService,
            IGameTickService gameTickService
            )
        {
            _matchFinishedAction = matchFinishedAction;
            _ruleBookService = ruleBookService;
            _gameTickService = gameTickService;
        }

        public void Tick(GameTickData gameTickData)
        {
            // Nothing is checked until a received state carries a game state.
            if ( gameTickData.LastRecivedStateData.GameState != null )
            {
                var state = gameTickData.LastRecivedStateData.GameState;
                var result = state.WorldState.MatchResult[ 1 ];

                // The action is dispatched on every tick on which either condition holds.
                if (result != null)
                {
                    _matchFinishedAction.Dispatch();
                }
                else
                {
                    var matchConfig = _ruleBookService.Get().MatchConfig[1];
                    // Seconds become ticks at 30 per second: a duration of 180 s plus a 5 s
                    // countdown give tick 5550.
                    int finishTick = matchConfig.DurationSeconds * 30 + matchConfig.CountdownSeconds * 30;
                    if (_gameTickService.PredictedCurrentServerTick >= finishTick)
                    {
                        _matchFinishedAction.Dispatch();
                    }
                }
            }
        }
    };
}
