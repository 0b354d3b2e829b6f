/*
 * Runs matchmaking from a given view. Execute hides that view, shows the matchmaking window,
 * requests a match of the configured team size and starts the progress service. When a match is
 * found, a coroutine stops the progress display and waits one second. It then swaps the
 * matchmaking window for the match found screen, with the map name filled in, and dispatches the
 * match found action. On failure, lobby music is restored, progress stops, the matchmaking window
 * hides and the original view returns.
 */
using System.Collections;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Presentation.ViewModels.Windows.Matches;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Match;
using Aftermath.Client.Signals;
using Aftermath.Client.Core.Utilities;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;
using UnityEngine;

namespace Aftermath.Client.Commands
{
    public sealed class FindMatchCommand : ICommand<Core.Presentation.IView>
    {
        /// <summary>
        /// Seconds between stopping the progress display and showing the match found screen, waited
        /// through WaitForSeconds in the coroutine.
        /// </summary>
        private const float DelayForNotify = 1f;
        
        private readonly Core.Presentation.IView _matchmakingWindow;
        private readonly IMatchFoundAction _matchFound;
        private readonly IFindMatchService _findMatchService;
        private readonly MatchmakingConfig _config;
        private readonly MatchFoundScreen _matchFoundScreen;
        private readonly IFindingMatchProgressService _findingMatchProgressService;
        private readonly IAsyncProcessor _asyncProcessor;
        private readonly IMatchmakingProgressStopAction _matchmakingProgressStopAction;
        private readonly MatchFoundModel _matchFoundModel;
        private readonly ISoundManager _soundManager;
        private readonly SoundsConfig _soundsConfig;

        public FindMatchCommand(
            MatchmakingWindow matchmakingWindow,
            IMatchFoundAction matchFound,
            IFindMatchService findMatchService,
            IFindingMatchProgressService findingMatchProgressService,
            MatchmakingConfig config,
            MatchFoundScreen matchFoundScreen,
            IAsyncProcessor asyncProcessor,
            IMatchmakingProgressStopAction matchmakingProgressStopAction,
            MatchFoundModel matchFoundModel,
            ISoundManager soundManager,
            SoundsConfig soundsConfig)
        {
            _matchmakingWindow = matchmakingWindow;
            _matchFound = matchFound;
            _findMatchService = findMatchService;
            _config = config;
            _matchFoundScreen = matchFoundScreen;
            _findingMatchProgressService = findingMatchProgressService;
            _asyncProcessor = asyncProcessor;
            _matchmakingProgressStopAction = matchmakingProgressStopAction;
            _matchFoundModel = matchFoundModel;
            _soundManager = soundManager;
            _soundsConfig = soundsConfig;
        }
        
        void ICommand<Core.Presentation.IView>.Execute(Core.Presentation.IView view)
        {
            // The view may be null; then nothing is hidden here and nothing is shown again on
            // failure.
            view?.Hide();
            _matchmakingWindow.Show();

            // The failure lambda captures the caller's view, so a failure brings back exactly the
            // screen that matchmaking started from.
            _findMatchService.FindMatch(
                _config.TeamSize,
                OnMatchFound,
                () => OnMatchFindFailure(view));
            
            // Progress starts after the request is issued. On success it is stopped only through
            // the stop action dispatched in the coroutine, while failure calls Stop directly.
            _findingMatchProgressService.Start();
        }

        private void OnMatchFound(MatchInfo matchInfo)
        {
            // Notification is deferred to a coroutine so that the one-second wait does not block
            // the caller.
            _asyncProcessor.StartCoroutine(DelayNotifyAboutMatchFound(matchInfo));
        }

        private IEnumerator DelayNotifyAboutMatchFound(MatchInfo matchInfo)
        {
            _matchmakingProgressStopAction.Dispatch();
            yield return new WaitForSeconds(DelayForNotify);
            
            _matchmakingWindow.Hide();
            
            // Only the map name from matchInfo goes into the shared model before the screen
            // refreshes; the action dispatched afterwards carries the full match info.
            _matchFoundModel.MapId = matchInfo.MapName;
            _matchFoundScreen.UpdateModel(_matchFoundModel);

            _matchFoundScreen.Show();
            
            _matchFound.Dispatch(matchInfo);
        }

        private void OnMatchFindFailure(Core.Presentation.IView view)
        {
            _soundManager.PlayMusic("LobbyMusic", false);
            _soundManager.SetMusicParameter("MusicState", _soundsConfig.LobbyMusicMainLoop);

            _findingMatchProgressService.Stop();
            _matchmakingWindow.Hide();
            
            view?.Show();
        }
    }
}
