using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Presentation.Utilities
{
    /// <summary>
    /// Simulation constants the presentation converts seconds with.
    /// </summary>
    public static class InitParameters
    {
        /// <summary>
        /// Game ticks per second.
        /// </summary>
        public const int TICK_RATE = GameState.Hz;
    }
}
