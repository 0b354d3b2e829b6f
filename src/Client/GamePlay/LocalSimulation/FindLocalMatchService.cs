/*
 * Imitates matchmaking without a server. After a fixed delay it fills the shared local player
 * model and match info from the session, then reports success through the callback. Both
 * coroutines run on the injected async processor. Leave cancels a pending search, then waits half
 * the delay before confirming.
 */
using System;
using System.Collections;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.LocalSimulation.Models;
using Aftermath.Client.Models;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Match;
using UnityEngine;

namespace Aftermath.Client.GamePlay.LocalSimulation
{
    public sealed class FindLocalMatchService : IFindMatchService, IDisposable
    {
        private readonly IAsyncProcessor _asyncProcessor;
        private readonly MatchInfo _matchInfo;
        private readonly LocalPlayerModel _playerModel;
        private readonly int _fakeTime;
        private readonly SessionModel _sessionModel;
        private readonly IAccountIdService _accountIdService;
        private IEnumerator _waitFakeMatchFindingCoroutine;
        private readonly string _mapName;

        public FindLocalMatchService(IAsyncProcessor asyncProcessor, MatchInfo matchInfo, LocalPlayerModel playerModel, SessionModel sessionModel, int fakeTime, IAccountIdService accountIdService, string mapName)
        {
            _asyncProcessor = asyncProcessor;
            _matchInfo = matchInfo;
            _playerModel = playerModel;
            _sessionModel = sessionModel;
            _fakeTime = fakeTime;
            _accountIdService = accountIdService;
            _mapName = mapName;
        }

        void IFindMatchService.FindMatch(int teamSize, Action<MatchInfo> successCallback, Action failureCallback)
        {
            // The enumerator is kept so Leave can stop this exact coroutine.
            _waitFakeMatchFindingCoroutine = WaitFakeMatchFinding(successCallback, teamSize);
            _asyncProcessor.StartCoroutine(_waitFakeMatchFindingCoroutine);
        }

        void IFindMatchService.Leave(Action leaveCallback)
        {
            _asyncProcessor.StopCoroutine(_waitFakeMatchFindingCoroutine);
            _asyncProcessor.StartCoroutine(WaitFakeLeaveMatchMaking(leaveCallback));
        }

        IEnumerator WaitFakeMatchFinding(Action<MatchInfo> successCallback, int teamSize)
        {
            yield return new WaitForSeconds(_fakeTime);

            // Values are read from the session when the delay ends, not when FindMatch was called.
            _playerModel.Class = _sessionModel.Character.ClassId.Value;
            _playerModel.Name = _sessionModel.PlayerName;
            _playerModel.Level = _sessionModel.Character.LevelProgress.Level.Value;
            _playerModel.AccountId = _accountIdService.Get();
            _playerModel.Team = 1;
            // Equipment is cleared first so repeated searches do not pile up items; empty slots
            // are skipped.
            _playerModel.Equipment.Clear();
            foreach (var slot in _sessionModel.Character.Equipment.Slots)
            {
                if (slot.Equipped == null)
                    continue;

                var equipmentItem = new LocalPlayerEquipment
                {
                    ItemType = slot.Equipped.Type.Value,
                    SlotId = slot.Id.Value,
                    Item = slot.Equipped
                };

                _playerModel.Equipment.Add(equipmentItem);
            }

            // The same MatchInfo instance is updated and passed on every success, so earlier
            // receivers see later changes.
            _matchInfo.GamesPlayed = _sessionModel.PlayedGames;
            _matchInfo.GamesToUnlockGrenade = _sessionModel.GamesToUnlockGrenade;
            _matchInfo.MapName = _mapName;
            _matchInfo.TeamSize = teamSize;
            
            successCallback.SafeInvoke(_matchInfo);
        }

        IEnumerator WaitFakeLeaveMatchMaking(Action leaveCallback)
        {
            // Integer division halves the delay before it becomes seconds: 5 gives 2, and 1 gives
            // 0.
            yield return new WaitForSeconds(_fakeTime / 2);

            leaveCallback.SafeInvoke();
        }

        void IDisposable.Dispose()
        {
            // Stops every coroutine of the async processor, including a pending search or leave.
            _asyncProcessor.StopAllCoroutines();
        }
    }
}
