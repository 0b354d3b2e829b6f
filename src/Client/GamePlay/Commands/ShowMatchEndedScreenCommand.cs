/*
 * Handles the end of a match on the client: picks the result music from the score model's two kill
 * totals and plays it, shows the match-ended screen, then dispatches the hide-leaderboard action.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Models.Extensions;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Services;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    public sealed class ShowMatchEndedScreenCommand : ICommand
    {
        private readonly ScoreModel _scoreModel;
        private readonly MatchEndedScreen _matchEndedScreen;
        private readonly IHideLeaderboardAction _hideLeaderboardAction;
        public readonly ISoundManager _soundManager;

        public ShowMatchEndedScreenCommand( ScoreModel scoreModel, MatchEndedScreen matchEndedScreen, IHideLeaderboardAction hideLeaderboardAction, ISoundManager soundManager)
        {
            _scoreModel               = scoreModel;
            _matchEndedScreen         = matchEndedScreen;
            _hideLeaderboardAction    = hideLeaderboardAction;
            _soundManager = soundManager;
        }

        public void Execute()
        {
            string music;
            // The two totals are cast to int and compared: 12 from ComputeKilledByTeammates
            // against 9 from ComputeKilledByOpponents gives YouWinMatch, 9 against 12 gives
            // YouLoseMatch, and equal totals fall through to YouDrawMatch.
            int friends = (int)_scoreModel.ComputeKilledByTeammates();
            int enemies = (int)_scoreModel.ComputeKilledByOpponents();
            bool isWinner = friends > enemies;
            bool isLoser = friends < enemies;
            if (isWinner)
            {
                music = "YouWinMatch";
            }
            else if (isLoser)
            {
                music = "YouLoseMatch";
            }
            else
            {
                music = "YouDrawMatch";
            }

            // The music starts before the screen is shown and before the leaderboard is hidden.
            _soundManager.PlayMusic(music, false);
            _matchEndedScreen.Show();
            _hideLeaderboardAction.Dispatch();
        }
    }
}
