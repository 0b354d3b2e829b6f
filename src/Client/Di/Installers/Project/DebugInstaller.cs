using System.Collections.Generic;
using Aftermath.Client.Debug;
using Aftermath.Client.Services.Repositories;
using Aftermath.IoC.View;
using Zenject;

namespace Aftermath.Client.Di.Installers.Project
{
    /// <summary>
    /// The debug window, its pages and its signals. Only installed in debug builds; it lives on the
    /// project context so the match scene's presenters reach the same window and pages.
    /// </summary>
    public sealed class DebugInstaller : Installer<DebugInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IBuildInfoRepository>().To<BuildInfoRepository>().AsSingle();

            Container.BindModel<QualityPageModel>();
            Container.BindModel<CharacterInfoModel>();
            Container.Bind<BlankPageViewModel>().AsSingle();
            Container.Bind<QualityPageViewModel>().AsSingle();
            Container.Bind<CharacterInfoViewModel>().AsSingle();
            Container.Bind<BuildInfoViewModel>().AsSingle();
            // One page view model for each DebugPageId, the same instances the presenters update.
            Container.Bind<IDictionary<DebugPageId, ViewModel>>().FromMethod(ctx => new Dictionary<DebugPageId, ViewModel>
                {
                    { DebugPageId.Blank, ctx.Container.Resolve<BlankPageViewModel>() },
                    { DebugPageId.Quality, ctx.Container.Resolve<QualityPageViewModel>() },
                    { DebugPageId.CharacterInfo, ctx.Container.Resolve<CharacterInfoViewModel>() }
                })
                .AsSingle();

            Container.BindFactory<DebugPageId, DebugPageSelectorViewModel, DebugPageSelectorViewModel.Factory>();
            Container.BindViewModel<DebugWindow>();

            Container.DeclareSignalWithInterfaces<TrySelectDebugPageSignal, TrySelectDebugPageParameters>();
            Container.BindSignalToCommand<TrySelectDebugPageSignal, SelectDebugPageCommand, TrySelectDebugPageParameters>();
            // Handled by the console cheats (CheatsInstaller), which own the window's visibility.
            Container.DeclareSignalWithInterfaces<SetDebugWindowVisibilitySignal, SetDebugWindowVisibilityParameters>();
        }
    }
}
