/*
 * Connects hint state to the screen UI hint view model. On init it shows the view model and
 * initializes the point-data provider. On each update it pushes the HintGameStateModel into the
 * view model. The id and view arguments are never read, which allows the null view
 * HintsEntityPresenter passes.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Presentation.ViewModels.Hints;
using Aftermath.Client.GamePlay.Providers.Hints;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.Hints
{
    public class UiHintsComponentPresenter : IComponentPresenter
    {
        private readonly UiHintViewModel _uiHintViewModel;
        private readonly HintGameStateModel _hintGameStateModel;
        private readonly IHintUiPointDataProvider _modelProvider;

        public UiHintsComponentPresenter(UiHintViewModel uiHintViewModel,
                                          HintGameStateModel hintGameStateModel,
                                          IHintUiPointDataProvider modelProvider)
        {
            _uiHintViewModel = uiHintViewModel;
            _hintGameStateModel = hintGameStateModel;
            _modelProvider = modelProvider;
        }

        /// <summary>
        /// Implemented explicitly, so these members are reachable only through IComponentPresenter.
        /// </summary>
        void IComponentPresenter.InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            ((IView)_uiHintViewModel).Show();
            _modelProvider.Init();
        }

        void IComponentPresenter.UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            // Called on every update, including passes where HintsEntityPresenter has just cleared
            // all shown hints.
            _uiHintViewModel.UpdateModel(_hintGameStateModel);
        }
    }
}
