/*
 * Presents one asset load request while forwarding its events, progress callback, priority, error
 * and state flags, as well as ProcessRequest and Cancel, to an inner request that SetInnerRequest
 * can replace. The base constructor receives the inner request's values only once. Event handlers
 * are attached to whichever inner request is current when they subscribe, so a later swap leaves
 * them on the earlier request. The IsInProgress and IsFinished setters discard writes, so state
 * always comes from the inner request.
 */
using ZENRIVAN.ResourceSystem.Common;
using System;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider
{
    public class LoadAssetRequestWrapper<TResourceType> : LoadAssetRequest<TResourceType>
		where TResourceType : class
	{
		/// <summary>
		/// Copies the key, reference info, response, progress, priority and load mode into the base
		/// class once; members not overridden below keep these values even after a swap.
		/// </summary>
		public LoadAssetRequestWrapper(LoadAssetRequest<TResourceType> loadAssetRequest)
			:base(loadAssetRequest.AssetKey, loadAssetRequest.ReferenceInfo,
				  loadAssetRequest.Response, loadAssetRequest.OnProgress,
				  loadAssetRequest.Priority, loadAssetRequest.LoadMode)
		{
            this.InnerRequest = loadAssetRequest;
		}

        public LoadAssetRequest<TResourceType> InnerRequest
        {
            get;
            private set;
        }

        /// <summary>
        /// Subscriptions go to the current inner request, and an unsubscribe only works while that
        /// same request is still current.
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
        /// Writes from the base class are ignored; the value is always read from the inner request.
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
		/// Redirects every later forwarded call; handlers already attached stay on the previous
		/// request.
		/// </summary>
		public void SetInnerRequest(LoadAssetRequest<TResourceType> loadAssetRequest) {
			InnerRequest = loadAssetRequest;
		}
	}
}
