/*
 * State of the leagues window: three activity flags and three sub-models.
 */
namespace Aftermath.Client.Models.Leagues
{
    public sealed class LeaguesWindowModel
    {
        public bool IsMyLeagueActive;
        public bool IsGlobalLeagueActive;
        public bool IsLeaguesListActive;

        public MyLeagueModel MyLeagueModel;
        public GlobalLeagueModel GlobalLeagueModel;
        public LeaguesListModel LeaguesListModel;

        /// <summary>
        /// Only stores the sub-models, so all three flags start false.
        /// </summary>
        public LeaguesWindowModel(MyLeagueModel myLeagueModel,
            GlobalLeagueModel globalLeagueModel, LeaguesListModel leaguesListModel)
        {
            MyLeagueModel = myLeagueModel;
            GlobalLeagueModel = globalLeagueModel;
            LeaguesListModel = leaguesListModel;
        }
    }
}
