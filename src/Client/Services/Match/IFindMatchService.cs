/*
 * Matchmaking: FindMatch for a team size yields a MatchInfo or a failure; Leave signals through
 * its callback.
 */
using System;
using Aftermath.Client.GamePlay.Models;

namespace Aftermath.Client.Services.Match {
    public interface IFindMatchService {
        void FindMatch(int teamSize,Action<MatchInfo> successCallback, Action failureCallback);
        void Leave(Action leaveCallback);
    }
}
