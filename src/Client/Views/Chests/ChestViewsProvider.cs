/*
 * Hands out pooled chest views, one per transform, grouped by chest id. SetChest first releases
 * whatever record the transform held: it unparents the view, deactivates it and marks the record
 * free. It then reuses the first free record for the chest id, or builds a new view model and view
 * through the two factories. Finally it parents that view under the transform and returns its view
 * model. _records is the per-id pool and _bindings remembers each transform's current record.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Presentation.ViewModels;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Views.Chests
{
    public sealed class ChestViewsProvider
    {
        private readonly IFactory<ChestViewModel> _chestViewModelsFactory;
        private readonly ChestViewsFactory _chestViewsFactory;
        
        private readonly Dictionary<string,List<Record>> _records = new Dictionary<string, List<Record>>();
        /// <summary>
        /// Entries are overwritten, never removed, so a transform keeps its last record here even
        /// after that record is freed and handed to another transform.
        /// </summary>
        private readonly Dictionary<Transform, Record> _bindings = new Dictionary<Transform, Record>();
        
        public ChestViewsProvider(ChestViewModel.Factory chestViewModelsFactory, ChestViewsFactory chestViewsFactory)
        {
            _chestViewModelsFactory = chestViewModelsFactory;
            _chestViewsFactory = chestViewsFactory;
        }
        
        public ChestViewModel SetChest(string chestId, Transform transform)
        {
            // Release happens before the lookup, so calling again with the same transform and id
            // picks the just-freed record back up instead of creating another view.
            if (_bindings.TryGetValue(transform, out var lastBinding))
            {
                lastBinding.View.transform.SetParent(null, false);
                lastBinding.View.gameObject.SetActive(false);
                lastBinding.Free = true;
            }

            if (!_records.TryGetValue(chestId, out var records))
                _records[chestId] = records = new List<Record>();

            // The first free record in list order wins; records are never removed, so the pool for
            // an id only grows to the peak number of transforms showing it at once.
            var record = records.FirstOrDefault(r => r.Free);

            if (record == null)
            {
                var viewModel = _chestViewModelsFactory.Create();
                var view = _chestViewsFactory.CreateView(chestId, viewModel);
                // Free is set true here only to be set false on the next step for both new and
                // reused records alike.
                records.Add(record = new Record {View = view, ViewModel = viewModel, Free = true});
            }
            
            record.Free = false;
            _bindings[transform] = record;
            
            // worldPositionStays false keeps the view's local position, rotation and scale, so it
            // sits at the same local offset under every new parent.
            record.View.transform.SetParent(transform, false);
            record.View.gameObject.SetActive(true);

            return record.ViewModel;
        }
        
        private class Record
        {
            public ChestView View;
            public ChestViewModel ViewModel;
            public bool Free;
        }
    }
}
