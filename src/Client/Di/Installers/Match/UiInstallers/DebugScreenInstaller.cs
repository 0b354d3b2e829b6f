/*
 * Installs the debug tools for a match: a time data source and its factory for charts, the debug
 * model and window, cheats, and quality and character info presenters. The debug window is shown
 * when MatchStartedSignal fires and hidden on HideGameplayDebugWindowSignal.
 */
using Aftermath.Client.Debug;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Views.Charts;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.UiInstallers
{
    public sealed class DebugScreenInstaller : Installer<DebugScreenInstaller>
    {
        public override void InstallBindings()
        {
            // AsTransient gives a new TimeDataSource on every resolve, so each chart gets its own
            // source.
            Container.BindInterfacesAndSelfTo<TimeDataSource>().AsTransient();

            Container.BindFactory<TimeDataSource, TimeDataSourceFactory>();
            // FromResolve exposes the factory built by BindFactory under its interfaces rather
            // than making a second factory.
            Container.BindInterfacesTo<TimeDataSourceFactory>().FromResolve();

            Container.BindModel<GameplayDebugModel>();
            Container.BindViewModel<GameplayDebugWindow>();

            Container.BindInterfacesAndSelfTo<GameplayCheats>().
                      AsSingle().
                      NonLazy();

            Container.DeclareSignalWithInterfaces<ShowGameplayDebugWindowSignal>();
            Container.DeclareSignalWithInterfaces<HideGameplayDebugWindowSignal>();

            // The show command runs on match start, not on ShowGameplayDebugWindowSignal, which
            // has no command in this installer.
            Container.BindSignalToCommand<MatchStartedSignal, ShowGameplayDebugWindowCommand>();
            Container.BindSignalToCommand<HideGameplayDebugWindowSignal, HideGameplayDebugWindowCommand>();

            Container.BindInterfacesAndSelfTo<QualityPresenter>()
                     .AsSingle();

            Container.BindInterfacesAndSelfTo<CharacterInfoPresenter>()
                     .AsSingle();
        }
    }
}
