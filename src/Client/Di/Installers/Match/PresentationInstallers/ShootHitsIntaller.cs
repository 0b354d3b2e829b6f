/*
 * Registers shot hit effects. Zenject passes the ShootingHitsConfig installer argument to the
 * constructor when this installer runs with Install(container, config). The config is then rebound
 * as a single instance, so the factory, pools and view manager can inject it.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.GamePlay.Views.Shots;
using Aftermath.ClientConfigs;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public class ShootHitsIntaller : Installer<ShootingHitsConfig,ShootHitsIntaller>
    {
        private readonly ShootingHitsConfig _shootingHitsConfig;

        public ShootHitsIntaller(ShootingHitsConfig shootingHitsConfig)
        {
            _shootingHitsConfig = shootingHitsConfig;
        }

        public override void InstallBindings()
        {
            Container.Bind<ShootingHitsConfig>().FromInstance(_shootingHitsConfig).AsSingle();
            Container.BindInterfacesAndSelfTo<ShootingHitFactory>().AsSingle();
            Container.Bind<ShootingHitPools>().ToSelf().AsSingle();
            // No initial size or creation method is given, so this pool starts empty and builds
            // PlayingHitEffectData items through the container whenever it runs out.
            Container.BindMemoryPool<ShotHittableView.PlayingHitEffectData,ShotHittableView.PlayingHitEffectData.Pool>();
            Container.BindInterfacesAndSelfTo<ShotHittableViewManager>().AsSingle();
        }
    }
}
