/*
 * Provides world hint models by string hint id. Set ties a hint to a nearby world object within a
 * game state, and Init prepares the provider.
 */
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Common;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers.Hints
{
    public interface IHintWorldUiProvider : IProvider<string, WorldHintModel>
    {
        void Set(string hintId, AppearanceHintsStateModel.NearWorldObject objectOfInterest, GameState gs);

        void Init();
    }
}
