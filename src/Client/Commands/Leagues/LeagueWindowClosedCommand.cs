/*
 * Runs when the leagues window closes: it stores the league-viewed marker as true and clears all
 * three tab flags on the shared LeaguesWindowModel. As a result, the next global or my-league open
 * sees its flag false and counts the view again in analytics.
 */
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Services.Leagues;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class LeagueWindowClosedCommand:ICommand
    {
        private readonly LeagueStorage _leagueStorage;
        private readonly LeaguesWindowModel _model;

        public LeagueWindowClosedCommand(LeagueStorage leagueStorage, LeaguesWindowModel model)
        {
            _leagueStorage = leagueStorage;
            _model = model;
        }


        public void Execute()
        {
            _leagueStorage.SetLeagueViewedMarker(true);
            _model.IsGlobalLeagueActive = false;
            _model.IsLeaguesListActive = false;
            _model.IsMyLeagueActive = false;
        }
    }
}
