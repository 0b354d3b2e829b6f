/*
 * Ends the matchmaking progress display. It stops the progress service, marks every progress slot
 * in the shared window model as found, and dispatches that model so the view redraws. The model
 * instance is shared, so later readers also see the slots as found.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Client.Services.Match;
    using Client.Models.Matchmaking;
    using Client.Signals.ViewUpdateSignals;

    public class MatchmakingProgressStopCommand : ICommand
    {
        private readonly IFindingMatchProgressService _findingMatchProgressService;
        private readonly MatchmakingWindowModel _matchmakingWindowModel;
        private readonly IMatchmakingModelUpdatedAction _matchmakingModelUpdatedAction;

        public MatchmakingProgressStopCommand(
            IFindingMatchProgressService findingMatchProgressService,
            MatchmakingWindowModel matchmakingWindowModel,
            IMatchmakingModelUpdatedAction matchmakingModelUpdatedAction)
        {
            _findingMatchProgressService = findingMatchProgressService;
            _matchmakingWindowModel = matchmakingWindowModel;
            _matchmakingModelUpdatedAction = matchmakingModelUpdatedAction;
        }

        public void Execute()
        {
            _findingMatchProgressService.Stop();
            // Every slot is forced to found, whatever state it had reached, so the view shows all
            // slots filled once progress stops.
            for (var i = 0; i < _matchmakingWindowModel.ProgressSlots.Length; i++) { _matchmakingWindowModel.ProgressSlots[i].PlayerIsFound = true; }
            _matchmakingModelUpdatedAction.Dispatch(_matchmakingWindowModel);
        }
    }
}
