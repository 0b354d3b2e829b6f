/*
 * Data for the main window: character, name, league balance, current league and whether the
 * tutorial has been seen.
 */
using Aftermath.Client.Models.Leagues;

namespace Aftermath.Client.Models
{
    public sealed class MainWindowModel
    {
        public Character Character;
        public string PlayerName;

        public Client.Models.Leagues.LeaguesBalanceData LeaguesBalanceData;
        public PlayerCurrentLeagueModel PlayerCurrentLeagueModel;

        public bool IsTutorialViewed;

        /// <summary>
        /// Only the league model is set here. The other fields are filled by whoever builds the
        /// window.
        /// </summary>
        public MainWindowModel(PlayerCurrentLeagueModel playerCurrentLeagueModel)
        {
            PlayerCurrentLeagueModel = playerCurrentLeagueModel;
        }
    }
}
