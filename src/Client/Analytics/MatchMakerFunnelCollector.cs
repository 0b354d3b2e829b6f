/*
 * Records the client's matchmaking funnel as analytics steps, each sent with the milliseconds
 * since the previous reported step. StartMatchMaking and LeaveMatchMaking always report. Every
 * other step reports only when the step before it in a fixed order was the last one sent, so
 * repeated or out-of-order calls are dropped silently. The order is start, game info, map, game
 * server, meta, book, rules, first state. _lastSendStep and _timeSinceLastEvent are the shared
 * state that each method reads and updates.
 */
using UnityEngine;

namespace Aftermath.Client.Analytics
{
    public class MatchMakerFunnelCollector : IMatchMakerFunnelCollector
    {
        private float _timeSinceLastEvent;
        private readonly IClientAnalytics _clientAnalytics;
        /// <summary>
        /// Last step actually sent, which gates the next step; after a leave, no later step reports
        /// until StartMatchMaking runs again.
        /// </summary>
        private MatchmakerSteps _lastSendStep;

        public MatchMakerFunnelCollector(IClientAnalytics clientAnalytics)
        {
            _clientAnalytics = clientAnalytics;
        }

        public void StartMatchMaking()
        {
            // Resets the clock without calling TrackTime, so the start event always carries a gain
            // of 0.
            _timeSinceLastEvent = Time.realtimeSinceStartup;
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.startMatchMaking_01, 0);
            _lastSendStep = MatchmakerSteps.startMatchMaking_01;
        }

        public void LeaveMatchMaking()
        {
            // Leave is not gated, so before any start the clock still holds 0 and the gain is the
            // time since application start.
            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.leaveMatchMaking_01a, gain);
            _lastSendStep = MatchmakerSteps.leaveMatchMaking_01a;
        }

        public void ReceivedGameInfo()
        {
            if (_lastSendStep != MatchmakerSteps.startMatchMaking_01)
                return;

            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.receivedGameInfo_02, gain);
            _lastSendStep = MatchmakerSteps.receivedGameInfo_02;
        }

        public void MapLoaded()
        {
            if (_lastSendStep != MatchmakerSteps.receivedGameInfo_02) 
                return;

            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.mapLoaded_03, gain);
            _lastSendStep = MatchmakerSteps.mapLoaded_03;
        }

        public void ConnectedToGameServer()
        {
            if (_lastSendStep != MatchmakerSteps.mapLoaded_03) 
                return;

            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.connectedToGameServer_04, gain);
            _lastSendStep = MatchmakerSteps.connectedToGameServer_04;
        }

        public void ReceivedMeta()
        {
            if (_lastSendStep != MatchmakerSteps.connectedToGameServer_04) 
                return;

            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.metaReceived_05, gain);
            _lastSendStep = MatchmakerSteps.metaReceived_05;
        }

        public void ReceivedBook()
        {
            if (_lastSendStep != MatchmakerSteps.metaReceived_05) 
                return;

            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.bookReceived_06, gain);
            _lastSendStep = MatchmakerSteps.bookReceived_06;
        }

        public void ReceivedRules()
        {
            if (_lastSendStep != MatchmakerSteps.bookReceived_06) 
                return;

            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.rulesReceived_07, gain);
            _lastSendStep = MatchmakerSteps.rulesReceived_07;
        }

        public void ReceivedFirstState()
        {
            if (_lastSendStep != MatchmakerSteps.rulesReceived_07) 
                return;

            int gain = TrackTime();
            _clientAnalytics.TrackMatchmaker(MatchmakerSteps.firstStateReceived_08, gain);
            _lastSendStep = MatchmakerSteps.firstStateReceived_08;
        }

        /// <summary>
        /// Returns whole milliseconds since the last reported step and moves the clock to now; 10.2
        /// s then 11.75 s gives RoundToInt(1.55 * 1000) = 1550. Gated methods call it only after
        /// their check passes.
        /// </summary>
        private int TrackTime()
        {
            var currentTime = Time.realtimeSinceStartup;
            int timeSinceLastTime = Mathf.RoundToInt((currentTime - _timeSinceLastEvent) * 1000);
            _timeSinceLastEvent = currentTime;
            return timeSinceLastTime;
        }
    }
}
