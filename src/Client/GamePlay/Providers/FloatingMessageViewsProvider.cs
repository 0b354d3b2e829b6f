/*
 * Pools floating message views so they are reused instead of recreated. GetView takes the first
 * free cache record. When none is free, it builds a new view model and view through the two
 * factories. It then marks the record busy, parents the view under the mounting point and pushes
 * the event type into its view model. When a view raises OnRelease, its record is marked free
 * again for the next request, and Dispose unsubscribes from every cached view's release event.
 */
using Aftermath.Client.GamePlay.Views.FloatingMessages;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Common.WorldState.FloatingMessages;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Providers
{
    public class FloatingMessageViewsProvider : IFloatingMessageViewsProvider, IDisposable
    {
        private readonly List<CacheRecord> _cache = new List<CacheRecord>();
        private readonly IFloatingMessageViewsFactory _floatingMessageViewsFactory;

        private readonly IFactory<FloatingMessageViewModel> _floatingMessageViewModelFactory;

        public FloatingMessageViewsProvider(IFloatingMessageViewsFactory floatingMessageViewsFactory, FloatingMessageViewModel.Factory floatingMessageViewModelFactory)
        {
            _floatingMessageViewsFactory = floatingMessageViewsFactory;
            _floatingMessageViewModelFactory = floatingMessageViewModelFactory;
        }

        private FloatingMessageView CreateView(FloatingMessageViewModel viewModel)
        {
            FloatingMessageView floatingMessageView = _floatingMessageViewsFactory.CreateView(viewModel);
            floatingMessageView.OnRelease += OnViewRelease;
            return floatingMessageView;
        }

        private void OnViewRelease(FloatingMessageView view)
        {
            // Every view subscribed in CreateView is added to the cache straight after creation in
            // GetView, so the lookup finds its record.
            CacheRecord record = _cache.Find(p => p.View == view);
            record.Free = true;
        }

        public IFloatingMessage GetView(GameplayEventType type, Transform mountingPoint)
        {
            CacheRecord record = _cache.Find(r => r.Free);
            if (record == null)
            {
                FloatingMessageViewModel viewModel = _floatingMessageViewModelFactory.Create();
                // The record is created as free and marked busy just below, so new and reused
                // records go through the same setup steps.
                record = new CacheRecord()
                {
                    View = CreateView(viewModel),
                    ViewModel = viewModel,
                    Free = true
                };
                _cache.Add(record);
            }

            record.Free = false;
            // Passing false for worldPositionStays keeps the view's local offset, placing it
            // relative to the mounting point instead of at its old world position.
            record.View.transform.SetParent(mountingPoint, false);
            // Only the event type is set. A reused view's model is overwritten with the new type
            // each time.
            record.ViewModel.UpdateModel(new FloatingMessageModel()
            {
                Type = type
            });
            return record.View;
        }

        void IDisposable.Dispose()
        {
            _cache.ForEach(r =>
            {
                r.View.OnRelease -= OnViewRelease;
            });
        }

        private class CacheRecord
        {
            public FloatingMessageView View;
            public FloatingMessageViewModel ViewModel;
            public bool Free;
        }
    }
}
