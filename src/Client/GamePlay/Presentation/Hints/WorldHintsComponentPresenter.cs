/*
 * Connects hint state to the world hint view model. On init it shows the view model and
 * initializes the world-hint UI provider that HintsEntityPresenter later feeds positions through.
 * On each update it pushes the HintGameStateModel into the view model. The id and view arguments
 * are not read.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Presentation.ViewModels.Hints;
using Aftermath.Client.GamePlay.Providers.Hints;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.Hints
{
    public class WorldHintsComponentPresenter : IComponentPresenter
    {
        private readonly IHintWorldUiProvider _hintWorldUiProvider;
        private readonly WorldHintsViewModel _worldHintsViewModel;
        private readonly HintGameStateModel _hintGameStateModel;

        public WorldHintsComponentPresenter(IHintWorldUiProvider hintWorldUiProvider,
                                             WorldHintsViewModel worldHintsViewModel,
                                             HintGameStateModel hintGameStateModel)
        {
            _hintWorldUiProvider = hintWorldUiProvider;
            _worldHintsViewModel = worldHintsViewModel;
            _hintGameStateModel = hintGameStateModel;
        }

        void IComponentPresenter.InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            ((IView)_worldHintsViewModel).Show();
            // Init runs on the first Create, before HintsEntityPresenter calls Set on the
            // provider.
            _hintWorldUiProvider.Init();
        }

        void IComponentPresenter.UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            _worldHintsViewModel.UpdateModel(_hintGameStateModel);
        }
    }
}
