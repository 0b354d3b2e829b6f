/*
 * Buffer of server game states keyed by int. It returns the latest state, replaces it, and hands
 * out the state object to write for a tick.
 */
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Core
{
    public interface IGameStateDataBuffer: IProvider<int, ServerGameStateData>
    {
        ServerGameStateData GetLast();
        void UpdateLast(ServerGameStateData state);
        ServerGameStateData GetStateToWrite(uint tick);
    }
}
