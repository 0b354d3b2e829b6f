/*
 * Wires the match's presentation layer. It binds the views world, the game state presenter, the
 * scene camera, the avatar provider and the match-found and music presenters, then runs one
 * sub-installer per visual or UI feature. The two configs received from MatchInstaller are only
 * forwarded: ShootingViewFactoryConfig to ShotsInstaller and ShootingHitsConfig to
 * ShootHitsIntaller, while the other sub-installers take no arguments. CameraController and
 * GamePlaySceneUi come from components already in the loaded scene rather than being created.
 */
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.MatchFoundScreenPresentation;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.UI;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
    public sealed class PresentersInstaller : Installer<ShootingViewFactoryConfig, ShootingHitsConfig, PresentersInstaller>
    {
        private readonly ShootingViewFactoryConfig _shootingViewFactoryConfig;
        private readonly ShootingHitsConfig _shootingHitsConfig;

        public PresentersInstaller(ShootingViewFactoryConfig shootingViewFactoryConfig, ShootingHitsConfig shootingHitsConfig)
        {
            _shootingViewFactoryConfig = shootingViewFactoryConfig;
            _shootingHitsConfig = shootingHitsConfig;
        }

        public override void InstallBindings()
        {
            Container.Bind<IViewsWorld>().
                      To<ViewsWorld>().
                      AsSingle();

            // NonLazy makes Zenject build GameStatePresenter when the container starts, even if
            // nothing injects it.
            Container.BindInterfacesAndSelfTo<GameStatePresenter>().
                      AsSingle().
                      NonLazy();

            // FromComponentInHierarchy searches the scene for an existing CameraController, so the
            // match scene must contain one for this resolve to succeed.
            Container.Bind<CameraController>().
                      FromComponentInHierarchy()
                     .AsSingle();

            // StartMatchInstaller also binds PlayerAvatarService, there as IPlayerAvatarIdService;
            // here it serves as the IProvider<uint> source.
            Container.Bind<IProvider<uint>>().
                      To<PlayerAvatarService>().
                      AsSingle();

            Container.BindInterfacesAndSelfTo<MatchFoundPresenter>().
                      AsSingle();

            Container.BindInterfacesAndSelfTo<MatchMusicPresenter>().
                      AsSingle();

            Container.Install<PresentationInstallers.AvatarsInstaller>();

            Container.Install<PresentationInstallers.KillMarkersInstaller>();

            Container.Install<PresentationInstallers.KillLogInstaller>();

            // Parameterised installers are run through their static Install so the config can be
            // handed to their constructor.
            PresentationInstallers.ShotsInstaller.Install(Container, _shootingViewFactoryConfig);
            Container.Install<PresentationInstallers.ExplosiveBarrelsInstaller>();

            Container.Install<PresentationInstallers.BeaconsInstaller>();

            Container.Install<PresentationInstallers.AmmoPowerUpsInstaller>();

            Container.Install<PresentationInstallers.GrenadePresenterInstaller>();

            Container.Install<PresentationInstallers.ScoringInstaller>();

            Container.Install<PresentationInstallers.DamageMarkersInstaller>();

            // Receives the hits config the same way ShotsInstaller receives the shooting view
            // config above.
            PresentationInstallers.ShootHitsIntaller.Install(Container, _shootingHitsConfig);

            Container.Install<PresentationInstallers.BadNetworkInstaller>();

            Container.Install<PresentationInstallers.FloatingMessagesInstaller>();

            Container.Install<DamageNumbersInstaller>();

            Container.Install<AimingCrosshairInstaller>();

            Container.BindInterfacesAndSelfTo<MatchStateEntityPresenter>().
                      AsSingle();

            Container.Bind<GamePlaySceneUi>().
                      FromComponentInHierarchy().
                      AsSingle();
        }
    }
}
