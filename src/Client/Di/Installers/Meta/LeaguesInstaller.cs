/*
 * Registers the leagues feature in one flat InstallBindings: the leagues config and a conditional
 * int read from it, balance data, three windows, eight signals and their commands, three transient
 * view models, six models, four factories, and storage and provider services. Opening, closing,
 * viewing and unavailability signals each go to their own command. OnOpenedMainWindowSignal, not
 * declared here, triggers OpenLeagueUpWindowCommand. OnUserLeagueDataUpdatedSignal leads to
 * OpenMainWindowCommand with an IView parameter.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Commands.Leagues;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using Aftermath.Client.Services.Leagues;
using Aftermath.Client.Signals.Leagues;
using Aftermath.Client.Signals.MainWindow;
using Aftermath.ClientConfigs.Leaderboards;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public class LeaguesInstaller : Installer<LeaguesInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<LeaguesConfig>().FromNewScriptableObjectResource("LeaguesConfig").AsSingle();
            // WhenInjectedInto limits this int to dependencies of GlobalLeagueViewModel and
            // MyLeagueViewModel; other types asking for an int do not match it. With no scope, the
            // method runs on each injection, so every new transient view model reads
            // TopPlayersListMinLength again. For example, if the config holds 10, each of them
            // receives 10.
            Container.Bind<int>()
                .FromMethod(context => context.Container.Resolve<LeaguesConfig>().TopPlayersListMinLength)
                .WhenInjectedInto(typeof(GlobalLeagueViewModel), typeof(MyLeagueViewModel));
            
            // Resolving LeaguesBalanceData directly gives one shared instance, while
            // LeaguesBalanceData.Factory below creates a separate new instance on each Create.
            Container.Bind<LeaguesBalanceData>().ToSelf().AsSingle();

            Container.BindViewModel<LeaguesWindow>();
            Container.BindViewModel<LeagueUpWindow>();
            Container.BindViewModel<LeaguesUnavaliableWindow>();

            Container.DeclareSignalWithInterfaces<OpenMyLeagueWindowSignal>();
            Container.DeclareSignalWithInterfaces<OpenGlobalLeagueWindowSignal>();
            Container.DeclareSignalWithInterfaces<OpenLeagueListWindowSignal>();
            Container.DeclareSignalWithInterfaces<CloseLeagueUpWindowSignal, CloseLeagueUpWindowParameters>();
            // UpdateUserLeagueDataSignal is declared but has no command bound in this installer.
            Container.DeclareSignalWithInterfaces<UpdateUserLeagueDataSignal>();
            Container.DeclareSignalWithInterfaces<OnUserLeagueDataUpdatedSignal, IView>();
            Container.DeclareSignalWithInterfaces<LeaguesUnavaliableSignal>();
            Container.DeclareSignalWithInterfaces<LeagueViewedSignal>();

            Container.BindSignalToCommand<OpenMyLeagueWindowSignal, OpenMyLeaguesCommand>();
            Container.BindSignalToCommand<OpenGlobalLeagueWindowSignal, OpenGlobalLeagueCommand>();
            Container.BindSignalToCommand<OpenLeagueListWindowSignal, OpenLeaguesListCommand>();
            Container.BindSignalToCommand<LeaguesUnavaliableSignal, OpenLeaguesUnavaliableWindowCommand>();
            Container.BindSignalToCommand<LeagueViewedSignal, LeagueWindowClosedCommand>();
            Container.BindSignalToCommand<OnOpenedMainWindowSignal, OpenLeagueUpWindowCommand>();
            Container.BindSignalToCommand<CloseLeagueUpWindowSignal, CloseLeagueUpWindowCommand, CloseLeagueUpWindowParameters>();
            Container.BindSignalToCommand<OnUserLeagueDataUpdatedSignal, OpenMainWindowCommand, IView>();

            // AsTransient gives every injection its own new view model, unlike the AsSingle
            // services in this installer.
            Container.Bind<MyLeagueViewModel>().ToSelf().AsTransient();
            Container.Bind<GlobalLeagueViewModel>().ToSelf().AsTransient();
            Container.Bind<LeaguesListViewModel>().ToSelf().AsTransient();

            Container.BindModel<LeaguesWindowModel>();
            Container.BindModel<MyLeagueModel>();
            Container.BindModel<GlobalLeagueModel>();
            Container.BindModel<LeaguesListModel>();
            Container.BindModel<LeagueUpModel>();
            Container.BindModel<PlayerCurrentLeagueModel>();
            
            Container.BindFactory<LeaguePlayerViewModel, LeaguePlayerViewModel.Factory>();
            Container.BindFactory<LeagueViewModel, LeagueViewModel.Factory>();
            Container.BindFactory<LeaguesBalanceData, LeaguesBalanceData.Factory>();
            Container.BindFactory<LeaguesBalanceData.League, LeaguesBalanceData.League.Factory>();
            
            Container.Bind<LeagueStorage>().AsSingle();
            Container.Bind<LeagueBalanceDataProvider>().ToSelf().AsSingle();
        }
    }
}
