/*
 * Schedules ResourceRequests over a fixed number of slots: AddRequest queues a request and
 * StartPendingRequests moves waiting ones into the active set while slots are free, calling
 * ProcessRequest outside the lock. Each started request gets a one-shot Completed handler that
 * frees its slot and starts the next, so success, failure and cancel all refill the slots.
 * Providers are kept in a list that GetResourceProvider searches by type.
 */
using System;
using System.Collections.Generic;
using ZENRIVAN.ResourceSystem.Infrastructure;

namespace ZENRIVAN.ResourceSystem
{
    /// <summary>
    /// Holds the bound resource providers and runs their requests: at most MaxActiveRequests at
    /// once, the highest priority first and, within one priority, in the order they came.
    /// </summary>
    public class ResourceSystem
    {
        private readonly object _lock = new object();
        private readonly List<IResourceProvider> _providers = new List<IResourceProvider>();
        private readonly List<ResourceRequest> _pendingRequests = new List<ResourceRequest>();
        /// <summary>
        /// Requests whose ProcessRequest has been called and that have not yet raised Completed;
        /// the loop below keeps its count at or under MaxActiveRequests.
        /// </summary>
        private readonly HashSet<ResourceRequest> _activeRequests = new HashSet<ResourceRequest>();

        public ResourceSystem(int maxActiveRequests)
        {
            if (maxActiveRequests <= 0)
                throw new ArgumentOutOfRangeException("maxActiveRequests");
            MaxActiveRequests = maxActiveRequests;
        }

        public int MaxActiveRequests { get; private set; }

        public int PendingRequestsCount
        {
            get { lock (_lock) return _pendingRequests.Count; }
        }

        public int ActiveRequestsCount
        {
            get { lock (_lock) return _activeRequests.Count; }
        }

        /// <summary>
        /// One provider of a type: binding another of the same type replaces it.
        /// </summary>
        public void Bind(IResourceProvider resourceProvider)
        {
            if (resourceProvider == null)
                throw new ArgumentNullException("resourceProvider");

            lock (_lock)
            {
                // Matches the exact runtime type, so a subclass of a bound provider is kept beside
                // it.
                _providers.RemoveAll(provider => provider.GetType() == resourceProvider.GetType());
                _providers.Add(resourceProvider);
            }

            // Called outside the lock, so Initialize may call back into this system.
            resourceProvider.Initialize(this);
        }

        public TProvider GetResourceProvider<TProvider>() where TProvider : class
        {
            lock (_lock)
            {
                // The first provider assignable to TProvider in list order wins; rebinding moves a
                // provider to the end.
                foreach (var provider in _providers)
                {
                    var result = provider as TProvider;
                    if (result != null)
                        return result;
                }
            }

            throw new InvalidOperationException(string.Format("No resource provider of type '{0}' is bound", typeof(TProvider).Name));
        }

        public void AddRequest(ResourceRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            lock (_lock)
                _pendingRequests.Add(request);

            StartPendingRequests();
        }

        private void StartPendingRequests()
        {
            while (true)
            {
                ResourceRequest next = null;
                lock (_lock)
                {
                    // Requests canceled while waiting are dropped here.
                    _pendingRequests.RemoveAll(request => request.IsFinished);
                    // Leaves requests waiting when all slots are taken; a Completed handler calls
                    // back in later.
                    if (_activeRequests.Count >= MaxActiveRequests || _pendingRequests.Count == 0)
                        return;

                    foreach (var request in _pendingRequests)
                    {
                        // The strict comparison keeps the earlier request on a tie: with A queued,
                        // then B and C of a higher equal priority, B is chosen.
                        if (next == null || request.Priority > next.Priority)
                            next = request;
                    }

                    _pendingRequests.Remove(next);
                    _activeRequests.Add(next);
                }

                var started = next;
                Action onCompleted = null;
                // Declared before assignment so the handler can unsubscribe itself; if
                // ProcessRequest finishes synchronously, the nested StartPendingRequests fills the
                // slot before this loop goes on.
                onCompleted = () =>
                {
                    started.Completed -= onCompleted;
                    lock (_lock)
                        _activeRequests.Remove(started);
                    StartPendingRequests();
                };
                started.Completed += onCompleted;

                try
                {
                    started.ProcessRequest();
                }
                catch (Exception)
                {
                    // A request that throws while starting gives its slot back.
                    started.Completed -= onCompleted;
                    lock (_lock)
                        _activeRequests.Remove(started);
                    // The throw ends this pass, so no more pending requests start until another
                    // AddRequest or Completed handler runs the loop.
                    throw;
                }
            }
        }
    }
}
