/*
 * Provides UI hint view data by string id, once Init has run.
 */
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers.Hints
{
    public interface IHintUiPointDataProvider : IProvider<string, UiHintViewData>
    {
        void Init();
    }
}
