/*
 * Keeps one view per component id of a given table and brings that set in line with the table on
 * each call. Subclasses pick the table in Create, Update and Destroy, pass it to CreateViews,
 * UpdateViews and DeleteView, and supply CreateView, DestroyView and UpdateView. A new view is
 * stored here and in the shared views world, then handed to every component presenter's
 * InitComponent. Updates go through UpdateView once per component presenter. Views whose id has
 * left the table are destroyed and then dropped from both maps.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.ECS;

namespace Aftermath.Client.GamePlay.Presentation
{
    public abstract class EntityPresenter : IEntityPresenter
    {
        private readonly List<IComponentPresenter> _componentPresenters;
        /// <summary>
        /// Views this presenter owns, keyed by the component id they were created for.
        /// </summary>
        private readonly Dictionary<uint, IEntityView> _entityViews;
        private readonly IViewsWorld _viewsWorld;

        protected EntityPresenter(List<IComponentPresenter> componentPresenters, IViewsWorld viewsWorld)
        {
            _entityViews = new Dictionary<uint, IEntityView>(50);
            _componentPresenters = componentPresenters;
            _viewsWorld = viewsWorld;
            foreach (var componentPresenter in componentPresenters)
                _componentNames.Add($"Update presenter {componentPresenter.GetType()}");
        }

        public abstract void Create(ProcessedGameStateData stateData);

        public abstract void Update(ProcessedGameStateData stateData);

        public abstract void Destroy(ProcessedGameStateData stateData);

        /// <summary>
        /// Scratch list reused by DeleteView and cleared at the end of each call. Ids are collected
        /// here because removing from _entityViews while enumerating it throws.
        /// </summary>
        private readonly List<uint> _removedViews = new List<uint>();

        protected virtual void CreateViews<TCmp>(ProcessedGameStateData stateData, Table<TCmp> table)
            where TCmp : IComponent, new()
        {
            foreach (var tableId in table.ComponentIds)
            {
                // Ids that already have a view are skipped, so calling this on every tick adds
                // only new entries.
                if (_entityViews.ContainsKey(tableId))
                    continue;
                // A refused creation or a null view stores nothing, so the same id is tried again
                // on the next call.
                if (!CreationAllowed(tableId, stateData))
                    continue;
                var entityView = CreateView(stateData, tableId);
                if (entityView == null)
                    continue;
                // The view is stored in both maps before any InitComponent runs.
                _entityViews.Add(tableId, entityView);
                _viewsWorld.AddEnitityView(tableId, entityView);
                for (var i = 0; i < _componentPresenters.Count; i++)
                    _componentPresenters[i].InitComponent(stateData, tableId, entityView);
            }
        }

        protected virtual void UpdateViews<TCmp>(ProcessedGameStateData stateData, Table<TCmp> table)
            where TCmp : IComponent, new()
        {
            foreach (var tableId in table.ComponentIds)
            {
                // Ids with no stored view get no update, such as ones whose creation was refused
                // or returned null.
                if (!_entityViews.TryGetValue(tableId, out var entityView))
                    continue;
                entityView = _entityViews[tableId];
                for (var i = 0; i < _componentPresenters.Count; i++)
                    UpdateView(stateData, tableId, _componentPresenters[i], entityView);
            }
        }

        protected abstract IEntityView CreateView(ProcessedGameStateData stateData, uint componentId);

        protected abstract void DestroyView(
            ProcessedGameStateData stateData,
            uint componentId,
            IEntityView view
        );

        protected abstract void UpdateView(ProcessedGameStateData stateData, uint componentId,
            IComponentPresenter presenter, IEntityView view);

        private readonly List<string> _componentNames = new List<string>();

        protected virtual void DeleteView<TCmp>(ProcessedGameStateData stateData, Table<TCmp> table)
            where TCmp : IComponent, new()
        {
            foreach (var entityView in _entityViews)
            {
                var isRemoved = true;
                // An id counts as present if it appears anywhere in the table. With an empty
                // table, every stored view is a removal candidate.
                foreach (var id in table.ComponentIds)
                    if (id == entityView.Key)
                        isRemoved = false;
                if (!isRemoved) continue;
                // A view whose deletion is refused stays in both maps and is checked again on the
                // next call.
                if (!DeleteAllowed(entityView.Value))
                    continue;

                DestroyView(stateData, entityView.Key, entityView.Value);
                _removedViews.Add(entityView.Key);
            }

            // Removal runs after the loop, once enumeration of _entityViews has ended.
            for (var i = 0; i < _removedViews.Count; i++)
            {
                _entityViews.Remove(_removedViews[i]);
                _viewsWorld.RemoveEntityView(_removedViews[i]);
            }

            _removedViews.Clear();
        }

        protected virtual bool CreationAllowed(uint componentId, ProcessedGameStateData stateData)
            => true;

        protected virtual bool DeleteAllowed(IEntityView view)
            => true;

        /// <summary>
        /// Only forgets the stored views. DestroyView is not called and the views world is not
        /// changed.
        /// </summary>
        public virtual void Dispose()
        {
            _entityViews.Clear();
        }
    }
}
