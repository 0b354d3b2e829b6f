/*
 * Sets up beacon presentation around one shared BeaconEntiytyPresenter, which alone receives
 * BeaconComponentPresenter as an IComponentPresenter. The config asset and the string-typed
 * BeaconView provider are single instances open to any class in the container.
 */
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.BeaconsPresentation;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public sealed class BeaconsInstaller : Installer<BeaconsInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<BeaconsPresentationConfig>().FromScriptableObjectResource("BeaconsPresentationConfig").AsSingle();
            Container.BindInterfacesAndSelfTo<BeaconEntiytyPresenter>().AsSingle();
            Container.Bind<IProvider<string, BeaconView>>().To<BeaconViewProvider>().AsSingle();
            Container.Bind<IComponentPresenter>().To<BeaconComponentPresenter>().WhenInjectedInto<BeaconEntiytyPresenter>();
        }
    }
}
