/*
 * Registry of entity views keyed by entity id. Removing an id moves its view into a separate
 * died-views list, where GetDiedViewsNonAlloc can still fetch it by id. Each view instance appears
 * at most once in that list, and removing the same view again under a new id re-keys its existing
 * entry.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation
{
    public sealed class ViewsWorld : IViewsWorld
    {
        private readonly Dictionary<uint, IEntityView> _entityViews;
        /// <summary>
        /// Within this class, entries here are only added or re-keyed, never removed.
        /// </summary>
        private List<DiedViews> _diedViewses = new List<DiedViews>();
        
        public ViewsWorld()
        {
            _entityViews = new Dictionary<uint, IEntityView>();
        }

        public void AddEnitityView(uint id, IEntityView view)
        {
            // Dictionary.Add throws ArgumentException if the id is already registered.
            _entityViews.Add(id, view);
        }

        public void RemoveEntityView(uint id)
        {
            // Unknown ids are ignored.
            if (!_entityViews.TryGetValue(id, out var view)) return;
            _entityViews.Remove(id);
            AddDiedView(id, view);
        }

        public IEntityView GetEntityView(uint id)
        {
            // Returns null for an unknown id instead of throwing.
            _entityViews.TryGetValue(id, out var result);
            return result;
        }

        public T GetEntityView<T>(uint id) where T : IEntityView
        {
            var result = GetEntityView(id);
            return (T) result;
        }

        public void GetDiedViewsNonAlloc(uint id, List<IEntityView> resultViews)
        {
            // Clears and then fills the caller's list, so one list can be reused across calls.
            // Several died views may share one id.
            resultViews.Clear();
            
            for (var i = 0; i < _diedViewses.Count; i++)
            {
                if(_diedViewses[i].Key==id)
                    resultViews.Add(_diedViewses[i].View);
            }
        }

        private void AddDiedView(uint id, IEntityView view)
        {
            // Searched by view reference, not by id, so a view removed twice keeps a single entry
            // carrying the latest id.
            var indexForReplace = -1;
            for (var i = 0; i < _diedViewses.Count; i++)
            {
                if (_diedViewses[i].View == view)
                {
                    indexForReplace = i;
                    break;
                }
            }

            if (indexForReplace > -1)
            {
                var diedView = _diedViewses[indexForReplace];
                diedView.Key = id;
                // DiedViews is a struct, so the modified copy has to be written back into the
                // list.
                _diedViewses[indexForReplace] = diedView;
            }
            else
            {
                _diedViewses.Add(new DiedViews(){Key = id, View = view});
            }
        }
        
        private struct DiedViews
        {
            public uint Key;
            public IEntityView View;
        }
    }
}
