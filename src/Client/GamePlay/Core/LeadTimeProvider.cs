/*
 * Converts the lead time from ticks to seconds at one thirtieth of a second per tick; for example,
 * 3 ticks give about 0.1 s.
 */
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class LeadTimeProvider : IProvider<float>
    {
        public LeadTimeProvider(GameTickData gameTickData)
        {
            _gameTickData = gameTickData;
        }

        float IProvider<float>.Get()
        {
            return _gameTickData.LeadTimeInTicks * 0.033333335f;
        }

        private readonly GameTickData _gameTickData;
    }
}
