/*
 * Prepares the game loop once server states arrive, as a coroutine started by Initialize. It waits
 * for any state, resolves the local player's avatar id from the rule book, sets the predicted
 * server tick and seeds history. It then waits until the received states span the start buffer.
 * Finally it clears history and input samples, fills every tick up to the current local tick with
 * copies of the newest state and zero inputs, and raises OnInitilized.
 */
using System;
using System.Linq;
using System.Collections;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.Services;

using Aftermath.Common;
using Aftermath.Common.Match;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.Input;
using TableSet = Aftermath.Common.RuleBook.TableSet;

using Zenject;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class GameLoopInitializeService : IGameLoopInitializeService
    {
        public event Action OnInitilized;

        private readonly int _startBufferSize;

        private readonly IAsyncProcessor _asyncProcessor;
        private readonly IGameStateDataBuffer _gameStateProvider;
        private readonly IAccountIdService _accountIdService;
        private readonly IPlayerAvatarIdService _playerAvatarService;
        private readonly IProvider<TableSet> _rulesProvider;
        private readonly IGameTickService _gameTickService;
        private readonly GameStateHistory _gameStateHistory;

        private readonly IInputSampler _inputSampler;

        private readonly GameState _copiedState;
        /// <summary>
        /// One zero input reused for every stored tick; its tick fields are rewritten each time it
        /// is stored.
        /// </summary>
        private readonly Sample _zeroSample = new Sample();

        public GameLoopInitializeService(
            IAsyncProcessor asyncProcessor,
            IGameStateDataBuffer gameStateProvider,
            IAccountIdService accountIdService,
            IPlayerAvatarIdService playerAvatarService,
            IProvider<TableSet> rulesProvider,
            IGameTickService gameTickService,
            GameStateHistory gameStateHistory,
            IInputSampler inputSampler,
            IFactory<GameState> gameStateFactory,
            int startBufferSize)
        {
            _asyncProcessor       = asyncProcessor;
            _gameStateProvider    = gameStateProvider;
            _accountIdService     = accountIdService;
            _playerAvatarService  = playerAvatarService;
            _rulesProvider        = rulesProvider;
            _gameTickService      = gameTickService;
            _gameStateHistory     = gameStateHistory;
            _inputSampler         = inputSampler;

            _copiedState = gameStateFactory.Create();
            _startBufferSize = startBufferSize;
        }

        public void Initialize()
        {
            _asyncProcessor.StartCoroutine(InitGameLoop());
        }

        private IEnumerator InitGameLoop()
        {
            yield return null;

            ServerGameStateData serverState = _gameStateProvider.GetLast();
            // GetLast returns null until a first state has been stored, so the coroutine polls
            // once per frame.
            while (serverState == null)
            {
                yield return null;
                serverState = _gameStateProvider.GetLast();
            }

            InitStartParams(serverState);

            // The start time comes from whatever state is newest after InitStartParams, which may
            // be later than the state used there.
            ServerGameStateData state = _gameStateProvider.GetLast();
            int startTime = state.GameState.Time;
            int lastTime = state.GameState.Time;
            int delta = lastTime - startTime;
            // Example: with a start buffer of 10 and a start time of 100, the wait ends on the
            // first frame whose newest state is at tick 110 or later.
            while (delta < _startBufferSize)
            {
                yield return null;

                state = _gameStateProvider.GetLast();
                lastTime = state.GameState.Time;
                delta = lastTime - startTime;
            }

            // Clearing discards the entry seeded in InitStartParams, so history and inputs hold
            // only the ticks filled below.
            _gameStateHistory.Clear();
            _inputSampler.Clear();

            _copiedState.Copy(state.GameState);
            // Example: start time 100 and a current local tick of 106 store ticks 101 to 106, each
            // a copy of the newest state relabelled with that tick and given a zero input.
            for (int i = startTime + 1; i <= _gameTickService.CurrentLocalTick; i++)
            {
                _copiedState.Time = i;
                FillHistory(_copiedState);
            }

            OnInitilized.SafeInvoke();
        }

        private void InitStartParams(ServerGameStateData serverState)
        {
            var ruleBook = _rulesProvider.Get();

            string clientId = _accountIdService.Get();
            // First throws InvalidOperationException if no client entry has the account name
            // returned by the account id service.
            var player = ruleBook.Client.First(x => x.Value.AccountName == clientId);

            _playerAvatarService.Set(player.Key);

            // The current local tick is derived from this predicted server tick.
            _gameTickService.InitServerTime(serverState.GameState.Time);
            FillHistory( serverState.GameState );
        }

        private void FillHistory( GameState serverState )
        {
            // Attaches the current rule book to the state before storing it, and replaces the
            // input at the same tick with the zero sample.
            serverState.RuleBook = _rulesProvider.Get();
            _gameStateHistory.Put( serverState );

            _zeroSample.WorldTick = (uint)serverState.Time;
            _zeroSample.PlayerSimulationTick = (uint)serverState.Time;
            _inputSampler.ReplaceInput( _zeroSample, serverState.Time );
        }
    }
}
