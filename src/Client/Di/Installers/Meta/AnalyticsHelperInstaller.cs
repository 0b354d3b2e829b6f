/*
 * Binds analytics helpers. BattleStartDataFiller is exposed through its interfaces only.
 * MatchFoundSignal sends battle start analytics, and LeagueViewedSignal sends league window
 * analytics backed by a LeagueAnalyticData model.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Analytics.Helpers;
using Aftermath.Client.Commands.Analytics;
using Assets.Aftermath.Code.Client.Commands.Analytics;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public class AnalyticsHelperInstaller : Installer<AnalyticsHelperInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<BattleStartDataFiller>().AsSingle();
            // The signal carries a MatchInfo, and the lambda passes its ApplicationName as the
            // command's string argument.
            Container.BindSignalToCommand<Client.Signals.MatchFoundSignal, GamePlay.Models.MatchInfo, SendBattleStartAnalyticsCommand, string>(mathInfo => mathInfo.ApplicationName);

            Container.BindModel<LeagueAnalyticData>();
            Container.BindSignalToCommand<Client.Signals.Leagues.LeagueViewedSignal, SendLeagueWindowAnalyticsCommand>();
        }
    }
}
