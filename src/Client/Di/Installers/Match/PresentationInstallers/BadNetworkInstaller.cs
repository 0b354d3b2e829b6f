/*
 * Registers the bad-network presentation: a config asset from Resources, the model through the
 * BindModel extension, and a presenter and view model each as one shared instance, the presenter
 * also reachable through its interfaces.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.BadNerworkPresentation;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public sealed class BadNetworkInstaller : Installer<BadNetworkInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<BadNetworkConfig>().FromScriptableObjectResource("BadNetworkConfig").AsSingle();
            Container.BindModel<BadNetworkModel>();
            Container.BindInterfacesAndSelfTo<BadNetworkPresenter>().AsSingle();
            Container.Bind<BadNetworkViewModel>().ToSelf().AsSingle();
        }
    }
}
