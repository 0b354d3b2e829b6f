/*
 * Colours beacon views by ownership and capture state. Initialisation sets the area radius from
 * the beacon's stats and shows neutral colours with zero progress. Each update picks the owner
 * colour and the capture-progress colour relative to the local player's team and passes capture
 * progress as a fraction.
 */
using Aftermath.ClientConfigs;
using UnityEngine;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;


namespace Aftermath.Client.GamePlay.Presentation.BeaconsPresentation
{
    public sealed class BeaconComponentPresenter : IComponentPresenter
    {
        private readonly BeaconsPresentationConfig _beaconsPresentationConfig;
        private readonly IPlayerAvatarIdService _playerAvatarIdService;

        public BeaconComponentPresenter(BeaconsPresentationConfig beaconsPresentationConfig, IPlayerAvatarIdService playerAvatarIdService)
        {
            _beaconsPresentationConfig = beaconsPresentationConfig;
            _playerAvatarIdService = playerAvatarIdService;
        }

        public void InitComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            GameState gs = stateData.ProcessedState;
            BeaconView beaconView = (BeaconView) view;
            Color color = _beaconsPresentationConfig.NeutralColor;
            BeaconStats stats = gs.RuleBook.BeaconStats[gs.WorldState.Beacon[id].StatsId];
            beaconView.SetAreaRadius(stats.Radius);
            beaconView.UpdateState(color, color, 0);
        }
        
        public void UpdateComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            GameState gs = stateData.ProcessedState;
            
            uint localTeamId = gs.RuleBook.Client[_playerAvatarIdService.Get()].Team.Id;
            Beacon beacon = gs.WorldState.Beacon[id];
            BeaconStats stats = gs.RuleBook.BeaconStats[beacon.StatsId];

            Color neutralColor = _beaconsPresentationConfig.NeutralColor;
            Color teammateColor = _beaconsPresentationConfig.TeammateColor;
            Color opponentColor = _beaconsPresentationConfig.OpponentColor;
            
            Color mainColor = neutralColor; 
            Color captureProgressColor = neutralColor;

            // Team id 0 means the beacon has no owner and keeps the neutral main colour; any other
            // id gives the teammate colour if it matches the local team, else the opponent colour.
            if (beacon.TeamId != 0)
            {
                mainColor = localTeamId == beacon.TeamId ? teammateColor : opponentColor;
            }
            
            // The capture colour changes only while the beacon is unowned and some team is
            // capturing it; for an owned beacon it stays neutral.
            if (beacon.TeamId == 0 && beacon.CaptureTeamId != 0)
            {
                captureProgressColor = localTeamId == beacon.CaptureTeamId ? teammateColor : opponentColor;
            }
            
            BeaconView beaconView = (BeaconView) view;
            // Progress is elapsed time over the stats' capture time, done as a float division:
            // elapsed 3 with a capture time of 10 gives 0.3.
            beaconView.UpdateState(mainColor, captureProgressColor, (float) beacon.ElapsedTime / stats.CaptureTime);
        }
    }
}
