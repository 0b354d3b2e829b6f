namespace Aftermath.Common.WorldState {
    public enum HostilityLayer {
        /// <summary>
        /// The team layers start at 1; a default value of 0 matches no layer.
        /// </summary>
        None = 0,
        PlayerTeam1 = 1,
        PlayerTeam2 = 2,
        NeutralShootable = 3,
        /// <summary>
        /// Any layer hostile to the aimer (a shot target's default); never packed.
        /// </summary>
        Enemy = 4
    }
}
