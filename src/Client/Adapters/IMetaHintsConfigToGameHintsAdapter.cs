using System.Collections.Generic;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using com.solvovel.aftermath.gameconfig.model.client.transport;

namespace Aftermath.Client.Adapters
{
    /// <summary>
    /// Builds the game hints out of the hints of the client meta config.
    /// </summary>
    public interface IMetaHintsConfigToGameHintsAdapter : IAdapter<List<IHint>, ClientMetaConfig>
    {
    }
}
