namespace Aftermath.Common.WorldState {
    public enum HostilityLayer {
        /// <summary>
        /// Starts at 1; a default value of 0 matches no layer.
        /// </summary>
        PlayerTeam1 = 1,
        PlayerTeam2 = 2,
        NeutralShootable = 3
    }
}
