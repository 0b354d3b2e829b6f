// Stand-in game server: how its matches are set up. Unset values come from the local simulation data
// (src/Resources/LocalSimulationConfig), as the client's local mode sets its match up.
namespace GameServerStandIn
{
    public sealed class GameServerOptions
    {
        /// <summary>The human player's account; null gives the slot to the first account that joins a match.</summary>
        public string AccountId;

        /// <summary>The map; null for the local simulation's map.</summary>
        public string MapName;

        /// <summary>Players a team; 0 for the local simulation's team size.</summary>
        public int TeamSize;

        /// <summary>Match length in seconds after the countdown; 0 for the game config's.</summary>
        public int DurationSeconds;
    }
}
