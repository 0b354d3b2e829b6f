/*
 * Sets up two entity presenters for explosive barrels, one for the barrels and one for their
 * spawns, each with its own IComponentPresenter set restricted to it. Barrel views come from a
 * single Vector2-typed provider, while spawn views come from a memory pool filled through
 * SpawnBarrelView.Factory.
 */
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.ExplosiveBarrelsPresentation;
using Aftermath.Client.GamePlay.Presentation.Processors;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public sealed class ExplosiveBarrelsInstaller : Installer<ExplosiveBarrelsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ExplosiveBarrelEntityPresenter>().AsSingle();
            Container.Bind<IProvider<Vector2, ExplosiveBarrelView>>().To<ExplosiveBarrelViewProvider>().AsSingle();
            Container.Bind<IComponentPresenter>().To<ExplosiveBarrelComponentPresenter>().WhenInjectedInto<ExplosiveBarrelEntityPresenter>();
            Container.BindInterfacesAndSelfTo<ExplosiveBarrelSpawnEntityPresenter>().AsSingle();
            // This presenter joins the barrel presenter's set, not the spawn presenter's.
            Container.Bind<IComponentPresenter>().To<BarrelBurningEffectPresenter>().WhenInjectedInto<ExplosiveBarrelEntityPresenter>();
            // Six spawn views are created when the pool is set up; later ones also go through the
            // factory, which alone can resolve the SpawnBarrelView resource.
            Container.BindMemoryPool<SpawnBarrelView, SpawnBarrelView.Pool>().WithInitialSize(6).FromMethod(c =>
            {
                SpawnBarrelView.Factory factory = c.Resolve<SpawnBarrelView.Factory>();
                return factory.Create();
            });
            Container.Bind<SpawnBarrelView.Factory>().ToSelf().AsSingle();
            Container.Bind<SpawnBarrelView>().ToSelf().FromResource("SpawnBarrelView").WhenInjectedInto<SpawnBarrelView.Factory>();
            Container.Bind<IComponentPresenter>().To<SpawnBarrelComponentPresenter>().WhenInjectedInto<ExplosiveBarrelSpawnEntityPresenter>();
        }
    }
}
