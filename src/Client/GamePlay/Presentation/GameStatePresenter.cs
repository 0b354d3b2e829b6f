/*
 * Each tick takes the latest processed game state from the provider, provided it and its
 * ProcessedState are present. It then runs Destroy, then Create, then Update on every entity
 * presenter, finishing each phase over the whole list before the next begins.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Common.Utils;
using Zenject;

namespace Aftermath.Client.GamePlay.Presentation
{
    public sealed class GameStatePresenter : ITickable
    {
        private readonly List<IEntityPresenter> _entityPresenters;
        private readonly IProvider<ProcessedGameStateData> _gameStateProvider;
        private readonly List<string> _presenterNames;

        public GameStatePresenter(IProvider<ProcessedGameStateData> gameStateProvider,
            List<IEntityPresenter> entityPresenters)
        {
            _gameStateProvider = gameStateProvider;
            _entityPresenters = entityPresenters;
            _presenterNames = new List<string>();
            for (var i = 0; i < entityPresenters.Count; i++)
                _presenterNames.Add($"Update entitiy presenter: {entityPresenters[i].GetType()}");
        }

        private void Update(ProcessedGameStateData state)
        {
            if (state == null || state.ProcessedState == null)
                return;

            // Destroy runs first, so views of entities gone from the state are torn down before
            // new ones are made.
            for (var i = 0; i < _entityPresenters.Count; i++)
                _entityPresenters[i].Destroy(state);

            for (var i = 0; i < _entityPresenters.Count; i++)
                _entityPresenters[i].Create(state);

            // Update runs last, so views created in this tick are updated in the same tick.
            for (var i = 0; i < _entityPresenters.Count; i++)
                _entityPresenters[i].Update(state);
        }

        void ITickable.Tick()
        {
            var state = _gameStateProvider.Get();
            Update(state);
        }
    }
}
