/*
 * Starts the move into a found match: switches the state machine to ConnectingToGameServerState,
 * shows the match-found screen through IView and records the MapLoaded step in the match-maker
 * funnel analytics.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.StateMachine;
using Aftermath.Client.Presentation.ViewModels.Windows.Matches;
using Aftermath.Common.Utils.StateMachine;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    public sealed class StartMatchCommand : ICommand
    {
        private readonly IFiniteStateMachine _finiteStateMachine;
        private readonly IView _matchFoundScreen;
        private readonly IMatchMakerFunnelCollector _makerFunnelCollector;

        public StartMatchCommand(IFiniteStateMachine finiteStateMachine, MatchFoundScreen matchFoundScreen, IMatchMakerFunnelCollector makerFunnelCollector)
        {
            _finiteStateMachine = finiteStateMachine;
            _matchFoundScreen = matchFoundScreen;
            _makerFunnelCollector = makerFunnelCollector;
        }

        void ICommand.Execute()
        {
            // The state change comes first, so the connecting state is already active when the
            // screen appears and the funnel step is reported.
            _finiteStateMachine.SetState<ConnectingToGameServerState>();

            _matchFoundScreen.Show();
            _makerFunnelCollector.MapLoaded();

            UnityThreadHelper.Dispatcher.Dispatch(() => { });
        }

    }
}
