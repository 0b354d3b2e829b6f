using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// A beacon held alone by living invaders of one team for CaptureTime seconds goes to that
    /// team; a contested or empty beacon keeps its progress. The map's beacons are put in the
    /// world here, unheld, before the first capture check.
    /// </summary>
    public sealed class BeaconSystem : ExecutableSystem
    {
        private const uint NoTeam = 0;

        public override void Execute(GameState gs)
        {
            // Each beacon of the map stands in the world under its rule-book id, held by no team.
            foreach (var id in gs.RuleBook.BeaconStats.ComponentIds)
            {
                if (gs.WorldState.Beacon[id] == null)
                {
                    gs.WorldState.CreateEntity(id).AddBeacon(id, NoTeam);
                }
            }

            foreach (var beacon in gs.WorldState.Beacon.ComponentValues)
            {
                var stats = gs.RuleBook.BeaconStats[beacon.StatsId];
                if (stats == null)
                {
                    continue;
                }

                var team = NoTeam;
                var contested = false;
                foreach (var kvp in gs.WorldState.BeaconInvader)
                {
                    var e = gs.WorldState[kvp.Key];
                    if (e.IsDead() || e.Transform == null || !e.Transform.IsInCircle(stats.Center, stats.Radius))
                    {
                        continue;
                    }

                    if (team == NoTeam)
                    {
                        team = kvp.Value.TeamId;
                    }
                    else if (team != kvp.Value.TeamId)
                    {
                        contested = true;
                    }
                }

                if (contested || team == NoTeam || team == beacon.TeamId)
                {
                    continue;
                }

                if (beacon.CaptureTeamId != team)
                {
                    beacon.CaptureTeamId = team;
                    beacon.ElapsedTime = 0;
                }

                beacon.ElapsedTime++;
                if (beacon.ElapsedTime >= stats.CaptureTime * GameState.Hz)
                {
                    beacon.TeamId = team;
                    beacon.ElapsedTime = 0;
                }
            }
        }
    }
}
