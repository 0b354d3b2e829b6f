/*
 * A server game state with the last input number received and an interpolated flag.
 */
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class ServerGameStateData
    {
        public int LastReceivedInput;

        public GameState GameState;

        public bool IsInterpolated;
    }
}
