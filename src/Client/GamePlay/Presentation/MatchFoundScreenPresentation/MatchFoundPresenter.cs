using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.Presentation.ViewModels.Windows.Matches;
using Aftermath.Common.Utils;
using Zenject;

namespace Aftermath.Client.GamePlay.Presentation.MatchFoundScreenPresentation
{
    /// <summary>
    /// The match-found screen stays up while the match connects and fills its buffer; it is hidden
    /// once, on the first frame a game state is ready to be shown.
    /// </summary>
    public sealed class MatchFoundPresenter : ITickable
    {
        private readonly IView _matchFoundScreen;
        private readonly IProvider<ProcessedGameStateData> _gameStateProvider;
        private bool _hidden;

        public MatchFoundPresenter(MatchFoundScreen matchFoundScreen, IProvider<ProcessedGameStateData> gameStateProvider)
        {
            _matchFoundScreen = matchFoundScreen;
            _gameStateProvider = gameStateProvider;
        }

        public void Tick()
        {
            if (_hidden)
                return;

            var state = _gameStateProvider.Get();
            if (state == null || state.ProcessedState == null)
                return;

            _hidden = true;
            _matchFoundScreen.Hide();
        }
    }
}
