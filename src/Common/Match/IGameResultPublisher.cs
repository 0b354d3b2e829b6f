/*
 * Publishes a match result from the game state and the uint-keyed clients.
 */
using System.Collections.Generic;

namespace Aftermath.Common.Match {
    public interface IGameResultPublisher {
        void PublishGameResult(GameState gs, IDictionary<uint, Client> clients);
    }
}
