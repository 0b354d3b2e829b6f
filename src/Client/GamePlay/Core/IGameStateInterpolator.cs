/*
 * Writes into interpolated a blend of states s1 and s2 for the given tick.
 */
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Core
{
    public interface IGameStateInterpolator
    {
        void Interpolate(GameState s1, GameState s2, GameState interpolated, int interpolatedTick);
    }
}
