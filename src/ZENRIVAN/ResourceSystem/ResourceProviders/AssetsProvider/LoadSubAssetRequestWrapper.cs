/*
 * Presents one sub-asset load request and forwards its events, progress callback, priority, error,
 * state flags, ProcessRequest and Cancel to an inner request that SetInnerRequest can replace.
 * Only the response, progress, priority and load mode are passed to the base class, and only at
 * construction. An event handler is attached to the inner request that is current when it
 * subscribes, so it remains there after a swap. The IsInProgress and IsFinished setters ignore
 * writes, so those flags always come from the inner request.
 */
using System;
using ZENRIVAN.ResourceSystem.Common;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider
{
    public class LoadSubAssetRequestWrapper<TResourceType> : LoadSubAssetRequest<TResourceType>
		where TResourceType : class
	{
		/// <summary>
		/// These four values reach the base class once; non-overridden members keep them even after
		/// SetInnerRequest.
		/// </summary>
		public LoadSubAssetRequestWrapper(LoadSubAssetRequest<TResourceType> loadSubAssetRequest)
			:base(loadSubAssetRequest.Response, loadSubAssetRequest.OnProgress, loadSubAssetRequest.Priority, loadSubAssetRequest.LoadMode)
		{
            this.InnerRequest = loadSubAssetRequest;
		}

        public LoadSubAssetRequest<TResourceType> InnerRequest
        {
            get;
            private set;
        }

        /// <summary>
        /// Adds to and removes from the current inner request; after a swap, removing a handler no
        /// longer reaches the request that holds it.
        /// </summary>
        public override event Action Completed
        {
            add { InnerRequest.Completed += value; }
            remove { InnerRequest.Completed -= value; }
        }

        public override event Action Canceled
        {
            add { InnerRequest.Canceled += value; }
            remove { InnerRequest.Canceled -= value; }
        }

        public override event Action<Infrastructure.RequestPriority> PriorityChanged
        {
            add { InnerRequest.PriorityChanged += value; }
            remove { InnerRequest.PriorityChanged -= value; }
        }

        public override Infrastructure.OnProgress OnProgress
        {
            get { return InnerRequest.OnProgress; }
            set { InnerRequest.OnProgress = value; }
        }

        public override Exception Error
        {
            get { return InnerRequest.Error; }
        }

        public override Infrastructure.RequestPriority Priority
        {
            get { return InnerRequest.Priority; }
            set { InnerRequest.Priority = value; }
        }

        public override bool IsCanceled
        {
            get { return InnerRequest.IsCanceled; }
        }

        /// <summary>
        /// Writes are dropped, so the flag reflects only the inner request.
        /// </summary>
        public override bool IsInProgress
        {
            get { return InnerRequest.IsInProgress; }
            protected set { }
        }

        public override bool IsFinished
        {
            get { return InnerRequest.IsFinished; }
            protected set { }
        }

        public override bool Success
        {
            get { return InnerRequest.Success; }
        }

        public override bool HasErrors
        {
            get { return InnerRequest.HasErrors; }
        }

		public override void ProcessRequest() { 
			InnerRequest.ProcessRequest();
		}

		public override void Cancel() {
			InnerRequest.Cancel();
		}

		/// <summary>
		/// Redirects later forwarded calls; subscriptions already made stay on the previous
		/// request.
		/// </summary>
		public void SetInnerRequest(LoadSubAssetRequest<TResourceType> loadSubAssetRequest) {
			InnerRequest = loadSubAssetRequest;
		}
	}
}
