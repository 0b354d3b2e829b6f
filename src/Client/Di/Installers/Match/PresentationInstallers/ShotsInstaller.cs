/*
 * Registers the services that present shots during a match: one shared ShotsEntityPresenter, the
 * shooting view factory and view provider as singletons, and the ShootingViewFactoryConfig
 * instance supplied by the calling installer. ShotComponentPresenter is reachable only through
 * ShotsEntityPresenter.
 */
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.ShotsPresentation;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public sealed class ShotsInstaller : Installer<ShootingViewFactoryConfig, ShotsInstaller>
    {
        private readonly ShootingViewFactoryConfig _shootingViewFactoryConfig;

        public ShotsInstaller(ShootingViewFactoryConfig shootingViewFactoryConfig)
        {
            _shootingViewFactoryConfig = shootingViewFactoryConfig;
        }

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ShotsEntityPresenter>()
                     .AsSingle();

            // The config is not created by the container; it is the object PresentersInstaller
            // passes to Install, so a null config there is bound as given.
            Container.Bind<ShootingViewFactoryConfig>()
                     .FromInstance(_shootingViewFactoryConfig)
                     .AsSingle();

            Container.Bind<IShootingViewFactory>()
                     .To<ShootingViewFactory>()
                     .AsSingle();

            Container.Bind<IShootingViewProvider>()
                     .To<ShootingViewProvider>()
                     .AsSingle();

            // WhenInjectedInto limits this binding to ShotsEntityPresenter, so other types that
            // ask for IComponentPresenter do not get ShotComponentPresenter from it.
            Container.Bind<IComponentPresenter>()
                     .To<ShotComponentPresenter>()
                     .WhenInjectedInto<ShotsEntityPresenter>();
        }
    }
}
