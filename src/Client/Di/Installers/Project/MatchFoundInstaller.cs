/*
 * Registers the match-found screen's model and view model, a factory for map description note view
 * models, and the screen's config asset, which is loaded from Resources by name.
 */
using Aftermath.Client.Presentation.ViewModels.Windows.Matches;
using Aftermath.ClientConfigs.Matches;
using Zenject;

namespace Aftermath.Client.Di.Installers.Project
{
    public sealed class MatchFoundInstaller : Installer<MatchFoundInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindModel<MatchFoundModel>();
            Container.BindViewModel<MatchFoundScreen>();
            Container.BindFactory<MapDescriptionNoteViewModel, MapDescriptionNoteViewModel.Factory>();

            Container.Bind<MatchFoundScreenConfig>().FromScriptableObjectResource("MatchFoundScreenConfig")
                .AsSingle();
        }
    }
}
