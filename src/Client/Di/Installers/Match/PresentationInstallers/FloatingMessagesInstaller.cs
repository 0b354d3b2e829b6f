/*
 * Registers floating message presentation: two config assets from Resources, a views factory, a
 * views provider and one shared entity presenter. Everything here is a single instance except
 * FloatingMessageViewModel, which BindFactory creates and injects anew on each Factory.Create
 * call.
 */
using Aftermath.Client.GamePlay.Presentation.FloatingMessagesPresentation;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.Presentation.ViewModels;
using Assets.Aftermath.Code.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public sealed class FloatingMessagesInstaller : Installer<FloatingMessagesInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<FloatingMessageViewsFactoryConfig>().FromScriptableObjectResource("FloatingMessageViewsFactoryConfig").AsSingle();
            Container.Bind<FloatingMessagesPresentationConfig>().FromScriptableObjectResource("FloatingMessagesPresentationConfig").AsSingle();
            Container.Bind<IFloatingMessageViewsFactory>().To<FloatingMessageViewsFactory>().AsSingle();
            Container.BindFactory<FloatingMessageViewModel, FloatingMessageViewModel.Factory>();
            Container.BindInterfacesAndSelfTo<FloatingMessageViewsProvider>().AsSingle();
            Container.BindInterfacesAndSelfTo<FloatingMessageEntityPresenter>().AsSingle();
        }
    }
}
