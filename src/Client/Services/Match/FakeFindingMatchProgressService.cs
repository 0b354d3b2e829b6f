/*
 * Simulates matchmaking progress for the matchmaking window model. Start marks the first slot as
 * found. While the service is active, each tick may mark one more slot after a random delay and
 * refreshes the elapsed whole seconds. The model is dispatched only on ticks where a slot or the
 * seconds value changed. SetState does nothing, and Stop halts the ticks without resetting any
 * slots.
 */
using System;
using Aftermath.Client.Models.Matchmaking;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Services.Match
{
    public class FakeFindingMatchProgressService : IFindingMatchProgressService, ITickable
    {
        private readonly MatchmakingWindowModel _matchmakingWindowModel;
        private readonly IMatchmakingModelUpdatedAction _matchmakingModelUpdatedAction;
        private readonly MatchmakingConfig _matchmakingConfig;
        private readonly Random _random = new Random();

        private DateTime _waitingForTime;
        private bool _isActive;
        private DateTime _startedTime;
        private int _foundPlayers;

        public FakeFindingMatchProgressService(MatchmakingWindowModel matchmakingWindowModel, IMatchmakingModelUpdatedAction matchmakingModelUpdatedAction, MatchmakingConfig matchmakingConfig)
        {
            _matchmakingWindowModel = matchmakingWindowModel;
            _matchmakingModelUpdatedAction = matchmakingModelUpdatedAction;
            _matchmakingConfig = matchmakingConfig;

            // Two teams of TeamSize slots each, so a TeamSize of 5 gives 10 slots. All slots are
            // created here so that Start and Tick can index them directly.
            _matchmakingWindowModel.ProgressSlots = new MatchmakingSlotStatusModel[matchmakingConfig.TeamSize * 2];
            for (var i = 0; i < _matchmakingWindowModel.ProgressSlots.Length; i++)
            {
                _matchmakingWindowModel.ProgressSlots[i] = new MatchmakingSlotStatusModel();
            }
        }

        void IFindingMatchProgressService.SetState(Assets.Aftermath.Code.Client.Models.Matchmaking.MatchmakingProgressModel model)
        {
        }

        void IFindingMatchProgressService.Start()
        {
            SetWaitingForTime();

            // Slot 0 starts out found, and the found count starts at 1 to match it.
            _matchmakingWindowModel.ProgressSlots[0].PlayerIsFound = true;

            for (var i = 1; i < _matchmakingWindowModel.ProgressSlots.Length; i++)
            {
                _matchmakingWindowModel.ProgressSlots[i].PlayerIsFound = false;
            }

            _foundPlayers = 1;

            _startedTime = DateTime.Now;

            _isActive = true;
        }

        void IFindingMatchProgressService.Stop()
        {
            _isActive = false;
        }

        void ITickable.Tick()
        {
            if (_isActive == false)
            {
                return;
            }

            var updateModel = false;

            // Slots are filled in order until the found count equals MaxFakeFindingPlayers; with a
            // maximum of 6, slots 1 to 5 are filled one by one. MaxFakeFindingPlayers must be at
            // least 1 and at most the slot count, because _foundPlayers indexes the slot array.
            if (_foundPlayers != _matchmakingConfig.MaxFakeFindingPlayers && _waitingForTime <= DateTime.Now)
            {
                _matchmakingWindowModel.ProgressSlots[_foundPlayers].PlayerIsFound = true;
                _foundPlayers++;
                updateModel = true;
                SetWaitingForTime();
            }

            // Whole seconds since Start, truncated, so 2.9 s gives 2. This value therefore changes
            // at most once per second.
            var calculatedFindTime = (int)(DateTime.Now - _startedTime).TotalSeconds;
            if (calculatedFindTime != _matchmakingWindowModel.FindTimeInSec)
            {
                updateModel = true;
                _matchmakingWindowModel.FindTimeInSec = calculatedFindTime;
            }

            if (updateModel)
            {
                _matchmakingModelUpdatedAction.Dispatch(_matchmakingWindowModel);
            }
        }

        private void SetWaitingForTime()
        {
            // Random.Next's upper bound is exclusive, so the +1 makes MaxNextFakeProgress
            // reachable. A minimum of 2 and a maximum of 4 give a delay of 2, 3 or 4 seconds.
            _waitingForTime = DateTime.Now.AddSeconds(_random.Next(_matchmakingConfig.MinNextFakeProgress, _matchmakingConfig.MaxNextFakeProgress + 1));
        }
    }
}
